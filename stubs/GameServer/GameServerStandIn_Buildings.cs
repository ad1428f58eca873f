// Stand-in for the game server's city building replies, part of GameServerStandIn. The city is the
// list RES_BUILD_LIST sends (with a warehouse, a farm and the castle wall added) as the
// connection's requests changed it (built, upgraded, moved, demolished); a reply about one plot
// sends that plot's building and level back in the state the reply stands for (building, idle,
// being demolished), resources as held, cash as the login sent it, and no build slot is left busy.
using System;
using System.Collections.Generic;

public partial class GameServerStandIn
{
	// The warehouse (a side building to demolish), the farm (producing since long ago: its harvest
	// is ready) and the castle wall, and their plots.
	const short				WAREHOUSE_TILE		= 11;
	const short				FARM_TILE			= 12;
	const short				WALL_TILE			= 13;
	const sbyte				CITY_BUILD_LV		= 1;
	// The farm stands at the top level of its BuildUpgradeData (rows 0..10): it has no next level.
	const sbyte				FARM_LV				= 10;
	const int				FARM_AGE			= 2 * 3600;
	// A production round (EtcValue PRODUCE_MAX_TIME).
	const int				PRODUCE_TIME		= 3600;
	// A new building or upgrade runs this long; a demolition ends at once.
	const int				BUILD_TIME			= 3600;
	// What one harvest brings (RES_BUILD_RESOURCE_GET / _GET_ALL).
	const int				HARVEST				= 100;
	// The wall (RES_CASTLE_DEF_INFO): defence lost of its maximum, burning for FIRE_TIME more.
	const int				WALL_LOST			= 500;
	const int				WALL_MAX			= 1000;
	const int				FIRE_TIME			= 3600;
	const short				NO_SLOT				= -1;
	// RES_AUTH (User_Data.LoadUserInfo): the name comes after server version, time and UID, the
	// city area flags after the name and eight counters (cash ... add treasure max).
	const int				AUTH_NAME_AT		= 2 + 4 + 4;
	const int				AUTH_COUNTERS_SIZE	= 4 * 4 + 2 * 4;

	// A plot's building as the connection's requests left it: building, level, the work it was
	// given (UPGRADE: built or upgraded, REMOVE: demolished, else none) and the city list's entry it
	// came from (its state and timer), if any.
	private partial class KeptBuild
	{
		public short		m_shBuild;
		public sbyte		m_byLV;
		public EBuildState	m_eWork;
		public CityBuild	m_pFrom;

		public KeptBuild(short shBuild, sbyte byLV, CityBuild pFrom)
		{
			m_shBuild = shBuild;
			m_byLV = byLV;
			m_pFrom = pFrom;
		}
	}

	// Plot -> its building, from the city list at the connection's first use; the wall's loss and
	// the end of its fire (0: not asked yet).
	private partial class ConnState
	{
		public Dictionary<short, KeptBuild>	m_dicPlot;
		public int							m_nWallLost	= WALL_LOST;
		public int							m_nFireEnd;
	}

