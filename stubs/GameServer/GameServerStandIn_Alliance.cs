// Stand-in for the game server's alliance (guild) replies, part of GameServerStandIn. It keeps no
// guild: a guild is made up from the index the request names (its name, tag and head follow from
// the index), a search finds a few such guilds, and every guild's member list holds the stand-in's
// player (m_nUID) as its head and two other members, so that the client takes itself for a member
// after a create or join reply and can open its alliance screens. The connection keeps what its
// requests told: the name, tag and notice of the alliance created, the buildings placed and the
// relations set (ConnState), and the replies that name them send them back.
using System;
using System.Collections.Generic;

public partial class GameServerStandIn
{
	// The index a created guild gets (RES_ALLIANCE_CREATE); searches find the guilds after it.
	const int				ALLIANCE_IDX		= 1;
	const int				ALLIANCE_SEARCH_CNT	= 3;
	// Other members of every guild's member list (after the player), by UID from this one up.
	const int				ALLIANCE_MEMBER_UID	= 2001;
	const int				ALLIANCE_MEMBER_CNT	= 2;
	const sbyte				ALLIANCE_MEMBER_MAX	= 50;
	// Players out of the guild (to invite, asking to join), by UID from this one up.
	const int				ALLIANCE_PLAYER_UID	= 3001;
	const long				ALLIANCE_POWER		= 1000;
	// Help requests: helps wanted, seconds open.
	const short				ALLIANCE_HELP_MAX	= 5;
	const int				ALLIANCE_HELP_TIME	= 3600;
	// Progress of a research after a donation.
	const int				ALLIANCE_STUDY_EXP	= 100;
	// Each resource in the warehouse; the player's own shop points; the shop's stock: an item of
	// the shop table (ShopData row) and its count.
	const long				ALLIANCE_DEPOT_RES	= 1000;
	const long				ALLIANCE_MY_POINT	= 1000;
	const short				ALLIANCE_SHOP_ITEM	= 120;
	const int				ALLIANCE_SHOP_CNT	= 5;
	// The alliance's points at first: one stocking of the shop's row (GuildShopData row 0, item
	// ALLIANCE_SHOP_ITEM at ALLIANCE_SHOP_PRICE points), and what a stocking adds to the stock.
	const long				ALLIANCE_POINT		= 100;
	const long				ALLIANCE_SHOP_PRICE	= 100;
	const int				ALLIANCE_SHOP_ADD	= 1;
	// A donation puts the donation count's refill time this much later (EtcValue
	// GUILD_STUDY_RES_CNT_TIME / _CASH_CNT_TIME: one donation of the count).
	const int				ALLIANCE_STUDY_SHARE = 3600;
	// Defence a placed building is sent with lost (of 3500 for the main building).
	const int				ALLIANCE_BUILD_LOST	= 1750;
	// The id of the flag made from a picture (RES_ALLIANCE_FLAG_CUSTOM_SET).
	const long				ALLIANCE_CUSTOM_FLAG = 200;
	// The alliance's rally: the first other member gathers troops (for ALLIANCE_RALLY_TIME seconds) to
	// attack a player of another alliance (short, so that a run sees the rally detail's refresh at
	// its end); corps slots on each side.
	const int				ALLIANCE_RALLY_IDX	= 1;
	const int				ALLIANCE_ENEMY_UID	= 4001;
	const sbyte				ALLIANCE_RALLY_MAX	= 5;
	const int				ALLIANCE_RALLY_TIME	= 15;
	// Castle tiles of the rally leader and of its target.
	const short				ALLIANCE_RALLY_X	= 560;
	const short				ALLIANCE_RALLY_Y	= 600;
	const short				ALLIANCE_ENEMY_X	= 640;
	const short				ALLIANCE_ENEMY_Y	= 600;
	// The first id a placed building gets.
	const int				ALLIANCE_BUILD_ID	= 1;
	// The records: a guild found by a search asks for an alliance (ALLIANCE_RES), each member's
	// donation points (day, week, all), a member's tax to the warehouse (food), this long ago.
	const int				ALLIANCE_ASK_IDX	= ALLIANCE_IDX + 1;
	const int				ALLIANCE_DONATION	= 100;
	const int				ALLIANCE_TAX		= 100;
	const int				ALLIANCE_RECORD_AGE	= 3600;
	// The head of a guild not created by the player: this UID plus the guild's index.
	const int				ALLIANCE_LEADER_UID	= 5000;

	private partial class ConnState
	{
		// REQ_ALLIANCE_CREATE: the name, tag and notice typed (null name: none created).
		public string		m_strAllianceName;
		public string		m_strAllianceTag;
		public string		m_strAllianceNotice;
		// REQ_ALLIANCE_BUILD_CREATE: id, building, x, y, time placed, defence lost (none once
		// repaired); less those deleted.
		public readonly List<int[]> m_listAllianceBuild = new List<int[]>();
		public int			m_nAllianceBuildId	= ALLIANCE_BUILD_ID;
		// Guild index and relation (EFriendshipGrade): what REQ_ALLIANCE_RELATIONSHIP_SET set and
		// _ACCEPT accepted, less what _CANCEL cancelled; at first ALLIANCE_ASK_IDX asking.
		public readonly List<int[]> m_listRelation = new List<int[]>()
		{
			new int[] { ALLIANCE_ASK_IDX, (int)EFriendshipGrade.ALLIANCE_RES },
		};
		// The refill times of the donation counts (domestic, military): later by each donation,
		// now again after REQ_ALLIANCE_TECHNOLOGY_CNT_INIT.
		public readonly int[] m_anAllianceStudyTime = new int[2];
		// The time the player joined: set at a create or join, else that of the first
		// REQ_ALLIANCE_TECHNOLOGY_INFO.
		public int			m_nAllianceJoinTime;
		// The alliance's points less the stockings; the shop's stock with those stocked, less what
		// _SHOP_BUY bought.
		public long			m_lAlliancePoint	= ALLIANCE_POINT;
		public int			m_nAllianceShopCnt	= ALLIANCE_SHOP_CNT;
		// The guild the player is in (REQ_ALLIANCE_CREATE: ALLIANCE_IDX, _JOIN: the one joined; 0:
		// none); its flag (REQ_ALLIANCE_FLAG_ICON_SET).
		public int			m_nAllianceIdx;
		public long			m_lAllianceMark;
		// Its members (UID, EGuildMemberGrade), set at a create or join; _INCREASE sets a grade,
		// _KICKOUT takes one out, an accepted _MEMBER_VERIFY adds one.
		public readonly List<int[]> m_listAllianceMember = new List<int[]>();
		// Players invited (REQ_ALLIANCE_INVITE_SEND) and join requests answered (_MEMBER_VERIFY).
		public readonly List<int> m_listAllianceInvited = new List<int>();
		public readonly List<int> m_listAllianceVerified = new List<int>();
		// REQ_ALLIANCE_TECHNOLOGY_CON: points donated to each research (kind << 8 | index);
		// _PRIORITY_SET: the priority research (kind, index).
		public readonly Dictionary<int, int> m_dicAllianceStudy = new Dictionary<int, int>();
		public sbyte		m_byStudyPriority	= (sbyte)EStudyKind.NONE;
		public sbyte		m_byStudyPriorityIdx;
		// The warehouse (less what REQ_ALLIANCE_DEPOT_DIVIDE divided), the corps that joined the
		// rally (REQ_WAR_TAR_TO RALLY_MOVE; -1: none).
		public readonly long[] m_alAllianceDepot = { ALLIANCE_DEPOT_RES, ALLIANCE_DEPOT_RES, ALLIANCE_DEPOT_RES, ALLIANCE_DEPOT_RES, ALLIANCE_DEPOT_RES };
		public sbyte		m_byAllianceRallyCorps = -1;
	}

