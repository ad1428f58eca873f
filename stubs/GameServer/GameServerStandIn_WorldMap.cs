// Stand-in for the game server's map replies (world, region and server maps, marches, castle moves,
// scout alerts), part of GameServerStandIn. It keeps no map: every window of the world map holds
// the same few objects next to the player's castle (the castle, a neighbour's castle, an alliance
// member's castle, a food site), so that there is something to select; the other replies echo
// what the request names. The connection keeps the marches the player sent (ConnState) until they
// are home, and the replies about a march send its leg back.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

public partial class GameServerStandIn
{
	// The neighbour (another player's castle) and the food site, a few tiles from the castle.
	const int				WORLDMAP_NEIGHBOUR_UID		= 3001;
	const short				WORLDMAP_NEIGHBOUR_X		= CASTLE_X + 4;
	const short				WORLDMAP_NEIGHBOUR_Y		= CASTLE_Y;
	const sbyte				WORLDMAP_CASTLE_LV			= 1;
	// A castle of a member of alliance 1 (the alliance a create reply gives, with its members
	// 2001 and up: GameServerStandIn_Alliance), next to the castle.
	const int				WORLDMAP_MEMBER_UID			= 2001;
	const int				WORLDMAP_MEMBER_ALLIANCE	= 1;
	const short				WORLDMAP_MEMBER_X			= CASTLE_X + 1;
	const short				WORLDMAP_MEMBER_Y			= CASTLE_Y + 4;
	const int				WORLDMAP_FOOD_IDX			= 1;
	const short				WORLDMAP_FOOD_X				= CASTLE_X - 3;
	const short				WORLDMAP_FOOD_Y				= CASTLE_Y + 3;
	const sbyte				WORLDMAP_FOOD_LV			= 1;
	const int				WORLDMAP_FOOD_AMOUNT		= 10000;
	// RES_MAP_WORLD_INFO: a server shown on the globe (ServerMap_ObjPos shows state 1 only).
	const sbyte				WORLDMAP_SERVER_OPEN		= 1;
	// A march (or its way back) takes this long (seconds): long enough to speed it up or call it
	// back, short enough that a run sees the whole trip; a gatherer gathers this long and brings
	// this much food home.
	const int				WORLDMAP_MARCH_TIME			= 20;
	const int				WORLDMAP_GATHER_TIME		= 5;
	const long				WORLDMAP_GATHER_AMOUNT		= 1000;
	// RES_MAP_CLICK_INFO's out code when the site's click record follows (WC_Res.Load_Click_Info).
	const ushort			WORLDMAP_CLICK_DATA			= 1;
	// RES_MAP_POP_DETAIL's out code when the site's records follow (WC_Res.Load_Detail_Info);
	// the alliance slots and gatherer slots of the records.
	const ushort			WORLDMAP_DETAIL_DATA		= 1;
	const int				WORLDMAP_DETAIL_ALLIANCES	= 4;
	const int				WORLDMAP_DETAIL_GATHERERS	= 5;
	// RES_WAR_TAR_ARRIVE's out code for a march the stand-in did not send (none: the client asks
	// for the corps list).
	const ushort			WORLDMAP_NO_MARCH			= 1;
	// RES_WAR_TAR_ARRIVE's kinds of object at the march's tile (Corps_State_Data.Sync_CheckState).
	const sbyte				WORLDMAP_TARGET_CASTLE		= 0;
	const sbyte				WORLDMAP_TARGET_RES			= 5;
	// Troop slots of a march record (WC_Corps.listTroop).
	const int				WORLDMAP_MARCH_TROOPS		= 8;
	// The extra corps (scouts) are numbered from 10 on the wire.
	const int				WORLDMAP_EXTRA_CORPS		= 10;
	// RES_MAP_SYNC_INFO: no map object besides the corps (a kind no case reads).
	const sbyte				WORLDMAP_SYNC_NO_OBJECT		= -1;
	// The watchtower in the city (its plot, its level: the scout level of the castle's alerts).
	const short				WORLDMAP_TOWER_TILE			= 16;
	const sbyte				WORLDMAP_TOWER_LV			= 5;
	// The alerts on the castle (RES_CASTLE_SCOUT_LIST): the neighbour's attack (group 1, its corps
	// 0), told at login; its scouting (group 2, its scout 10), told by RES_CASTLE_SCOUT_SYNC after.
	const int				WORLDMAP_ALERT_ATK			= 1;
	const int				WORLDMAP_ALERT_SCOUT		= 2;
	const sbyte				WORLDMAP_ALERT_ADD_ATTACKER	= 1;
	// The neighbour's march on the castle arrives this long after it is told (seconds).
	const int				WORLDMAP_ALERT_TIME			= 3600;
	// A pushed frame follows the reply after this long (ms).
	// Fixed-size text fields of the map records.
	const int				WORLDMAP_NAME_FIELD			= 48;
	const int				WORLDMAP_TAG_FIELD			= 3;
	// The march speed-ups (ShopData rows) and the share of the time left each takes off (%); the
	// recall items (ShopData rows, in the bag as 30000 + EExpendabilityItem) and the way home
	// after the 3-second one (seconds).
	const short				WORLDMAP_SPEED_UP_25		= 164;
	const short				WORLDMAP_SPEED_UP_50		= 165;
	const short				WORLDMAP_RETURN_ITEM		= 162;
	const short				WORLDMAP_RETURN_3SEC		= 163;
	const int				WORLDMAP_RETURN_3SEC_TIME	= 3;

