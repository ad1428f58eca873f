// Stand-in for the game server's account and player replies (part of GameServerStandIn): SNS
// links, new accounts, other players' details, coupons and invitations (a player search is
// answered by GameServerStandIn_King). It keeps no account: a player's details follow from the UID
// asked for (the connection's own player's name as renamed), the game accounts linked to an SNS id
// are fixed (the Google Play player has one more; the connection's player is linked to Google Play
// and to the services it binds, less the one it unlinks), a coupon gives a little food, the invited
// friends are fixed and a sent profile picture gets one id. Each new account gets a UID of its own.
// A setting makes the account one the client asks for a rating.
using System;
using System.Collections.Generic;
using System.Threading;

public partial class GameServerStandIn
{
	// A player's power (RES_USER_INFO).
	const long				ACCOUNT_POWER		= 1000;
	// The other game account linked to the Google Play player, and the UID the first new account
	// gets (each next one the next UID).
	const int				ACCOUNT_LINKED_UID	= 6001;
	const int				ACCOUNT_NEW_UID		= 6101;
	private int				m_nAccountNewCnt;
	// The rename item (Msg_Name_Change: expendable 6).
	const short				ACCOUNT_RENAME_ITEM	= 6;

	// The connection's own player (RES_AUTH's UID), its name as renamed (REQ_USER_NICKNAME_CHANGE),
	// the services it is linked to and the one it bound last (unlinked by REQ_FBGGGC_CANCEL).
	private partial class ConnState
	{
		public int								m_nUID;
		public string							m_strName;
		public readonly HashSet<ELoginMode>		m_setBound = new HashSet<ELoginMode>() { ELoginMode.GPLUS };
		public ELoginMode						m_eBound = ELoginMode.GUEST;
	}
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
		m_dicReply[EProtocol.REQ_FBGGGC_BIND]		= Reply_FbggBind;
		m_dicReply[EProtocol.REQ_FBGGGC_CANCEL]		= Reply_FbggCancel;
		m_dicReply[EProtocol.REQ_USER_NICKNAME_CHANGE] = Reply_UserNicknameChange;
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

	// RES_AUTH as the login sends it (its UID kept as the connection's player); with m_bAskRating,
	// not rated yet.
	private void Reply_Auth_Account(ReplyBuilder fnPrev, DataParser pReq, DataParser pOut)
	{
		int nStart = pOut.m_nOffset;
		fnPrev(pReq, pOut);
		int nEnd = pOut.m_nOffset;
		pOut.m_nOffset = nStart + 2 + 4;				// server version, time
		t_pConn.m_nUID = pOut.ReadInt32();
		pOut.m_nOffset = nEnd;
		if (!m_bAskRating)
			return;
		pOut.m_nOffset = nEnd - ACCOUNT_AUTH_AFTER_RATED - 1;
		pOut.WriteBoolean(false);
		pOut.m_nOffset = nEnd;
	}

	// The connection's own player's UID (m_nUID before RES_AUTH) and name.
	private int Own_UID()
	{
		return t_pConn.m_nUID > 0 ? t_pConn.m_nUID : m_nUID;
	}

	private string Own_Name()
	{
		return t_pConn.m_strName ?? "Player" + Own_UID();
	}

	// RES_FBGGGC_INFO (Inter_Account.Login_ListCB): i16 count, AccountUserInfo.LoadData each: the
	// connection's player if linked to the service asked for; the Google Play player also has one
	// more account.
	private void Reply_FbggInfo(DataParser pReq, DataParser pOut)
	{
		ELoginMode eMode = (ELoginMode)pReq.ReadInt8();
		List<int> listUID = new List<int>();
		if (t_pConn.m_setBound.Contains(eMode))
			listUID.Add(Own_UID());
		if (eMode == ELoginMode.GPLUS && Own_UID() != ACCOUNT_LINKED_UID)
			listUID.Add(ACCOUNT_LINKED_UID);
		pOut.WriteInt16((short)listUID.Count);
		foreach (int nUID in listUID)
		{
			pOut.WriteInt32(nUID);
			pOut.WriteInt16(SERVER_NO);
			Write_Fixed(pOut, nUID == Own_UID() ? Own_Name() : "Player" + nUID, GameDefine.MAX_NAME_LENGTH);
			Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
			pOut.WriteInt8(HQ_LV);
		}
	}

	// RES_FBGGGC_BIND (User_Data.JoinAccount, nothing read): the connection's player linked to the
	// service named (login mode, id).
	private void Reply_FbggBind(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_eBound = (ELoginMode)pReq.ReadInt8();
		t_pConn.m_setBound.Add(t_pConn.m_eBound);
	}

	// RES_FBGGGC_CANCEL (Inter_Account.CancelBtn, nothing read): the service the connection bound
	// last (the client's login mode) unlinked.
	private void Reply_FbggCancel(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_setBound.Remove(t_pConn.m_eBound);
		t_pConn.m_eBound = ELoginMode.GUEST;
	}

	// RES_ACCOUNT_NEW (Inter_Account.NewAccount): the new account's UID, one more each time.
	private void Reply_AccountNew(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(ACCOUNT_NEW_UID + Interlocked.Increment(ref m_nAccountNewCnt) - 1);
	}

	// RES_USER_NICKNAME_CHANGE (User_Data.Name_Change): the request's cash flag (bool), then cash
	// (User_Data.Load_Cash) or the rename item less one (Set_Bag_Item_Data); the name (the request's)
	// kept as the connection's player's.
	private void Reply_UserNicknameChange(DataParser pReq, DataParser pOut)
	{
		bool bCash = pReq.ReadBoolean();
		t_pConn.m_strName = pReq.ReadNameString();
		pOut.WriteBoolean(bCash);
		if (bCash)
			Write_BuildCash(pOut);
		else
			Write_BagItem(pOut, EXPENDABLE_BASE + ACCOUNT_RENAME_ITEM, -1);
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
			Account_WriteUserInfo1(pOut, nUID, nUID == Own_UID() ? Own_Name() : "Player" + nUID);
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

	// RES_COUPON_REG, out code 0 (Inter_Coupon.Send_Coupon, User_Data.Load_Post_Get_Item): the
	// resources held with the gift added, no other totals changed, the gift listed.
	private void Reply_CouponReg(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_alRes[(int)EResItem.FOOD] += ACCOUNT_COUPON_FOOD;
		pOut.WriteInt8(1);
		Write_BuildResources(pOut);
		for (int i = 0; i < 5; ++i)
			pOut.WriteInt8(0);							// cash, bound cash, points, LV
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