	partial void Add_Replies_Alliance()
	{
		m_dicReply[EProtocol.REQ_ALLIANCE_SEARCH]		= Reply_AllianceSearch;
		m_dicReply[EProtocol.REQ_ALLIANCE_INFO]			= Reply_AllianceInfo;
		m_dicReply[EProtocol.REQ_ALLIANCE_CREATE]		= Reply_AllianceCreate;
		m_dicReply[EProtocol.REQ_ALLIANCE_JOIN]			= Reply_AllianceJoin;
		m_dicReply[EProtocol.REQ_ALLIANCE_MEMBER_LIST]	= Reply_AllianceMemberList;
		m_dicReply[EProtocol.REQ_ALLIANCE_RELATIONSHIP_SET] = Reply_AllianceRelationshipSet;
		m_dicReply[EProtocol.REQ_ALLIANCE_OPTION_SET]	= Reply_AllianceOptionSet;
		m_dicReply[EProtocol.REQ_ALLIANCE_NAME_CHANGE]	= Reply_AllianceNameChange;
		m_dicReply[EProtocol.REQ_ALLIANCE_FLAG_ICON_SET] = Reply_AllianceFlagIconSet;
		m_dicReply[EProtocol.REQ_ALLIANCE_INVITE_USER_LIST] = Reply_AllianceInviteUserList;
		m_dicReply[EProtocol.REQ_ALLIANCE_MEMBER_VERIFY_LIST] = Reply_AllianceVerifyList;
		m_dicReply[EProtocol.REQ_ALLIANCE_HELP_LIST]	= Reply_AllianceHelpList;
		m_dicReply[EProtocol.REQ_ALLIANCE_TECHNOLOGY_INFO] = Reply_AllianceTechnologyInfo;
		m_dicReply[EProtocol.REQ_ALLIANCE_TECHNOLOGY_CON] = Reply_AllianceTechnologyCon;
		m_dicReply[EProtocol.REQ_ALLIANCE_BUILD_CREATE]	= Reply_AllianceBuildCreate;
		m_dicReply[EProtocol.REQ_ALLIANCE_DEPOT_INFO]	= Reply_AllianceDepotInfo;
		m_dicReply[EProtocol.REQ_ALLIANCE_SHOP_INFO]	= Reply_AllianceShopInfo;
		m_dicReply[EProtocol.REQ_ALLIANCE_SHOP_BUY]		= Reply_AllianceShopBuy;
		m_dicReply[EProtocol.REQ_ALLIANCE_WAR_DO_LIST]	= Reply_AllianceWarDoList;
		m_dicReply[EProtocol.REQ_ALLIANCE_WAR_OBJ_INFO]	= Reply_AllianceWarObjInfo;
		m_dicReply[EProtocol.REQ_WAR_RALLY_INFO]		= Reply_WarRallyInfo;
		m_dicReply[EProtocol.REQ_ALLIANCE_BUILD_INFO]	= Reply_AllianceBuildInfo;
		m_dicReply[EProtocol.REQ_ALLIANCE_BUILD_RECOVERY] = Reply_AllianceBuildRecovery;
		m_dicReply[EProtocol.REQ_ALLIANCE_BUILD_DELETE]	= Reply_AllianceBuildDelete;
		m_dicReply[EProtocol.REQ_ALLIANCE_RELATIONSHIP_INFO] = Reply_AllianceRelationshipInfo;
		m_dicReply[EProtocol.REQ_ALLIANCE_RELATIONSHIP_ACCEPT] = Reply_AllianceRelationshipAccept;
		m_dicReply[EProtocol.REQ_ALLIANCE_RELATIONSHIP_CANCEL] = Reply_AllianceRelationshipCancel;
		m_dicReply[EProtocol.REQ_ALLIANCE_DONATION_RANK] = Reply_AllianceDonationRank;
		m_dicReply[EProtocol.REQ_ALLIANCE_STATE_RECORD]	= Reply_AllianceStateRecord;
		m_dicReply[EProtocol.REQ_ALLIANCE_DEPOT_RECORD]	= Reply_AllianceDepotRecord;
		m_dicReply[EProtocol.REQ_ALLIANCE_COUNT]		= Reply_AllianceCount;
		m_dicReply[EProtocol.REQ_ALLIANCE_FLAG_CUSTOM_SET] = Reply_AllianceFlagCustomSet;
		m_dicReply[EProtocol.REQ_ALLIANCE_HELP_SUPPORT]	= Reply_AllianceHelpSupport;
		m_dicReply[EProtocol.REQ_ALLIANCE_TECHNOLOGY_CNT_INIT] = Reply_AllianceTechnologyCntInit;
		m_dicReply[EProtocol.REQ_ALLIANCE_SHOP_ITEM_SET] = Reply_AllianceShopItemSet;
		m_dicReply[EProtocol.REQ_ALLIANCE_NOTICE_SET]	= Reply_AllianceNoticeSet;
		m_dicReply[EProtocol.REQ_ALLIANCE_INCREASE]		= Reply_AllianceIncrease;
		m_dicReply[EProtocol.REQ_ALLIANCE_KICKOUT]		= Reply_AllianceKickout;
		m_dicReply[EProtocol.REQ_ALLIANCE_INVITE_SEND]	= Reply_AllianceInviteSend;
		m_dicReply[EProtocol.REQ_ALLIANCE_MEMBER_VERIFY] = Reply_AllianceMemberVerify;
		m_dicReply[EProtocol.REQ_ALLIANCE_TECHNOLOGY_PRIORITY_SET] = Reply_AllianceTechnologyPrioritySet;
		m_dicReply[EProtocol.REQ_ALLIANCE_DEPOT_DIVIDE]	= Reply_AllianceDepotDivide;
	}

