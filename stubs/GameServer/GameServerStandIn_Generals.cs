// Stand-in for the game server's general and treasure replies, part of GameServerStandIn. The lists
// hold a few fixed rows (GEN_ROWS, TR_ROWS, MARKET_ROWS), the city gets the general buildings next
// to the other buildings, and a reply about a general or treasure sends that row back (found by the
// UID the request names). A level up, limit break or enhance sends back the result it asked for
// (the level up's by the game's own General.VirtualLvUp); each general a request names is kept per
// connection with what the requests set on it (treasure, beads, posting, market), and every reply
// that lists it sends it as kept.
using System;
using System.Collections.Generic;

public partial class GameServerStandIn
{
	// The general buildings (BuildData rows: 10 general hall, 11 general market, 12 treasury) and the
	// city plots they stand on.
	static readonly short[]		GEN_BUILDS			= { 10, 11, 12 };
	static readonly short[]		GEN_BUILD_TILES		= { 21, 22, 23 };
	const sbyte					GEN_BUILD_LV		= 1;

	// The player's generals (User_Data.LoadGenList): UID, treasure UID, LV, GenData row, state. 101 is
	// at the level cap of its 2-star row (it can break its limit and take stat beads) and carries
	// treasure 201; 102 is the same row at LV 1 (the limit-break material); 103-106 plain ones to
	// train with and to compose; 107 is on the market (RES_GEN_MARKET_MYLIST, at MY_MARKET_PRICE).
	static readonly long[][]	GEN_ROWS			=
	{
		new long[] { 101, 201, 10, 2, (long)EGenState.IDLE },
		new long[] { 102, 0, 1, 2, (long)EGenState.IDLE },
		new long[] { 103, 0, 1, 1, (long)EGenState.IDLE },
		new long[] { 104, 0, 1, 1, (long)EGenState.IDLE },
		new long[] { 105, 0, 1, 1, (long)EGenState.IDLE },
		new long[] { 106, 0, 1, 1, (long)EGenState.IDLE },
		new long[] { 107, 0, 1, 1, (long)EGenState.MARKET },
	};
	const int					MY_MARKET_PRICE		= 300;
	// The player's treasures (User_Data.LoadTrList): UID, general UID, TreasureData row, LV.
	static readonly long[][]	TR_ROWS				=
	{
		new long[] { 201, 101, 1, 0 },
		new long[] { 202, 0, 1, 0 },
		new long[] { 203, 0, 2, 0 },
	};
	// Generals of other players on the market (Gen_MarketInfo): market UID, price, GenData row, its
	// grade (a search names one). The second costs more than the player's cash (CASH).
	static readonly long[][]	MARKET_ROWS			=
	{
		new long[] { 301, 100, 1, (long)EGrade.STAR_1 },
		new long[] { 302, 99999, 2, (long)EGrade.STAR_2 },
	};
	// GenData rows of generals the player owned once (RES_GEN_PICBOOK, the collection).
	static readonly short[]		PICBOOK_ROWS		= { 3 };
	// A composed general (RES_GEN_MIX) gets this UID above the first material the request names,
	// GenData row 2.
	const long					MIX_UID_ADD			= 1000;
	const short					MIX_GEN_IDX			= 2;
	// Market rows end this long after now; a bead set gets this value (Inter_Gen_AddStat).
	const int					MARKET_TIME			= 24 * 3600;
	const sbyte					BEAD_VALUE			= 1;

	// What the requests of one connection set: the generals they named (by UID), the generals used
	// up, the treasures' levels enhanced to (by UID), the market rows bought, the general posted on
	// each building's plot.
	private partial class ConnState
	{
		public readonly Dictionary<long, General>	m_dicGen	= new Dictionary<long, General>();
		public readonly HashSet<long>				m_setUsed	= new HashSet<long>();
		public readonly Dictionary<long, sbyte>		m_dicTrLV	= new Dictionary<long, sbyte>();
		public readonly HashSet<long>				m_setBought	= new HashSet<long>();
		public readonly Dictionary<int, long>		m_dicGenTile	= new Dictionary<int, long>();
	}

