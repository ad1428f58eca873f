// Stand-in for the game server's battle replies (job 35, the battle replay): after the mail list
// it sends the report of a battle the client's corps lost against an AI corps (as the server sends
// new mail, RES_POST_SYNC_INFO), and it answers REQ_WAR_SIMUL_INFO with the battle the game's own
// simulator (Make_SimulData) computes for the two sides the war UID names. No rule is kept here:
// the sides are a plain fixed corps for the player and the AI corps of the game's table.
using System;

public partial class GameServerStandIn
{
	// A war UID of these reports names its sides: the attacking player's UID in the high 32 bits,
	// the defending AI corps' level and index (AICorpsData) in the low 16 bits each.
	const int				BATTLE_UID_SHIFT			= 32;
	const int				BATTLE_LV_SHIFT				= 16;
	const int				BATTLE_IDX_MASK				= 0xFFFF;
	// The AI corps of the report: level 1, index 0 (the row of AICorpsData).
	const int				BATTLE_AI_LV				= 1;
	const int				BATTLE_AI_IDX				= 0;
	// The report's own UID, below the mail area's reports (the mail screen lists the highest UID
	// first, so their report stays on top).
	const long				BATTLE_POST_UID				= 0;
	// The player's fixed corps: formation 0, every slot LV 1 x 100 soldiers, army types in turn.
	const int				BATTLE_TROOP_LV				= 1;
	const int				BATTLE_TROOP_CNT			= 100;
	const int				BATTLE_POST_ITEM_SLOTS		= 6;

	// The game's code run here (the simulator, General.VirtualLvUp) reads the game's tables
	// through the one GameMgr of the process.
	private static readonly object	s_objGameLock		= new object();

	partial void Add_Replies_Battle()
	{
		m_dicReply[EProtocol.REQ_WAR_SIMUL_INFO] = Reply_WarSimulInfo;

		ReplyBuilder fnPostList;
		m_dicReply.TryGetValue(EProtocol.REQ_POST_LIST, out fnPostList);
		m_dicReply[EProtocol.REQ_POST_LIST] = (DataParser pReq, DataParser pOut) =>
		{
			if (fnPostList != null)
				fnPostList(pReq, pOut);
			else
				pOut.m_nOffset += DEFAULT_PAYLOAD_SIZE;
			Battle_PushReport();
		};
	}

	// RES_WAR_SIMUL_INFO (GameMgr.Load_Simul): i32 length, then the battle data Get_SimulData
	// writes for the player and the AI corps the war UID names; length 0 (no battle) when the UID
	// names no AI corps of the table.
	private void Reply_WarSimulInfo(DataParser pReq, DataParser pOut)
	{
		long lWarUID = pReq.ReadInt64();
		int nAtkUID = (int)(lWarUID >> BATTLE_UID_SHIFT);
		int nAILV = (int)(lWarUID >> BATTLE_LV_SHIFT) & BATTLE_IDX_MASK;
		int nAIIdx = (int)lWarUID & BATTLE_IDX_MASK;

		byte[] abyData;
		lock (s_objGameLock)
		{
			Load_GameTables();
			TAIData[][] aapAICorps = GameMgr.Instance.m_pToolData.m_apAICorps;
			if (nAILV >= aapAICorps.Length || aapAICorps[nAILV] == null || nAIIdx >= aapAICorps[nAILV].Length)
			{
				pOut.WriteInt32(0);
				return;
			}
			Make_SimulData pSimul = new Make_SimulData();
			pSimul.Set_AtkUser(Battle_Player(nAtkUID), 0);
			pSimul.Set_DefAI(nAILV, nAIIdx);
			abyData = pSimul.Get_SimulData();
		}
		pOut.WriteInt32(abyData.Length);
		pOut.WriteBytes(abyData);
	}

