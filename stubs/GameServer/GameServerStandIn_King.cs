// Stand-in for the game server's king castle (siege) and ranking replies, part of GameServerStandIn.
// It keeps no siege and no ranking. The king castle has no holder, unless the setting GAME_KING=1
// (m_bKing) makes the stand-in's player (m_nUID) its king after a finished siege: then the siege is
// on (the config's apply flag) and the world map shows the king castle. A change on the king's
// screen is answered with the value sent and the time from which the next change is allowed
// (KING_CHANGE_WAIT on); a user search finds the stand-in player named, or two players; the
// rankings hold the same three players (the stand-in's player last) and two alliances, for the
// client to sort.
using System;
using System.Collections.Generic;

public partial class GameServerStandIn
{
	// Seconds after a change of tax, resource, gift or grade before the next one is allowed.
	const int				KING_CHANGE_WAIT	= 3600;
	// The packages the king hands out (victory, defeat, periodic), each of one ShopData row, so many
	// a siege.
	const int				KING_PACK_CNT		= 3;
	const sbyte				KING_PACK_MAX		= 3;
	const short				KING_PACK_ITEM		= 120;
	// The royal gifts to choose from (ShopData rows).
	static readonly short[]	s_ashKingGift		= { 120, 121 };
	// Players a search finds and who rank with the player, with power, kills, HQ level and level
	// that each rank them in another order; the stand-in's player ranks last on every list.
	static readonly int[]	s_anKingOtherUID	= { 2001, 2002 };
	static readonly long[][] s_alKingOtherValue	= { new long[] { 3000, 10, 5, 20 }, new long[] { 2000, 50, 8, 10 } };
	// The player's own rank among the three (RES_RANKING_INFO's power rank).
	const int				KING_OWN_RANK		= 3;
	// Alliances ranked: index, power, kills, size (each list in another order).
	static readonly long[][] s_alKingAlliance	= { new long[] { 1, 5000, 5, 10 }, new long[] { 2, 4000, 40, 20 } };
	// Past kings (RES_ATK_CASTLE_EMPEROR_RECORD), one a generation.
	static readonly int[]	s_anKingPastUID		= { 2001, 2002 };
	// The king castle on the world map (with the king): its number (one no other map object of the
	// stand-in has); it stands at the middle of the map (Inter_Base.Go_KingTower).
	const int				KING_CASTLE_ID		= 9000;
	// The emperor's flag beside the king castle: its map id, at the tile the client's own jumps to
	// it name (Day_PopUp GO_ROYAL_FLAG_EMPEROR_GIFT, Quest_Data), a king tower of building 36
	// (WorldObj_KingTower: EMPEROR_FLAG).
	const int				KING_FLAG_ID		= 9001;
	const short				KING_FLAG_X			= 599;
	const short				KING_FLAG_Y			= 597;
	// RES_MAP_CLICK_INFO's out code when the king castle's click data follows.
	const ushort			KING_CLICK_DATA		= 3;
	// The stand-in's players are named this and their UID (as in the other replies).
	const string			KING_PLAYER_NAME	= "Player";
	// Fixed-size text fields of the siege records.
	const int				KING_NAME_FIELD		= 48;
	const int				KING_TAG_FIELD		= 3;

	// GAME_KING=1 (or set before the client starts): the stand-in's player holds the king castle
	// (the siege has ended).
	public bool				m_bKing;

	private partial class ConnState
	{
		// REQ_ATK_CASTLE_GRADE_SET: grade, holder, time of the next change (one holder a grade).
		public readonly List<int[]> m_listKingGrade = new List<int[]>();
		// _NAME_SET, _NATION_SET, _RES_SET (and the time of its next change).
		public string		m_strKingWorldName	= string.Empty;
		public short		m_shKingNation;
		public sbyte		m_byKingRes			= (sbyte)EResItem.NONE;
		public int			m_nKingResTime;
		// _TAX_SET and _REWARD_SET (the gift chosen), each with the time of its next change.
		public sbyte		m_byKingTax;
		public int			m_nKingTaxTime;
		public sbyte		m_byKingGift;
		public int			m_nKingGiftTime;
		// _PACKAGE_SET: the packages left of each.
		public readonly sbyte[] m_abyKingPack	= { KING_PACK_MAX, KING_PACK_MAX, KING_PACK_MAX };
	}

