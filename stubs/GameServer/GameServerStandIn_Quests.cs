// Stand-in for the game server's replies to the daily-quest and event requests (part of
// GameServerStandIn): the affairs building that opens the daily quests and the events, the day's
// attendance (so a point reward is reached), a list of running events, the slot machine's info and
// result; the quest and daily-quest rewards (the rows of QuestData and DayQuestRewardData) and the
// tutorial's steps. Kept plain: fixed rows, echoes; per connection the rewards received, the daily
// rewards claimed, the tutorial steps cleared, and the slot's win added to the bag.
using System;
using System.Collections.Generic;
using System.IO;

public partial class GameServerStandIn
{
	// The affairs building (BuildBtnMenu DAY_QUEST / EVENT) on a plot no other area uses.
	const short				QUESTS_AFFAIRS_TILE		= 14;
	const sbyte				QUESTS_AFFAIRS_LV		= 1;
	// RES_QDAILY_INFO: the counts of the daily quests (Day_Quest_Data.Load_Check_Data order): 4
	// army, 4 gather, then SUPPORT_RES .. GEN_EXP; the player has logged in once today.
	const int				QUESTS_DAY_COUNTS		= 4 + 4 + 14;
	const int				QUESTS_DAY_HELP_AT		= 4 + 4 + 6;
	const int				QUESTS_DAY_ATTEND_AT	= 4 + 4 + 7;
	const int				QUESTS_DAY_REWARDS		= 6;
	// Events run from a day ago for a week.
	const int				QUESTS_EVENT_AGE		= 24 * 3600;
	const int				QUESTS_EVENT_LENGTH		= 7 * 24 * 3600;
	const int				QUESTS_EVENT_EFFECTS	= 5;
	const int				QUESTS_EVENT_REWARDS	= 5;
	// A stage event: at stage 1 of 3 (no final ranking below 5 stages).
	const short				QUESTS_STAGE_NOW		= 1;
	const short				QUESTS_STAGE_MAX		= 3;
	// The events (kind, tool index; EventMng), numbered from 1: the slot machine, the lottery, the
	// two rebel events, a stage event.
	static readonly short[,]	s_anQuestsEvent		=
	{
		{ (short)EEventKind.BINGO, (short)EEventIdx.LUCK },
		{ (short)EEventKind.BINGO, (short)EEventIdx.LOTTERY },
		{ (short)EEventKind.BINGO, (short)EEventIdx.HWANG_REBEL },
		{ (short)EEventKind.BINGO, (short)EEventIdx.LORD_REBEL },
		{ (short)EEventKind.STAGE, (short)EEventKind.STAGE },
	};
	// RES_EVENT_LUCK_START: the slot's result, three reels alike on a shop item, no money; three
	// alike win one of the item (the win popup's count, Inter_Event_Slot).
	const short				QUESTS_LUCK_ITEM		= 1;
	const sbyte				QUESTS_LUCK_CNT			= 3;
	const int				QUESTS_LUCK_WIN			= 1;
	// The slot machine's ranking: the jackpot line and three ranks.
	const int				QUESTS_LUCK_RANKS		= 4;
	const int				QUESTS_TAG_LENGTH		= 3;
	const int				QUESTS_NICK_LENGTH		= 48;
	// The lord-rebel event: lord corps the alliance may call, how long the event runs once started
	// (the client's timer window), corps slots.
	const short				QUESTS_LORD_REBEL_CNT	= 3;
	const int				QUESTS_LORD_REBEL_TIME	= 1800;
	const sbyte				QUESTS_LORD_REBEL_MAX	= 5;

	private partial class ConnState
	{
		// REQ_EVENT_LORDREBEL_START: the count asked for and the event's end (0: not started).
		public short		m_shLordRebelCnt;
		public int			m_nLordRebelEnd;
		// REQ_EVENT_SHAKE_SET: the shake event's joins.
		public int			m_nShakeJoinCnt;
	}

