/*
 * Tracks quest progress and turns game events into quest completion. Quest_Check is one quest's
 * record: a table index, a count and an EQuestState. It reads its row from one of two quest tables
 * and knows how to send the player to where the quest can be done. Quest_Data owns 1000 such
 * records plus one counter per quest kind. Load_Check_Data fills the counters and the collected
 * (ITEMGET) states from the server, then Set_ViewList picks the visible quests and marks each
 * SUCCESS or IDLE. After that, Check_Quest bumps a counter for each game event and promotes
 * matching visible quests, and Get_Item collects a reward and rebuilds the visible list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;


/// <summary>
/// Runtime record for one quest; its state is compared with &lt; and &gt; in Quest_Data, so the
/// declared order of EQuestState values matters there.
/// </summary>
public class Quest_Check : MgrClass
{
	/// <summary>
	/// Zero makes pTData read m_apQuest and NextAction defer to m_pQAction; any other value reads
	/// m_apDayQuest and uses the switch in NextAction.
	/// </summary>
	public int nType;
    /// <summary>
    /// Index into whichever table nType selects; for records built by Quest_Data it also equals the
    /// record's position in m_apQCheck.
    /// </summary>
    public short shIdx;
    /// <summary>
    /// Only read by Get_DayQuestStageCnt; Init resets it to 0.
    /// </summary>
    public int nCnt;
    public EQuestState eState;
    
    public Quest_Check( int nIdx, int nMode)
    {
		nType = nMode;
		Init( nIdx);
    }

	/// <summary>
	/// Looks the row up on every access instead of caching it, so a shIdx outside the chosen table
	/// throws here.
	/// </summary>
	public TQuestData pTData
	{
		get
		{
			if( nType == 0)
				return m_pTool.m_apQuest[ shIdx];
			return m_pTool.m_apDayQuest[ shIdx];
		}
	}
    
    /// <summary>
    /// Stores nIdx as a short, so values above 32767 wrap; the count goes back to 0 and the state
    /// to IDLE.
    /// </summary>
    public void Init( int nIdx)
    {
        this.shIdx = (short)nIdx;
        nCnt = 0;
        eState = EQuestState.IDLE;
    }
    
    /// <summary>
    /// pData is not read; this replays a zero-count event for the row's kind and two values through
    /// Quest_Data.Check_Quest, which re-tests matching visible quests against counters already held
    /// without raising any of them.
    /// </summary>
    public void Load_Data( DataParser pData)
    {
        m_pUser.m_pQuest.Check_Quest( pTData.eKind, pTData.ashValue[0], pTData.ashValue[1], 0);
    }

    /// <summary>
    /// Finished means the reward has been collected; SUCCESS alone is not enough, so a quest that
    /// depends on this one stays hidden until Get_Item succeeds.
    /// </summary>
    public bool IS_End()
    {
        return eState == EQuestState.ITEMGET;
    }

    /// <summary>
    /// Passes the row's shQIdx to Quest_Data.IS_View, not this record's own shIdx.
    /// </summary>
    public bool IS_View()
    {
        return m_pUser.m_pQuest.IS_View( pTData.shQIdx);
    }

    /// <summary>
    /// Normal quests only hand shIdx to m_pQAction; other quests move the player or open an
    /// interface chosen by kind, and several cases return early after showing a message.
    /// </summary>
    public void NextAction()
    {
		if( nType == 0)
		{
			m_pQAction.Start_Action( shIdx);
			return;
		}
		EQuestKind eKind = pTData.eKind;
		switch( eKind)
		{
			case EQuestKind.PRODUCT_RES_ONCE :
			case EQuestKind.PRODUCT_RES_ACC :
                // When not in PLAY, this call only switches the main state, so the player must
                // trigger the action again to reach the building; a resource value not in the four
                // cases does nothing.
                if (m_pMgr.m_eMainState != EMainState.PLAY)
                {
                    m_pMgr.MainStateChange(EMainState.PLAY);
                }
                else
                {
                    switch ((EResItem)pTData.ashValue[0])
                    {
                        case EResItem.FOOD:
                            m_pUser.Move_Build(15);
                            break;

                        case EResItem.WOOD:
                            m_pUser.Move_Build(16);
                            break;

                        case EResItem.STONE:
                            m_pUser.Move_Build(17);
                            break;

                        case EResItem.IRON:
                            m_pUser.Move_Build(18);
                            break;
                    }
                }
				break;
			case EQuestKind.GATHER_RES_ACC :
			case EQuestKind.ATK_MONSTER_WIN :
			case EQuestKind.ATK_USER_WIN :
			case EQuestKind.LOSS_ARMY :
                // Centres the world view on the tile after the player's position, e.g. m_nPosX 10
                // with m_nTileW 64 gives x = 11 * 64 = 704; if the world map is already showing,
                // nothing moves.
                if (m_pMgr.m_eMainState != EMainState.WORLDMAP)
                {
                    m_pMgr.Set_WorldView(m_pUser.m_shServerNo, ((m_pUser.m_nPosX + 1) * (float)m_pMgr.m_nTileW), ((m_pUser.m_nPosY + 1) * (float)m_pMgr.m_nTileH));
                }
				break;
			case EQuestKind.SUPPORT_RES :
			case EQuestKind.SUPPORT_ARMY :
                // Users without a guild are blocked from these support quests with a message instead of
                // being moved.
                if (m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_InterMsg(235));
                    return;
                }
                if (m_pMgr.m_eMainState != EMainState.WORLDMAP)
                {
                    m_pMgr.Set_WorldView(m_pUser.m_shServerNo, ((m_pUser.m_nPosX + 1) * (float)m_pMgr.m_nTileW), ((m_pUser.m_nPosY + 1) * (float)m_pMgr.m_nTileH));
                }
				break;
            case EQuestKind.EMPEROR_REWARD:
                // Only when m_bAtkCastleApply is set does it jump to the fixed tile (599, 597),
                // select the object there and raise the popup effect flag; otherwise a popup
                // message is shown instead.
                if (m_pMgr.m_bAtkCastleApply)
                {
                    m_pMgr.Set_WorldView(m_pUser.m_shServerNo, 599 * (float)m_pMgr.m_nTileW, 597 * (float)m_pMgr.m_nTileH);
                    m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(599, 597, true);
                    m_pUser.m_pDay_PopUp.m_bPopUpEff_On = true;
                }
                else
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg(61));
                }
                break;
			case EQuestKind.PRODUCT_ARMY_ACC :
                if (m_pMgr.m_eMainState != EMainState.PLAY)
                {
                    m_pMgr.MainStateChange(EMainState.PLAY);
                }
                else
                {
                    m_pUser.Move_Build(4);
                }
				break;
			case EQuestKind.STUDY :
                if (m_pMgr.m_eMainState != EMainState.PLAY)
                {
                    m_pMgr.MainStateChange(EMainState.PLAY);
                }
                else
                {
                    m_pUser.Move_Build(5);
                }
				break;
			// The building to move to comes straight from the row's first value rather than a
			// fixed number.
			case EQuestKind.BUILD :
                if (m_pMgr.m_eMainState != EMainState.PLAY)
                {
                    m_pMgr.MainStateChange(EMainState.PLAY);
                }
                else
                {
                    m_pUser.Move_Build(pTData.ashValue[0]);
                }
				break;
			case EQuestKind.CURE_ARMY :
                if (m_pMgr.m_eMainState != EMainState.PLAY)
                {
                    m_pMgr.MainStateChange(EMainState.PLAY);
                }
                else
                {
                    m_pUser.Move_Build(8);
                }
				break;
			case EQuestKind.GUILD_HELP :		// 길드도움 요청
                if (m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_InterMsg(235));
                    return;
                }
                m_pInter.State_Change(EInterState.Inter_Guild_Help);
				break;
			// Attendance has no place to go, so it does nothing.
			case EQuestKind.DAY_ATTEND :		// 출석
                break;
			case EQuestKind.GUILD_GIVE :		// 길드기부 요청
                if (m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_InterMsg(235));
                    return;
                }
				m_pInter.State_Change(EInterState.Inter_Guild_StudyList);
				break;
			case EQuestKind.GEN_PACK :		// 무장보관
				m_pInter.State_Change(EInterState.Inter_ItemList);
				// Relies on State_Change having made m_tfNowInter the newly opened interface, so
				// GetComponent finds Inter_ItemList on it; the list is filtered to generals.
				m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList( EItemKind.GENERAL, 0, 0);
				break;
			case EQuestKind.GEN_MARKET_BUY :		// 무장구매
                // The market needs building 11 at level 1 or more; the failure message formats
                // that building's name into a center-message template.
                if (m_pUser.Get_PossessBuildLV(11) < 1)
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[11].strName).ToString());
                    return;
                }
                m_pInter.State_Change(EInterState.Inter_Gen_Market);
				// Tab 0 is used for buying and tab 1 for selling; both open the same interface.
				m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Market>().TabBtn( 0);
				break;
			case EQuestKind.GEN_MARKET_SELL :	// 무장판매
                if (m_pUser.Get_PossessBuildLV(11) < 1)
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[11].strName).ToString());
                    return;
                }
                m_pInter.State_Change(EInterState.Inter_Gen_Market);
                m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Market>().TabBtn(1);
				break;
			case EQuestKind.GEN_COMPOSE :		// 무장합성
                // Compose and training both need building 10 owned, checked the same way as the
                // market.
                if (m_pUser.Get_PossessBuildLV(10) < 1)
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[10].strName).ToString());
                    return;
                }
                m_pInter.State_Change(EInterState.Inter_Gen_Compose);
				break;
			case EQuestKind.GEN_EXP :			// 무장육성
                if (m_pUser.Get_PossessBuildLV(10) < 1)
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[10].strName).ToString());
                    return;
                }
				m_pInter.State_Change(EInterState.Inter_Gen_Manage);
				break;
		}
	}
    
	/// <summary>
	/// If the row has tip talk text, it plays first and NextAction runs from the talk's callback,
	/// whatever code it passes; with null or empty text NextAction runs at once.
	/// </summary>
	public void Action()
	{
        if (pTData.strTipSTalk != null && pTData.strTipSTalk.Length > 0)
        {
            m_pMsg.Start_Talk(pTData.strTipSTalk, delegate(int nCode)
            {
                NextAction();
            });
        }
        else
        {
            NextAction();
        }
	}

    /// <summary>
    /// Picks an icon by quest kind, and for gathering and army production also by the row's first
    /// value; kinds with no case return null.
    /// </summary>
    public Sprite GetIconImg()
    {
        switch (pTData.eKind)
        {
            case EQuestKind.GATHER_RES_ACC:
                switch ((EResItem)pTData.ashValue[0])
                {
                    case EResItem.FOOD:
                        return m_pRes.Get_Icon(EIcon.NORMAL, 1);
                    case EResItem.WOOD:
                        return m_pRes.Get_Icon(EIcon.NORMAL, 2);
                    case EResItem.STONE:
                        return m_pRes.Get_Icon(EIcon.NORMAL, 3);
                    case EResItem.IRON:
                        return m_pRes.Get_Icon(EIcon.NORMAL, 4);
                }
                // An unmatched resource or army value falls out of the inner switch, reaching the
                // null return.
                break;
            case EQuestKind.PRODUCT_ARMY_ACC:
                switch ((EArmyType)pTData.ashValue[0])
		        {
			        case EArmyType.NEAR_ARMY:
                        return m_pRes.Get_ArmyIllust(0);
                    case EArmyType.CAVALRY:
                        return m_pRes.Get_ArmyIllust(2);
                    case EArmyType.ARCHER:
                        return m_pRes.Get_ArmyIllust(5);
                    case EArmyType.WIZARD:
                        return m_pRes.Get_ArmyIllust(6);
                }
                break;
            case EQuestKind.STUDY:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 396);
            case EQuestKind.BUILD:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 397);
            case EQuestKind.ATK_MONSTER_WIN:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 398);
            case EQuestKind.SUPPORT_RES:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 399);
            case EQuestKind.SUPPORT_ARMY:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 400);
            case EQuestKind.CURE_ARMY:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 401);
            case EQuestKind.DAY_ATTEND:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 402);
            case EQuestKind.GUILD_GIVE:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 403);
            case EQuestKind.GEN_PACK:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 404);
            case EQuestKind.GEN_MARKET_BUY:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 405);
            case EQuestKind.GEN_MARKET_SELL:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 406);
            case EQuestKind.GEN_COMPOSE:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 407);
            case EQuestKind.GEN_EXP:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 408);

            case EQuestKind.GUILD_HELP:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 358);
            case EQuestKind.EMPEROR_REWARD:
                return m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, 425);            
        }

        return null;
    }

    /// <summary>
    /// Integer division gives whole stages, e.g. nCnt 25 with lMaxCnt 10 gives 2; an lMaxCnt of 0
    /// throws DivideByZeroException.
    /// </summary>
    public int Get_DayQuestStageCnt()
    {
        return nCnt / (int)pTData.lMaxCnt;
    }

    /// <summary>
    /// Stages are capped at the row's shQIdx and then multiplied by shTipNo, e.g. 5 stages, cap 3,
    /// shTipNo 20 gives 3 * 20 = 60.
    /// </summary>
    public int Get_DayQuestPoint()
    {
        int nStage = Get_DayQuestStageCnt();
        if (nStage > pTData.shQIdx)
            nStage = pTData.shQIdx;
        return nStage * pTData.shTipNo;
    }
}

/// <summary>
/// Holds every normal quest's record and the progress counters that Check_Quest raises, Get_Value
/// reads and Load_Check_Data overwrites.
/// </summary>
public class Quest_Data : MgrClass
{
    /// <summary>
    /// Sized to 1000 and indexed by quest number; Set_ViewList walks the first m_apQuest.Length
    /// entries, so the quest table must not be longer than this.
    /// </summary>
    public Quest_Check[] m_apQCheck;
    /// <summary>
    /// Visible quests only, sorted by CompareTo; Get_Tip returns its head, and Check_Quest can
    /// change states only of quests in this list.
    /// </summary>
    public List<Quest_Check> m_listView = new List<Quest_Check>();

    /// <summary>
    /// Indexed by resource value (nValue1 or the row's first value); the sizes 4, 4 and 5 bound the
    /// values each kind may use, and anything beyond throws.
    /// </summary>
    public long[] m_alProduct = new long[4];
    public long[] m_alProduct_Once = new long[4];
    public long[] m_alGather = new long[5];
    /// <summary>
    /// Indexed [army type, sub index]; after Load_Check_Data, column 0 of rows 1 to 4 holds the sum
    /// of columns 1 to 10.
    /// </summary>
    public long[,] m_alArmy = new long[5,11];
    /// <summary>
    /// Entry 0 counts monster wins and entry 1 user wins.
    /// </summary>
    public int[] m_anWinCnt = new int[2];
    public long m_lLossArmyCnt;
    public long m_lPower;
    public long m_lSupport_Res;
    public long m_lSupport_Army;
    public long m_lCure_Army;
    public long m_lGild_Help;
    public long m_lGuild_Give;
    public long m_lDay_Attend;
    public long m_lGenPack;
    public long m_lGenMarketBuy;
    public long m_lGenMarketSell;
    public long m_lGenCompose;
    public long m_lGenExp;
    public long m_lEmperor_Gift;
    
    /// <summary>
    /// Number of visible quests in SUCCESS, recomputed at the end of Set_ViewList and Check_Quest.
    /// </summary>
    public int m_nSeccessCnt;
    
    /// <summary>
    /// Each request stores its callback here, and the reply calls whatever is stored when it
    /// arrives, so a second request before the first reply makes both replies call the newer
    /// callback.
    /// </summary>
    private NetDelegate m_Load_Check_DataCB;
    private NetDelegate m_Get_ItemCB;
    
    public Quest_Data()
    {
        m_apQCheck = new Quest_Check[1000];
        for (int i=m_apQCheck.Length-1; i>-1; --i)
        {
            // Every record is a normal quest (nType 0) whose shIdx equals its position.
            m_apQCheck[i] = new Quest_Check( i, 0);
        }
    }
    
    /// <summary>
    /// Resets each record's state and count but leaves all progress counters as they are.
    /// </summary>
    public void Init()
    {
        for (int i=m_apQCheck.Length-1; i>-1; --i)
        {
            m_apQCheck[i].Init( i);
        }
    }

    public Quest_Check Get_Tip()
    {
        if (m_listView.Count < 1)
        {
            return null;
        }
        return m_listView[0];
    }
    
    /// <summary>
    /// Index 0 is never shown and collected quests are hidden; otherwise a quest shows when it has
    /// no prerequisite (shQIdx below 1) or its prerequisite's reward is collected, e.g. a row with
    /// shQIdx 7 appears once quest 7 reaches ITEMGET.
    /// </summary>
    public bool IS_View(int nIdx)
    {
        if( nIdx == 0)
            return false;
        if( m_apQCheck[ nIdx].eState < EQuestState.ITEMGET)
        {
            // Army production rows with a positive second value skip the prerequisite test and
            // show only when building 4's upgrade value at the current level reaches that second
            // value.
            if( m_apQCheck[ nIdx].pTData.eKind == EQuestKind.PRODUCT_ARMY_ACC && m_apQCheck[ nIdx].pTData.ashValue[ 1] > 0)
            {
                int nLv = m_pUser.Get_PossessBuildLV( 4);
                return (m_pTool.m_apBuild[ 4].apUpgrade[ nLv].anValue[ 1] >= m_apQCheck[ nIdx].pTData.ashValue[ 1]);
            }
            if( m_apQCheck[ nIdx].pTData.shQIdx < 1)
                return true;
            return m_apQCheck[ m_apQCheck[ nIdx].pTData.shQIdx].IS_End();
        }
        return false;
    }
    
    /// <summary>
    /// Rebuilds the list from scratch and re-derives each visible quest's state from Get_Value
    /// against lMaxCnt, so a visible quest below its target goes back to IDLE.
    /// </summary>
    public void Set_ViewList()
    {
        m_listView.Clear();
        for (int i=0, nMax=m_pTool.m_apQuest.Length; i<nMax; ++i)
        {
            if( IS_View( m_apQCheck[ i].shIdx))
            {
                m_apQCheck[ i].eState = Get_Value( m_apQCheck[ i]) >= m_apQCheck[ i].pTData.lMaxCnt ? EQuestState.SUCCESS : EQuestState.IDLE;
                m_listView.Add( m_apQCheck[ i]);
            }
        }
        // Sorting after the scan makes list order independent of table order.
        m_listView.Sort(CompareTo);
        m_nSeccessCnt = Get_SuccessCnt();
    }

    /// <summary>
    /// Ascending shTipNo, ties broken by shIdx so the order is stable across rebuilds, e.g. (tip 2,
    /// idx 5), (tip 1, idx 9), (tip 2, idx 3) sorts to 9, 3, 5.
    /// </summary>
    static int CompareTo( Quest_Check pBefor, Quest_Check pNext)
    {
        if( pBefor.pTData.shTipNo == pNext.pTData.shTipNo)
            return pBefor.shIdx.CompareTo(pNext.shIdx);
        return pBefor.pTData.shTipNo.CompareTo( pNext.pTData.shTipNo);
    }

    /// <summary>
    /// Works in two steps: first the counter for eKind is raised, then visible quests of that kind
    /// are re-tested against their targets; STUDY and BUILD keep no counter and are tested directly
    /// in the second step.
    /// </summary>
    public void Check_Quest(EQuestKind eKind, int nValue1=0, int nValue2=0, long lCnt=0)
    {
        switch(eKind)
        {
            case EQuestKind.PRODUCT_RES_ONCE :	// 자원을 한번에 N개 생산한다.
                // Keeps the largest single amount instead of a sum, e.g. reports of 300 then 200
                // leave 300.
                if (m_alProduct_Once[ nValue1] < lCnt)
                {
                    m_alProduct_Once[ nValue1] = lCnt;
                }
                break;
            case EQuestKind.GATHER_RES_ACC :	// 자원을 N개 채집한다.
                m_alGather[ nValue1] += lCnt;
                break;
            case EQuestKind.PRODUCT_ARMY_ACC :	// 병력을 N명 생산한다.
                m_alArmy[ nValue1, nValue2] += lCnt;
                break;
            case EQuestKind.POWER :				// 전투력이 N이 된다.
                // lCnt is ignored; the user's current power is copied only when higher, so this
                // value never drops here.
                if (m_lPower < m_pUser.m_lPower)
                {
                    m_lPower = m_pUser.m_lPower;
                }
                break;
            case EQuestKind.ATK_MONSTER_WIN :	// 푸침승리 N번
                // For this and several later kinds lCnt is cast to int before adding, so only its
                // low 32 bits count.
                m_anWinCnt[ 0] += (int)lCnt;
                break;
            case EQuestKind.ATK_USER_WIN :		// PVP승리 N번
                m_anWinCnt[ 1] += (int)lCnt;
                break;
            case EQuestKind.LOSS_ARMY :			// N명의 병력을 소실했다(몬스터에게 패배했을 때)
                m_lLossArmyCnt += (int)lCnt;
                break;
            case EQuestKind.PRODUCT_RES_ACC :	// 자원을 N개 생산을 사용한다.(완료버튼)
                m_alProduct[ nValue1] += lCnt;
                break;
            case EQuestKind.SUPPORT_RES :		// 동맹에게 자원 N개 지원
                m_lSupport_Res += lCnt;
                break;
            case EQuestKind.SUPPORT_ARMY :		// 동맹에게 병력 N명 지원
                m_lSupport_Army += lCnt;
                break;
			case EQuestKind.CURE_ARMY :			// 치료중인 병력 N명 즉시치료
				m_lCure_Army += (int)lCnt;
				break;
			case EQuestKind.GUILD_HELP :		// 길드도움 요청
				m_lGild_Help += (int)lCnt;
				break;
			case EQuestKind.DAY_ATTEND :		// 출석
				m_lDay_Attend += (int)lCnt;
				break;
			case EQuestKind.GUILD_GIVE :		// 길드기부 요청
				m_lGuild_Give += (int)lCnt;
				break;
			case EQuestKind.GEN_PACK :		// 무장보관
				m_lGenPack += (int)lCnt;
				break;
			case EQuestKind.GEN_MARKET_BUY :		// 무장구매
				m_lGenMarketBuy += (int)lCnt;
				break;
			case EQuestKind.GEN_MARKET_SELL :	// 무장판매
				m_lGenMarketSell += (int)lCnt;
				break;
			case EQuestKind.GEN_COMPOSE :		// 무장합성
				m_lGenCompose += (int)lCnt;
				break;
			case EQuestKind.GEN_EXP :			// 무장육성
				m_lGenExp += (int)lCnt;
				break;
            case EQuestKind.EMPEROR_REWARD:
                m_lEmperor_Gift += (int)lCnt;
                break;
        }
        
        // Quests already past IDLE are skipped, so a SUCCESS is never re-tested or demoted here;
        // only Set_ViewList can reset it.
        for(int i=m_listView.Count-1; i>-1; --i)
        {
            if( m_listView[ i].eState > EQuestState.IDLE)
                continue;
            // Both row values must equal the passed values exactly, so callers of one-value kinds
            // must pass the nValue2 the row holds (0 by default) or no quest is promoted.
            if( m_listView[ i].pTData.eKind == eKind && m_listView[ i].pTData.ashValue[ 0] == nValue1 && m_listView[ i].pTData.ashValue[ 1] == nValue2)
            {
                switch(eKind)
                {
                    case EQuestKind.PRODUCT_RES_ONCE :	// 자원을 한번에 N개 생산한다.
                        if( m_alProduct_Once[ nValue1] >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.GATHER_RES_ACC :	// 자원을 N개 채집한다.
                        if( m_alGather[ nValue1] >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.PRODUCT_ARMY_ACC :	// 병력을 N명 생산한다.
                        if( m_alArmy[ nValue1, nValue2] >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.POWER :				// 전투력이 N이 된다.
                        if( m_lPower >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.STUDY :				// N번째 마을개발을 수행했다.
                        // Compares the reported lCnt itself, since STUDY keeps no counter; a
                        // report below target leaves the quest IDLE.
                        if( lCnt >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.BUILD :				// N번 건물을 Lv.N으로 만든다.
                        // Asks for the current level of building nValue1 and compares it with the
                        // target level.
                        if (m_pUser.Get_PossessBuildLV(nValue1) >= m_listView[i].pTData.lMaxCnt)
                            m_listView[i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.ATK_MONSTER_WIN :	// 푸침승리 N번
                        if( m_anWinCnt[ 0] >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.ATK_USER_WIN :		// PVP승리 N번
                        if( m_anWinCnt[ 1] >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.LOSS_ARMY :			// N명의 병력을 소실했다(몬스터에게 패배했을 때)
                        if( m_lLossArmyCnt >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.PRODUCT_RES_ACC :	// 자원을 N개 생산을 사용한다.(완료버튼)
                        if( m_alProduct[ nValue1] >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.SUPPORT_RES :		// 동맹에게 자원 N개 지원
                        if( m_lSupport_Res >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
                    case EQuestKind.SUPPORT_ARMY :		// 동맹에게 병력 N명 지원
                        if( m_lSupport_Army >= m_listView[ i].pTData.lMaxCnt)
                            m_listView[ i].eState = EQuestState.SUCCESS;
                        break;
					case EQuestKind.CURE_ARMY :			// 치료중인 병력 N명 즉시치료
						if( m_lCure_Army >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.GUILD_HELP :		// 길드도움 요청
						if( m_lGild_Help >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.DAY_ATTEND :		// 출석
						if( m_lDay_Attend >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.GUILD_GIVE :		// 길드기부 요청
						if( m_lGuild_Give >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.GEN_PACK :		// 무장보관
						if( m_lGenPack >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.GEN_MARKET_BUY :		// 무장구매
						if( m_lGenMarketBuy >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.GEN_MARKET_SELL :	// 무장판매
						if( m_lGenMarketSell >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.GEN_COMPOSE :		// 무장합성
						if( m_lGenCompose >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
					case EQuestKind.GEN_EXP :			// 무장육성
						if( m_lGenExp >= m_listView[ i].pTData.lMaxCnt)
							m_listView[ i].eState = EQuestState.SUCCESS;
						break;
                    case EQuestKind.EMPEROR_REWARD:
                        if (m_lEmperor_Gift >= m_listView[i].pTData.lMaxCnt)
                            m_listView[i].eState = EQuestState.SUCCESS;
                        break;
                }
            }
        }
        // Recounted after promotions so m_nSeccessCnt matches the list.
        m_nSeccessCnt = Get_SuccessCnt();
    }
    
    /// <summary>
    /// Returns the current progress for a quest's kind, using the row's values to pick a counter, a
    /// study level or a building level; kinds without a case give 0.
    /// </summary>
    public long Get_Value( Quest_Check pQuest)
    {
        var pTData = pQuest.pTData;
        switch(pTData.eKind)
        {
            case EQuestKind.PRODUCT_RES_ONCE :	// 자원을 한번에 N개 생산한다.
                return m_alProduct_Once[ pTData.ashValue[ 0]];
            case EQuestKind.GATHER_RES_ACC :	// 자원을 N개 채집한다.
                return m_alGather[pTData.ashValue[0]];
            case EQuestKind.PRODUCT_ARMY_ACC :	// 병력을 N명 생산한다.
                return m_alArmy[pTData.ashValue[0], pTData.ashValue[1]];
            case EQuestKind.POWER :				// 전투력이 N이 된다.
                return m_lPower;
            case EQuestKind.STUDY :				// N번째 마을개발을 수행했다.
                // Reads the user's study level table at [first value][second value], so both
                // values must be valid indices there.
                return m_pUser.m_abyUserStudyLv[pTData.ashValue[0]][pTData.ashValue[1]];
            case EQuestKind.BUILD :				// N번 건물을 Lv.N으로 만든다.
                return m_pUser.Get_PossessBuildLV(pTData.ashValue[0]);
            case EQuestKind.ATK_MONSTER_WIN :	// 푸침승리 N번
                return m_anWinCnt[ 0];
            case EQuestKind.ATK_USER_WIN :		// PVP승리 N번
                return m_anWinCnt[ 1];
            case EQuestKind.LOSS_ARMY :			// N명의 병력을 소실했다(몬스터에게 패배했을 때)
                return m_lLossArmyCnt;
            case EQuestKind.PRODUCT_RES_ACC :	// 자원을 N개 생산을 사용한다.(완료버튼)
                return m_alProduct[pTData.ashValue[0]];
            case EQuestKind.SUPPORT_RES :		// 동맹에게 자원 N개 지원
                return m_lSupport_Res;
            case EQuestKind.SUPPORT_ARMY :		// 동맹에게 병력 N명 지원
                return m_lSupport_Army;
			case EQuestKind.CURE_ARMY :			// 치료중인 병력 N명 즉시치료
				return m_lCure_Army;
			case EQuestKind.GUILD_HELP :		// 길드도움 요청
				return m_lGild_Help;
			case EQuestKind.DAY_ATTEND :		// 출석
				return m_lDay_Attend;
			case EQuestKind.GUILD_GIVE :		// 길드기부 요청
				return m_lGuild_Give;
			case EQuestKind.GEN_PACK :		// 무장보관
				return m_lGenPack;
			case EQuestKind.GEN_MARKET_BUY :		// 무장구매
				return m_lGenMarketBuy;
			case EQuestKind.GEN_MARKET_SELL :	// 무장판매
				return m_lGenMarketSell;
			case EQuestKind.GEN_COMPOSE :		// 무장합성
				return m_lGenCompose;
			case EQuestKind.GEN_EXP :			// 무장육성
				return m_lGenExp;
            case EQuestKind.EMPEROR_REWARD:
                return m_lEmperor_Gift;
                
        }
        return 0;
    }
    
    /// <summary>
    /// Counts visible quests in SUCCESS; the backward loop does not affect the total.
    /// </summary>
    public int Get_SuccessCnt()
    {
        int nReturn = 0;
        for(int i=m_listView.Count-1; i>-1; --i)
        {
            if( m_listView[ i].eState == EQuestState.SUCCESS)
                nReturn++;
        }
        
        return nReturn;
    }
    
    /// <summary>
    /// On out code 0 the reply is parsed in a fixed order that must match the server's layout; the
    /// stored callback gets the out code whether parsing happened or not.
    /// </summary>
    public void Load_Check_Data(NetDelegate pCB)
    {
        m_Load_Check_DataCB = pCB;
        m_pNet.PushCmd( EProtocol.REQ_QUEST_INFO, true, null, delegate(NetData data, ushort ushOutCode)
        {
            if( ushOutCode == 0)
            {
                // A count of collected quest numbers follows; each is marked ITEMGET and so is
                // every quest reached through its shQIdx chain, e.g. 15 with shQIdx 9, whose
                // shQIdx is 0, marks 15 and 9.
                int nCnt = data.m_pData.ReadInt16();
                for( int i = 0; i < nCnt; ++ i)
                {
                    int nNo = data.m_pData.ReadInt16();
                    Quest_Check pQuest = m_apQCheck[ nNo];
                    pQuest.eState = EQuestState.ITEMGET;
                    // Stops only when the chain reaches a row with shQIdx 0.
                    while( pQuest.pTData.shQIdx != 0)
                    {
                        pQuest = m_apQCheck[ pQuest.pTData.shQIdx];
                        pQuest.eState = EQuestState.ITEMGET;
                    }
                }
                // The reads fill arrays of sizes 4, 4 and 5 in full, so reply and array sizes must
                // agree.
                for( int i = 0; i < 4; ++ i) // res
                    m_alProduct[ i] = data.m_pData.ReadInt64();
                for( int i = 0; i < 4; ++ i) // res_once
                    m_alProduct_Once[ i] = data.m_pData.ReadInt64();
                for( int i = 0; i < 5; ++ i) // gather
                    m_alGather[ i] = data.m_pData.ReadInt64();
                // Rows 1 to 4 and columns 1 to 10 come from the reply; column 0 is rebuilt as the
                // row total, and row 0 is left as it was.
                for( int i = 1; i < 5; ++ i) // army
                {
                    m_alArmy[ i, 0] = 0;
                    for( int j = 1; j < 11; ++ j)
                    {
                        m_alArmy[ i, j] = data.m_pData.ReadInt64();
                        m_alArmy[ i, 0] += m_alArmy[ i, j];
                    }
                }
                // Counters not read from this reply keep whatever value they already had.
                m_anWinCnt[ 0] = data.m_pData.ReadInt32();
                m_anWinCnt[ 1] = data.m_pData.ReadInt32();
                m_lLossArmyCnt = data.m_pData.ReadInt64();
                m_lPower = data.m_pData.ReadInt64();
			    m_lGuild_Give = data.m_pData.ReadInt64();
			    m_lGenPack = data.m_pData.ReadInt64();
                // Run only after every counter is loaded so the SUCCESS states reflect server
                // data.
                Set_ViewList();
            }
            m_Load_Check_DataCB(ushOutCode);
        });
    }
    
    /// <summary>
    /// Sends the quest with the request and takes it back from m_objValue in the reply; on failure
    /// a base error message is shown, and the stored callback runs with the out code either way.
    /// </summary>
    public void Get_Item( Quest_Check pQuest, NetDelegate pCB)
    {
        m_Get_ItemCB = pCB;
        m_pNet.PushCmd( EProtocol.REQ_QUEST_REWARD_GET, true, new object[] { pQuest}, delegate(NetData data, ushort ushOutCode)
        {
            pQuest = (Quest_Check)data.m_objValue[0];
            if( ushOutCode != 0)
                m_pNet.Start_ErrorMsg_Base();
            else
            {
                m_pUser.Load_Post_Get_Item( data.m_pData, 345);
                // Marked ITEMGET before the rebuild so the quest leaves the visible list and any
                // quest that needs it can appear.
                pQuest.eState = EQuestState.ITEMGET;
                Set_ViewList();
                // The end talk plays after the list is rebuilt, and only when its text is
                // non-empty.
                if( pQuest.pTData.strETalk.Length > 0)
                    m_pMsg.Start_Talk( pQuest.pTData.strETalk, null);
            }
            m_Get_ItemCB(ushOutCode);
        });
    }
}