	// RES_ALLIANCE_COUNT (NetProtocol.ResponseMsg_Alliance_Count_Sync): three i32 counts, as the
	// manage screen's badges read them: the players asking to join (the verify list's, less those
	// answered), the relation requests held (ALLIANCE_RES), none more.
	private void Reply_AllianceCount(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(Alliance_Players(true, t_pConn.m_listAllianceVerified).Count);
		pOut.WriteInt32(t_pConn.m_listRelation.FindAll(an => an[1] == (int)EFriendshipGrade.ALLIANCE_RES).Count);
		pOut.WriteInt32(0);
	}

	// RES_ALLIANCE_FLAG_CUSTOM_SET (Inter_MakeProfile_Img.ImageSet): cash, bound cash, the new
	// flag's id. Request: i32 size, the picture.
	private void Reply_AllianceFlagCustomSet(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		pOut.WriteInt64(ALLIANCE_CUSTOM_FLAG);
	}

	// RES_ALLIANCE_HELP_SUPPORT (Guild_Data.HelpAll): the help daily quest's count (kept with the
	// daily quests' counts), raised by the request helped.
	private void Reply_AllianceHelpSupport(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(++t_pConn.m_anDayCnt[QUESTS_DAY_HELP_AT]);
	}

	// RES_ALLIANCE_TECHNOLOGY_CNT_INIT (Guild_Data.GiveCntInit): cash, bound cash, the refill time
	// of the count named (i8: 0 domestic, 1 military), now: the count full again.
	private void Reply_AllianceTechnologyCntInit(DataParser pReq, DataParser pOut)
	{
		int nMode = pReq.ReadInt8();
		t_pConn.m_anAllianceStudyTime[nMode] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(t_pConn.m_anAllianceStudyTime[nMode]);
	}

	// RES_ALLIANCE_SHOP_ITEM_SET (Inter_Guild_Shop.BuyItem, stocking): the alliance's points less
	// the price, Guild_Shop_Item: the row's item (i16 row sent: the table's one row) with the
	// stock's new count.
	private void Reply_AllianceShopItemSet(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt16();				// GuildShopData row
		t_pConn.m_lAlliancePoint -= ALLIANCE_SHOP_PRICE;
		t_pConn.m_nAllianceShopCnt += ALLIANCE_SHOP_ADD;
		pOut.WriteInt64(t_pConn.m_lAlliancePoint);
		pOut.WriteInt16(ALLIANCE_SHOP_ITEM);
		pOut.WriteInt32(t_pConn.m_nAllianceShopCnt);
	}

	// RES_ALLIANCE_SEARCH (Inter_JoinGuild.Search_Guild): i16 count, Guild_Data.Load_GuildInfo
	// each. The first page (offset 0) holds ALLIANCE_SEARCH_CNT guilds, later pages none.
	private void Reply_AllianceSearch(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();				// search type
		pReq.ReadNameString();			// search text
		int nCnt = pReq.ReadInt32() == 0 ? ALLIANCE_SEARCH_CNT : 0;
		pOut.WriteInt16((short)nCnt);
		for (int i = 0; i < nCnt; ++i)
		{
			Write_AllianceInfo1(pOut, ALLIANCE_IDX + 1 + i);
			Write_AllianceInfo2(pOut, ALLIANCE_IDX + 1 + i);
		}
	}

	// RES_ALLIANCE_INFO (Guild_Data.Check_GuildInfo): i8 load mode, then the parts it names, for the
	// guild index asked for.
	private void Reply_AllianceInfo(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		int nIdx = pReq.ReadInt32();
		pOut.WriteInt8(byMode);
		if (byMode != 2)
			Write_AllianceInfo1(pOut, nIdx);
		if (byMode != 1)
			Write_AllianceInfo2(pOut, nIdx);
	}

	// RES_ALLIANCE_CREATE (Guild_Data.Create): cash, bound cash, the new guild's index. Request:
	// name, tag, notice (kept for the guild's info).
	private void Reply_AllianceCreate(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_strAllianceName = pReq.ReadNameString();
		t_pConn.m_strAllianceTag = pReq.ReadString(GameDefine.MAX_TAG_LENGTH);
		t_pConn.m_strAllianceNotice = pReq.ReadInfoString();
		Set_AllianceJoined(ALLIANCE_IDX);
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(ALLIANCE_IDX);
	}

	// RES_ALLIANCE_JOIN (User_Data.Guild_Join): the index of the guild joined (the one asked for),
	// where the player is a plain member.
	private void Reply_AllianceJoin(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt64();				// invitation mail UID
		int nIdx = pReq.ReadInt32();
		t_pConn.m_strAllianceName = null;
		t_pConn.m_strAllianceNotice = null;
		Set_AllianceJoined(nIdx);
		pOut.WriteInt32(nIdx);
	}

	// The player is in guild nIdx from now: its members as Alliance_Members gives them.
	private void Set_AllianceJoined(int nIdx)
	{
		t_pConn.m_nAllianceIdx = nIdx;
		t_pConn.m_nAllianceJoinTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		t_pConn.m_listAllianceMember.Clear();
		t_pConn.m_listAllianceMember.AddRange(Alliance_Members(nIdx));
	}

