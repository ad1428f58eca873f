// Stand-in for the game server's account and player replies (part of GameServerStandIn): SNS
// links, new accounts, other players' details, coupons and invitations (a player search is
// answered by GameServerStandIn_King). It keeps no account: a player's details follow from the UID
// asked for, the game accounts linked to an SNS id are fixed (the Google Play player has this
// stand-in's player and one more, other services' players have none), a coupon gives a little
// food, the invited friends are fixed and a sent profile picture gets one id. A setting makes the
// account one the client asks for a rating.
using System;

public partial class GameServerStandIn
{
	// A player's power (RES_USER_INFO).
	const long				ACCOUNT_POWER		= 1000;
	// The other game account linked to the Google Play player, and the UID a new account gets.
	const int				ACCOUNT_LINKED_UID	= 6001;
	const int				ACCOUNT_NEW_UID		= 6101;
	// A coupon's gift: food (a resource item).
	const int				ACCOUNT_COUPON_FOOD	= 1000;
	// Invited friends: UIDs from this one up, and their main building LV.
	const int				ACCOUNT_FRIEND_UID	= 7001;
	const int				ACCOUNT_FRIEND_CNT	= 2;
	const sbyte				ACCOUNT_FRIEND_LV	= 3;
	// The id a sent profile picture gets (ids under 100 are the preset pictures).
	const long				ACCOUNT_CUSTOM_IMG	= 100;

	// GAME_ASK_RATING=1: the account as the client asks it for a rating (User_Data.Check_Evaluate):
	// not rated yet (RES_AUTH) and its main building above LV 4 (the HQ of RES_BUILD_LIST).
	public bool				m_bAskRating
	{
		get { return m_listCityBuild[0].m_byLV == ACCOUNT_RATING_HQ_LV; }
		set { m_listCityBuild[0].m_byLV = value ? ACCOUNT_RATING_HQ_LV : HQ_LV; }
	}
	const sbyte				ACCOUNT_RATING_HQ_LV = 5;
	// RES_AUTH after the evaluated flag: add corps CP max (i16), four empty URLs (i32 length each).
	const int				ACCOUNT_AUTH_AFTER_RATED	= 2 + 4 * 4;

	partial void Add_Replies_Account()
	{
		ReplyBuilder fnAuth = m_dicReply[EProtocol.REQ_AUTH];
		m_dicReply[EProtocol.REQ_AUTH]				= (pReq, pOut) => Reply_Auth_Account(fnAuth, pReq, pOut);
		m_bAskRating = Environment.GetEnvironmentVariable("GAME_ASK_RATING") == "1";
		m_dicReply[EProtocol.REQ_FBGGGC_INFO]		= Reply_FbggInfo;
		m_dicReply[EProtocol.REQ_ACCOUNT_NEW]		= Reply_AccountNew;
		m_dicReply[EProtocol.REQ_USER_INFO]			= Reply_UserInfo;
		m_dicReply[EProtocol.REQ_COUPON_REG]		= Reply_CouponReg;
		m_dicReply[EProtocol.REQ_USER_INVITE_RECORD] = Reply_UserInviteRecord;
		m_dicReply[EProtocol.REQ_USER_CUSTOM_SET]	= Reply_UserCustomSet;
	}

	// RES_USER_CUSTOM_SET (Inter_MakeProfile_Img.ImageSet): cash, no bag item, the picture's id.
	private void Reply_UserCustomSet(DataParser pReq, DataParser pOut)
	{
		Write_BuildCash(pOut);
		Write_NoBagItem(pOut);
		pOut.WriteInt64(ACCOUNT_CUSTOM_IMG);
	}

	// RES_AUTH as the login sends it; with m_bAskRating, not rated yet.
	private void Reply_Auth_Account(ReplyBuilder fnPrev, DataParser pReq, DataParser pOut)
	{
		fnPrev(pReq, pOut);
		if (!m_bAskRating)
			return;
		int nEnd = pOut.m_nOffset;
		pOut.m_nOffset = nEnd - ACCOUNT_AUTH_AFTER_RATED - 1;
		pOut.WriteBoolean(false);
		pOut.m_nOffset = nEnd;
	}

