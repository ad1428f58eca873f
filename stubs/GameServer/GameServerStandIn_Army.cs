// Stand-in for the game server's replies to the Army jobs (train and dismiss troops, heal the
// wounded, set up corps), part of GameServerStandIn. Like the rest of the stand-in it keeps no game
// rules: it adds the army buildings to the city and some injured troops to the troop list so that
// the screens have something to act on, and answers each request by echoing what it was sent; it
// keeps per connection the troop totals, injured and healing, and each barracks' training.
using System;
using System.Collections.Generic;

public partial class GameServerStandIn
{
	// Army buildings on city plots of their own (plot, BuildData row = EBuildName): the war square
	// (corps, army state), the barracks (within the trained troops' march routes, plots
	// ETileIdx.WEST_PLAY_0 .. + 12: PlayMap.Start_ArmyMove), the hospital (plot 20 stays free for
	// the tutorial's first building).
	static readonly short[,]	s_anArmyBuild		= { { 18, (short)EBuildName.WAR_SQUARE }, { 3, (short)EBuildName.BARRACKS }, { 19, (short)EBuildName.HOSPITAL } };
	// Their level (BuildUpgradeData row).
	const sbyte					ARMY_BUILD_LV		= 1;
	// Injured troops of each type at unit level 1 (CASTLE_TROOP_LIST), for the hospital: healing
	// all of them costs more than the resources sent at login, healing some does not.
	const int					INJURED_CNT			= 300;
	// Length of the training and healing the replies start (seconds).
	const int					ARMY_WORK_TIME		= 600;

	// The barracks' training (army type, LV, count) and the end of a plot's training or healing.
	private partial class KeptBuild
	{
		public sbyte		m_byArmy;
		public sbyte		m_byArmyLV;
		public int			m_nArmyCnt;
		public int			m_nArmyEnd;
	}

	// Per army type and unit level: total, injured, healing (level 1 of each type has troops, some
	// of them injured, as RES_CASTLE_TROOP_LIST sends them at first).
	private partial class ConnState
	{
		public readonly long[,]	m_alTroop	= New_Troops(TROOP_CNT);
		public readonly long[,]	m_alInjury	= New_Troops(INJURED_CNT);
		public readonly long[,]	m_alCure	= New_Troops(0);
	}

	partial void Add_Replies_Army()
	{
		for (int i = 0; i < s_anArmyBuild.GetLength(0); ++i)
			m_listCityBuild.Add(new CityBuild(s_anArmyBuild[i, 0], s_anArmyBuild[i, 1], ARMY_BUILD_LV, EBuildState.IDLE));
		m_dicReply[EProtocol.REQ_CASTLE_TROOP_LIST]			= Reply_TroopList_Army;
		m_dicReply[EProtocol.REQ_BUILD_RECRUIT]				= Reply_Recruit;
		m_dicReply[EProtocol.REQ_BUILD_RECRUIT_ACCELERATE]	= Reply_RecruitAccelerate;
		m_dicReply[EProtocol.REQ_BUILD_RECRUIT_GET]			= Reply_RecruitGet;
		m_dicReply[EProtocol.REQ_BUILD_TROOP_DEL]			= Reply_TroopDel;
		m_dicReply[EProtocol.REQ_BUILD_HEAL]				= Reply_Heal;
		m_dicReply[EProtocol.REQ_BUILD_HEAL_ACCELERATE]		= Reply_HealAccelerate;
		m_dicReply[EProtocol.REQ_BUILD_HEAL_GET]			= Reply_HealGet;
		m_dicReply[EProtocol.REQ_CORPS_SET]					= Reply_CorpsSet;
		m_dicReply[EProtocol.REQ_CORPS_STATE_DEF]			= Reply_CorpsStateDef;
	}

	// Per army type and unit level, nLV1 at level 1 and none above.
	private static long[,] New_Troops(long nLV1)
	{
		long[,] alCnt = new long[(int)EArmyType.MAX, (int)EArmyKind.MAX];
		for (int i = (int)EArmyType.NEAR_ARMY; i < (int)EArmyType.MAX; ++i)
			alCnt[i, 1] = nLV1;
		return alCnt;
	}

	// Build_Info.DataLoad: plot, building, LV (as the connection keeps them), general UID, start,
	// end, values 1-3 (army type, LV, count while training), help count, help max, state.
	private void Write_ArmyBuild(DataParser pOut, short shTile, int nStart, int nEnd, sbyte byValue1, sbyte byValue2, int nValue3, EBuildState eState)
	{
		short shBuild = 0;
		sbyte byLV = ARMY_BUILD_LV;
		Find_CityBuild(shTile, ref shBuild, ref byLV);
		pOut.WriteInt16(shTile);
		pOut.WriteInt16(shBuild);
		pOut.WriteInt8(byLV);
		pOut.WriteInt64(0);
		pOut.WriteInt32(nStart);
		pOut.WriteInt32(nEnd);
		pOut.WriteInt8(byValue1);
		pOut.WriteInt8(byValue2);
		pOut.WriteInt32(nValue3);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt8((sbyte)eState);
	}

