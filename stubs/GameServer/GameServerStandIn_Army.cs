// Stand-in for the game server's replies to the Army jobs (train and dismiss troops, heal the
// wounded, set up corps), part of GameServerStandIn. Like the rest of the stand-in it keeps no game
// rules: it adds the army buildings to the city and some injured troops to the troop list so that
// the screens have something to act on, and answers each request by echoing what it was sent.
using System;
using System.Collections.Generic;

public partial class GameServerStandIn
{
	// Army buildings on city plots of their own (plot, BuildData row = EBuildName): the war square
	// (corps, army state), the barracks, the hospital.
	static readonly short[,]	s_anArmyBuild		= { { 18, (short)EBuildName.WAR_SQUARE }, { 19, (short)EBuildName.BARRACKS }, { 20, (short)EBuildName.HOSPITAL } };
	// Their level (BuildUpgradeData row).
	const sbyte					ARMY_BUILD_LV		= 1;
	// Injured troops of each type at unit level 1 (CASTLE_TROOP_LIST), for the hospital: healing
	// all of them costs more than the resources sent at login, healing some does not.
	const int					INJURED_CNT			= 300;
	// Length of the training and healing the replies start (seconds).
	const int					ARMY_WORK_TIME		= 600;

	partial void Add_Replies_Army()
	{
		for (int i = 0; i < s_anArmyBuild.GetLength(0); ++i)
			m_listCityBuild.Add(new CityBuild(s_anArmyBuild[i, 0], s_anArmyBuild[i, 1], ARMY_BUILD_LV, EBuildState.IDLE));
		m_dicReply[EProtocol.REQ_CASTLE_TROOP_LIST]	= Reply_TroopList_Army;
		m_dicReply[EProtocol.REQ_BUILD_RECRUIT]		= Reply_Recruit;
		m_dicReply[EProtocol.REQ_BUILD_TROOP_DEL]	= Reply_TroopDel;
		m_dicReply[EProtocol.REQ_BUILD_HEAL]		= Reply_Heal;
		m_dicReply[EProtocol.REQ_CORPS_SET]			= Reply_CorpsSet;
	}

	// Build_Info.DataLoad: plot, building, LV, general UID, start, end, values 1-3 (army type, LV,
	// count while training), help count, help max, state.
	private static void Write_ArmyBuild(DataParser pOut, short shTile, short shBuild, int nStart, int nEnd, sbyte byValue1, sbyte byValue2, int nValue3, EBuildState eState)
	{
		pOut.WriteInt16(shTile);
		pOut.WriteInt16(shBuild);
		pOut.WriteInt8(ARMY_BUILD_LV);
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

	// The army building on a plot (0: none).
	private static short Get_ArmyBuild(short shTile)
	{
		for (int i = 0; i < s_anArmyBuild.GetLength(0); ++i)
		{
			if (s_anArmyBuild[i, 0] == shTile)
				return s_anArmyBuild[i, 1];
		}
		return 0;
	}

	// RES_CASTLE_TROOP_LIST (User_Data.Load_ArmyCnt): per army type and unit level total, injured,
	// curing; then the monster-kill LV. Level 1 of each type has troops, some of them injured.
	private void Reply_TroopList_Army(DataParser pReq, DataParser pOut)
	{
		for (int i = (int)EArmyType.NEAR_ARMY; i < (int)EArmyType.MAX; ++i)
		{
			for (int j = 1; j < (int)EArmyKind.MAX; ++j)
			{
				pOut.WriteInt64(j == 1 ? TROOP_CNT : 0);
				pOut.WriteInt32(j == 1 ? INJURED_CNT : 0);
				pOut.WriteInt32(0);
			}
		}
		pOut.WriteInt8(0);
	}

	// RES_BUILD_RECRUIT (Build_Info.Make_Army): the barracks of the request's plot training the
	// request's troops, then the resources (as sent at login).
	private void Reply_Recruit(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		sbyte byArmy = pReq.ReadInt8();
		sbyte byLV = pReq.ReadInt8();
		int nCnt = pReq.ReadInt32();
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Write_ArmyBuild(pOut, shTile, Get_ArmyBuild(shTile), nNow, nNow + ARMY_WORK_TIME, byArmy, byLV, nCnt, EBuildState.PLAY);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(RESOURCE);
	}

	// RES_BUILD_TROOP_DEL (Msg_Army_Retire.YesBtn): army type, level and what is left of the
	// TROOP_CNT troops sent at login after the request's count.
	private void Reply_TroopDel(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt8(pReq.ReadInt8());
		pOut.WriteInt8(pReq.ReadInt8());
		pOut.WriteInt64(TROOP_CNT - pReq.ReadInt32());
	}

	// RES_BUILD_HEAL (Build_Info.Cure_Injury_Start, Load_BuildTimeState): plot, building, start,
	// end, state (the request's hospital healing), then the resources (as sent at login).
	private void Reply_Heal(DataParser pReq, DataParser pOut)
	{
		short shTile = pReq.ReadInt16();
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		pOut.WriteInt16(shTile);
		pOut.WriteInt16(Get_ArmyBuild(shTile));
		pOut.WriteInt32(nNow);
		pOut.WriteInt32(nNow + ARMY_WORK_TIME);
		pOut.WriteInt8((sbyte)EBuildState.PLAY);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(RESOURCE);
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
}