	// The members of guild nIdx: the player's guild's as kept; another's: its head and the two
	// plain members (the player too, as the head of the guild it created or a member of one
	// joined, when nIdx is the player's).
	private List<int[]> Alliance_Members(int nIdx)
	{
		if (nIdx == t_pConn.m_nAllianceIdx && t_pConn.m_listAllianceMember.Count > 0)
			return t_pConn.m_listAllianceMember;
		List<int[]> listMember = new List<int[]>();
		int nHead = Alliance_Head(nIdx);
		listMember.Add(new int[] { nHead, (int)EGuildMemberGrade.HEAD_MASTER });
		if (nIdx == t_pConn.m_nAllianceIdx && nHead != m_nUID)
			listMember.Add(new int[] { m_nUID, (int)EGuildMemberGrade.MEMBER });
		for (int i = 0; i < ALLIANCE_MEMBER_CNT; ++i)
			listMember.Add(new int[] { ALLIANCE_MEMBER_UID + i, (int)EGuildMemberGrade.MEMBER });
		return listMember;
	}

	// The head of guild nIdx: the player of the guild it created, else ALLIANCE_LEADER_UID + nIdx.
	private int Alliance_Head(int nIdx)
	{
		return nIdx == ALLIANCE_IDX && t_pConn.m_nAllianceIdx == ALLIANCE_IDX ? m_nUID : ALLIANCE_LEADER_UID + nIdx;
	}

	// RES_ALLIANCE_MEMBER_LIST (Guild_Data.Load_MemberList): i16 count, Load_MemberInfo each, i8
	// member-cap study level: the members of the guild asked for.
	private void Reply_AllianceMemberList(DataParser pReq, DataParser pOut)
	{
		List<int[]> listMember = Alliance_Members(pReq.ReadInt32());
		pOut.WriteInt16((short)listMember.Count);
		foreach (int[] anMember in listMember)
			Write_AllianceMember(pOut, anMember[0], (EGuildMemberGrade)anMember[1]);
		pOut.WriteInt8(0);
	}

	// RES_ALLIANCE_INCREASE (Default_User_Data grade change, nothing read): the member named gets
	// the grade sent.
	private void Reply_AllianceIncrease(DataParser pReq, DataParser pOut)
	{
		int nUID = pReq.ReadInt32();
		sbyte byGrade = pReq.ReadInt8();
		foreach (int[] anMember in t_pConn.m_listAllianceMember)
			if (anMember[0] == nUID)
				anMember[1] = byGrade;
	}

	// RES_ALLIANCE_KICKOUT (Guild_Data.KickOut, nothing read): the member named is out.
	private void Reply_AllianceKickout(DataParser pReq, DataParser pOut)
	{
		int nUID = pReq.ReadInt32();
		t_pConn.m_listAllianceMember.RemoveAll(anMember => anMember[0] == nUID);
	}

	// RES_ALLIANCE_INVITE_SEND (Invite_UserList_Item.InviteBtn, code 0, nothing read): the player
	// named is invited.
	private void Reply_AllianceInviteSend(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_listAllianceInvited.Add(pReq.ReadInt32());
	}

	// RES_ALLIANCE_MEMBER_VERIFY (Guild_Application_List_Item.Verify, nothing read). Request: 0
	// accepted (OKBtn), 1 refused; the player asking: answered, a member if accepted.
	private void Reply_AllianceMemberVerify(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		int nUID = pReq.ReadInt32();
		t_pConn.m_listAllianceVerified.Add(nUID);
		if (byMode == 0)
			t_pConn.m_listAllianceMember.Add(new int[] { nUID, (int)EGuildMemberGrade.MEMBER });
	}

