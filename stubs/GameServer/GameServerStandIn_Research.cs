// Stand-in for the game server's research replies (building research and lord skills). A reply
// echoes what its request names (kind, study, level, tile, mode) and fills the rest with the
// stand-in's constant values; the connection keeps the study REQ_RESEARCH_SET started on each
// research building, for the speed-up that names only the tile. REQ_RESEARCH_COMPLETE keeps the
// default reply (its values are read and dropped; the building finishes with the research it holds).
using System;
using System.Collections.Generic;

public partial class GameServerStandIn
{
	// REQ_RESEARCH_INFO: the lord's levels of USER_DOMESTIC studies 0..2; study 2 is the first
	// active skill (Tool_Data.m_anActiveNo[0]), learned so Msg_User_Skill has one to use.
	static readonly sbyte[]	RESEARCH_USER_DOMESTIC_LV	= { 0, 0, 1 };
	// User_Data.m_apActiveSkill: the seven active skills.
	const int				RESEARCH_ACTIVE_CNT		= 7;
	// The research building's level in the stand-in's city (REQ_BUILD_LIST).
	const sbyte				RESEARCH_BUILD_LV		= 1;
	// A building research runs this long: past the client's free window (EEtcValue.
	// BUILD_UPGRADE_END, 60 s), so the building's menu offers its speed-up.
	const int				RESEARCH_TIME			= 3600;
	// An active skill's effect and cool-down.
	const int				RESEARCH_ACTIVE_TIME	= 3600;
	const int				RESEARCH_ACTIVE_COOL	= 2 * 3600;
	// Skill points the lord has after a reset (REQ_RESEARCH_SPOINT_INIT).
	const short				RESEARCH_RESET_POINT	= 5;

	partial void Add_Replies_Research()
	{
		m_dicReply[EProtocol.REQ_RESEARCH_INFO]			= Reply_ResearchInfo;
		m_dicReply[EProtocol.REQ_RESEARCH_SET]			= Reply_ResearchSet;
		m_dicReply[EProtocol.REQ_RESEARCH_ACCELERATE]	= Reply_ResearchAccelerate;
		m_dicReply[EProtocol.REQ_RESEARCH_ACTIVE_USE]	= Reply_ResearchActiveUse;
		m_dicReply[EProtocol.REQ_RESEARCH_SPOINT_INIT]	= Reply_ResearchSPointInit;
		m_listCityBuild.Add(new CityBuild(RESEARCH_BUILD_TILE, (short)EBuildName.STUDY_BUILD, RESEARCH_BUILD_LV, EBuildState.NORMAL));
	}


	// The research building's plot.
	const short				RESEARCH_BUILD_TILE		= 2;

	// The study (kind, study, level) REQ_RESEARCH_SET started, by the research building's plot; the
	// lord's skill points (REQ_RESEARCH_SPOINT_INIT's, less the levels learned since) and the lord
	// skills' levels learned since (by kind and study).
	private partial class ConnState
	{
		public readonly Dictionary<short, sbyte[]> m_dicStudy = new Dictionary<short, sbyte[]>();
		public short								m_shSkillPoint;
		public readonly Dictionary<int, sbyte>		m_dicLordLV = new Dictionary<int, sbyte>();
	}

