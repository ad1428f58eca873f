/*
 * Builds the quest screen: a featured quest panel at the top and three tabbed quest lists.
 * Set_Active and BackCall both run Set_UI, which sets the title and then calls Set_List. Set_List
 * relabels the tabs, fills the featured panel through Set_Tip and rebuilds tabs 0, 1 and 2 from
 * m_pUser.m_pQuest.m_listView. The featured panel's button calls Get_Item_Btn, which either claims
 * a finished quest's reward, rebuilding everything through UI_Reset once the claim callback fires,
 * or runs the quest's Action. List rows are fetched with GetChild by index after
 * m_pUtil.Load_Prefab_List has been given the needed row count.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// *************************************************
//
// *************************************************
public class Inter_Quest : Mgr, IInterEvent
{
    /// <summary>
    /// Scene references grouped by panel; sTab is indexed by a quest's pTData.byTabNo, and Set_List
    /// fills tabs 0 to 2, so it needs at least three entries.
    /// </summary>
    [SerializeField] private SUI m_sUI;
    /// <summary>
    /// Row template for all three tab lists; the featured panel uses its own sTip.rtfPrefab
    /// instead.
    /// </summary>
    [SerializeField] RectTransform m_rtfPrefab;
    //============================================================
    //
    //============================================================
    #region ==================== [ UI ] ====================
    //
    [System.Serializable]
    private struct SMenu
    {
        public Text txtTitle;
        public ScrollRect pScroll;
        public RectTransform rtfList;
    }
    //
    [System.Serializable]
    private struct STip
    {
        public Text txtTitle;
        /// <summary>
        /// Two panels toggled by Set_Tip: entry 0 is shown when there is no featured quest, entry 1
        /// when there is one.
        /// </summary>
        public GameObject[] aobjActive;
        public Text txtNoneLabel;
        public Text txtInfo;
        public Text txtBtnLabel;
        public GameObject objSuccess;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
    //
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public STip sTip;
        public SMenu[] sTab;
    }
    #endregion
    //============================================================
    //
    //============================================================
    #region ==================== [ 일반 ] ====================
    /// <summary>
    /// 화면 활성화
    /// </summary>
    public void Set_Active()
    {
        Set_UI();
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// 뒤로가기 화면 활성화
    /// </summary>
    public void BackCall()
    {
        Set_UI();
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// UI 재구성
    /// </summary>
    public void UI_Reset()
    {
        Set_List();
    }
    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    /// <summary>
    /// UI 셋팅
    /// </summary>
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(460));  //임무

        Set_List();
    }
    /// <summary>
    /// 리스트 설정
    /// </summary>
    private void Set_List()
    {
        m_sUI.sTip.txtTitle.text = m_pStr.Get_InterMsg(185);           //주요 임무
        m_sUI.sTab[0].txtTitle.text = m_pStr.Get_InterMsg(343);        //일일 임무
        m_sUI.sTab[1].txtTitle.text = m_pStr.Get_InterMsg(32);         //일반 임무
        m_sUI.sTab[2].txtTitle.text = m_pStr.Get_InterMsg(31);         //주간 임무

        Set_Tip();
        Set_List(0);
        Set_List(1);
        Set_List(2);
    }
    /// <summary>
    /// 주요 임무 설정
    /// </summary>
    private void Set_Tip()
    {
        Quest_Check pQuest = m_pUser.m_pQuest.Get_Tip();

        if (pQuest == null)
        {
            m_sUI.sTip.aobjActive[0].SetActive(true);
            m_sUI.sTip.aobjActive[1].SetActive(false);
            m_sUI.sTip.txtNoneLabel.text = m_pStr.Get_InterMsg(195);    //선행 퀘스트가 없습니다.\n나중에 다시 시도해 주세요.
        }
        else
        {
            m_sUI.sTip.aobjActive[0].SetActive(false);
            m_sUI.sTip.aobjActive[1].SetActive(true);
            m_sUI.sTip.txtInfo.text = pQuest.pTData.strInfo;
            // The success marker and the button label both follow the quest state: only SUCCESS
            // shows the marker and message 341 on the button, every other state gets message 340.
            m_sUI.sTip.objSuccess.SetActive(pQuest.eState == EQuestState.SUCCESS);

            switch (pQuest.eState)
            {
                case EQuestState.SUCCESS:
                    m_sUI.sTip.txtBtnLabel.text = m_pStr.Get_InterMsg(341);                 //받기
                    break;
                default:
                    m_sUI.sTip.txtBtnLabel.text = m_pStr.Get_InterMsg(340);                 //완료
                    break;
            }

            #region == 리스트 ==
            int nI;
            // Row count is the reward count plus one extra row when the quest grants experience,
            // e.g. 3 rewards and nExp 500 give 4 rows.
            int nMaxLength = pQuest.pTData.apReward.Count;

            if (pQuest.pTData.nExp > 0)
                nMaxLength++;

            m_pUtil.Load_Prefab_List(nMaxLength, m_sUI.sTip.rtfList, m_sUI.sTip.rtfPrefab);

            // nIdx walks apReward separately from nI because the experience row, when present,
            // takes child 0 and pushes each reward one row down: with experience, child 1 shows
            // apReward[0].
            int nIdx = 0;
            for (nI = 0; nI < nMaxLength; nI++)
            {
                RectTransform rtfChild = m_sUI.sTip.rtfList.GetChild(nI).GetComponent<RectTransform>();

                rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nI).ToString();
                rtfChild.localScale = Vector3.one;

                // Only the first row can hold experience, and only if nExp is positive; it is
                // shown as an EXPENDABILITYITEM with the fixed index 110 and the comma-formatted
                // amount.
                if(nI == 0 && pQuest.pTData.nExp > 0)
                {
                    rtfChild.GetComponent<Post_Detail_Info_List_Item>().Set_Data(EItemKind.EXPENDABILITYITEM, 110, 0, m_pUtil.CommaValue(pQuest.pTData.nExp));
                }
                else
                {
                    rtfChild.GetComponent<Post_Detail_Info_List_Item>().Set_Data(pQuest.pTData.apReward[nIdx].eKind, pQuest.pTData.apReward[nIdx].shIdx, pQuest.pTData.apReward[nIdx].nVale, m_pUtil.CommaValue(pQuest.pTData.apReward[nIdx].nCnt));
                    nIdx++;
                }
            }
            #endregion
        }
    }
    public void Get_Item_Btn()
    {
        // The featured quest is fetched again rather than kept from Set_Tip, so the button acts on
        // whatever Get_Tip returns now; with none, the press does nothing.
        Quest_Check pQuest = m_pUser.m_pQuest.Get_Tip();

        if (pQuest != null)
        {
            if(pQuest.eState == EQuestState.SUCCESS)
            {
                // The screen is rebuilt only inside the callback, after the claim request answers;
                // the result code is not checked.
                m_pUser.m_pQuest.Get_Item(pQuest, (int nCode) =>
                {
                    UI_Reset();
                });
            }
            else
            {
                pQuest.Action();
            }
        }
    }
    /// <summary>
    /// Rebuilds one tab: collects every quest in m_listView whose byTabNo equals nTabNo, sorts them
    /// with CompareTo, then lays the rows out from the top downward.
    /// </summary>
    public void Set_List(int nTabNo)
    {
        int nCnt;
        int nI;
        List<Quest_Check> listChildItem = new List<Quest_Check>();

        nCnt = m_pUser.m_pQuest.m_listView.Count - 1;
        for (; nCnt > -1; nCnt--)
        {
            if(m_pUser.m_pQuest.m_listView[nCnt].pTData.byTabNo == nTabNo)
                listChildItem.Add(m_pUser.m_pQuest.m_listView[nCnt]);
        }
        listChildItem.Sort(CompareTo);

        int nMaxLength = listChildItem.Count;
        RectTransform rtfList = m_sUI.sTab[nTabNo].rtfList;

        m_pUtil.Load_Prefab_List(nMaxLength, rtfList, m_rtfPrefab);
        // Set_List_Size returns the per-row step; each row is placed at vPos and the step is then
        // subtracted, so rows descend from (-7.5, -5).
        Vector3 vPlus = m_pUtil.Set_List_Size(m_sUI.sTab[nTabNo].pScroll, rtfList, m_rtfPrefab, nMaxLength, 5, 5, false, true);
        Vector3 vPos = new Vector3(-7.5f, -5.0f, 0.0f);

        nCnt = 0;
        for (nI = 0; nI < nMaxLength; nI++)
        {
            RectTransform rtfChild = rtfList.GetChild(nI).GetComponent<RectTransform>();

            rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nI).ToString();
            rtfChild.anchoredPosition = vPos;
            rtfChild.localScale = Vector3.one;
            rtfChild.GetComponent<Quest_List_Item>().Set_Data(listChildItem[nI]);
            vPos -= vPlus;
        }
    }
    /// <summary>
    /// Orders by state with the higher enum value first, then by ascending shIdx; e.g. two quests
    /// in the same state with shIdx 7 and 3 sort as 3, 7, while a quest in a higher-valued state
    /// comes before both regardless of shIdx.
    /// </summary>
    private int CompareTo(Quest_Check pBefor, Quest_Check pNext)
    {
        if (pBefor.eState != pNext.eState)
            return pNext.eState.CompareTo(pBefor.eState);
        else
            return pBefor.shIdx.CompareTo(pNext.shIdx);
    }
    #endregion
}