	partial void Add_Replies_Buildings()
	{
		ReplyBuilder fnAuth = m_dicReply[EProtocol.REQ_AUTH];
		m_dicReply[EProtocol.REQ_AUTH]						= (pReq, pOut) => Reply_Auth_Buildings(fnAuth, pReq, pOut);
		m_listCityBuild.Add(new CityBuild(WAREHOUSE_TILE, (short)EBuildName.WAREHOUSE, CITY_BUILD_LV, EBuildState.NORMAL));
		m_listCityBuild.Add(new CityBuild(FARM_TILE, (short)EBuildName.PRODUCT_FOOD, FARM_LV, EBuildState.PLAY, FARM_AGE, PRODUCE_TIME));
		m_listCityBuild.Add(new CityBuild(WALL_TILE, (short)EBuildName.CASTLE_GATE, CITY_BUILD_LV, EBuildState.NORMAL));
		m_dicReply[EProtocol.REQ_BUILD_CONSTRUCT]			= Reply_BuildConstruct;
		m_dicReply[EProtocol.REQ_BUILD_ACCELERATE]			= Reply_BuildAccelerate;
		m_dicReply[EProtocol.REQ_BUILD_COMPLETE]			= Reply_BuildComplete;
		m_dicReply[EProtocol.REQ_BUILD_CANCEL]				= Reply_BuildCancel;
		m_dicReply[EProtocol.REQ_BUILD_DEL]					= Reply_BuildDel;
		m_dicReply[EProtocol.REQ_BUILD_RESOURCE_GET]		= Reply_BuildResourceGet;
		m_dicReply[EProtocol.REQ_BUILD_RESOURCE_GET_ALL]	= Reply_BuildResourceGetAll;
		m_dicReply[EProtocol.REQ_BUILD_INFO_CHANGE]			= Reply_BuildInfoChange;
		m_dicReply[EProtocol.REQ_CASTLE_DEF_INFO]			= Reply_CastleDefInfo;
		m_dicReply[EProtocol.REQ_CASTLE_DEF_REPAIR]			= Reply_CastleDefRepair;
		m_dicReply[EProtocol.REQ_CASTLE_DEF_EXTINGUISH]		= Reply_CastleDefExtinguish;
	}

	// RES_AUTH as the login sends it, with the city areas beyond the first still locked (a new
	// account's city), so that there is an area to unlock (Msg_OpenBlockTile).
	private void Reply_Auth_Buildings(ReplyBuilder fnPrev, DataParser pReq, DataParser pOut)
	{
		int nStart = pOut.m_nOffset;
		fnPrev(pReq, pOut);
		int nEnd = pOut.m_nOffset;
		pOut.m_nOffset = nStart + AUTH_NAME_AT;
		int nNameLength = pOut.ReadUInt8();
		pOut.m_nOffset += nNameLength + AUTH_COUNTERS_SIZE;
		for (int i = (int)EPos.STEEL; i < (int)EPos.MAX; ++i)
			pOut.WriteBoolean(false);
		pOut.m_nOffset = nEnd;
	}

	// RES_BUILD_LIST (Build_Info.DataLoad): the whole city (plot -1) as the connection's requests
	// left it, each plot's building and level with its list entry's state and timer (idle for one
	// the connection built); asked for one plot, the HQ alone.
	private void Reply_BuildList(DataParser pReq, DataParser pOut)
	{
		bool bWhole = pReq.ReadInt16() < 0;
		Dictionary<short, KeptBuild> dicPlot = City_Plots();
		int nNow = Build_Now();
		pOut.WriteInt16((short)(bWhole ? dicPlot.Count : 1));
		foreach (KeyValuePair<short, KeptBuild> pPlot in dicPlot)
		{
			if (!bWhole && pPlot.Key != HQ_TILE)
				continue;
			CityBuild pFrom = pPlot.Value.m_pFrom ?? new CityBuild(pPlot.Key, 0, 0, EBuildState.NORMAL);
			int nStart = pFrom.m_nTime > 0 ? nNow - pFrom.m_nAge : 0;
			Write_BuildRecord(pOut, pPlot.Key, pPlot.Value.m_shBuild, pPlot.Value.m_byLV, nStart, pFrom.m_nTime > 0 ? nStart + pFrom.m_nTime : 0, pFrom.m_eState);
		}
	}

	// RES_BUILD_CONSTRUCT (Build_Info.Set_Upgrade): the plot and building asked for (kept at level 0
	// on an empty plot), building for BUILD_TIME; resources, no bag item, build slots.
	private void Reply_BuildConstruct(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		short shBuild = pReq.ReadInt16();
		Keep_Build(shTile, shBuild).m_eWork = EBuildState.UPGRADE;
		int nNow = Build_Now();
		t_pConn.m_dicWork[shTile] = new int[] { nNow, nNow + BUILD_TIME };
		Write_BuildTimeState(pOut, shTile, shBuild, nNow, nNow + BUILD_TIME, EBuildState.UPGRADE);
		Write_BuildResources(pOut);
		Write_BuildNoBagItem(pOut);
		Write_BuildSlots(pOut);
	}