	// RES_ALLIANCE_NOTICE_SET (Guild_Data.NoticeChange, nothing read): the notice sent is kept.
	private void Reply_AllianceNoticeSet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_strAllianceNotice = pReq.ReadInfoString();
	}

	// RES_ALLIANCE_RELATIONSHIP_SET (GuildList_Item.SetUPBtn): the guild asked for with the
	// relation asked for.
	private void Reply_AllianceRelationshipSet(DataParser pReq, DataParser pOut)
	{
		int nIdx = pReq.ReadInt32();
		sbyte byRelation = pReq.ReadInt8();
		Set_AllianceRelation(nIdx, byRelation);
		Write_AllianceRelation(pOut, byRelation, nIdx);
	}

	// RES_ALLIANCE_RELATIONSHIP_INFO (Guild_Data.Load_Friendship): i16 count, Load_RelationInfo each:
	// the connection's relations.
	private void Reply_AllianceRelationshipInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)t_pConn.m_listRelation.Count);
		foreach (int[] anRelation in t_pConn.m_listRelation)
			Write_AllianceRelation(pOut, (sbyte)anRelation[1], anRelation[0]);
	}

	// RES_ALLIANCE_RELATIONSHIP_ACCEPT (Guild_Friendship_State_List_Item.YESBtn, nothing read): the
	// guild named is allied.
	private void Reply_AllianceRelationshipAccept(DataParser pReq, DataParser pOut)
	{
		Set_AllianceRelation(pReq.ReadInt32(), (sbyte)EFriendshipGrade.ALLIANCE);
	}

	// RES_ALLIANCE_RELATIONSHIP_CANCEL (Guild_Data.Remove_FriendshipGuild, nothing read): the
	// relation with the guild named ends.
	private void Reply_AllianceRelationshipCancel(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();				// cancel type
		int nIdx = pReq.ReadInt32();
		t_pConn.m_listRelation.RemoveAll(anRelation => anRelation[0] == nIdx);
	}

	private static void Set_AllianceRelation(int nIdx, sbyte byRelation)
	{
		t_pConn.m_listRelation.RemoveAll(anRelation => anRelation[0] == nIdx);
		t_pConn.m_listRelation.Add(new int[] { nIdx, byRelation });
	}

	// RES_ALLIANCE_OPTION_SET (Guild_Data.OptionChange): the join type and nation sent.
	private void Reply_AllianceOptionSet(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();				// change type
		pOut.WriteInt8(pReq.ReadInt8());
		pOut.WriteInt16(pReq.ReadInt16());
	}

	// RES_ALLIANCE_NAME_CHANGE (Guild_Data.NameChange): the change type sent, cash, bound cash. The
	// name and tag sent are kept.
	private void Reply_AllianceNameChange(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt8(pReq.ReadInt8());
		t_pConn.m_strAllianceName = pReq.ReadNameString();
		t_pConn.m_strAllianceTag = pReq.ReadString(GameDefine.MAX_TAG_LENGTH);
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
	}

	// RES_ALLIANCE_FLAG_ICON_SET (Inter_Guild_Flag_Change.Set_Mark): cash, bound cash, the flag sent
	// (kept).
	private void Reply_AllianceFlagIconSet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_lAllianceMark = pReq.ReadInt64();
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		pOut.WriteInt64(t_pConn.m_lAllianceMark);
	}

	// RES_ALLIANCE_INVITE_USER_LIST (Inter_Guild_Invite.Recommend_List): players to invite (not
	// members) on the first page (offset 0), none on later ones; then an i16 count and the UIDs of
	// the players already invited.
	private void Reply_AllianceInviteUserList(DataParser pReq, DataParser pOut)
	{
		Write_AlliancePlayers(pOut, pReq.ReadInt32() == 0, null);
		pOut.WriteInt16((short)t_pConn.m_listAllianceInvited.Count);
		foreach (int nUID in t_pConn.m_listAllianceInvited)
			pOut.WriteInt32(nUID);
	}

	// RES_ALLIANCE_MEMBER_VERIFY_LIST (Inter_Guild_Join_List.Set_User): players asking to join, less
	// those answered.
	private void Reply_AllianceVerifyList(DataParser pReq, DataParser pOut)
	{
		Write_AlliancePlayers(pOut, true, t_pConn.m_listAllianceVerified);
	}

	// RES_ALLIANCE_HELP_LIST (Guild_Data.Load_HelpList): i16 count, Guild_Help.Load each: the first
	// other member asks for help healing wounded troops, none helped yet, open for a while.
	private void Reply_AllianceHelpList(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(1);
		pOut.WriteInt32(ALLIANCE_MEMBER_UID);
		pOut.WriteInt64(0);
		Write_Fixed(pOut, "Player" + ALLIANCE_MEMBER_UID, GameDefine.MAX_CHR_NAME_LENGTH);
		pOut.WriteInt16(0);								// helped
		pOut.WriteInt16(ALLIANCE_HELP_MAX);
		pOut.WriteInt8((sbyte)EHelpState.CURE);
		pOut.WriteInt16(0);								// building or research
		pOut.WriteInt8(1);								// level
		pOut.WriteInt32((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ALLIANCE_HELP_TIME);
	}

	// RES_ALLIANCE_TECHNOLOGY_INFO (Guild_Data.Sync_GuildStudy): for each kind (domestic, war) i8
	// count, (i8 index, GuildStudyData.Load_Data) each: the researches donated to, at level 0 with
	// the points donated; the refill times of the donation counts kept, the time the player joined
	// (that of the first ask if none), the priority research (EStudyKind.NONE: none).
	private void Reply_AllianceTechnologyInfo(DataParser pReq, DataParser pOut)
	{
		for (int nKind = (int)EStudyKind.GUILD_DOMESTIC; nKind <= (int)EStudyKind.GUILD_WAR; ++nKind)
		{
			List<int> listKey = new List<int>(t_pConn.m_dicAllianceStudy.Keys).FindAll(n => n >> 8 == nKind);
			pOut.WriteInt8((sbyte)listKey.Count);
			foreach (int nKey in listKey)
			{
				pOut.WriteInt8((sbyte)(nKey & 0xff));
				pOut.WriteInt8(0);
				pOut.WriteInt32(t_pConn.m_dicAllianceStudy[nKey]);
			}
		}
		pOut.WriteInt32(t_pConn.m_anAllianceStudyTime[0]);
		pOut.WriteInt32(t_pConn.m_anAllianceStudyTime[1]);
		if (t_pConn.m_nAllianceJoinTime == 0)
			t_pConn.m_nAllianceJoinTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		pOut.WriteInt32(t_pConn.m_nAllianceJoinTime);
		pOut.WriteInt8(t_pConn.m_byStudyPriority);
		pOut.WriteInt8(t_pConn.m_byStudyPriorityIdx);
	}

	// RES_ALLIANCE_TECHNOLOGY_CON (Guild_Data.Give, code 0): the resource spent (food, left as it
	// was), the research donated to (the one asked for) at level 0 with ALLIANCE_STUDY_EXP more than
	// it had, the domestic count's refill time, ALLIANCE_STUDY_SHARE later (from now at the
	// latest).
	private void Reply_AllianceTechnologyCon(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();				// 0: resources, 1: cash
		sbyte byKind = pReq.ReadInt8();
		sbyte byTwins = pReq.ReadInt8();
		t_pConn.m_anAllianceStudyTime[0] = Math.Max(t_pConn.m_anAllianceStudyTime[0], (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()) + ALLIANCE_STUDY_SHARE;
		int nKey = byKind << 8 | byTwins;
		int nExp;
		t_pConn.m_dicAllianceStudy.TryGetValue(nKey, out nExp);
		t_pConn.m_dicAllianceStudy[nKey] = nExp + ALLIANCE_STUDY_EXP;
		pOut.WriteInt8((sbyte)EResItem.FOOD);
		pOut.WriteInt64(t_pConn.m_alRes[(int)EResItem.FOOD]);
		pOut.WriteInt8(byTwins);
		pOut.WriteInt8(0);
		pOut.WriteInt32(t_pConn.m_dicAllianceStudy[nKey]);
		pOut.WriteInt32(t_pConn.m_anAllianceStudyTime[0]);
	}

	// RES_ALLIANCE_TECHNOLOGY_PRIORITY_SET (Guild_Study_List_Item.Set_Priority, nothing read): the
	// research sent (kind, index) is the priority.
	private void Reply_AllianceTechnologyPrioritySet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_byStudyPriority = pReq.ReadInt8();
		t_pConn.m_byStudyPriorityIdx = pReq.ReadInt8();
	}

	// RES_ALLIANCE_BUILD_CREATE (Guild_Data.Build_Create): alliance points kept, cash, bound cash, then
	// WC_GuildBuild.Load_GuildBuild: the building asked for at the tile asked for, standing from now,
	// kept as placed.
	private void Reply_AllianceBuildCreate(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();				// price type
		int[] anBuild = { t_pConn.m_nAllianceBuildId++, pReq.ReadInt16(), pReq.ReadInt16(), pReq.ReadInt16(),
			(int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ALLIANCE_BUILD_LOST };
		t_pConn.m_listAllianceBuild.Add(anBuild);
		pOut.WriteInt64(t_pConn.m_lAlliancePoint);
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		Write_AllianceBuild(pOut, anBuild);
	}

	// RES_ALLIANCE_BUILD_INFO (Guild_Data.Load_BuildList): i16 count, Load_GuildBuild each (the
	// buildings placed), no flag builders, no resource sites, five rebuild times (none).
	private void Reply_AllianceBuildInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)t_pConn.m_listAllianceBuild.Count);
		foreach (int[] anBuild in t_pConn.m_listAllianceBuild)
			Write_AllianceBuild(pOut, anBuild);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		for (int i = 0; i < 5; ++i)
			pOut.WriteInt32(0);
	}

	// RES_ALLIANCE_BUILD_RECOVERY (WC_GuildBuild.Cure). Request: mode, building id. The alliance's
	// points, cash, bound cash, the building as placed, its defence restored (none lost).
	private void Reply_AllianceBuildRecovery(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();				// mode
		int nId = pReq.ReadInt32();
		pOut.WriteInt64(t_pConn.m_lAlliancePoint);
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		int[] anBuild = t_pConn.m_listAllianceBuild.Find(an => an[0] == nId) ?? new int[] { nId, 0, 0, 0, 0, 0 };
		anBuild[5] = 0;
		Write_AllianceBuild(pOut, anBuild);
	}

	// RES_ALLIANCE_BUILD_DELETE (Guild_Data.Build_Destroy): the building named is taken off; -1: no
	// rebuild time.
	private void Reply_AllianceBuildDelete(DataParser pReq, DataParser pOut)
	{
		int nId = pReq.ReadInt32();
		t_pConn.m_listAllianceBuild.RemoveAll(an => an[0] == nId);
		pOut.WriteInt8(-1);
	}

	// RES_MAP_TILE_INFO's alliance buildings (WorldMap_Object.Load_GuildBuild): i16 count,
	// WC_GuildBuild.Data_Load each: the buildings placed, of the alliance created.
	private void Write_AllianceMapBuilds(DataParser pOut)
	{
		pOut.WriteInt16((short)t_pConn.m_listAllianceBuild.Count);
		foreach (int[] anBuild in t_pConn.m_listAllianceBuild)
		{
			pOut.WriteInt32(ALLIANCE_IDX);
			Write_Fixed(pOut, Alliance_Name(ALLIANCE_IDX), GameDefine.MAX_CHR_NAME_LENGTH);
			Write_Fixed(pOut, Alliance_Tag(ALLIANCE_IDX), GameDefine.MAX_TAG_LENGTH);
			Write_AllianceBuild(pOut, anBuild);
			pOut.WriteInt8((sbyte)EMapObjState.IDLE);
			pOut.WriteInt64(0);							// mark
			pOut.WriteInt32(0);							// event HP
		}
	}

	// WC_GuildBuild.Load_GuildBuild: id, building, x, y, defence lost (kept), start, end (built: no
	// time left), dot.
	private static void Write_AllianceBuild(DataParser pOut, int[] anBuild)
	{
		pOut.WriteInt32(anBuild[0]);
		pOut.WriteInt16((short)anBuild[1]);
		pOut.WriteInt16((short)anBuild[2]);
		pOut.WriteInt16((short)anBuild[3]);
		pOut.WriteInt32(anBuild[5]);
		pOut.WriteInt32(anBuild[4]);
		pOut.WriteInt32(anBuild[4]);
		pOut.WriteBoolean(false);
	}

	// RES_ALLIANCE_DONATION_RANK (Inter_Guild_Give_Rank.Load_RankList): i16 count, then UID, picture,
	// 48-byte name, day, week and all points: the player and the first other member (members of
	// the list the client holds).
	private void Reply_AllianceDonationRank(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(2);
		for (int i = 0; i < 2; ++i)
		{
			int nUID = i == 0 ? m_nUID : ALLIANCE_MEMBER_UID;
			pOut.WriteInt32(nUID);
			pOut.WriteInt64(0);
			Write_Fixed(pOut, "Player" + nUID, GameDefine.MAX_CHR_NAME_LENGTH);
			pOut.WriteInt32(ALLIANCE_DONATION * (i + 1));
			pOut.WriteInt32(ALLIANCE_DONATION * (i + 1));
			pOut.WriteInt64(ALLIANCE_DONATION * (i + 1));
		}
	}

	// RES_ALLIANCE_STATE_RECORD (Inter_Guild_History.Load_History): i8 count, Guild_History_Data
	// each: the first other member joined; the player placed each building placed.
	private void Reply_AllianceStateRecord(DataParser pReq, DataParser pOut)
	{
		int nTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - ALLIANCE_RECORD_AGE;
		pOut.WriteInt8((sbyte)(1 + t_pConn.m_listAllianceBuild.Count));
		Write_AllianceRecord(pOut, EGuildChatType.JOIN, ALLIANCE_MEMBER_UID, "Player" + ALLIANCE_MEMBER_UID, 0, nTime);
		foreach (int[] anBuild in t_pConn.m_listAllianceBuild)
			Write_AllianceRecord(pOut, EGuildChatType.BUILD, m_nUID, "Player" + m_nUID, anBuild[1], anBuild[4]);
	}

	// Guild_History_Data: type, two Chat_User (UID, name, tag; the second's UID a building for
	// BUILD), time, grade.
	private static void Write_AllianceRecord(DataParser pOut, EGuildChatType eType, int nUID, string strName, int nUID2, int nTime)
	{
		pOut.WriteInt8((sbyte)eType);
		pOut.WriteInt32(nUID);
		Write_Fixed(pOut, strName, GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Fixed(pOut, Alliance_Tag(ALLIANCE_IDX), GameDefine.MAX_TAG_LENGTH);
		pOut.WriteInt32(nUID2);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);
		pOut.WriteInt32(nTime);
		pOut.WriteInt8(0);
	}

	// RES_ALLIANCE_DEPOT_RECORD (Inter_Tax_History.Load_History): i16 count, Taxrate_History_Data
	// each: the first other member's tax of food to the warehouse.
	private void Reply_AllianceDepotRecord(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(1);
		pOut.WriteInt32(ALLIANCE_MEMBER_UID);
		Write_Fixed(pOut, "Player" + ALLIANCE_MEMBER_UID, GameDefine.MAX_CHR_NAME_LENGTH);
		Write_Fixed(pOut, Alliance_Tag(ALLIANCE_IDX), GameDefine.MAX_TAG_LENGTH);
		pOut.WriteInt8((sbyte)EResItem.FOOD);
		pOut.WriteInt32(ALLIANCE_TAX);
		pOut.WriteInt32((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - ALLIANCE_RECORD_AGE);
	}

	// RES_ALLIANCE_DEPOT_INFO (Inter_Guild_WareHouse.Load_Res): five resources in the warehouse.
	private void Reply_AllianceDepotInfo(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < 5; ++i)
			pOut.WriteInt64(t_pConn.m_alAllianceDepot[i]);
	}

	// RES_ALLIANCE_DEPOT_DIVIDE (Inter_Guild_WareHouse.DisperseBtn, nothing read): the resource sent
	// is divided out of the warehouse.
	private void Reply_AllianceDepotDivide(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_alAllianceDepot[pReq.ReadInt8()] = 0;
	}

	// RES_ALLIANCE_SHOP_INFO (Inter_Guild_Shop.Load_Info): the player's points, the alliance's
	// points, i16 count, Guild_Shop_Item each: one item in stock.
	private void Reply_AllianceShopInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt64(ALLIANCE_MY_POINT);
		pOut.WriteInt64(t_pConn.m_lAlliancePoint);
		pOut.WriteInt16(1);
		pOut.WriteInt16(ALLIANCE_SHOP_ITEM);
		pOut.WriteInt32(t_pConn.m_nAllianceShopCnt);
	}

	// RES_ALLIANCE_SHOP_BUY (Inter_Guild_Shop.BuyItem): User_Data.Set_Bag_Item_Data (the item in
	// stock, the count bought added to the bag), the player's points. The stock is less the count.
	private void Reply_AllianceShopBuy(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt16();				// shop row (the one item in stock)
		int nCnt = pReq.ReadInt32();
		t_pConn.m_nAllianceShopCnt -= nCnt;
		Write_BagItem(pOut, ALLIANCE_SHOP_ITEM, nCnt);
		pOut.WriteInt64(ALLIANCE_MY_POINT);
	}

	// RES_ALLIANCE_WAR_DO_LIST (Guild_Data.Load_War_Data): i16 count, Guild_WarData.Load_Data each,
	// then i16 defence and i16 attack counts. Wars going on (mode 0): the rally, gathering (IDLE),
	// the player's corps in it once it joined; the record (mode 1): none.
	private void Reply_AllianceWarDoList(DataParser pReq, DataParser pOut)
	{
		int nCnt = pReq.ReadInt32() == 0 ? 1 : 0;
		pOut.WriteInt16((short)nCnt);
		for (int i = 0; i < nCnt; ++i)
			Write_AllianceRally(pOut);
		pOut.WriteInt16(0);
		pOut.WriteInt16((short)nCnt);
	}

	// RES_WAR_RALLY_INFO (Guild_WarData.Reset_Data, the rally detail's refresh): the rally's record
	// as the war list sends it.
	private void Reply_WarRallyInfo(DataParser pReq, DataParser pOut)
	{
		Write_AllianceRally(pOut);
	}

	// Guild_WarData.Load_Data: the rally, gathering (IDLE), with the player's corps once it joined.
	private void Write_AllianceRally(DataParser pOut)
	{
		bool bJoined = t_pConn.m_byAllianceRallyCorps >= 0;
		pOut.WriteInt32(ALLIANCE_RALLY_IDX);
		pOut.WriteInt8(0);							// attack scout LV
		pOut.WriteInt8(0);							// defence scout LV
		pOut.WriteInt8((sbyte)EWarData_MyState.RALLY_ATK);
		pOut.WriteInt8((sbyte)ERallyState.IDLE);
		pOut.WriteInt8(ALLIANCE_RALLY_MAX);
		pOut.WriteInt8((sbyte)(bJoined ? 2 : 1));	// attackers: the leader's corps 0 (and the player's)
		pOut.WriteInt32(ALLIANCE_MEMBER_UID);
		pOut.WriteInt8(0);
		if (bJoined)
		{
			pOut.WriteInt32(m_nUID);
			pOut.WriteInt8(t_pConn.m_byAllianceRallyCorps);
		}
		pOut.WriteInt8(1);							// defenders: the target's castle
		pOut.WriteInt32(ALLIANCE_ENEMY_UID);
		pOut.WriteInt8(0);
		pOut.WriteInt8(ALLIANCE_RALLY_MAX);
	}

	// RES_ALLIANCE_WAR_OBJ_INFO (Guild_Data.Load_War_User_Data): i16 count, GuildWar_UserData.Load_Data
	// for each (UID, corps) asked for: the rally leader's corps gathering at its castle, the target
	// at its castle.
	private void Reply_AllianceWarObjInfo(DataParser pReq, DataParser pOut)
	{
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int nCnt = pReq.ReadInt16();
		pOut.WriteInt16((short)nCnt);
		for (int i = 0; i < nCnt; ++i)
		{
			int nUID = pReq.ReadInt32();
			sbyte byCorps = pReq.ReadInt8();
			bool bEnemy = nUID == ALLIANCE_ENEMY_UID;
			pOut.WriteInt64(0);							// picture
			pOut.WriteInt32(nUID);
			pOut.WriteInt8(byCorps);
			pOut.WriteInt16(HQ_LV);
			Write_Fixed(pOut, "Player" + nUID, GameDefine.MAX_CHR_NAME_LENGTH);
			pOut.WriteInt64(0);							// alliance mark
			Write_Fixed(pOut, string.Empty, GameDefine.MAX_TAG_LENGTH);			// alliance tag
			Write_Fixed(pOut, string.Empty, GameDefine.MAX_NAME_LENGTH);		// alliance name
			pOut.WriteInt16(bEnemy ? ALLIANCE_ENEMY_X : ALLIANCE_RALLY_X);
			pOut.WriteInt16(bEnemy ? ALLIANCE_ENEMY_Y : ALLIANCE_RALLY_Y);
			pOut.WriteInt8(0);							// formation
			for (int j = 0; j < 8; ++j)
				pOut.WriteInt8((sbyte)EArmyType.NEAR_ARMY);
			pOut.WriteInt32(nNow);
			pOut.WriteInt32(nNow + ALLIANCE_RALLY_TIME);
		}
	}

	// Guild_Data.Load_GuildInfo1: the guild of index nIdx, its flag (the player's: as set, others
	// the built-in one), its head.
	private void Write_AllianceInfo1(DataParser pOut, int nIdx)
	{
		pOut.WriteInt32(nIdx);
		pOut.WriteInt64(nIdx == t_pConn.m_nAllianceIdx ? t_pConn.m_lAllianceMark : 0);
		Write_Fixed(pOut, Alliance_Tag(nIdx), GameDefine.MAX_TAG_LENGTH);
		Write_Name(pOut, Alliance_Name(nIdx));
		pOut.WriteInt32(Alliance_Head(nIdx));
		Write_Name(pOut, "Player" + Alliance_Head(nIdx));
		pOut.WriteInt64(ALLIANCE_POWER);
		pOut.WriteInt64(0);								// kills
		pOut.WriteInt16(1);								// size
		pOut.WriteInt16(0);								// nation
	}

	// Guild_Data.Load_GuildInfo2: member count and cap, ranks, notice, points.
	private void Write_AllianceInfo2(DataParser pOut, int nIdx)
	{
		pOut.WriteInt8((sbyte)Alliance_Members(nIdx).Count);
		pOut.WriteInt8(ALLIANCE_MEMBER_MAX);
		for (int i = 0; i < 3; ++i)
			pOut.WriteInt32(1);							// power, kill and size rank
		Write_Info(pOut, nIdx == t_pConn.m_nAllianceIdx && t_pConn.m_strAllianceNotice != null ? t_pConn.m_strAllianceNotice : string.Empty);
		pOut.WriteInt64(0);								// points
	}

	// The tag and name of guild nIdx: the ones typed (at its creation or a rename) for the player's
	// guild, else made from nIdx.
	private static string Alliance_Tag(int nIdx)
	{
		return nIdx == t_pConn.m_nAllianceIdx && t_pConn.m_strAllianceName != null ? t_pConn.m_strAllianceTag : "G" + nIdx.ToString("00");
	}

	private static string Alliance_Name(int nIdx)
	{
		return nIdx == t_pConn.m_nAllianceIdx && t_pConn.m_strAllianceName != null ? t_pConn.m_strAllianceName : "Alliance" + nIdx;
	}

	// Guild_Data.Load_RelationInfo: relation, then the guild of index nIdx with 48-byte names.
	private void Write_AllianceRelation(DataParser pOut, sbyte byRelation, int nIdx)
	{
		pOut.WriteInt8(byRelation);
		pOut.WriteInt32(nIdx);
		pOut.WriteInt64(0);
		Write_Fixed(pOut, Alliance_Tag(nIdx), GameDefine.MAX_TAG_LENGTH);
		Write_Fixed(pOut, Alliance_Name(nIdx), GameDefine.MAX_NAME_LENGTH);
		pOut.WriteInt32(Alliance_Head(nIdx));
		Write_Fixed(pOut, "Player" + Alliance_Head(nIdx), GameDefine.MAX_CHR_NAME_LENGTH);
		pOut.WriteInt8((sbyte)(1 + ALLIANCE_MEMBER_CNT));
		pOut.WriteInt8(ALLIANCE_MEMBER_MAX);
		pOut.WriteInt64(ALLIANCE_POWER);
		pOut.WriteInt16(0);
	}

	// Default_User_Data.Load_MemberInfo: UID, picture, 48-byte name, power, last login (0: online),
	// grade.
	private static void Write_AllianceMember(DataParser pOut, int nUID, EGuildMemberGrade eGrade)
	{
		pOut.WriteInt32(nUID);
		pOut.WriteInt64(0);
		Write_Fixed(pOut, "Player" + nUID, GameDefine.MAX_CHR_NAME_LENGTH);
		pOut.WriteInt64(ALLIANCE_POWER);
		pOut.WriteInt32(0);
		pOut.WriteInt8((sbyte)eGrade);
	}

	// The players out of the guild (none if !bAny), less the members and those in listLess.
	private static List<int> Alliance_Players(bool bAny, List<int> listLess)
	{
		List<int> listUID = new List<int>();
		for (int i = 0; bAny && i < ALLIANCE_MEMBER_CNT; ++i)
		{
			int nUID = ALLIANCE_PLAYER_UID + i;
			if (!t_pConn.m_listAllianceMember.Exists(anMember => anMember[0] == nUID) && (listLess == null || !listLess.Contains(nUID)))
				listUID.Add(nUID);
		}
		return listUID;
	}

	// i16 count, Default_User_Data.Load_Invite_UserInfo each: Alliance_Players.
	private static void Write_AlliancePlayers(DataParser pOut, bool bAny, List<int> listLess)
	{
		List<int> listUID = Alliance_Players(bAny, listLess);
		pOut.WriteInt16((short)listUID.Count);
		foreach (int nUID in listUID)
		{
			pOut.WriteInt32(nUID);
			pOut.WriteInt64(0);
			Write_Fixed(pOut, "Player" + nUID, GameDefine.MAX_CHR_NAME_LENGTH);
			pOut.WriteInt64(ALLIANCE_POWER);
			pOut.WriteInt16(0);
		}
	}
}