	partial void Add_Replies_Quests()
	{
		m_listCityBuild.Add(new CityBuild(QUESTS_AFFAIRS_TILE, (short)EBuildName.AFFAIRS_BUILD, QUESTS_AFFAIRS_LV, EBuildState.NORMAL));
		m_dicReply[EProtocol.REQ_QDAILY_INFO]		= Reply_QDailyInfo;
		m_dicReply[EProtocol.REQ_EVENT_INFO]		= Reply_EventInfo;
		m_dicReply[EProtocol.REQ_EVENT_INFO_DETAIL]	= Reply_EventInfoDetail;
		m_dicReply[EProtocol.REQ_EVENT_LUCK_INFO]	= Reply_EventLuckInfo;
		m_dicReply[EProtocol.REQ_EVENT_LUCK_START]	= Reply_EventLuckStart;
		m_dicReply[EProtocol.REQ_QUEST_REWARD_GET]	= Reply_QuestRewardGet;
		m_dicReply[EProtocol.REQ_QDAILY_REWARD_GET]	= Reply_QDailyRewardGet;
		m_dicReply[EProtocol.REQ_TUTO_CLEAR]		= Reply_TutoClear;
		m_dicReply[EProtocol.REQ_EVENT_LORDREBEL_CHECK] = Reply_EventLordRebelCheck;
		m_dicReply[EProtocol.REQ_EVENT_LORDREBEL_START] = Reply_EventLordRebelStart;
		m_dicReply[EProtocol.REQ_EVENT_LORDREBEL_CURSTATE] = Reply_EventLordRebelCurState;
		m_dicReply[EProtocol.REQ_EVENT_SHAKE_SET]	= Reply_EventShakeSet;
	}

	// RES_EVENT_LORDREBEL_CHECK (Inter_Event_Detail_Base.Check_LordRebel_PrevData): i16 lord corps
	// count available, i8 the player is the emperor (m_bKing).
	private void Reply_EventLordRebelCheck(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(QUESTS_LORD_REBEL_CNT);
		pOut.WriteInt8((sbyte)(m_bKing ? 1 : 0));
	}

	// RES_EVENT_LORDREBEL_START (AllianceEventInfo.Load_AllianceEventInfo): the alliance's event
	// state, LORD_REBEL, and its two record bytes (none). Request: i16 count, kept with the end.
	private void Reply_EventLordRebelStart(DataParser pReq, DataParser pOut)
	{
		t_pConn.m_shLordRebelCnt = pReq.ReadInt16();
		t_pConn.m_nLordRebelEnd = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + QUESTS_LORD_REBEL_TIME;
		pOut.WriteInt8((sbyte)EAllianceEventState.LORD_REBEL);
		pOut.WriteInt8(0);
		pOut.WriteInt8(0);
	}

	// RES_EVENT_LORDREBEL_CURSTATE (LordRebelState_Data.Load_LordRebelState_Data): the count
	// started with, the end, state IDLE, corps slots, no corps in.
	private void Reply_EventLordRebelCurState(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(t_pConn.m_shLordRebelCnt);
		pOut.WriteInt32(t_pConn.m_nLordRebelEnd);
		pOut.WriteInt8((sbyte)ECorpsState.IDLE);
		pOut.WriteInt8(QUESTS_LORD_REBEL_MAX);
		pOut.WriteInt8(0);
	}

	// RES_EVENT_SHAKE_SET (ShakeEvent.Set_ShakeEvnetInfo): i32 joins with this one, i8 joined.
	private void Reply_EventShakeSet(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(++t_pConn.m_nShakeJoinCnt);
		pOut.WriteInt8(1);
	}

	private partial class ConnState
	{
		// The daily-quest counts (RES_QDAILY_INFO order; one login today) and the point rewards
		// claimed.
		public readonly int[]	m_anDayCnt		= Login_DayCnt();
		public readonly bool[]	m_abDayReward	= new bool[QUESTS_DAY_REWARDS];
		// What the quest rewards added to the login's cash and bound cash (EResItem; resources are
		// added to those held).
		public readonly long[]	m_alResGot		= new long[(int)EResItem.MAX];
		// The tutorial step of each kind (ETutoKind) once cleared.
		public readonly Dictionary<sbyte, short> m_dicTuto = new Dictionary<sbyte, short>();
	}

	// The daily-quest counts of the login: one login today.
	private static int[] Login_DayCnt()
	{
		int[] anCnt = new int[QUESTS_DAY_COUNTS];
		anCnt[QUESTS_DAY_ATTEND_AT] = 1;
		return anCnt;
	}