	// RES_BUILD_ACCELERATE (Build_Info.Load_Accelerate): the speed-up kind asked for, the plot's
	// building idle one level up (kind 0, building or upgrading at once with cash, names the
	// building; kind 2, an item that reaches the end) or its upgrade's timer run to its end (kind 1,
	// with cash: a tap collects it, REQ_BUILD_COMPLETE), cash or the item used (i16 item, i32 count
	// in the request) with the count held less the count used, build slots. The item moves the
	// upgrade's end earlier (Work_SpeedUp): still upgrading until it reaches now.
	private void Reply_BuildAccelerate(DataParser pReq, DataParser pOut)
	{
		sbyte byType = pReq.ReadInt8();
		short shTile = pReq.ReadInt16();
		short shBuild = byType == 0 ? pReq.ReadInt16() : (short)0;
		short shItem = byType == 2 ? pReq.ReadInt16() : (short)0;
		int nCnt = byType == 2 ? pReq.ReadInt32() : 0;
		int[] anWork = byType == 2 ? Work_SpeedUp(shTile, shItem, nCnt) : null;
		if (byType != 1 && (anWork == null || anWork[1] <= Build_Now()))
			Keep_Upgraded(shTile, shBuild);
		pOut.WriteInt8(byType);
		if (byType == 1)
			Write_CityBuild(pOut, shTile, shBuild, EBuildState.UPGRADE, Build_Now());
		else if (anWork != null && anWork[1] > Build_Now())
		{
			sbyte byLV = CITY_BUILD_LV;
			Find_CityBuild(shTile, ref shBuild, ref byLV);
			Write_BuildRecord(pOut, shTile, shBuild, byLV, anWork[0], anWork[1], EBuildState.UPGRADE);
		}
		else
			Write_CityBuild(pOut, shTile, shBuild, EBuildState.NORMAL);
		if (byType == 2)
			Write_BagItem(pOut, shItem, -nCnt);
		else
			Write_BuildCash(pOut);
		pOut.WriteInt64(0);
		if (byType != 0)
			Write_BuildSlots(pOut);
	}

	// RES_BUILD_COMPLETE (Build_Info.Set_UpgradeComplate): the plot's building idle (one level up
	// after a construction or upgrade; a demolished one leaves the plot after this record),
	// resources, no bag item, an unused i64, build slots.
	private void Reply_BuildComplete(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		KeptBuild pPlot = City_Plot(shTile);
		if (pPlot != null && pPlot.m_eWork == EBuildState.UPGRADE)
			Keep_Upgraded(shTile, 0);
		Write_CityBuild(pOut, shTile, 0, EBuildState.NORMAL);
		if (pPlot != null && pPlot.m_eWork == EBuildState.REMOVE)
			City_Plots().Remove(shTile);
		Write_BuildResources(pOut);
		Write_BuildNoBagItem(pOut);
		pOut.WriteInt64(0);
		Write_BuildSlots(pOut);
	}

	// RES_BUILD_CANCEL (Build_Info.Set_StateCancel): the plot's building idle (a new one not kept),
	// resources, no bag item, build slots.
	private void Reply_BuildCancel(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		Write_CityBuild(pOut, shTile, 0, EBuildState.NORMAL);
		KeptBuild pPlot = City_Plot(shTile);
		if (pPlot != null && pPlot.m_byLV == 0)
			City_Plots().Remove(shTile);
		else if (pPlot != null)
			pPlot.m_eWork = EBuildState.NORMAL;
		Write_BuildResources(pOut);
		Write_BuildNoBagItem(pOut);
		Write_BuildSlots(pOut);
	}

	// RES_BUILD_DEL (Build_Info.Set_Remove): the plot being demolished, ending now; build slots.
	private void Reply_BuildDel(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		int nNow = Build_Now();
		short shBuild = 0;
		sbyte byLV = 0;
		Find_CityBuild(shTile, ref shBuild, ref byLV);
		if (City_Plot(shTile) != null)
			City_Plot(shTile).m_eWork = EBuildState.REMOVE;
		Write_BuildTimeState(pOut, shTile, shBuild, nNow, nNow, EBuildState.REMOVE);
		Write_BuildSlots(pOut);
	}

