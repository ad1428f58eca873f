/*
 * Tracks the user's daily quest progress and which daily rewards can be claimed. Set_Data builds
 * the quest list once from the daily quest table; Load_Check_Data fills its counters from a server
 * reply, and Check_Quest adds progress from local events. Both recompute m_nPoint as the sum of
 * per-quest points and then m_nRewardCnt, the number of unclaimed reward slots whose point
 * threshold is met. Get_Item claims one slot on the server and marks it taken.
 */
using UnityEngine;
using System.Collections.Generic;

public class Day_Quest_Data:MgrClass{

	private int						m_nRewardCnt;
	public int						m_nPoint;
	public int						m_nDay;

	//============ 가입후 계속 이어지는 벨류 ===============//
	public int						m_nExploreCnt;
	public int						m_nBuildLV;
	/// <summary>
	/// One flag per reward slot, set once claimed; indexes match m_pTool.m_apDayReward and the six
	/// booleans read from the server.
	/// </summary>
	public bool[]					m_abReward = new bool[6];	//보상//

	//============ 퀘스트 정보 ===============//
	public List<Quest_Check>		m_listView	= new List<Quest_Check>();

	private NetDelegate				m_Load_Check_DataCB;
	private NetDelegate				m_Get_ItemCB;

	public void Set_Data()
	{
		// Builds the list only when it is empty, so later reloads reuse the same entries; entry i
		// is created from table index i.
		if( m_listView.Count == 0 )
		{
			for(int i=0; i<m_pTool.m_apDayQuest.Length; i++)
			{
				Quest_Check check = new Quest_Check(i, 1);

				m_listView.Add(check);
			}
		}
	}

	public void Init()
	{
		// Passes each entry its own list index, which equals the table index it was built from in
		// Set_Data.
		for(int i=m_listView.Count-1; i>-1; i--)
			m_listView[i].Init(i);
	}

	public void Check_Quest(EQuestKind eKind, int nValue1 = 0, int nValue2 = 0, long lCnt = 0)
	{
		for(int i=m_listView.Count-1; i>-1; i--)
		{
			// Only IDLE quests take progress, so counts stop growing once a quest leaves that
			// state.
			if(m_listView[i].eState != EQuestState.IDLE)
				continue;

			if( m_listView[i].pTData.eKind == eKind && m_listView[i].pTData.ashValue[0] == nValue1 && m_listView[i].pTData.ashValue[1] == nValue2  )
			{
				m_listView[i].nCnt += (int)lCnt;

				int cnt = m_listView[i].Get_DayQuestStageCnt();
				// A quest succeeds once its stage count reaches the table's shQIdx.
				if(cnt >= m_listView[i].pTData.shQIdx)
					m_listView[i].eState = EQuestState.SUCCESS;
			}
		}

		// Points and the reward count are recomputed on every call, even when no quest matched.
		m_nPoint = Get_Point();

		Check_RewardCnt();
	}

	//가장 우선 검색되는 퀘스트 돌려줌//
	public Quest_Check Search_Quest(EQuestKind eKind, int nValue1 = 0, int nValue2 = 0)
	{
		// Scans from the end, so when several entries match, the one with the highest index wins;
		// returns null when none match.
		for(int i=m_listView.Count-1; i>-1; i--)
		{
			if( m_listView[i].pTData.eKind == eKind && m_listView[i].pTData.ashValue[0] == nValue1 && m_listView[i].pTData.ashValue[1] == nValue2 )
			{
				return m_listView[i];
			}
		}

		return null;
	}

	public int Get_Point()
	{
		int nPoint = 0;

		for(int i=m_listView.Count-1; i>-1; i--)
			nPoint += m_listView[i].Get_DayQuestPoint();

		return nPoint;
	}

	private void Check_RewardCnt()
	{
		m_nRewardCnt = 0;

		// Example: with m_nPoint 40 and two unclaimed slots needing 20 and 60, only the first
		// counts, giving 1.
		for(int i=m_abReward.Length-1; i>-1; i--)
		{
			if(m_abReward[i] == false)
				if( m_nPoint >= m_pTool.m_apDayReward[i].lMaxCnt )
				{	//사용가능한 보상//
					++m_nRewardCnt;
				}
		}
	}


	//=========== 지원있는지? ==============//
	public bool IS_RewardItem()
	{
		return m_nRewardCnt > 0;
	}