	private partial class ConnState
	{
		// REQ_CASTLE_AREA_MOVE: the castle's tile.
		public short		m_shCastleX			= CASTLE_X;
		public short		m_shCastleY			= CASTLE_Y;
	}

	// A march the player sent (REQ_WAR_TAR_TO, _SCOUT_TO): the tile it went to, its troops (level,
	// count per slot), the leg it is on (state, start, end) and the food it gathered.
	private class WorldMap_March
	{
		public short		m_shX;
		public short		m_shY;
		public sbyte[]		m_abyLV;
		public int[]		m_anCnt;
		public ECorpsState	m_eState;
		public int			m_nStart;
		public int			m_nEnd;
		public long			m_lGather;
	}

	private partial class ConnState
	{
		// The marches sent, by corps number, until they are home (REQ_WAR_TAR_RETURN_HOME).
		public readonly Dictionary<sbyte, WorldMap_March> m_dicMarch = new Dictionary<sbyte, WorldMap_March>();
	}

	partial void Add_Replies_WorldMap()
	{
		m_dicReply[EProtocol.REQ_MAP_TILE_INFO]		= Reply_MapTileInfo;
		m_dicReply[EProtocol.REQ_MAP_WORLD_INFO]	= Reply_MapWorldInfo;
		m_dicReply[EProtocol.REQ_MAP_SEARCH]		= Reply_MapSearch;
		m_dicReply[EProtocol.REQ_WAR_TAR_TO]		= Reply_WarTarTo;
		m_dicReply[EProtocol.REQ_WAR_TAR_SCOUT_TO]	= Reply_WarTarScoutTo;
		m_dicReply[EProtocol.REQ_WAR_MOVE_RETURN]	= Reply_WarMoveReturn;
		m_dicReply[EProtocol.REQ_WAR_MOVE_ACCEL]	= Reply_WarMoveAccel;
		m_dicReply[EProtocol.REQ_WAR_TAR_ARRIVE]	= Reply_WarTarArrive;
		m_dicReply[EProtocol.REQ_WAR_TAR_RETURN_HOME] = Reply_WarTarReturnHome;
		m_dicReply[EProtocol.REQ_WAR_RALLY_ARROW_INFO] = Reply_WarRallyArrowInfo;
		m_dicReply[EProtocol.REQ_MAP_POP_DETAIL]	= Reply_MapPopDetail;
		m_dicReply[EProtocol.REQ_MAP_CLICK_INFO]	= Reply_MapClickInfo;
		m_dicReply[EProtocol.REQ_MAP_REALM_INFO]	= Reply_MapRealmInfo;
		m_dicReply[EProtocol.REQ_CASTLE_AREA_MOVE]	= Reply_CastleAreaMove;
		m_dicReply[EProtocol.REQ_CASTLE_SCOUT_LIST]	= Reply_CastleScoutList;
		m_dicReply[EProtocol.REQ_CASTLE_SCOUT_OBJ_INFO] = Reply_CastleScoutObjInfo;
		m_dicReply[EProtocol.REQ_CASTLE_SCOUT_DETAIL] = Reply_CastleScoutDetail;
		m_listCityBuild.Add(new CityBuild(WORLDMAP_TOWER_TILE, (short)EBuildName.SCOUT_TOWER, WORLDMAP_TOWER_LV, EBuildState.IDLE));
	}