	// RES_BUILD_RESOURCE_GET (Build_Info.Product_End): what the plot's producer makes
	// (BuildUpgradeData anValue[0] of the food farm: food), the harvest, the new start (now).
	private void Reply_BuildResourceGet(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt8((sbyte)EResItem.FOOD);
		pOut.WriteInt32(HARVEST);
		pOut.WriteInt32(Build_Now());
	}

	// RES_BUILD_RESOURCE_GET_ALL (User_Data.BuildResourceGetAll): the harvest of each resource
	// (the farm's food), the new start (now).
	private void Reply_BuildResourceGetAll(DataParser pReq, DataParser pOut)
	{
		for (int i = (int)EResItem.FOOD; i <= (int)EResItem.IRON; ++i)
			pOut.WriteInt32(i == (int)EResItem.FOOD ? HARVEST : 0);
		pOut.WriteInt32(Build_Now());
	}

	// RES_BUILD_INFO_CHANGE (Inter_Build_Move.Move, moving the building of one plot to another): the
	// request's mode sent back (1: bought, then cash; 0: a move ticket used, then the bag item),
	// build slots. The client swaps the two plots it asked for, and so does the connection's city.
	private void Reply_BuildInfoChange(DataParser pReq, DataParser pOut)
	{
		bool bBought = pReq.ReadInt8() == 1;
		short shFrom = pReq.ReadInt16();
		short shTo = pReq.ReadInt16();
		KeptBuild pFrom = City_Plot(shFrom);
		KeptBuild pTo = City_Plot(shTo);
		City_Plots().Remove(shFrom);
		City_Plots().Remove(shTo);
		if (pFrom != null)
			City_Plots()[shTo] = pFrom;
		if (pTo != null)
			City_Plots()[shFrom] = pTo;
		pOut.WriteBoolean(bBought);
		if (bBought)
			Write_BuildCash(pOut);
		else
			Write_BuildNoBagItem(pOut);
		Write_BuildSlots(pOut);
	}

	// RES_CASTLE_DEF_INFO (Castle_Def.LoadData): the wall as the connection left it; at first it
	// lost WALL_LOST and burns for FIRE_TIME.
	private void Reply_CastleDefInfo(DataParser pReq, DataParser pOut)
	{
		int nNow = Build_Now();
		if (t_pConn.m_nFireEnd == 0)
			t_pConn.m_nFireEnd = nNow + FIRE_TIME;
		Write_BuildWallDef(pOut, t_pConn.m_nWallLost, Math.Min(nNow, t_pConn.m_nFireEnd), t_pConn.m_nFireEnd);
	}

	// RES_CASTLE_DEF_REPAIR (User_Data.Cure_CastleDef): the wall whole, no fire (kept); cash.
	private void Reply_CastleDefRepair(DataParser pReq, DataParser pOut)
	{
		int nNow = Build_Now();
		t_pConn.m_nWallLost = 0;
		t_pConn.m_nFireEnd = nNow;
		Write_BuildWallDef(pOut, 0, nNow, nNow);
		Write_BuildCash(pOut);
	}

	// RES_CASTLE_DEF_EXTINGUISH (User_Data.Extinguish_Fire): the fire out, the loss still there
	// (kept); cash.
	private void Reply_CastleDefExtinguish(DataParser pReq, DataParser pOut)
	{
		int nNow = Build_Now();
		t_pConn.m_nFireEnd = nNow;
		Write_BuildWallDef(pOut, t_pConn.m_nWallLost, nNow, nNow);
		Write_BuildCash(pOut);
	}