	partial void Add_Replies_King()
	{
		m_bKing = Environment.GetEnvironmentVariable("GAME_KING") == "1";

		m_dicReply[EProtocol.REQ_ATK_CASTLE_INFO]			= Reply_AtkCastleInfo;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_GRADE_INFO]		= Reply_AtkCastleGradeInfo;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_GRADE_SET]		= Reply_AtkCastleGradeSet;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_BASE_INFO]		= Reply_AtkCastleBaseInfo;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_RES_SET]		= Reply_AtkCastleResSet;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_NAME_SET]		= Reply_AtkCastleNameSet;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_NATION_SET]		= Reply_AtkCastleNationSet;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_OTHER_INFO]		= Reply_AtkCastleOtherInfo;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_PACKAGE_SET]	= Reply_AtkCastlePackageSet;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_TAX_SET]		= Reply_AtkCastleTaxSet;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_REWARD_SET]		= Reply_AtkCastleRewardSet;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_EMPEROR_RECORD]	= Reply_AtkCastleEmperorRecord;
		m_dicReply[EProtocol.REQ_ATK_CASTLE_REWARD_GET]		= Reply_AtkCastleRewardGet;
		m_dicReply[EProtocol.REQ_USER_SEARCH]				= Reply_UserSearch;
		m_dicReply[EProtocol.REQ_RANKING_INFO]				= Reply_RankingInfo;
		m_dicReply[EProtocol.REQ_RANKING_LORD_TOP]			= Reply_RankingLordTop;
		m_dicReply[EProtocol.REQ_RANKING_ALLIANCE_TOP]		= Reply_RankingAllianceTop;

		ReplyBuilder fnConfig = m_dicReply[EProtocol.REQ_CONFIG_INFO];
		m_dicReply[EProtocol.REQ_CONFIG_INFO] = (pReq, pOut) => Reply_ConfigInfo_King(fnConfig, pReq, pOut);
		ReplyBuilder fnTile;
		if (m_dicReply.TryGetValue(EProtocol.REQ_MAP_TILE_INFO, out fnTile))
			m_dicReply[EProtocol.REQ_MAP_TILE_INFO] = (pReq, pOut) => Reply_MapTileInfo_King(fnTile, pReq, pOut);
		ReplyBuilder fnClick;
		m_dicReply.TryGetValue(EProtocol.REQ_MAP_CLICK_INFO, out fnClick);
		m_dicReply[EProtocol.REQ_MAP_CLICK_INFO] = (pReq, pOut) => Reply_MapClickInfo_King(fnClick, pReq, pOut);
	}

	#region 공성
	// RES_CONFIG_INFO of the other replies; with the king, the siege is on (the last field, the
	// siege apply flag, true).
	private void Reply_ConfigInfo_King(ReplyBuilder fnPrev, DataParser pReq, DataParser pOut)
	{
		fnPrev(pReq, pOut);
		if (!m_bKing)
			return;
		pOut.m_nOffset -= 1;
		pOut.WriteBoolean(true);
	}

	// RES_MAP_TILE_INFO of the other replies; with the king, the king castle and the emperor's flag
	// stand among the map's objects (in place of the other replies' empty king tower list, before
	// the empty rebel list).
	private void Reply_MapTileInfo_King(ReplyBuilder fnPrev, DataParser pReq, DataParser pOut)
	{
		fnPrev(pReq, pOut);
		if (!m_bKing)
			return;
		pOut.m_nOffset -= 4;
		if (pOut.ReadInt32() != 0)
			return;
		pOut.m_nOffset -= 4;
		pOut.WriteInt16(2);
		pOut.WriteInt32(KING_CASTLE_ID);
		pOut.WriteInt16((short)EBuildName.WORLD_KING_CASTLE);
		pOut.WriteInt16(CASTLE_X);
		pOut.WriteInt16(CASTLE_Y);
		Write_KingHolder(pOut);
		pOut.WriteInt32(KING_FLAG_ID);
		pOut.WriteInt16((short)EBuildName.WORLD_GUILD_ADD_SIZE);
		pOut.WriteInt16(KING_FLAG_X);
		pOut.WriteInt16(KING_FLAG_Y);
		Write_KingHolder(pOut);
		pOut.WriteInt16(0);								// rebels
	}

	// The king castle's holder in the map replies: no alliance, name or tag, idle.
	private void Write_KingHolder(DataParser pOut)
	{
		pOut.WriteInt32(0);								// holding alliance
		Write_Fixed(pOut, string.Empty, KING_NAME_FIELD);
		Write_Fixed(pOut, string.Empty, KING_TAG_FIELD);
		pOut.WriteInt32(0);
		pOut.WriteInt8((sbyte)EMapObjState.IDLE);
	}

	// RES_MAP_CLICK_INFO: for the king castle and the emperor's flag (WC_KingTower.Load_Click_Info),
	// out code 3 and the holder, none; for any other object that of the other replies (or the
	// default).
	private void Reply_MapClickInfo_King(ReplyBuilder fnPrev, DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt16();								// server
		int nMapUID = pReq.ReadInt32();
		pReq.m_nOffset = 0;
		if (!m_bKing || (nMapUID != KING_CASTLE_ID && nMapUID != KING_FLAG_ID))
		{
			if (fnPrev != null)
				fnPrev(pReq, pOut);
			else
				pOut.m_nOffset += DEFAULT_PAYLOAD_SIZE;
			return;
		}
		pOut.m_nOffset -= 2;
		pOut.WriteUInt16(KING_CLICK_DATA);
		Write_KingHolder(pOut);
	}

	// RES_ATK_CASTLE_INFO (AtkCastleInfo.Load_AtkCastleInfo): siege times, holding alliance, castle
	// holder and state, seal position, the king's name. The king: the player, the siege ended.
	private void Reply_AtkCastleInfo(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt32(0);							// next siege, siege start, siege end, alliance
		pOut.WriteInt64(0);								// alliance mark
		Write_Fixed(pOut, string.Empty, KING_TAG_FIELD);
		Write_Fixed(pOut, string.Empty, KING_NAME_FIELD);
		pOut.WriteInt32(0);								// seal start
		pOut.WriteInt32(m_bKing ? m_nUID : 0);
		pOut.WriteInt8((sbyte)(m_bKing ? EAtkCastleState.SIEGE_END : EAtkCastleState.IDLE));
		pOut.WriteInt16(0);								// seal x
		pOut.WriteInt16(0);								// seal y
		Write_Fixed(pOut, m_bKing ? KING_PLAYER_NAME + m_nUID : string.Empty, KING_NAME_FIELD);
	}

	// RES_ATK_CASTLE_GRADE_INFO (User_Data.Load_AtkCastleGrade, Inter_King_Manage.Load_UserData):
	// the grade holders: the king, if any, and for the whole list (mode 0) the grades given.
	private void Reply_AtkCastleGradeInfo(DataParser pReq, DataParser pOut)
	{
		bool bAll = pReq.ReadInt32() == 0;
		pOut.WriteInt8((sbyte)((m_bKing ? 1 : 0) + (bAll ? t_pConn.m_listKingGrade.Count : 0)));
		if (m_bKing)
			King_WriteGrade(pOut, (sbyte)EAtkCastleUserGrade.EMPEROR, m_nUID, 0);
		if (bAll)
			foreach (int[] anGrade in t_pConn.m_listKingGrade)
				King_WriteGrade(pOut, (sbyte)anGrade[0], anGrade[1], anGrade[2]);
	}

	// RES_ATK_CASTLE_GRADE_SET (ACUserGrade_List_Item.DetailInfoBtn): the grade given, then the
	// player who holds it now (kept).
	private void Reply_AtkCastleGradeSet(DataParser pReq, DataParser pOut)
	{
		int nUID = pReq.ReadInt32();
		sbyte byGrade = (sbyte)pReq.ReadInt32();
		int nNext = King_NextChange();
		t_pConn.m_listKingGrade.RemoveAll(anGrade => anGrade[0] == byGrade);
		t_pConn.m_listKingGrade.Add(new int[] { byGrade, nUID, nNext });
		pOut.WriteInt8(byGrade);
		King_WriteGrade(pOut, byGrade, nUID, nNext);
	}

	// RES_ATK_CASTLE_BASE_INFO (Inter_King_Manage.Load_WorldData): world name, nation, chosen
	// resource, when it may change: as set.
	private void Reply_AtkCastleBaseInfo(DataParser pReq, DataParser pOut)
	{
		Write_Fixed(pOut, t_pConn.m_strKingWorldName, KING_NAME_FIELD);
		pOut.WriteInt16(t_pConn.m_shKingNation);
		pOut.WriteInt8(t_pConn.m_byKingRes);
		pOut.WriteInt32(t_pConn.m_nKingResTime);
	}

	// RES_ATK_CASTLE_NAME_SET / _NATION_SET (Inter_King_Manage.WorldNameChange /
	// WorldNationChange, nothing read): the name or nation sent is kept.
	private void Reply_AtkCastleNameSet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_strKingWorldName = pReq.ReadNameString();
	}

	private void Reply_AtkCastleNationSet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_shKingNation = pReq.ReadInt16();
	}

	// RES_ATK_CASTLE_RES_SET / _TAX_SET / _REWARD_SET: the value sent (one byte, kept), when the
	// next change is allowed.
	private void Reply_AtkCastleResSet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_byKingRes = pReq.ReadInt8();
		t_pConn.m_nKingResTime = King_NextChange();
		pOut.WriteInt8(t_pConn.m_byKingRes);
		pOut.WriteInt32(t_pConn.m_nKingResTime);
	}

	private void Reply_AtkCastleTaxSet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_byKingTax = pReq.ReadInt8();
		t_pConn.m_nKingTaxTime = King_NextChange();
		pOut.WriteInt8(t_pConn.m_byKingTax);
		pOut.WriteInt32(t_pConn.m_nKingTaxTime);
	}

	private void Reply_AtkCastleRewardSet(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_byKingGift = pReq.ReadInt8();
		t_pConn.m_nKingGiftTime = King_NextChange();
		pOut.WriteInt8(t_pConn.m_byKingGift);
		pOut.WriteInt32(t_pConn.m_nKingGiftTime);
	}

	// RES_ATK_CASTLE_OTHER_INFO (Inter_King_Manage.Load_ItemData): the three packages (most, left),
	// the royal gifts, the tax and the gift chosen with the times of their next changes.
	private void Reply_AtkCastleOtherInfo(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < KING_PACK_CNT; ++i)
		{
			Write_Fixed(pOut, "Package" + i, KING_NAME_FIELD);
			pOut.WriteInt8(1);
			King_WritePackItem(pOut, KING_PACK_ITEM);
			pOut.WriteInt8(KING_PACK_MAX);
			pOut.WriteInt8(t_pConn.m_abyKingPack[i]);
		}
		pOut.WriteInt8((sbyte)s_ashKingGift.Length);
		foreach (short shItem in s_ashKingGift)
			King_WritePackItem(pOut, shItem);
		pOut.WriteInt8(t_pConn.m_byKingTax);
		pOut.WriteInt32(t_pConn.m_nKingTaxTime);
		pOut.WriteInt8(t_pConn.m_byKingGift);
		pOut.WriteInt32(t_pConn.m_nKingGiftTime);
	}

	// RES_ATK_CASTLE_PACKAGE_SET (King_Manage_Package_Item.GiveBtn): the packages left, the one
	// given one fewer (kept).
	private void Reply_AtkCastlePackageSet(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt32();								// to whom
		int nPack = pReq.ReadInt32();
		if (nPack >= 0 && nPack < KING_PACK_CNT)
			--t_pConn.m_abyKingPack[nPack];
		for (int i = 0; i < KING_PACK_CNT; ++i)
			pOut.WriteInt8(t_pConn.m_abyKingPack[i]);
	}

	// RES_ATK_CASTLE_REWARD_GET (User_Data.GetEmperorGift: Load_Post_Get_Item): no resource, cash,
	// point or level change; the bag entry and the item received of the royal gift set (the first,
	// as RES_ATK_CASTLE_OTHER_INFO sends it), one; no generals or treasures.
	private void Reply_AtkCastleRewardGet(DataParser pReq, DataParser pOut)
	{
		for (int i = 0; i < 6; ++i)
			pOut.WriteInt8(0);
		pOut.WriteInt16(1);
		Write_BagItem(pOut, s_ashKingGift[0], 1);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(1);
		pOut.WriteInt8((sbyte)EItemKind.SHOP);
		pOut.WriteInt16(s_ashKingGift[0]);
		pOut.WriteInt32(0);
		pOut.WriteInt32(1);
	}

	// RES_ATK_CASTLE_EMPEROR_RECORD (Inter_King_History.Load_History): the past kings.
	private void Reply_AtkCastleEmperorRecord(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)s_anKingPastUID.Length);
		for (int i = 0; i < s_anKingPastUID.Length; ++i)
		{
			pOut.WriteInt32(i + 1);						// generation
			pOut.WriteInt32(s_anKingPastUID[i]);
			pOut.WriteInt64(0);
			Write_Fixed(pOut, KING_PLAYER_NAME + s_anKingPastUID[i], KING_NAME_FIELD);
			Write_Fixed(pOut, string.Empty, KING_TAG_FIELD);
			pOut.WriteInt32(0);
		}
	}
	#endregion

	#region 검색 / 랭킹
	// RES_USER_SEARCH (Inter_King_Manage.SearchBtn / Select_User): i8 count, the players found: the
	// one searched for when the name is a stand-in player's ("Player<uid>"), else the two others.
	private void Reply_UserSearch(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();								// kind
		string strName = pReq.ReadNameString();
		int nUID;
		if (strName.StartsWith(KING_PLAYER_NAME) && int.TryParse(strName.Substring(KING_PLAYER_NAME.Length), out nUID))
		{
			pOut.WriteInt8(1);
			King_WriteUser(pOut, nUID, new long[4]);
			return;
		}
		pOut.WriteInt8((sbyte)s_anKingOtherUID.Length);
		for (int i = 0; i < s_anKingOtherUID.Length; ++i)
			King_WriteUser(pOut, s_anKingOtherUID[i], s_alKingOtherValue[i]);
	}

	// RES_RANKING_INFO (User_Data.Sync_RankInfo): session, then the statistics; the first is the
	// power rank.
	private void Reply_RankingInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt64(0);
		pOut.WriteInt32(KING_OWN_RANK);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt32(0);
		for (int i = 0; i < 3; ++i)
			pOut.WriteInt64(0);
		pOut.WriteInt32(0);
	}

	// RES_RANKING_LORD_TOP (Inter_Ranking.LoadUserRank): own rank (the client finds it), the players.
	private void Reply_RankingLordTop(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(0);
		pOut.WriteInt16((short)(s_anKingOtherUID.Length + 1));
		for (int i = 0; i < s_anKingOtherUID.Length; ++i)
			King_WriteUser(pOut, s_anKingOtherUID[i], s_alKingOtherValue[i]);
		King_WriteUser(pOut, m_nUID, new long[] { 0, 0, HQ_LV, USER_LV });
	}

	// RES_RANKING_ALLIANCE_TOP (Inter_Ranking.LoadGuildRank): own rank, the alliances
	// (Guild_Data.Load_GuildInfo1).
	private void Reply_RankingAllianceTop(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(0);
		pOut.WriteInt16((short)s_alKingAlliance.Length);
		foreach (long[] alGuild in s_alKingAlliance)
		{
			pOut.WriteInt32((int)alGuild[0]);
			pOut.WriteInt64(0);							// mark
			Write_Fixed(pOut, "G" + alGuild[0].ToString("00"), KING_TAG_FIELD);
			Write_Name(pOut, "Alliance" + alGuild[0]);
			pOut.WriteInt32(s_anKingOtherUID[0]);		// head
			Write_Name(pOut, KING_PLAYER_NAME + s_anKingOtherUID[0]);
			pOut.WriteInt64(alGuild[1]);
			pOut.WriteInt64(alGuild[2]);
			pOut.WriteInt16((short)alGuild[3]);
			pOut.WriteInt16(0);							// nation
		}
	}
	#endregion

	#region 쓰기
	// A grade holder: grade, UID, picture, name, alliance tag, time of the grade's next change.
	private static void King_WriteGrade(DataParser pOut, sbyte byGrade, int nUID, int nNextChange)
	{
		pOut.WriteInt8(byGrade);
		pOut.WriteInt32(nUID);
		pOut.WriteInt64(0);
		Write_Fixed(pOut, KING_PLAYER_NAME + nUID, KING_NAME_FIELD);
		Write_Fixed(pOut, string.Empty, KING_TAG_FIELD);
		pOut.WriteInt32(nNextChange);
	}

	// An item of a package or gift: type, ShopData row, grade or id, count 1.
	private static void King_WritePackItem(DataParser pOut, short shItem)
	{
		pOut.WriteInt8(0);
		pOut.WriteInt16(shItem);
		pOut.WriteInt32(0);
		pOut.WriteInt32(1);
	}

	// Default_User_Data.Load_UserInfo1: a player with no alliance; power, kills, HQ level, level.
	private static void King_WriteUser(DataParser pOut, int nUID, long[] alValue)
	{
		pOut.WriteInt32(nUID);
		pOut.WriteInt64(0);
		Write_Name(pOut, KING_PLAYER_NAME + nUID);
		pOut.WriteInt32(0);
		Write_Fixed(pOut, string.Empty, KING_TAG_FIELD);
		Write_Name(pOut, string.Empty);
		pOut.WriteInt64(alValue[0]);
		pOut.WriteInt64(alValue[1]);
		pOut.WriteInt8((sbyte)alValue[2]);
		pOut.WriteInt16((short)alValue[3]);
		pOut.WriteInt16(0);								// nation
	}

	private static int King_NextChange()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + KING_CHANGE_WAIT;
	}
	#endregion
}