	// RES_RESEARCH_INFO (User_Data.Load_StudyLV): levels per kind USER_DOMESTIC..STUDY_BUILD_WAR,
	// then the active skills' effect and cool-down end times (none running).
	private void Reply_ResearchInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16((short)RESEARCH_USER_DOMESTIC_LV.Length);
		foreach (sbyte byLV in RESEARCH_USER_DOMESTIC_LV)
			pOut.WriteInt8(byLV);
		for (int i = (int)EStudyKind.USER_WAR; i <= (int)EStudyKind.STUDY_BUILD_WAR; ++i)
			pOut.WriteInt16(0);
		pOut.WriteInt8((sbyte)RESEARCH_ACTIVE_CNT);
		for (int i = 0; i < RESEARCH_ACTIVE_CNT; ++i)
		{
			pOut.WriteInt32(0);
			pOut.WriteInt32(0);
		}
	}

	// RES_RESEARCH_SET. Request: kind, study, level, tile (NetProtocol.RequestMsg_Research_Set).
	// A lord skill (User_Data.Study_Start): kind, study, level, skill points left (those kept less
	// the levels above the skill's last, as RES_RESEARCH_INFO or a learning sent it). A building
	// research (Build_Info.Study_Start): kind, the research building on the tile researching it
	// for RESEARCH_TIME (Build_Info.DataLoad), resources.
	private void Reply_ResearchSet(DataParser pReq, DataParser pOut)
	{
		sbyte byKind = pReq.ReadInt8();
		sbyte byTwins = pReq.ReadInt8();
		sbyte byLV = pReq.ReadInt8();
		short shTile = pReq.ReadInt16();

		pOut.WriteInt8(byKind);
		if (byKind <= (sbyte)EStudyKind.USER_WAR)
		{
			int nKey = byKind * 256 + byTwins;
			sbyte byLast;
			if (!t_pConn.m_dicLordLV.TryGetValue(nKey, out byLast))
				byLast = byKind == (sbyte)EStudyKind.USER_DOMESTIC && byTwins < RESEARCH_USER_DOMESTIC_LV.Length ? RESEARCH_USER_DOMESTIC_LV[byTwins] : (sbyte)0;
			t_pConn.m_dicLordLV[nKey] = byLV;
			t_pConn.m_shSkillPoint = (short)Math.Max(0, t_pConn.m_shSkillPoint - (byLV - byLast));
			pOut.WriteInt8(byTwins);
			pOut.WriteInt8(byLV);
			pOut.WriteInt16(t_pConn.m_shSkillPoint);
			return;
		}

		t_pConn.m_dicStudy[shTile] = new sbyte[] { byKind, byTwins, byLV };
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		t_pConn.m_dicWork[shTile] = new int[] { nNow, nNow + RESEARCH_TIME };
		pOut.WriteInt16(shTile);
		pOut.WriteInt16((short)EBuildName.STUDY_BUILD);
		pOut.WriteInt8(RESEARCH_BUILD_LV);
		pOut.WriteInt64(0);								// general UID
		pOut.WriteInt32(nNow);
		pOut.WriteInt32(nNow + RESEARCH_TIME);
		pOut.WriteInt8(byKind);							// value 1: kind
		pOut.WriteInt8(byLV);							// value 2: level
		pOut.WriteInt32(byTwins);						// value 3: study
		pOut.WriteInt16(0);								// help count
		pOut.WriteInt16(0);								// help max
		pOut.WriteInt8((sbyte)EBuildState.PLAY);
		for (int i = 0; i < 4; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
	}

	// RES_RESEARCH_ACCELERATE (Build_Info.Load_Study_Accelerate). Request: mode, tile, then for
	// mode 0 (a study at once for cash) kind, study, level, for mode 2 (an item) i16 item, i32
	// count. Mode 0/1: cash; 2: the item with the count held less the count used; then kind,
	// study, level (echoed for mode 0; modes 1 and 2, on the running research, name only the tile:
	// the study REQ_RESEARCH_SET started there), and for mode 2 the research's end moved earlier by
	// the item (Work_SpeedUp).
	private void Reply_ResearchAccelerate(DataParser pReq, DataParser pOut)
	{
		sbyte byMode = pReq.ReadInt8();
		short shTile = pReq.ReadInt16();
		sbyte[] abyStudy;
		if (byMode == 0)
			abyStudy = new sbyte[] { pReq.ReadInt8(), pReq.ReadInt8(), pReq.ReadInt8() };
		else if (!t_pConn.m_dicStudy.TryGetValue(shTile, out abyStudy))
			abyStudy = new sbyte[3];

		pOut.WriteInt8(byMode);
		short shItem = byMode == 2 ? pReq.ReadInt16() : (short)0;
		int nCnt = byMode == 2 ? pReq.ReadInt32() : 0;
		if (byMode == 2)
			Write_BagItem(pOut, shItem, -nCnt);
		else
		{
			pOut.WriteInt32(CASH);
			pOut.WriteInt32(CASH);
		}
		foreach (sbyte byValue in abyStudy)
			pOut.WriteInt8(byValue);
		pOut.WriteInt64(0);
		if (byMode == 2)
			pOut.WriteInt32(Work_SpeedUp(shTile, shItem, nCnt)[1]);
	}

	// RES_RESEARCH_ACTIVE_USE (User_Data.Use_UserSkill). Request: the skill (ESkill). Effect and
	// cool-down end times, then what the skill gives: the corps list, emergency resources (none) or
	// full stamina.
	private void Reply_ResearchActiveUse(DataParser pReq, DataParser pOut)
	{
		sbyte bySkill = pReq.ReadInt8();
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		pOut.WriteInt32(nNow + RESEARCH_ACTIVE_TIME);
		pOut.WriteInt32(nNow + RESEARCH_ACTIVE_COOL);
		switch ((TTool_Data.EActiveSkill)bySkill)
		{
			case TTool_Data.EActiveSkill.ENF:
				Reply_CorpsList(pReq, pOut);
				break;
			case TTool_Data.EActiveSkill.DEL:
				for (int i = 0; i < 4; ++i)
					pOut.WriteInt32(0);
				break;
			case TTool_Data.EActiveSkill.STAM:
				pOut.WriteInt32(TDefine.MAXSTAMINA);
				pOut.WriteInt32(nNow);
				break;
		}
	}

	// RES_RESEARCH_SPOINT_INIT (User_Data.Study_Init). Request: paid with cash (no reset item).
	// Cash, or the reset item left (none); then the lord's skill points, kept (the lord skills are
	// back at 0).
	private void Reply_ResearchSPointInit(DataParser pReq, DataParser pOut)
	{
		bool bCash = pReq.ReadBoolean();
		pOut.WriteBoolean(bCash);
		if (bCash)
		{
			pOut.WriteInt32(CASH);
			pOut.WriteInt32(CASH);
		}
		else
		{
			pOut.WriteInt16(-1);						// no item entry
			pOut.WriteInt32(0);
		}
		t_pConn.m_shSkillPoint = RESEARCH_RESET_POINT;
		t_pConn.m_dicLordLV.Clear();
		for (int i = 0; i < RESEARCH_USER_DOMESTIC_LV.Length; ++i)
			t_pConn.m_dicLordLV[(int)EStudyKind.USER_DOMESTIC * 256 + i] = 0;
		pOut.WriteInt16(RESEARCH_RESET_POINT);
	}
}