	partial void Add_Replies_Generals()
	{
		for (int i = 0; i < GEN_BUILDS.Length; ++i)
			m_listCityBuild.Add(new CityBuild(GEN_BUILD_TILES[i], GEN_BUILDS[i], GEN_BUILD_LV, EBuildState.NORMAL));
		m_dicReply[EProtocol.REQ_GEN_LIST]			= Reply_GenList;
		m_dicReply[EProtocol.REQ_TREASURE_LIST]		= Reply_TreasureList;
		m_dicReply[EProtocol.REQ_GEN_PICBOOK]		= Reply_GenPicbook;
		m_dicReply[EProtocol.REQ_GEN_EXP_UP]		= Reply_GenExpUp;
		m_dicReply[EProtocol.REQ_GEN_LIMIT_UP]		= Reply_GenLimitUp;
		m_dicReply[EProtocol.REQ_GEN_BEAD]			= Reply_GenBead;
		m_dicReply[EProtocol.REQ_GEN_EQUIP]			= Reply_GenEquip;
		m_dicReply[EProtocol.REQ_GEN_SET]			= Reply_GenSet;
		m_dicReply[EProtocol.REQ_GEN_OUT]			= Reply_GenOut;
		m_dicReply[EProtocol.REQ_GEN_MIX]			= Reply_GenMix;
		m_dicReply[EProtocol.REQ_GEN_MARKET_LIST]	= Reply_GenMarketList;
		m_dicReply[EProtocol.REQ_GEN_MARKET_MYLIST]	= Reply_GenMarketMyList;
		m_dicReply[EProtocol.REQ_GEN_MARKET_BUY]	= Reply_GenMarketBuy;
		m_dicReply[EProtocol.REQ_GEN_MARKET_UP]		= Reply_GenMarketUp;
		m_dicReply[EProtocol.REQ_GEN_MARKET_DOWN]	= Reply_GenMarketDown;
		m_dicReply[EProtocol.REQ_TREASURE_ENCHANT]	= Reply_TreasureEnchant;
		m_dicReply[EProtocol.REQ_TREASURE_BREAK]	= Reply_TreasureBreak;
	}

	// RES_GEN_LIST: i16 count, General.DataLoad each: the GEN_ROWS and the generals bought or
	// composed, less those used up.
	private void Reply_GenList(DataParser pReq, DataParser pOut)
	{
		List<long> listUID = new List<long>();
		foreach (long[] alRow in GEN_ROWS)
			listUID.Add(alRow[0]);
		foreach (long lUID in t_pConn.m_dicGen.Keys)
		{
			if (!listUID.Contains(lUID))
				listUID.Add(lUID);
		}
		listUID.RemoveAll(l => t_pConn.m_setUsed.Contains(l));
		pOut.WriteInt16((short)listUID.Count);
		foreach (long lUID in listUID)
			Write_Gen(pOut, lUID);
	}