	// RES_QDAILY_INFO (Day_Quest_Data.Load_Check_Data): day, the connection's counts and point
	// rewards claimed, explore count, building LV, emperor gifts.
	private void Reply_QDailyInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(0);								// day
		for (int i = 0; i < QUESTS_DAY_COUNTS; ++i)
			pOut.WriteInt32(t_pConn.m_anDayCnt[i]);
		for (int i = 0; i < QUESTS_DAY_REWARDS; ++i)
			pOut.WriteBoolean(t_pConn.m_abDayReward[i]);
		pOut.WriteInt8(0);								// explore count
		pOut.WriteInt8(HQ_LV);							// building LV
		pOut.WriteInt32(0);								// emperor gifts
	}

	// RES_EVENT_INFO (Inter_Event_List.Load_List, Login_Loading): the events, then the day (0: the
	// list asks again on its next opening).
	private void Reply_EventInfo(DataParser pReq, DataParser pOut)
	{
		int nNow = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		pOut.WriteInt16((short)s_anQuestsEvent.GetLength(0));
		for (int i = 0; i < s_anQuestsEvent.GetLength(0); ++i)
		{
			bool bStage = s_anQuestsEvent[i, 0] == (short)EEventKind.STAGE;
			string strNo = (i + 1).ToString();
			pOut.WriteInt32(i + 1);						// event index
			pOut.WriteInt8((sbyte)s_anQuestsEvent[i, 0]);
			pOut.WriteInt8(0);							// repeat
			pOut.WriteInt16(s_anQuestsEvent[i, 1]);
			pOut.WriteInt16(bStage ? QUESTS_STAGE_NOW : (short)0);
			pOut.WriteInt16(bStage ? QUESTS_STAGE_MAX : (short)0);
			pOut.WriteInt32(nNow - QUESTS_EVENT_AGE);	// shown from
			pOut.WriteInt32(nNow - QUESTS_EVENT_AGE);	// start
			pOut.WriteInt32(nNow - QUESTS_EVENT_AGE + QUESTS_EVENT_LENGTH);	// end
			Write_Name(pOut, strNo);					// title, list info, detail: the index
			Write_Info(pOut, strNo);
			Write_Info(pOut, strNo);
			for (int j = 0; j < QUESTS_EVENT_EFFECTS; ++j)
				pOut.WriteInt8(0);
			for (int j = 0; j < QUESTS_EVENT_REWARDS; ++j)
				Write_QuestsPostItem(pOut);
		}
		pOut.WriteInt32(0);								// day
	}

	// RES_EVENT_INFO_DETAIL (EventMng.Load_Detail_Info, EventUser): the event asked for, no points
	// or ranks yet.
	private void Reply_EventInfoDetail(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(pReq.ReadInt32());				// event index
		pOut.WriteInt32(0);								// points
		pOut.WriteInt8(0);								// LV
		for (int i = 0; i < 4; ++i)
			pOut.WriteBoolean(false);					// rewards taken
		pOut.WriteInt32(0);								// total points
		pOut.WriteInt32(0);								// stage rank
		pOut.WriteInt32(0);								// final rank
	}

	// RES_EVENT_LUCK_INFO (Inter_Event_Slot.ReadEventLuck): cash and bound cash as the login sent
	// them, then the jackpot line and three ranks with no purchases (hidden).
	private void Reply_EventLuckInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt32(CASH);
		pOut.WriteInt32(CASH);
		for (int i = 0; i < QUESTS_LUCK_RANKS; ++i)
		{
			pOut.WriteInt32(i);							// rank
			pOut.WriteInt32(0);							// total
			pOut.WriteInt32(0);							// my purchases
			pOut.WriteInt32(0);							// time left
			pOut.WriteInt64(0);							// profile image
			Write_Fixed(pOut, string.Empty, QUESTS_TAG_LENGTH);
			Write_Fixed(pOut, string.Empty, QUESTS_NICK_LENGTH);
		}
	}

	// RES_EVENT_LUCK_START (Inter_Event_Slot.StartSlot, out code 0): the spin kind asked for, no
	// coupon used, the item won with the count held plus the win, the result.
	private void Reply_EventLuckStart(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt8(pReq.ReadInt8());				// spin kind (1: cash)
		Write_QuestsNoBagItem(pOut);
		Write_BagItem(pOut, QUESTS_LUCK_ITEM, QUESTS_LUCK_WIN);
		pOut.WriteInt16(QUESTS_LUCK_ITEM);
		pOut.WriteInt8(QUESTS_LUCK_CNT);
		pOut.WriteInt32(0);								// money won
	}

	// RES_QUEST_REWARD_GET (Quest_Data.Get_Item): the quest asked for's rewards (QuestData row).
	private void Reply_QuestRewardGet(DataParser pReq, DataParser pOut)
	{
		Write_QuestsReward(pOut, "QuestData.bytes", pReq.ReadInt16());
	}

	// RES_QDAILY_REWARD_GET (Day_Quest_Data.Get_Item): the point reward asked for's rewards
	// (DayQuestRewardData row), kept as claimed.
	private void Reply_QDailyRewardGet(DataParser pReq, DataParser pOut)
	{
		sbyte byPos = pReq.ReadInt8();
		t_pConn.m_abDayReward[byPos] = true;
		Write_QuestsReward(pOut, "DayQuestRewardData.bytes", byPos);
	}

	// RES_TUTO_CLEAR (TutoData.EndTuto): i16 the next step of the kind sent, from the login's step
	// (0 with GAME_TUTORIAL=1, else the end step).
	private void Reply_TutoClear(DataParser pReq, DataParser pOut)
	{
		sbyte byKind = pReq.ReadInt8();
		short shStep;
		if (!t_pConn.m_dicTuto.TryGetValue(byKind, out shStep))
			shStep = m_bTutorial ? (short)0 : new TutoData().m_ashTutoEndIdx[byKind];
		t_pConn.m_dicTuto[byKind] = ++shStep;
		pOut.WriteInt16(shStep);
	}

	// User_Data.Load_Post_Get_Item with the rewards of row nRow of the table (TQuestData): i8 flag
	// + 4 x i64 resources (held, with the rewards), i8 flag + i32 cash, i8 flag + i32 bound cash
	// (the login's plus what the rewards added), no guild points or LV, i16 bag entries (items into the connection's bag),
	// no generals or treasures, i16 rows for the popup (the rewards as Post_Item).
	private static void Write_QuestsReward(DataParser pOut, string strFile, int nRow)
	{
		DataParser pData = new DataParser(File.ReadAllBytes(Find_DatFile(strFile)));
		TQuestData pRow = null;
		for (int i = pData.ReadInt32(); nRow >= 0 && i > 0; --i, --nRow)
			pRow = new TQuestData(pData);
		bool bRes = false, bCash = false, bBound = false;
		List<QuestReward> listBag = new List<QuestReward>();
		foreach (QuestReward pRwd in pRow.apReward)
		{
			if (pRwd.eKind == EItemKind.RESITEM)
			{
				Res_Add(pRwd.shIdx, pRwd.nCnt);
				bRes |= pRwd.shIdx <= (short)EResItem.IRON;
				bCash |= pRwd.shIdx == (short)EResItem.CASHPOINT;
				bBound |= pRwd.shIdx == (short)EResItem.REVERT_CASHPOINT;
			}
			else if (pRwd.eKind == EItemKind.EXPENDABILITYITEM || pRwd.eKind == EItemKind.SHOP)
				listBag.Add(pRwd);
		}
		pOut.WriteInt8((sbyte)(bRes ? 1 : 0));
		for (int i = 0; bRes && i <= (int)EResItem.IRON; ++i)
			pOut.WriteInt64(t_pConn.m_alRes[i]);
		pOut.WriteInt8((sbyte)(bCash ? 1 : 0));
		if (bCash)
			pOut.WriteInt32(CASH + (int)t_pConn.m_alResGot[(int)EResItem.CASHPOINT]);
		pOut.WriteInt8((sbyte)(bBound ? 1 : 0));
		if (bBound)
			pOut.WriteInt32(CASH + (int)t_pConn.m_alResGot[(int)EResItem.REVERT_CASHPOINT]);
		pOut.WriteInt8(0);								// guild points
		pOut.WriteInt8(0);								// my guild points
		pOut.WriteInt8(0);								// LV
		pOut.WriteInt16((short)listBag.Count);
		foreach (QuestReward pRwd in listBag)
			Write_BagItem(pOut, (short)(pRwd.eKind == EItemKind.SHOP ? pRwd.shIdx : EXPENDABLE_BASE + pRwd.shIdx), pRwd.nCnt);
		pOut.WriteInt16(0);								// generals
		pOut.WriteInt16(0);								// treasures
		pOut.WriteInt16((short)pRow.apReward.Count);
		foreach (QuestReward pRwd in pRow.apReward)
		{
			pOut.WriteInt8((sbyte)pRwd.eKind);
			pOut.WriteInt16(pRwd.shIdx);
			pOut.WriteInt32(pRwd.nVale);
			pOut.WriteInt32(pRwd.nCnt);
		}
	}

	// Post_Item.DataLoad of an empty slot: kind NONE.
	private static void Write_QuestsPostItem(DataParser pOut)
	{
		pOut.WriteInt8((sbyte)EItemKind.NONE);
		pOut.WriteInt16(0);
		pOut.WriteInt32(0);
		pOut.WriteInt32(0);
	}

	// User_Data.Set_Bag_Item_Data with no item (-1).
	private static void Write_QuestsNoBagItem(DataParser pOut)
	{
		pOut.WriteInt16(-1);
		pOut.WriteInt32(0);
	}
}