	// RES_MAP_TILE_INFO (WorldMap_Object.Load_MapInfo): castles, alliance buildings, explore sites,
	// monsters, event monsters, resource sites, corps, king towers, rebels.
	private void Reply_MapTileInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(3);
		WorldMap_WriteCastle(pOut, m_nUID, t_pConn.m_nAllianceIdx, t_pConn.m_shCastleX, t_pConn.m_shCastleY);
		WorldMap_WriteCastle(pOut, WORLDMAP_NEIGHBOUR_UID, 0, WORLDMAP_NEIGHBOUR_X, WORLDMAP_NEIGHBOUR_Y);
		WorldMap_WriteCastle(pOut, WORLDMAP_MEMBER_UID, WORLDMAP_MEMBER_ALLIANCE, WORLDMAP_MEMBER_X, WORLDMAP_MEMBER_Y);
		Write_AllianceMapBuilds(pOut);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(1);
		WorldMap_WriteRes(pOut);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
	}

	// RES_MAP_WORLD_INFO (ServerMap.Load_MapInfo): this server on the globe.
	private void Reply_MapWorldInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(1);
		pOut.WriteInt16(SERVER_NO);
		pOut.WriteInt16(0);								// nation
		Write_Fixed(pOut, string.Empty, WORLDMAP_NAME_FIELD);	// message
		Write_Fixed(pOut, string.Empty, WORLDMAP_NAME_FIELD);	// ruler
		pOut.WriteInt8(0);
		pOut.WriteInt8(WORLDMAP_SERVER_OPEN);
		Write_Fixed(pOut, string.Empty, WORLDMAP_TAG_FIELD);
		Write_Fixed(pOut, string.Empty, WORLDMAP_NAME_FIELD);
	}

	// RES_MAP_SEARCH (WorldMap_Object.Search): the tile found, the food site (the only site).
	private void Reply_MapSearch(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(WORLDMAP_FOOD_X);
		pOut.WriteInt16(WORLDMAP_FOOD_Y);
	}

	// RES_WAR_TAR_TO (CorpsData.Set_Play): the resources held, then the corps on its
	// way from the castle to the tile asked for, with the troops (level, count) it was sent with;
	// the march shows on the map (RES_MAP_SYNC_INFO, as the server tells the map's viewers).
	private void Reply_WarTarTo(DataParser pReq, DataParser pOut)
	{
		sbyte byPos = pReq.ReadInt8();
		sbyte[] abyLV = new sbyte[WORLDMAP_MARCH_TROOPS];
		int[] anCnt = new int[WORLDMAP_MARCH_TROOPS];
		for (int i = 0; i < m_nFormationTroops && i < WORLDMAP_MARCH_TROOPS; ++i)
		{
			abyLV[i] = pReq.ReadInt8();
			anCnt[i] = pReq.ReadInt32();
		}
		for (int i = 0; i < 4; ++i)
			pReq.ReadInt64();							// resources carried
		short shX = pReq.ReadInt16();
		short shY = pReq.ReadInt16();
		pReq.ReadInt8();								// map
		ETarToType eType = (ETarToType)pReq.ReadInt8();

		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
		if (eType == ETarToType.RALLY_MOVE)
			t_pConn.m_byAllianceRallyCorps = byPos;
		byte[] abyCorps = WorldMap_Corps(byPos, WorldMap_MarchState(eType), shX, shY, abyLV, anCnt);
		pOut.WriteBytes(abyCorps);
		WorldMap_Keep(byPos, WorldMap_MarchState(eType), shX, shY, abyLV, anCnt);
		WorldMap_PushCorps(abyCorps);
	}

	// RES_WAR_TAR_SCOUT_TO (Select_ObjMenu.Go_Scout): the scout on its way to the tile asked for.
	private void Reply_WarTarScoutTo(DataParser pReq, DataParser pOut)
	{
		sbyte byPos = pReq.ReadInt8();
		short shX = pReq.ReadInt16();
		short shY = pReq.ReadInt16();
		pOut.WriteBytes(WorldMap_Corps(byPos, ECorpsState.SCOUT_MOVE, shX, shY, new sbyte[WORLDMAP_MARCH_TROOPS], new int[WORLDMAP_MARCH_TROOPS]));
		WorldMap_Keep(byPos, ECorpsState.SCOUT_MOVE, shX, shY, new sbyte[WORLDMAP_MARCH_TROOPS], new int[WORLDMAP_MARCH_TROOPS]);
	}

	// RES_WAR_MOVE_RETURN (CorpsData.Return): cash as the login sent it, the recall item used from
	// the bag (mode 0: one less; else no bag item), the corps asked for on its way home (a scout, a
	// gatherer called back (mode 2) or an army; WORLDMAP_RETURN_3SEC_TIME long after the 3-second
	// item); the map is told as for a march.
	private void Reply_WarMoveReturn(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		sbyte byPos = pReq.ReadInt8();
		short shItem = pReq.ReadInt16();
		ECorpsState eState = byPos >= WORLDMAP_EXTRA_CORPS ? ECorpsState.SCOUT_RETURN : byMode == 2 ? ECorpsState.COLLECT_RETURN : ECorpsState.ATK_RETURN;
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		if (byMode == 0 && (shItem == WORLDMAP_RETURN_ITEM || shItem == WORLDMAP_RETURN_3SEC))
			Write_BagItem(pOut, (short)(EXPENDABLE_BASE + (shItem == WORLDMAP_RETURN_3SEC ? (int)EExpendabilityItem.CORPS_RETURN_3SEC : (int)EExpendabilityItem.CORPS_RETURN)), -1);
		else
		{
			pOut.WriteInt16(-1);						// no bag item
			pOut.WriteInt32(0);
		}
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int nEnd = nNow + (shItem == WORLDMAP_RETURN_3SEC ? WORLDMAP_RETURN_3SEC_TIME : WORLDMAP_MARCH_TIME);
		WorldMap_KeepLeg(byPos, eState);
		WorldMap_March pMarch;
		if (t_pConn.m_dicMarch.TryGetValue(byPos, out pMarch))
			pMarch.m_nEnd = nEnd;
		WorldMap_WriteMarchTime(pOut, eState, t_pConn.m_shCastleX, t_pConn.m_shCastleY, nNow, nEnd);
		WorldMap_PushCorps(WorldMap_Corps(byPos, eState, t_pConn.m_shCastleX, t_pConn.m_shCastleY, new sbyte[WORLDMAP_MARCH_TROOPS], new int[WORLDMAP_MARCH_TROOPS], nNow, nEnd));
	}

	// RES_WAR_TAR_ARRIVE (Corps_State_Data.Sync_CheckState, at the end of a leg): the march asked
	// for (by its corps number) on its next leg once its leg has ended (WorldMap_NextLeg), else on
	// the leg it is on: the kind asked for, the leg, the object at its tile (the food site or a
	// castle), one corps record (the march). A march the stand-in did not send: none (out code 1).
	private void Reply_WarTarArrive(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt16();								// server
		sbyte byKind = pReq.ReadInt8();
		pReq.ReadInt32();								// UID
		sbyte byPos = pReq.ReadInt8();
		WorldMap_March pMarch;
		if (!t_pConn.m_dicMarch.TryGetValue(byPos, out pMarch))
		{
			pOut.m_nOffset -= 2;
			pOut.WriteUInt16(WORLDMAP_NO_MARCH);
			return;
		}
		ECorpsState eNext = WorldMap_NextLeg(pMarch.m_eState);
		if (eNext != pMarch.m_eState && DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= pMarch.m_nEnd)
		{
			if (pMarch.m_eState == ECorpsState.COLLECT)
				pMarch.m_lGather = WORLDMAP_GATHER_AMOUNT;
			WorldMap_KeepLeg(byPos, eNext);
		}
		pOut.WriteInt8(byKind);
		WorldMap_WriteLeg(pOut, pMarch);
		if (pMarch.m_shX == WORLDMAP_FOOD_X && pMarch.m_shY == WORLDMAP_FOOD_Y)
		{
			pOut.WriteInt8(WORLDMAP_TARGET_RES);
			WorldMap_WriteRes(pOut);
		}
		else
		{
			bool bMember = pMarch.m_shX == WORLDMAP_MEMBER_X && pMarch.m_shY == WORLDMAP_MEMBER_Y;
			pOut.WriteInt8(WORLDMAP_TARGET_CASTLE);
			WorldMap_WriteCastle(pOut, bMember ? WORLDMAP_MEMBER_UID : WORLDMAP_NEIGHBOUR_UID, bMember ? WORLDMAP_MEMBER_ALLIANCE : 0, pMarch.m_shX, pMarch.m_shY);
		}
		pOut.WriteInt8(1);
		WorldMap_WriteMarch(pOut, byPos, pMarch);
	}

	// RES_WAR_TAR_RETURN_HOME (Corps_State_Data.Sync_Return): the march is home (the stand-in
	// forgets it): the resources held with the food it gathered (kept), the troops as kept (all
	// home: User_Data.Load_ArmyCnt), bound cash, power (0: the client counts it).
	private void Reply_WarTarReturnHome(DataParser pReq, DataParser pOut)
	{
		sbyte byPos = pReq.ReadInt8();
		WorldMap_March pMarch;
		long lGather = t_pConn.m_dicMarch.TryGetValue(byPos, out pMarch) ? pMarch.m_lGather : 0;
		t_pConn.m_dicMarch.Remove(byPos);
		t_pConn.m_alRes[(int)EResItem.FOOD] += lGather;
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
		Write_Troops(pOut);
		pOut.WriteInt32(CASH);							// bound cash
		pOut.WriteInt64(0);								// power: the client counts it (Calc_UserPower)
	}

	// RES_WAR_RALLY_ARROW_INFO (WorldSelectObj.Set_Select_Corps, the march's "go to"): the asked
	// corps' march (WC_Corps.Data_Load); a corps at home: idle at the castle.
	private void Reply_WarRallyArrowInfo(DataParser pReq, DataParser pOut)
	{
		sbyte byPos = pReq.ReadInt8();
		WorldMap_March pMarch;
		if (!t_pConn.m_dicMarch.TryGetValue(byPos, out pMarch))
			pMarch = new WorldMap_March() { m_shX = t_pConn.m_shCastleX, m_shY = t_pConn.m_shCastleY, m_abyLV = new sbyte[WORLDMAP_MARCH_TROOPS], m_anCnt = new int[WORLDMAP_MARCH_TROOPS], m_eState = ECorpsState.IDLE };
		WorldMap_WriteMarch(pOut, byPos, pMarch);
	}

	// RES_MAP_CLICK_INFO: for the food site (WC_Res_Click.Data_Load), out code 1: its amount, the
	// player's march while it gathers there (no speed bonus, UID, name, tag, start), its state;
	// for any other object the default.
	private void Reply_MapClickInfo(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt16();								// server
		if (pReq.ReadInt32() != WORLDMAP_FOOD_IDX)
		{
			pOut.m_nOffset += DEFAULT_PAYLOAD_SIZE;
			return;
		}
		WorldMap_March pMarch = WorldMap_Gatherer();
		pOut.m_nOffset -= 2;
		pOut.WriteUInt16(WORLDMAP_CLICK_DATA);
		pOut.WriteInt32(WORLDMAP_FOOD_AMOUNT);
		pOut.WriteInt32(0);								// speed bonus
		pOut.WriteInt32(pMarch != null ? m_nUID : 0);
		Write_Fixed(pOut, pMarch != null ? "Player" + m_nUID : string.Empty, WORLDMAP_NAME_FIELD);
		Write_Fixed(pOut, string.Empty, WORLDMAP_TAG_FIELD);
		pOut.WriteInt32(pMarch != null ? pMarch.m_nStart : 0);
		pOut.WriteInt8((sbyte)EMapObjState.IDLE);
	}

	// RES_MAP_POP_DETAIL (WC_Res.Load_Detail_Info), out code 1: the site's records: alliance slots
	// (none holds the area), tax 0, gatherer slots: the player's march while it gathers there.
	private void Reply_MapPopDetail(DataParser pReq, DataParser pOut)
	{
		pOut.m_nOffset -= 2;
		pOut.WriteUInt16(WORLDMAP_DETAIL_DATA);
		for (int i = 0; i < WORLDMAP_DETAIL_ALLIANCES; ++i)
		{
			pOut.WriteInt32(0);
			Write_Fixed(pOut, string.Empty, WORLDMAP_NAME_FIELD);
			Write_Fixed(pOut, string.Empty, WORLDMAP_TAG_FIELD);
		}
		pOut.WriteInt32(0);								// tax
		WorldMap_March pMarch = WorldMap_Gatherer();
		for (int i = 0; i < WORLDMAP_DETAIL_GATHERERS; ++i)
		{
			bool bMarch = i == 0 && pMarch != null;
			int nCnt = 0;
			if (bMarch)
			{
				foreach (int nTroop in pMarch.m_anCnt)
					nCnt += nTroop;
			}
			pOut.WriteInt32(bMarch ? m_nUID : 0);
			pOut.WriteInt64(0);							// picture
			Write_Fixed(pOut, bMarch ? "Player" + m_nUID : string.Empty, WORLDMAP_NAME_FIELD);
			pOut.WriteInt32(nCnt);
			pOut.WriteInt32(bMarch ? (int)WORLDMAP_GATHER_AMOUNT : 0);	// load
			pOut.WriteInt32(bMarch ? pMarch.m_nStart : 0);
			pOut.WriteInt32(0);							// speed bonus
		}
	}

	// RES_MAP_REALM_INFO (MiniMapMgr, the minimap's markers): the member castle the world map
	// holds, the player's castle, the alliance's buildings placed (building, x, y).
	private void Reply_MapRealmInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(1);
		pOut.WriteInt16(WORLDMAP_MEMBER_X);
		pOut.WriteInt16(WORLDMAP_MEMBER_Y);
		pOut.WriteInt16(t_pConn.m_shCastleX);
		pOut.WriteInt16(t_pConn.m_shCastleY);
		pOut.WriteInt16((short)t_pConn.m_listAllianceBuild.Count);
		foreach (int[] anBuild in t_pConn.m_listAllianceBuild)
		{
			pOut.WriteInt16((short)anBuild[1]);
			pOut.WriteInt16((short)anBuild[2]);
			pOut.WriteInt16((short)anBuild[3]);
		}
	}

	// RES_WAR_MOVE_ACCEL (CorpsData.SpeedUP): a byte, the speed-up used from the bag (mode 0: one
	// less; else no bag item). The march's end comes the item's share of its time left sooner,
	// told the corps (RES_CORPS_SYNC, User_Data.Load_CorpsSync: i8 corps, its times) and the map
	// (RES_MAP_SYNC_INFO, read on the world map only).
	private void Reply_WarMoveAccel(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		sbyte byPos = pReq.ReadInt8();
		short shItem = pReq.ReadInt16();
		pOut.WriteInt8(0);
		if (byMode == 0)
			Write_BagItem(pOut, shItem, -1);
		else
		{
			pOut.WriteInt16(-1);
			pOut.WriteInt32(0);
		}
		WorldMap_March pMarch;
		if (!t_pConn.m_dicMarch.TryGetValue(byPos, out pMarch))
			return;
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int nShare = shItem == WORLDMAP_SPEED_UP_50 ? 50 : shItem == WORLDMAP_SPEED_UP_25 ? 25 : 0;
		pMarch.m_nEnd -= Math.Max(0, pMarch.m_nEnd - nNow) * nShare / 100;
		byte[] abySync = new byte[1 + 26];
		DataParser pSync = new DataParser(abySync);
		pSync.WriteInt8(byPos);
		WorldMap_WriteMarchTime(pSync, pMarch.m_eState, pMarch.m_shX, pMarch.m_shY, pMarch.m_nStart, pMarch.m_nEnd);
		if (byPos < WORLDMAP_EXTRA_CORPS)
			Push(EProtocol.RES_CORPS_SYNC, abySync);
		WorldMap_PushCorps(WorldMap_Corps(byPos, pMarch.m_eState, pMarch.m_shX, pMarch.m_shY, pMarch.m_abyLV, pMarch.m_anCnt, pMarch.m_nStart, pMarch.m_nEnd));
	}

	// RES_CASTLE_AREA_MOVE (User_Data.CastleMove): no bag item, the castle on the tile asked for.
	private void Reply_CastleAreaMove(DataParser pReq, DataParser pOut)
	{
		pReq.ReadInt8();								// item or cash
		pReq.ReadInt8();								// kind of move
		pReq.ReadInt16();								// server
		short shX = pReq.ReadInt16();
		short shY = pReq.ReadInt16();
		t_pConn.m_shCastleX = shX;
		t_pConn.m_shCastleY = shY;
		pOut.WriteInt16(-1);
		pOut.WriteInt32(0);
		pOut.WriteInt16(shX);
		pOut.WriteInt16(shY);
	}

	// RES_CASTLE_SCOUT_LIST (TowerAlarm.AlarmList_Data): all alerts (0) is the neighbour's attack,
	// and the server then tells of its scouting (RES_CASTLE_SCOUT_SYNC: a new attacker in an alert
	// the client does not know); one alert (its number) is that alert.
	private void Reply_CastleScoutList(DataParser pReq, DataParser pOut)
	{
		int nIdx = pReq.ReadInt32();
		pOut.WriteInt16(1);
		WorldMap_WriteAlert(pOut, nIdx == WORLDMAP_ALERT_SCOUT ? WORLDMAP_ALERT_SCOUT : WORLDMAP_ALERT_ATK);
		if (nIdx != 0)
			return;
		byte[] abySync = new byte[4 + 1 + 1 + 4 + 1];
		DataParser pSync = new DataParser(abySync);
		pSync.WriteInt32(WORLDMAP_ALERT_SCOUT);
		pSync.WriteInt8(WORLDMAP_ALERT_ADD_ATTACKER);
		pSync.WriteInt8(0);
		pSync.WriteInt32(WORLDMAP_NEIGHBOUR_UID);
		pSync.WriteInt8((sbyte)WORLDMAP_EXTRA_CORPS);
		Push(EProtocol.RES_CASTLE_SCOUT_SYNC, abySync);
	}

	// RES_CASTLE_SCOUT_OBJ_INFO (TowerAlarm.Load_ScoutInfo): each attacker asked for, the
	// neighbour, marching on the castle.
	private void Reply_CastleScoutObjInfo(DataParser pReq, DataParser pOut)
	{
		short shCnt = pReq.ReadInt16();
		pOut.WriteInt16(shCnt);
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		for (int i = 0; i < shCnt; ++i)
		{
			pOut.WriteInt64(0);							// picture
			pOut.WriteInt32(pReq.ReadInt32());
			pOut.WriteInt8(pReq.ReadInt8());
			pOut.WriteInt16(WORLDMAP_CASTLE_LV);
			Write_Fixed(pOut, "Player" + WORLDMAP_NEIGHBOUR_UID, WORLDMAP_NAME_FIELD);
			pOut.WriteInt64(0);							// alliance mark
			Write_Fixed(pOut, string.Empty, WORLDMAP_TAG_FIELD);
			Write_Fixed(pOut, string.Empty, WORLDMAP_NAME_FIELD);
			pOut.WriteInt16(WORLDMAP_NEIGHBOUR_X);
			pOut.WriteInt16(WORLDMAP_NEIGHBOUR_Y);
			pOut.WriteInt8(0);							// formation
			for (int j = 0; j < WORLDMAP_MARCH_TROOPS; ++j)
				pOut.WriteInt8((sbyte)EArmyType.NONE);
			pOut.WriteInt32(nNow);
			pOut.WriteInt32(nNow + WORLDMAP_ALERT_TIME);
		}
	}

	// RES_CASTLE_SCOUT_DETAIL (Alarm_Scout_Detail.Load_Detail_Info): for each asked for, no troops,
	// no generals, no research (the watchtower sees none of them), the attacker's level.
	private void Reply_CastleScoutDetail(DataParser pReq, DataParser pOut)
	{
		short shCnt = pReq.ReadInt16();
		pOut.WriteInt16(shCnt);
		for (int i = 0; i < shCnt; ++i)
		{
			pOut.WriteBoolean(false);
			pOut.WriteBoolean(false);
			pOut.WriteInt8(0);
			pOut.WriteInt16(USER_LV);
		}
	}

	// AlarmGroup.Load_Data: an alert of the neighbour (its attack or its scouting) seen at the
	// watchtower's level; no defenders.
	private static void WorldMap_WriteAlert(DataParser pOut, int nIdx)
	{
		pOut.WriteInt32(nIdx);
		pOut.WriteInt8(WORLDMAP_TOWER_LV);				// attacker's watchtower
		pOut.WriteInt8(WORLDMAP_TOWER_LV);				// the castle's watchtower
		pOut.WriteInt8((sbyte)(nIdx == WORLDMAP_ALERT_SCOUT ? EAlarmGroupState.SCOUT : EAlarmGroupState.ATK));
		pOut.WriteInt8((sbyte)ERallyState.IDLE);
		pOut.WriteInt8(1);								// attackers at most
		pOut.WriteInt8(1);
		pOut.WriteInt32(WORLDMAP_NEIGHBOUR_UID);
		pOut.WriteInt8((sbyte)(nIdx == WORLDMAP_ALERT_SCOUT ? WORLDMAP_EXTRA_CORPS : 0));
		pOut.WriteInt8(0);								// defenders
		pOut.WriteInt8(0);								// defenders at most
	}

	// The corps state of a march of a kind (the state the client shows while it marches).
	private static ECorpsState WorldMap_MarchState(ETarToType eType)
	{
		switch (eType)
		{
			case ETarToType.GATHER:					return ECorpsState.COLLECT_MOVE;
			case ETarToType.USER_TRANSPORT:			return ECorpsState.TRANSPORT_MOVE;
			case ETarToType.USER_CONGRUENCE:		return ECorpsState.CONGRUENCE_DEF_MOVE;
			case ETarToType.USER_RALLY_ATK:			return ECorpsState.RALLY_PLAY;
		}
		return ECorpsState.ATK_MOVE;
	}

	// The leg after eState: a gatherer gathers, then goes home; the other marches go home. A march
	// on its way home stays so (its end is REQ_WAR_TAR_RETURN_HOME).
	private static ECorpsState WorldMap_NextLeg(ECorpsState eState)
	{
		switch (eState)
		{
			case ECorpsState.COLLECT_MOVE:			return ECorpsState.COLLECT;
			case ECorpsState.COLLECT:				return ECorpsState.COLLECT_RETURN;
			case ECorpsState.SCOUT_MOVE:			return ECorpsState.SCOUT_RETURN;
			case ECorpsState.TRANSPORT_MOVE:		return ECorpsState.TRANSPORT_RETURN;
			case ECorpsState.CONGRUENCE_DEF_MOVE:	return ECorpsState.CONGRUENCE_DEF_RETURN;
			case ECorpsState.RALLY_MOVE:
			case ECorpsState.RALLY_PLAY:			return ECorpsState.RALLY_RETURN;
			case ECorpsState.ATK_MOVE:
			case ECorpsState.ATK_IDLE:
			case ECorpsState.ATK:					return ECorpsState.ATK_RETURN;
		}
		return eState;
	}

	// Keeps the march sent (its first leg from now).
	private void WorldMap_Keep(sbyte byPos, ECorpsState eState, short shX, short shY, sbyte[] abyLV, int[] anCnt)
	{
		t_pConn.m_dicMarch[byPos] = new WorldMap_March() { m_shX = shX, m_shY = shY, m_abyLV = abyLV, m_anCnt = anCnt };
		WorldMap_KeepLeg(byPos, eState);
	}

	// The kept march on leg eState from now (gathering WORLDMAP_GATHER_TIME, else marching).
	private void WorldMap_KeepLeg(sbyte byPos, ECorpsState eState)
	{
		WorldMap_March pMarch;
		if (!t_pConn.m_dicMarch.TryGetValue(byPos, out pMarch))
			return;
		pMarch.m_eState = eState;
		pMarch.m_nStart = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		pMarch.m_nEnd = pMarch.m_nStart + (eState == ECorpsState.COLLECT ? WORLDMAP_GATHER_TIME : WORLDMAP_MARCH_TIME);
	}

	// The kept march gathering at the food site, if any.
	private static WorldMap_March WorldMap_Gatherer()
	{
		foreach (WorldMap_March pMarch in t_pConn.m_dicMarch.Values)
		{
			if (pMarch.m_eState == ECorpsState.COLLECT && pMarch.m_shX == WORLDMAP_FOOD_X && pMarch.m_shY == WORLDMAP_FOOD_Y)
				return pMarch;
		}
		return null;
	}

	// RES_MAP_SYNC_INFO to the client: the corps record, no other object, no castle, no reload.
	private void WorldMap_PushCorps(byte[] abyCorps)
	{
		byte[] abySync = new byte[abyCorps.Length + 4];
		DataParser pSync = new DataParser(abySync);
		pSync.WriteBoolean(true);
		pSync.WriteBytes(abyCorps);
		pSync.WriteInt8(WORLDMAP_SYNC_NO_OBJECT);
		pSync.WriteBoolean(false);
		pSync.WriteBoolean(false);
		Push(EProtocol.RES_MAP_SYNC_INFO, abySync);
	}

	#region 쓰기
	// WC_Corps.Data_Load: the player's corps nPos marching in state eState between the castle and
	// (shX, shY), with its troops (army types as the client holds them), from nStart to nEnd (0:
	// from now for WORLDMAP_MARCH_TIME).
	private byte[] WorldMap_Corps(sbyte byPos, ECorpsState eState, short shX, short shY, sbyte[] abyLV, int[] anCnt, int nStart = 0, int nEnd = 0)
	{
		byte[] abyBuf = new byte[TNet.MAX_RPCK_SIZE];
		DataParser pOut = new DataParser(abyBuf);
		WorldMap_WriteCorps(pOut, byPos, shX, shY, abyLV, anCnt, p => WorldMap_WriteMarchTime(p, eState, shX, shY, nStart, nEnd));
		byte[] abyCorps = new byte[pOut.m_nOffset];
		Array.Copy(abyBuf, abyCorps, abyCorps.Length);
		return abyCorps;
	}

	// WC_Corps.Data_Load: the player's kept march byPos between the castle and its tile.
	private void WorldMap_WriteMarch(DataParser pOut, sbyte byPos, WorldMap_March pMarch)
	{
		WorldMap_WriteCorps(pOut, byPos, pMarch.m_shX, pMarch.m_shY, pMarch.m_abyLV, pMarch.m_anCnt, p => WorldMap_WriteLeg(p, pMarch));
	}

	// WC_Corps.Data_Load: the player's corps nPos between the castle and (shX, shY), its times
	// (Corps_State_Data.LoadTime) as fnTime writes them, its troops (army types as the client
	// holds them).
	private void WorldMap_WriteCorps(DataParser pOut, sbyte byPos, short shX, short shY, sbyte[] abyLV, int[] anCnt, Action<DataParser> fnTime)
	{
		pOut.WriteInt8(0);								// a player's corps
		pOut.WriteInt32(m_nUID);
		pOut.WriteInt8(byPos);
		pOut.WriteInt16(t_pConn.m_shCastleX);
		pOut.WriteInt16(t_pConn.m_shCastleY);
		pOut.WriteInt16(shX);
		pOut.WriteInt16(shY);
		fnTime(pOut);
		for (int i = 0; i < WORLDMAP_MARCH_TROOPS; ++i)
			pOut.WriteInt8((sbyte)EArmyType.NONE);
		for (int i = 0; i < WORLDMAP_MARCH_TROOPS; ++i)
		{
			pOut.WriteInt8(abyLV[i]);
			pOut.WriteInt32(anCnt[i]);
		}
		pOut.WriteInt32(0);
		pOut.WriteInt8(1);								// size
	}

	// Corps_State_Data.LoadTime of the kept march's leg: no waypoints, no leg times (the straight
	// way between the castle and the tile, out or back).
	private static void WorldMap_WriteLeg(DataParser pOut, WorldMap_March pMarch)
	{
		pOut.WriteInt32(pMarch.m_nStart);
		pOut.WriteInt32(pMarch.m_nEnd);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt16(0);
		pOut.WriteInt32(0);
		pOut.WriteInt32(0);
		pOut.WriteInt8((sbyte)pMarch.m_eState);
		pOut.WriteInt8((sbyte)ERallyState.IDLE);
	}

	// Corps_State_Data.LoadTime: from nStart to nEnd (0: from now for WORLDMAP_MARCH_TIME), one leg
	// to (shX, shY).
	private static void WorldMap_WriteMarchTime(DataParser pOut, ECorpsState eState, short shX, short shY, int nStart = 0, int nEnd = 0)
	{
		if (nEnd == 0)
		{
			nStart = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			nEnd = nStart + WORLDMAP_MARCH_TIME;
		}
		pOut.WriteInt32(nStart);
		pOut.WriteInt32(nEnd);
		pOut.WriteInt16(shX);
		pOut.WriteInt16(shY);
		pOut.WriteInt16(shX);
		pOut.WriteInt16(shY);
		pOut.WriteInt32(nEnd - nStart);
		pOut.WriteInt32(0);
		pOut.WriteInt8((sbyte)eState);
		pOut.WriteInt8((sbyte)ERallyState.IDLE);
	}

	// WC_UserCastle.Data_Load: a castle of an alliance (0: none), idle, no shield.
	private static void WorldMap_WriteCastle(DataParser pOut, int nUID, int nAlliance, short shX, short shY)
	{
		pOut.WriteInt32(nUID);
		Write_Info(pOut, string.Empty);					// one-line message
		Write_Name(pOut, "Player" + nUID);
		pOut.WriteInt32(nAlliance);
		Write_Fixed(pOut, nAlliance > 0 ? Alliance_Tag(nAlliance) : string.Empty, WORLDMAP_TAG_FIELD);
		pOut.WriteInt16(shX);
		pOut.WriteInt16(shY);
		pOut.WriteInt8(WORLDMAP_CASTLE_LV);
		pOut.WriteInt32(0);
		pOut.WriteInt32(0);
		pOut.WriteInt8((sbyte)EMapObjState.IDLE);
		pOut.WriteInt32(0);								// shield end
		pOut.WriteInt32(0);								// scout shield end
	}

	// WC_Res.Data_Load: the food site, the player's march gathering there if a kept one does.
	private static void WorldMap_WriteRes(DataParser pOut)
	{
		pOut.WriteInt32(WORLDMAP_FOOD_IDX);
		pOut.WriteInt8((sbyte)EGatherKind.FOOD);
		pOut.WriteInt16(WORLDMAP_FOOD_X);
		pOut.WriteInt16(WORLDMAP_FOOD_Y);
		pOut.WriteInt8(WORLDMAP_FOOD_LV);
		pOut.WriteInt32(WORLDMAP_FOOD_AMOUNT);
		pOut.WriteInt8((sbyte)(WorldMap_Gatherer() != null ? 1 : 0));	// corps gathering
		pOut.WriteInt8((sbyte)EMapObjState.IDLE);
	}
	#endregion
}