	// RES_CASTLE_TROOP_LIST (User_Data.Load_ArmyCnt): per army type and unit level total, injured,
	// curing (as the connection keeps them); then the monster-kill LV.
	private void Reply_TroopList_Army(DataParser pReq, DataParser pOut)
	{
		Write_Troops(pOut);
		pOut.WriteInt8(0);
	}

	// User_Data.Load_ArmyCnt: per army type and unit level total, injured, curing (kept).
	private static void Write_Troops(DataParser pOut)
	{
		for (int i = (int)EArmyType.NEAR_ARMY; i < (int)EArmyType.MAX; ++i)
		{
			for (int j = 1; j < (int)EArmyKind.MAX; ++j)
			{
				pOut.WriteInt64(t_pConn.m_alTroop[i, j]);
				pOut.WriteInt32((int)t_pConn.m_alInjury[i, j]);
				pOut.WriteInt32((int)t_pConn.m_alCure[i, j]);
			}
		}
	}

	// RES_BUILD_RECRUIT (Build_Info.Make_Army): the barracks of the request's plot training the
	// request's troops (kept for REQ_BUILD_RECRUIT_GET), then the resources held.
	private void Reply_Recruit(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		KeptBuild pPlot = Keep_Build(shTile, (short)EBuildName.BARRACKS);
		pPlot.m_byArmy = pReq.ReadInt8();
		pPlot.m_byArmyLV = pReq.ReadInt8();
		pPlot.m_nArmyCnt = pReq.ReadInt32();
		int nNow = Build_Now();
		pPlot.m_nArmyEnd = nNow + ARMY_WORK_TIME;
		Write_ArmyBuild(pOut, shTile, nNow, pPlot.m_nArmyEnd, pPlot.m_byArmy, pPlot.m_byArmyLV, pPlot.m_nArmyCnt, EBuildState.PLAY);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
	}

	// RES_BUILD_RECRUIT_ACCELERATE (Build_Info.Load_Make_Army_Accelerate): the mode asked for, then
	// 0 (train at once): cash, the request's army type and LV with their total raised by its count,
	// an unused i64; 1, 2: Army_SpeedUp.
	private void Reply_RecruitAccelerate(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		KeptBuild pPlot = Keep_Build(pReq.ReadInt16(), (short)EBuildName.BARRACKS);
		pOut.WriteInt8(byMode);
		if (byMode == 0)
		{
			Write_BuildCash(pOut);
			Write_ArmyTotal(pOut, pReq.ReadInt8(), pReq.ReadInt8(), pReq.ReadInt32());
			pOut.WriteInt64(0);
		}
		else
			Army_SpeedUp(pReq, pOut, pPlot, byMode);
	}

	// RES_BUILD_RECRUIT_GET (Build_Info.Make_Army_Get): the army type and LV the plot's barracks
	// trained with their total raised by the count trained, an unused i64.
	private void Reply_RecruitGet(DataParser pReq, DataParser pOut)
	{
		KeptBuild pPlot = Keep_Build(pReq.ReadInt16(), (short)EBuildName.BARRACKS);
		Write_ArmyTotal(pOut, pPlot.m_byArmy, pPlot.m_byArmyLV, pPlot.m_nArmyCnt);
		pOut.WriteInt64(0);
		pPlot.m_nArmyCnt = 0;
	}

	// Army type, LV and their total after nCnt are added (kept).
	private static void Write_ArmyTotal(DataParser pOut, sbyte byArmy, sbyte byLV, int nCnt)
	{
		t_pConn.m_alTroop[byArmy, byLV] += nCnt;
		pOut.WriteInt8(byArmy);
		pOut.WriteInt8(byLV);
		pOut.WriteInt64(t_pConn.m_alTroop[byArmy, byLV]);
	}

	// Modes 1 and 2 of RES_BUILD_RECRUIT_ACCELERATE and RES_BUILD_HEAL_ACCELERATE: 1, the work's end
	// bought: cash, the end (now); 2, an item speed-up (i16 bag index, i32 count): the item with its
	// count held less those used, then the end of the plot's work moved earlier by the item's time
	// (ShopData count) times the count, not before now.
	private void Army_SpeedUp(DataParser pReq, DataParser pOut, KeptBuild pPlot, sbyte byMode)
	{
		if (byMode == 1)
		{
			Write_BuildCash(pOut);
			pPlot.m_nArmyEnd = Build_Now();
			pOut.WriteInt32(pPlot.m_nArmyEnd);
			return;
		}
		short shItem = pReq.ReadInt16();
		int nCnt = pReq.ReadInt32();
		Write_BagItem(pOut, shItem, -nCnt);
		pPlot.m_nArmyEnd = Math.Max(Build_Now(), pPlot.m_nArmyEnd - Item_Time(shItem) * nCnt);
		pOut.WriteInt32(pPlot.m_nArmyEnd);
	}

