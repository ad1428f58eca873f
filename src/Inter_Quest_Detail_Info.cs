/*
 * Shows one quest in detail: its description, a progress gauge with a current/maximum count, a
 * rewards grid and an action button. Set_Data is the entry point; it stores the quest in m_pQuest
 * and then builds the UI. BackCall and UI_Reset rebuild from that stored quest, so Set_Data must
 * have run first. Set_UI fills the info section and then the rewards grid, and the button either
 * claims the reward and closes the screen once the claim answers, or runs the quest's Action.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// *************************************************
//
// *************************************************
public class Inter_Quest_Detail_Info : Mgr, IInterEvent
{
    [SerializeField] private SUI m_sUI;
    //

    private Quest_Check m_pQuest;
    //============================================================
    //
    //============================================================
    #region ==================== [ UI ] ====================
    //
    [System.Serializable]
    private struct SInfo
    {
        public Text txtTitle;
        public Text txtInfo;
        public Text txtCnt;
        public Slider sliGage;
    }
    //
    [System.Serializable]
    private struct SReward
    {
        public Text txtTitle;
        public GridLayoutGroup pGroup;
        public RectTransform rtfPrefab;
    }
    //
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SInfo sInfo;
        public SReward sReward;
        public Text txtBtnLabel;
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
        Set_UI();
    }
    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    public void Set_Data(Quest_Check pQuest)
    {
        m_pQuest = pQuest;
        Set_UI();
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// UI 셋팅
    /// </summary>
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(460));  //임무
        Set_InfoUI();
        Set_RewardUI();
    }
    private void Set_InfoUI()
    {
        m_sUI.sInfo.txtTitle.text = m_pStr.Get_InterMsg(344);        //긴급 임무
        m_sUI.sInfo.txtInfo.text = m_pQuest.pTData.strInfo;

        // The gauge runs from 0 to 1 and holds the progress ratio, not the raw count.
        m_sUI.sInfo.sliGage.minValue = 0;
        m_sUI.sInfo.sliGage.maxValue = 1;

        // Progress comes from the quest manager and is clamped to lMaxCnt so neither the gauge nor
        // the text goes past full; e.g. a value of 12 with lMaxCnt 10 shows 10/10 and a full
        // gauge.
        long lValue = m_pUser.m_pQuest.Get_Value(m_pQuest);
        if (lValue > m_pQuest.pTData.lMaxCnt)
            lValue = m_pQuest.pTData.lMaxCnt;

        // The division is done in decimal and then narrowed to float; 3 of 10 gives 0.3.
        m_sUI.sInfo.sliGage.value = (float)(((decimal)lValue) / ((decimal)m_pQuest.pTData.lMaxCnt));
        m_sUI.sInfo.txtCnt.text = new StringBuilder().AppendFormat("{0}/{1}", m_pUtil.CommaValue(lValue), m_pUtil.CommaValue(m_pQuest.pTData.lMaxCnt)).ToString();

        switch (m_pQuest.eState)
        {
            case EQuestState.SUCCESS:
                m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(341);                 //받기
                break;
            default:
                m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(340);                 //완료
                break;
        }
    }
    private void Set_RewardUI()
    {
        m_sUI.sReward.txtTitle.text = m_pStr.Get_InterMsg(345);      //획득 보상
        // Same row rule as the featured panel in Inter_Quest: one entry per reward plus one
        // leading entry for experience when nExp is positive.
        int nCnt = m_pQuest.pTData.apReward.Count;

        if (m_pQuest.pTData.nExp > 0)
            nCnt++;

        // The grid constraint count is 2 for up to two entries, otherwise half the count rounded
        // up: 5 entries give 5 / 2 = 2, remainder 1, so 3.
        int nRow = 2;
        if(nCnt > 2)
        {
            nRow = nCnt / 2;
            if (nCnt % 2 > 0)
                nRow++;
        }
        m_sUI.sReward.pGroup.constraintCount = nRow;

        int nI;
        RectTransform rtfList = m_sUI.sReward.pGroup.GetComponent<RectTransform>();
        m_pUtil.Load_Prefab_List(nCnt, rtfList, m_sUI.sReward.rtfPrefab);
        // nIdx indexes apReward; it lags nI by one when the experience entry occupies child 0.
        int nIdx = 0;
        for (nI = 0; nI < nCnt; nI++)
        {
            RectTransform rtfChild = rtfList.GetChild(nI).GetComponent<RectTransform>();

            rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nI).ToString();
            rtfChild.localScale = Vector3.one;

            if (nI == 0 && m_pQuest.pTData.nExp > 0)
            {
                rtfChild.GetComponent<Post_Detail_Info_List_Item>().Set_Data(EItemKind.EXPENDABILITYITEM, 110, 0, m_pUtil.CommaValue(m_pQuest.pTData.nExp));
            }
            else
            {
                rtfChild.GetComponent<Post_Detail_Info_List_Item>().Set_Data(m_pQuest.pTData.apReward[nIdx].eKind, m_pQuest.pTData.apReward[nIdx].shIdx, m_pQuest.pTData.apReward[nIdx].nVale, m_pUtil.CommaValue(m_pQuest.pTData.apReward[nIdx].nCnt));
                nIdx++;
            }
        }
    }
    #endregion
    public void Get_Item_Btn()
    {
        if (m_pQuest.eState == EQuestState.SUCCESS)
        {
            m_pUser.m_pQuest.Get_Item(m_pQuest, (int nCode) =>
            {
                // The screen closes only from the claim callback, going back to the previous
                // screen.
                CloseBtn();
            });
        }
        else
        {
            // For STUDY quests the first ashValue is stored in m_pQAction.m_nTempValue before
            // Action runs.
            if (m_pQuest.pTData.eKind == EQuestKind.STUDY)
            {
                m_pQAction.m_nTempValue = m_pQuest.pTData.ashValue[0];
            }
            m_pQuest.Action();
        }
    }
}