	// RES_TREASURE_LIST: i16 count, Treasure.DataLoad each.
	private void Reply_TreasureList(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)TR_ROWS.Length);
		foreach (long[] alRow in TR_ROWS)
		{
			pOut.WriteInt64(alRow[0]);
			pOut.WriteInt64(alRow[1]);
			pOut.WriteInt16((short)alRow[2]);
			pOut.WriteInt8(Tr_LV(alRow[0]));
			pOut.WriteInt16(0);							// skill: none
		}
	}

	// RES_GEN_PICBOOK (Collection_List.Load_Data): i16 count, i16 GenData row each.
	private void Reply_GenPicbook(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)PICBOOK_ROWS.Length);
		foreach (short shIdx in PICBOOK_ROWS)
			pOut.WriteInt16(shIdx);
	}

	// RES_GEN_EXP_UP (General.Set_Exp): the trained general (the request's first UID) at the LV
	// and exp General.VirtualLvUp gives for the materials the request names (i8 count, UIDs); the
	// materials are used up.
	private void Reply_GenExpUp(DataParser pReq, DataParser pOut)
	{
		General pGen = Sent_Gen(pReq.ReadInt64());
		List<General> listUse = new List<General>();
		for (int i = pReq.ReadInt8(); i > 0; --i)
			listUse.Add(Sent_Gen(pReq.ReadInt64()));
		int[] anOut = new int[(int)CUTE.Stg.EContent.NULL + 1];
		lock (s_objGameLock)
		{
			Load_GameTables();
			pGen.VirtualLvUp(listUse, anOut);
		}
		pGen.m_nLV = anOut[(int)CUTE.Stg.EContent.LV];
		pGen.m_nExp = anOut[(int)CUTE.Stg.EContent.CUR_EXP];
		foreach (General pUse in listUse)
			t_pConn.m_setUsed.Add(pUse.m_lUID);
		Write_Gen(pOut, pGen.m_lUID);
	}

	// RES_GEN_LIMIT_UP (General.Set_Limit_Up): i8 limit-break count, the general's (the request's
	// first UID) + 1; the material (the second UID) is used up.
	private void Reply_GenLimitUp(DataParser pReq, DataParser pOut)
	{
		General pGen = Sent_Gen(pReq.ReadInt64());
		++pGen.m_byUpCnt;
		t_pConn.m_setUsed.Add(pReq.ReadInt64());
		pOut.WriteInt8((sbyte)pGen.m_byUpCnt);
	}

	// RES_GEN_BEAD (General.Set_Bead): one bag item count (none), i8 the bead's value, kept in the
	// general's slot the request names (UID, stat, slot).
	private void Reply_GenBead(DataParser pReq, DataParser pOut)
	{
		General pGen = Sent_Gen(pReq.ReadInt64());
		sbyte byStat = pReq.ReadInt8();
		pGen.m_abyBead[byStat][pReq.ReadInt8()] = BEAD_VALUE;
		Write_NoBagItem(pOut);
		pOut.WriteInt8(BEAD_VALUE);
	}

	// RES_GEN_EQUIP (General.Set_Tr, nothing read): the treasure (the second UID) kept on the
	// general (the first).
	private void Reply_GenEquip(DataParser pReq, DataParser pOut)
	{
		General pGen = Sent_Gen(pReq.ReadInt64());
		pGen.m_lTrUID = pReq.ReadInt64();
	}

	// RES_GEN_SET (Build_Info.Gen_Set: i64, i64, i32 skipped, zeros): the general (the request's
	// UID) posted on the building of the plot, the one posted there before idle.
	private void Reply_GenSet(DataParser pReq, DataParser pOut)
	{
		int nTile = pReq.ReadInt16();
		long lUID;
		if (t_pConn.m_dicGenTile.TryGetValue(nTile, out lUID))
			Sent_Gen(lUID).m_eState = EGenState.IDLE;
		lUID = pReq.ReadInt64();
		Sent_Gen(lUID).m_eState = EGenState.BUILD;
		t_pConn.m_dicGenTile[nTile] = lUID;
		pOut.m_nOffset += 8 + 8 + 4;
	}

	// RES_GEN_OUT (Build_Info.Gen_Cancel: i64, i32 skipped, zeros): the general posted on the
	// request's plot idle.
	private void Reply_GenOut(DataParser pReq, DataParser pOut)
	{
		long lUID;
		if (t_pConn.m_dicGenTile.Remove(pReq.ReadInt32(), out lUID))
			Sent_Gen(lUID).m_eState = EGenState.IDLE;
		pOut.m_nOffset += 8 + 4;
	}

	// A corps set up (REQ_CORPS_SET, corps byPos): the generals it names posted to it, those it
	// held before and no longer names idle.
	private static void Gen_PostCorps(sbyte byPos, List<long> listUID)
	{
		EGenState eCorps = (EGenState)((int)EGenState.CORPS0 + byPos);
		foreach (General pGen in t_pConn.m_dicGen.Values)
		{
			if (pGen.m_eState == eCorps)
				pGen.m_eState = EGenState.IDLE;
		}
		foreach (long lUID in listUID)
		{
			if (lUID > 0)
				Sent_Gen(lUID).m_eState = eCorps;
		}
	}

	// RES_GEN_MIX (Inter_Gen_Compose.ComposeBtn): the new general, kept; the materials (i8 count,
	// UIDs) are used up.
	private void Reply_GenMix(DataParser pReq, DataParser pOut)
	{
		List<long> listUse = new List<long>();
		for (int i = pReq.ReadInt8(); i > 0; --i)
			listUse.Add(pReq.ReadInt64());
		General pGen = Sent_Gen(listUse[0] + MIX_UID_ADD);
		pGen.m_nIdx = MIX_GEN_IDX;
		t_pConn.m_setUsed.UnionWith(listUse);
		Write_GenRecord(pOut, pGen);
	}

	// RES_GEN_MARKET_LIST (Inter_Gen_Market.Search_Gen): i32 page count, i16 count, Gen_MarketInfo
	// each; the first page holds the MARKET_ROWS of the grade searched for, later pages none.
	private void Reply_GenMarketList(DataParser pReq, DataParser pOut)
	{
		int nPage = pReq.ReadInt32();
		pReq.ReadNameString();							// owner name
		sbyte byGrade = pReq.ReadInt8();
		List<long[]> listRow = new List<long[]>();
		foreach (long[] alRow in MARKET_ROWS)
		{
			if (nPage == 0 && alRow[3] == byGrade && !t_pConn.m_setBought.Contains(alRow[0]))
				listRow.Add(alRow);
		}
		pOut.WriteInt32(1);
		pOut.WriteInt16((short)listRow.Count);
		foreach (long[] alRow in listRow)
			Write_MarketInfo(pOut, alRow[0], 0, (int)alRow[1], Market_Gen(alRow[0]));
	}

	// The general of another player's market row: its GenData row at LV 1.
	private static General Market_Gen(long lMarketUID)
	{
		long[] alRow = Find_Row(MARKET_ROWS, lMarketUID);
		General pGen = new General();
		pGen.m_lUID = lMarketUID;
		pGen.m_nIdx = alRow == null ? 1 : (int)alRow[2];
		pGen.m_nExp = 0;
		return pGen;
	}

	// The player's generals on the market: general UID (the market row's UID too), price; at first
	// the GEN_ROWS on the market at MY_MARKET_PRICE, then what REQ_GEN_MARKET_UP put up, less what
	// REQ_GEN_MARKET_DOWN took back.
	private partial class ConnState
	{
		public readonly List<long[]> m_listMyMarket = My_MarketRows();
	}

	private static List<long[]> My_MarketRows()
	{
		List<long[]> listRow = new List<long[]>();
		foreach (long[] alRow in GEN_ROWS)
		{
			if (alRow[4] == (long)EGenState.MARKET)
				listRow.Add(new long[] { alRow[0], MY_MARKET_PRICE });
		}
		return listRow;
	}

	// RES_GEN_MARKET_MYLIST (Inter_Gen_Market.TabBtn 1): i16 count, Gen_MarketInfo each: the
	// connection's m_listMyMarket, each general as kept.
	private void Reply_GenMarketMyList(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)t_pConn.m_listMyMarket.Count);
		foreach (long[] alRow in t_pConn.m_listMyMarket)
			Write_MarketInfo(pOut, alRow[0], alRow[0], (int)alRow[1], Sent_Gen(alRow[0]));
	}

	// RES_GEN_MARKET_BUY: cash and bound cash (unchanged), the bought general (the market row's),
	// kept; the row leaves the market.
	private void Reply_GenMarketBuy(DataParser pReq, DataParser pOut)
	{
		long lMarketUID = pReq.ReadInt64();
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		General pGen = Market_Gen(lMarketUID);
		t_pConn.m_dicGen[lMarketUID] = pGen;
		t_pConn.m_setBought.Add(lMarketUID);
		Write_GenRecord(pOut, pGen);
	}

	// RES_GEN_MARKET_UP (Inter_Gen_Market.SellBtn): the new market row of the general (as kept,
	// now on the market without its treasure, as the client takes it off) and price asked for,
	// kept in the player's list.
	private void Reply_GenMarketUp(DataParser pReq, DataParser pOut)
	{
		long lGenUID = pReq.ReadInt64();
		int nPrice = pReq.ReadInt32();
		General pGen = Sent_Gen(lGenUID);
		pGen.m_eState = EGenState.MARKET;
		pGen.m_lTrUID = 0;
		t_pConn.m_listMyMarket.Add(new long[] { lGenUID, nPrice });
		Write_MarketInfo(pOut, lGenUID, lGenUID, nPrice, pGen);
	}

	// RES_GEN_MARKET_DOWN (Inter_Gen_Market.Sell_Cancel, nothing read): the market row named leaves
	// the player's list, its general idle.
	private void Reply_GenMarketDown(DataParser pReq, DataParser pOut)
	{
		long lUID = pReq.ReadInt64();
		t_pConn.m_listMyMarket.RemoveAll(alRow => alRow[0] == lUID);
		Sent_Gen(lUID).m_eState = EGenState.IDLE;
	}

	// RES_TREASURE_ENCHANT (Treasure.Enchant): i8 LV (the treasure's + 1), one bag item count, i64
	// food.
	private void Reply_TreasureEnchant(DataParser pReq, DataParser pOut)
	{
		long lUID = pReq.ReadInt64();
		sbyte byLV = (sbyte)(Tr_LV(lUID) + 1);
		t_pConn.m_dicTrLV[lUID] = byLV;
		pOut.WriteInt8(byLV);
		Write_NoBagItem(pOut);
		pOut.WriteInt64(RESOURCE);
	}

	// RES_TREASURE_BREAK (Treasure.Break): i32 item index, i64 food.
	private void Reply_TreasureBreak(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(0);
		pOut.WriteInt64(RESOURCE);
	}

	// A general by UID as this connection keeps it (Sent_Gen).
	private static void Write_Gen(DataParser pOut, long lUID)
	{
		Write_GenRecord(pOut, Sent_Gen(lUID));
	}

	// The general lUID as this connection keeps it: from the first request naming it, a new one of
	// its GEN_ROWS row (another UID: GenData row 1 at LV 1), then what the requests set on it.
	private static General Sent_Gen(long lUID)
	{
		General pGen;
		if (t_pConn.m_dicGen.TryGetValue(lUID, out pGen))
			return pGen;
		long[] alRow = Find_Row(GEN_ROWS, lUID) ?? new long[] { lUID, 0, 1, 1, (long)EGenState.IDLE };
		pGen = new General();
		pGen.m_lUID = lUID;
		pGen.m_lTrUID = alRow[1];
		pGen.m_nLV = (int)alRow[2];
		pGen.m_nIdx = (int)alRow[3];
		pGen.m_nExp = 0;
		pGen.m_eState = (EGenState)alRow[4];
		t_pConn.m_dicGen[lUID] = pGen;
		return pGen;
	}

	// The treasure's LV as this connection's replies sent it back, else as TR_ROWS has it.
	private static sbyte Tr_LV(long lUID)
	{
		sbyte byLV;
		if (t_pConn.m_dicTrLV.TryGetValue(lUID, out byLV))
			return byLV;
		long[] alTr = Find_Row(TR_ROWS, lUID);
		return alTr == null ? (sbyte)0 : (sbyte)alTr[3];
	}

	// General.DataLoad: UID, treasure UID, exp, LV, index, limit breaks, 3 x 5 beads, state.
	private static void Write_GenRecord(DataParser pOut, General pGen)
	{
		pOut.WriteInt64(pGen.m_lUID);
		pOut.WriteInt64(pGen.m_lTrUID);
		pOut.WriteInt32(pGen.m_nExp);
		pOut.WriteInt16((short)pGen.m_nLV);
		pOut.WriteInt16((short)pGen.m_nIdx);
		Write_GenBeads(pOut, pGen);
		pOut.WriteInt8((sbyte)pGen.m_eState);
	}

	// Gen_MarketInfo.DataLoad: market UID, general UID, price, end time, LV, index, limit breaks,
	// 3 x 5 beads (the general's), market state.
	private static void Write_MarketInfo(DataParser pOut, long lUID, long lGenUID, int nPrice, General pGen)
	{
		pOut.WriteInt64(lUID);
		pOut.WriteInt64(lGenUID);
		pOut.WriteInt32(nPrice);
		pOut.WriteInt32((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + MARKET_TIME);
		pOut.WriteInt16((short)pGen.m_nLV);
		pOut.WriteInt16((short)pGen.m_nIdx);
		Write_GenBeads(pOut, pGen);
		pOut.WriteInt8((sbyte)EMarketState.SELL);
	}

	// i8 limit breaks, then the 3 x 5 beads.
	private static void Write_GenBeads(DataParser pOut, General pGen)
	{
		pOut.WriteInt8((sbyte)pGen.m_byUpCnt);
		foreach (sbyte[] abyBead in pGen.m_abyBead)
		{
			foreach (sbyte byBead in abyBead)
				pOut.WriteInt8(byBead);
		}
	}

	// User_Data.Set_Bag_Item_Data with no item (index -1).
	private static void Write_NoBagItem(DataParser pOut)
	{
		pOut.WriteInt16(-1);
		pOut.WriteInt32(0);
	}

	private static long[] Find_Row(long[][] aalRow, long lUID)
	{
		foreach (long[] alRow in aalRow)
		{
			if (alRow[0] == lUID)
				return alRow;
		}
		return null;
	}
}