	// RES_BUILD_TROOP_DEL (Msg_Army_Retire.YesBtn): army type, level and what is left of their
	// total (kept) after the request's count.
	private void Reply_TroopDel(DataParser pReq, DataParser pOut)
	{
		sbyte byArmy = pReq.ReadInt8();
		sbyte byLV = pReq.ReadInt8();
		Write_ArmyTotal(pOut, byArmy, byLV, -pReq.ReadInt32());
	}

	// RES_BUILD_HEAL (Build_Info.Cure_Injury_Start, Load_BuildTimeState): plot, building, start,
	// end, state (the request's hospital healing; its troops kept as healing), then the resources
	// (held).
	private void Reply_Heal(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		Army_Heal(pReq, t_pConn.m_alCure);
		KeptBuild pPlot = Keep_Build(shTile, (short)EBuildName.HOSPITAL);
		int nNow = Build_Now();
		pPlot.m_nArmyEnd = nNow + ARMY_WORK_TIME;
		Write_BuildTimeState(pOut, shTile, pPlot.m_shBuild, nNow, pPlot.m_nArmyEnd, EBuildState.PLAY);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
	}

	// The request's i8 count of (i8 army type, i8 LV, i32 count) taken from the injured and added
	// to alTo (healing, or the totals when healed at once).
	private static void Army_Heal(DataParser pReq, long[,] alTo)
	{
		int nKinds = pReq.ReadInt8();
		for (int i = 0; i < nKinds; ++i)
		{
			sbyte byArmy = pReq.ReadInt8();
			sbyte byLV = pReq.ReadInt8();
			int nCnt = pReq.ReadInt32();
			t_pConn.m_alInjury[byArmy, byLV] -= nCnt;
			alTo[byArmy, byLV] += nCnt;
		}
	}

	// RES_BUILD_HEAL_ACCELERATE (Build_Info.Load_Cure_Accelerate): the mode asked for, then 0 (heal
	// the request's troops at once, kept): cash, an unused i64; 1, 2: Army_SpeedUp.
	private void Reply_HealAccelerate(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		KeptBuild pPlot = Keep_Build(pReq.ReadInt16(), (short)EBuildName.HOSPITAL);
		pOut.WriteInt8(byMode);
		if (byMode == 0)
		{
			Army_Heal(pReq, t_pConn.m_alTroop);
			Write_BuildCash(pOut);
			pOut.WriteInt64(0);
		}
		else
			Army_SpeedUp(pReq, pOut, pPlot, byMode);
	}

	// RES_BUILD_HEAL_GET (Build_Info.Cure_End): an unused i64; the healing troops join the totals
	// (kept).
	private void Reply_HealGet(DataParser pReq, DataParser pOut)
	{
		for (int i = (int)EArmyType.NEAR_ARMY; i < (int)EArmyType.MAX; ++i)
		{
			for (int j = 1; j < (int)EArmyKind.MAX; ++j)
			{
				t_pConn.m_alTroop[i, j] += t_pConn.m_alCure[i, j];
				t_pConn.m_alCure[i, j] = 0;
			}
		}
		pOut.WriteInt64(0);
	}

	// RES_CORPS_SET (CorpsData.Set_Corps, DataLoad_Simple): a byte, the request's formation, name
	// and troops (general UID, army type per used slot), state idle, then code 0. The generals are
	// kept posted to the corps.
	private void Reply_CorpsSet(DataParser pReq, DataParser pOut)
	{
		sbyte byPos = pReq.ReadInt8();
		pOut.WriteInt8(byPos);
		pOut.WriteInt8(pReq.ReadInt8());
		Write_Fixed(pOut, pReq.ReadNameString(), GameDefine.MAX_NAME_LENGTH);
		List<long> listGen = new List<long>();
		for (int i = 0; i < m_nFormationTroops; ++i)
		{
			listGen.Add(pReq.ReadInt64());
			pOut.WriteInt64(listGen[i]);
			pOut.WriteInt8(pReq.ReadInt8());
		}
		Gen_PostCorps(byPos, listGen);
		pOut.WriteInt8((sbyte)ECorpsState.IDLE);
		pOut.WriteInt32(0);
	}

	// RES_CORPS_STATE_DEF (CorpsData.DefSet): the request's corps, its state: defence (DEF) when
	// the request sets it (1), idle when it releases it (0).
	private void Reply_CorpsStateDef(DataParser pReq, DataParser pOut)
	{
		bool bDef = pReq.ReadBoolean();
		pOut.WriteInt8(pReq.ReadInt8());
		pOut.WriteInt8((sbyte)(bDef ? ECorpsState.DEF : ECorpsState.IDLE));
	}
}