	//=========== 유저 데이타 로드 ==============//
	public void Load_Check_Data(NetDelegate pCB = null)
	{
		// The callback is kept in a field, so a second call before the reply replaces it for both
		// replies.
		m_Load_Check_DataCB = pCB;

		m_pNet.PushCmd(EProtocol.REQ_QDAILY_INFO, true, null,delegate(NetData data, ushort ushOutCode)
		{
			// On an error code the quest data is left unchanged.
			if(ushOutCode != 0)
			{
				if(m_Load_Check_DataCB != null)
					m_Load_Check_DataCB(ushOutCode);
				return;
			}

			// The list must exist before the reads below, since each value is stored through
			// Search_Quest.
			Set_Data();	//퀘스트 테이블 설정//
			Init();

			// The reads must follow the reply's field order exactly; each read consumes the next
			// value.
			m_nDay = data.m_pData.ReadInt32();

			Quest_Check pQuest;

			// Army quests are keyed by values 1 to 4, while resource quests are keyed by 0 to 3.
			for(int i=0; i<4; i++) 
			{
				pQuest = Search_Quest(EQuestKind.PRODUCT_ARMY_ACC, i+1, 0);
				pQuest.nCnt = data.m_pData.ReadInt32();	//병력 생산//
			}

			for(int i=0; i<4; i++) 
			{
				pQuest = Search_Quest(EQuestKind.GATHER_RES_ACC, i, 0); 
				pQuest.nCnt = data.m_pData.ReadInt32();	//자원수집//
			}
			
			pQuest = Search_Quest(EQuestKind.SUPPORT_RES, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//수송된 자원//
			
			pQuest = Search_Quest(EQuestKind.SUPPORT_ARMY, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//주둔된 병력//
			
			pQuest = Search_Quest(EQuestKind.BUILD, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//건설된 건축물//
			
			pQuest = Search_Quest(EQuestKind.STUDY, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//연구된 연구물//
			
			pQuest = Search_Quest(EQuestKind.ATK_MONSTER_WIN, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//승리한 전투//
			
			pQuest = Search_Quest(EQuestKind.CURE_ARMY, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//치료된 병력//

			pQuest = Search_Quest(EQuestKind.GUILD_HELP, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//지원행동//
			
			pQuest = Search_Quest(EQuestKind.DAY_ATTEND, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//로그인한 횟수//
			
			pQuest = Search_Quest(EQuestKind.GUILD_GIVE, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//연맹에 기부한 요청//
			
			pQuest = Search_Quest(EQuestKind.GEN_PACK, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//영웅 합치기//
			
			pQuest = Search_Quest(EQuestKind.GEN_MARKET_BUY, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//마켓 구입한 영웅//
			
			pQuest = Search_Quest(EQuestKind.GEN_MARKET_SELL, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//마켓에 팔린 영웅//
			
			pQuest = Search_Quest(EQuestKind.GEN_COMPOSE, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//영웅 분해//
			
			pQuest = Search_Quest(EQuestKind.GEN_EXP, 0, 0);
			pQuest.nCnt = data.m_pData.ReadInt32();	//영웅 훈련//

			for(int i=0; i<6; i++)
				m_abReward[i] = data.m_pData.ReadBoolean();

			m_nExploreCnt    = data.m_pData.ReadInt8();
			m_nBuildLV       = data.m_pData.ReadInt8(); //건물 레벨					

			pQuest = Search_Quest(EQuestKind.EMPEROR_REWARD, 0, 0);
			// The value is read even without a matching quest, so the stream position stays
			// aligned.
			if(pQuest != null)
				pQuest.nCnt = data.m_pData.ReadInt32();
			else
				data.m_pData.ReadInt32();				

			m_nPoint = Get_Point();

			Check_RewardCnt();

			// The UI is redrawn only while the daily quest screen is shown.
			if(m_pInter.m_eState == EInterState.Inter_Day_Quest)	//인터페이스가 퀘스트 뷰일때//
				m_pInter.Reset_UI();

			if(m_Load_Check_DataCB != null)
				m_Load_Check_DataCB(ushOutCode);
		});
	}

	public void Get_Item(int nPos, NetDelegate pCB)
	{
		m_Get_ItemCB = pCB;

		m_pNet.PushCmd(EProtocol.REQ_QDAILY_REWARD_GET, true, nPos, delegate(NetData data, ushort ushOutCode)
		{			
			// The slot index is taken from the reply's echoed request values.
			nPos = (int)data.m_objValue[0];

			if(ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base();
				m_Get_ItemCB(ushOutCode);
				return;
			}

			m_pUser.Load_Post_Get_Item(data.m_pData, 345);

			// Marking the slot and recounting makes IS_RewardItem reflect the claim at once.
			m_abReward[nPos] = true;

			Check_RewardCnt();

			m_Get_ItemCB(ushOutCode);
		});
	}
}