	// RES_FBGGGC_INFO (Inter_Account.Login_ListCB): i16 count, AccountUserInfo.LoadData each. The
	// Google Play player has this player's account and one more; other services' none.
	private void Reply_FbggInfo(DataParser pReq, DataParser pOut)
	{
		if ((ELoginMode)pReq.ReadInt8() != ELoginMode.GPLUS)
		{
			pOut.WriteInt16(0);
			return;
		}
		int[] anUID = { m_nUID, ACCOUNT_LINKED_UID };
		pOut.WriteInt16((short)anUID.Length);
		foreach (int nUID in anUID)
		{
			pOut.WriteInt32(nUID);
			pOut.WriteInt16(SERVER_NO);
			Write_Fixed(pOut, "Player" + nUID, GameDefine.MAX_NAME_LENGTH);
			Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
			pOut.WriteInt8(HQ_LV);
		}
	}

	// RES_ACCOUNT_NEW (Inter_Account.NewAccount): the new account's UID.
	private void Reply_AccountNew(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(ACCOUNT_NEW_UID);
	}

	// RES_USER_INFO (Default_User_Data.Check_UserInfo): the part asked for (0 both, 1, 2), then
	// Load_UserInfo1 and/or Load_UserInfo2 of the UID asked for.
	private void Reply_UserInfo(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		pReq.ReadInt16();								// server no
		int nUID = pReq.ReadInt32();
		pOut.WriteInt8(byMode);
		if (byMode != 2)
			Account_WriteUserInfo1(pOut, nUID, "Player" + nUID);
		if (byMode != 1)
		{
			pOut.WriteInt8((sbyte)EGuildMemberGrade.NONE);
			for (int i = 0; i < 4; ++i)
				pOut.WriteInt32(0);						// power, kill, main building, LV rank
			Write_Info(pOut, string.Empty);				// one-line message
			pOut.WriteInt8((sbyte)EAtkCastleUserGrade.NONE);
			pOut.WriteInt32(0);							// grade end time
		}
	}

	// Default_User_Data.Load_UserInfo1: no guild, main building LV 1, LV 1.
	private static void Account_WriteUserInfo1(DataParser pOut, int nUID, string strName)
	{
		pOut.WriteInt32(nUID);
		pOut.WriteInt64(0);								// profile image
		Write_Name(pOut, strName);
		pOut.WriteInt32(0);								// guild idx
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		Write_Name(pOut, string.Empty);					// guild name
		pOut.WriteInt64(ACCOUNT_POWER);
		pOut.WriteInt64(0);								// kills
		pOut.WriteInt8(HQ_LV);
		pOut.WriteInt16(USER_LV);
		pOut.WriteInt16(0);								// nation
	}

	// RES_COUPON_REG, out code 0 (Inter_Coupon.Send_Coupon, User_Data.Load_Post_Get_Item): no totals
	// changed, the gift listed.
	private void Reply_CouponReg(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < 6; ++i)
			pOut.WriteInt8(0);							// resources, cash, bound cash, points, LV
		for (int i = 0; i < 3; ++i)
			pOut.WriteInt16(0);							// bag items, generals, treasures
		pOut.WriteInt16(1);
		pOut.WriteInt8((sbyte)EItemKind.RESITEM);		// Post_Item.DataLoad
		pOut.WriteInt16((short)EResItem.FOOD);
		pOut.WriteInt32(0);
		pOut.WriteInt32(ACCOUNT_COUPON_FOOD);
	}

	// RES_USER_INVITE_RECORD (Inter_Invite_Friend.Load_FriendList): i32 count, Invite_User.Load_Data
	// each.
	private void Reply_UserInviteRecord(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(ACCOUNT_FRIEND_CNT);
		for (int i = 0; i < ACCOUNT_FRIEND_CNT; ++i)
		{
			pOut.WriteInt32(ACCOUNT_FRIEND_UID + i);
			pOut.WriteInt16(SERVER_NO);
			Write_Fixed(pOut, "Player" + (ACCOUNT_FRIEND_UID + i), GameDefine.MAX_NAME_LENGTH);
			Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
			pOut.WriteInt8(ACCOUNT_FRIEND_LV);
		}
	}
}