	/// <summary>
	/// The player nUID as the simulator takes it: named as the login names it, corps 0 of formation
	/// 0 with one troop (no general) per slot the formation uses.
	/// </summary>
	public static TRankInfo Battle_Player(int nUID)
	{
		TFormationData pFormation = GameMgr.Instance.m_pToolData.m_apFormation[0];
		TCorps pCorps = new TCorps();
		pCorps.byFormation = 0;
		int nSlots = 0;
		foreach (EAtkType eAtkType in pFormation.aeAtkType)
		{
			if (eAtkType != EAtkType.NONE)
				++nSlots;
		}
		pCorps.apCorpsTroop = new TCorpsTroop[nSlots];
		for (int i = 0; i < nSlots; ++i)
		{
			TCorpsTroop pTroop = new TCorpsTroop();
			pTroop.eArmyType = (EArmyType)((int)EArmyType.NEAR_ARMY + i % ((int)EArmyType.MAX - (int)EArmyType.NEAR_ARMY));
			pTroop.nLV = BATTLE_TROOP_LV;
			pTroop.nMaxNum = pTroop.nNum = BATTLE_TROOP_CNT;
			pCorps.apCorpsTroop[i] = pTroop;
		}

		TRankInfo pUser = new TRankInfo();
		pUser.lUID = nUID;
		pUser.strName = "Player" + nUID;
		pUser.strTag = string.Empty;
		pUser.nLV = USER_LV;
		pUser.apCorps = new TCorps[] { pCorps };
		return pUser;
	}

	// The tables the game's code run here reads, from the data files the client reads (GAME_DAT_DIR,
	// else src/Resources/dat), when this process has not loaded them (the player in the same
	// process has), and the managers it reads them through.
	private void Load_GameTables()
	{
		GameMgr pMgr = GameMgr.Instance;
		if (pMgr.m_pToolData != null && pMgr.m_pToolData.m_apAICorps != null)
			return;

		string strFormation = Find_DatFile("FormationData.bytes");
		if (strFormation == null)
			throw new InvalidOperationException("FormationData.bytes not found (set GAME_DAT_DIR)");
		UnityEngine.Resources.Root = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(strFormation));
		if (pMgr.m_pUtilClass == null)
			pMgr.m_pUtilClass = m_pUtil;
		if (pMgr.m_pCalcMula == null)
			pMgr.m_pCalcMula = new Mula();
		if (pMgr.m_pUserData == null)
			pMgr.m_pUserData = new User_Data();
		Tool_Data pTool = new Tool_Data();
		pMgr.m_pToolData = pTool;
		pTool.SetFormationData();
		pTool.SetArmyData();
		pTool.SetGenData();
		pTool.SetSkillData();
		pTool.SetTreasureData();
		pTool.SetGradeMaxLevelData();
		pTool.SetGenExpData();
		pTool.SetAICorps();
	}

	// The report (Post_AI.DataLoad) to every open connection, as the server sends new mail
	// (RES_POST_SYNC_INFO: the LoadPostList layout with this one AI report): the client's attack
	// on the AI corps, won by the AI corps (EAtkPos.CORPS), replayable by its war UID.
	private void Battle_PushReport()
	{
		byte[] abySync = new byte[TNet.MAX_RPCK_SIZE];
		DataParser pSync = new DataParser(abySync);
		for (int i = 0; i < 7; ++i)
			pSync.WriteInt16(0);						// chat groups ... scout
		pSync.WriteInt16(1);
		pSync.WriteInt64(BATTLE_POST_UID);
		pSync.WriteInt64(((long)m_nUID << BATTLE_UID_SHIFT) | (BATTLE_AI_LV << BATTLE_LV_SHIFT) | BATTLE_AI_IDX);
		pSync.WriteInt32((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		for (int i = 0; i < 8; ++i)
			pSync.WriteInt32(0);						// damage, HP, exp, power, loss, troops
		pSync.WriteInt8((sbyte)EAtkPos.CORPS);			// the winner
		pSync.WriteInt16(CASTLE_X);
		pSync.WriteInt16(CASTLE_Y);
		pSync.WriteInt8(BATTLE_AI_LV);
		pSync.WriteInt16(BATTLE_AI_IDX);
		for (int i = 0; i < BATTLE_POST_ITEM_SLOTS; ++i)
		{
			pSync.WriteInt8((sbyte)EItemKind.NONE);		// Post_Item.DataLoad
			pSync.WriteInt16(0);
			pSync.WriteInt32(0);
			pSync.WriteInt32(0);
		}
		Write_Fixed(pSync, string.Empty, GameDefine.MAX_TAG_LENGTH);
		pSync.WriteInt8(0);								// explore steps
		pSync.WriteInt8(0);								// players
		pSync.WriteInt16(0);							// gathering
		Array.Resize(ref abySync, pSync.m_nOffset);
		Push(EProtocol.RES_POST_SYNC_INFO, abySync);
	}
}