	#region 쓰기
	private static int Build_Now()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// The building on a plot (Find_CityBuild), in another state with no timer (or one starting and
	// ending at nTime); a plot left empty gets shBuild (the building the request names) at level 1.
	private void Write_CityBuild(DataParser pOut, short shTile, short shBuild, EBuildState eState, int nTime = 0)
	{
		sbyte byLV = CITY_BUILD_LV;
		Find_CityBuild(shTile, ref shBuild, ref byLV);
		Write_BuildRecord(pOut, shTile, shBuild, byLV, nTime, nTime, eState);
	}

	// The plot's building and level as the connection keeps them; both left as they are for an
	// empty plot.
	private void Find_CityBuild(short shTile, ref short shBuild, ref sbyte byLV)
	{
		KeptBuild pPlot = City_Plot(shTile);
		if (pPlot != null)
		{
			shBuild = pPlot.m_shBuild;
			byLV = pPlot.m_byLV;
		}
	}

	// The connection's city: plot -> building, at first the city list (m_listCityBuild).
	private Dictionary<short, KeptBuild> City_Plots()
	{
		if (t_pConn.m_dicPlot == null)
		{
			t_pConn.m_dicPlot = new Dictionary<short, KeptBuild>();
			foreach (CityBuild pBuild in m_listCityBuild)
				t_pConn.m_dicPlot[pBuild.m_shTile] = new KeptBuild(pBuild.m_shBuild, pBuild.m_byLV, pBuild);
		}
		return t_pConn.m_dicPlot;
	}

	// The plot's kept building; null for an empty plot.
	private KeptBuild City_Plot(short shTile)
	{
		KeptBuild pPlot;
		City_Plots().TryGetValue(shTile, out pPlot);
		return pPlot;
	}

	// The plot's kept building, shBuild at level 0 on an empty plot.
	private KeptBuild Keep_Build(short shTile, short shBuild)
	{
		KeptBuild pPlot = City_Plot(shTile);
		if (pPlot == null)
			City_Plots()[shTile] = pPlot = new KeptBuild(shBuild, 0, null);
		return pPlot;
	}

	// A construction or upgrade done: the plot's building (shBuild on an empty plot) one level up.
	private void Keep_Upgraded(short shTile, short shBuild)
	{
		KeptBuild pPlot = Keep_Build(shTile, shBuild);
		++pPlot.m_byLV;
		pPlot.m_eWork = EBuildState.NORMAL;
	}

	// Build_Info.Load_BuildTimeState: plot, building, start, end, state.
	private static void Write_BuildTimeState(DataParser pOut, short shTile, short shBuild, int nStart, int nEnd, EBuildState eState)
	{
		pOut.WriteInt16(shTile);
		pOut.WriteInt16(shBuild);
		pOut.WriteInt32(nStart);
		pOut.WriteInt32(nEnd);
		pOut.WriteInt8((sbyte)eState);
	}

	// User_Data.Load_Res: food, wood, stone, iron held (ConnState.m_alRes).
	private static void Write_BuildResources(DataParser pOut)
	{
		for (int i = (int)EResItem.FOOD; i <= (int)EResItem.IRON; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
	}

	// User_Data.Load_Cash: cash and bound cash as the login sent them.
	private static void Write_BuildCash(DataParser pOut)
	{
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
	}

	// User_Data.Set_Bag_Item_Data: no item (-1).
	private static void Write_BuildNoBagItem(DataParser pOut)
	{
		pOut.WriteInt16(-1);
		pOut.WriteInt32(0);
	}

	// User_Data.m_anBuildSlot: both build slots free.
	private static void Write_BuildSlots(DataParser pOut)
	{
		pOut.WriteInt16(NO_SLOT);
		pOut.WriteInt16(NO_SLOT);
	}

	// Castle_Def.LoadData: defence lost, maximum, fire start, fire end.
	private static void Write_BuildWallDef(DataParser pOut, int nLost, int nFireStart, int nFireEnd)
	{
		pOut.WriteInt32(nLost);
		pOut.WriteInt32(WALL_MAX);
		pOut.WriteInt32(nFireStart);
		pOut.WriteInt32(nFireEnd);
	}
	#endregion
}
