/*
 * Builds the daily quest screen: a title, a row of point rewards laid out along a gauge, and a
 * scrolling list of today's quests. Set_Active, BackCall and UI_Reset all rebuild the whole screen
 * through Set_UI, which sets the title and then runs Set_RewardUI and Set_List; the first two then
 * show the object. Reward thresholds come from m_pTool.m_apDayReward, and the player's points,
 * reward flags and visible quests come from m_pUser.m_pDayQuest. Each child prefab fills itself
 * through its own Set_Data. CloseBtn leaves the screen through m_pInter.Back_StateChange.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// *************************************************
// 일간 과제: 오늘의 일일 임무와 포인트 보상
// *************************************************
public class Inter_Day_Quest : Mgr, IInterEvent
{
    [SerializeField] private SUI m_sUI;
    //============================================================
    //
    //============================================================
    #region ==================== [ UI ] ====================
    //
    [System.Serializable]
    private struct SReward
    {
        public Text txtPoint;
        public Slider sliGage;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
    //
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SReward sReward;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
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
    /// UI 재구성 (보상 수령, 일일 임무 갱신 후)
    /// </summary>
    public void UI_Reset()
    {
        // Only rebuilds the contents; unlike Set_Active it leaves the object's active state alone.
        Set_UI();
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
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(343));  //일일 임무

        Set_RewardUI();
        Set_List();
    }
    /// <summary>
    /// 포인트 보상: 보상마다 필요 포인트 비율 위치에 표시, 게이지는 현재 포인트
    /// </summary>
    private void Set_RewardUI()
    {
        int nI;
        // The marker count follows m_abReward's length, and m_apDayReward is read at the same
        // indexes, so it needs at least that many entries, and m_abReward must not be empty.
        int nMaxLength = m_pUser.m_pDayQuest.m_abReward.Length;
        // The last reward's lMaxCnt counts as the full length of the bar, both for placing markers
        // and as the gauge's maximum.
        long lMax = m_pTool.m_apDayReward[nMaxLength - 1].lMaxCnt;
        RectTransform rtfList = m_sUI.sReward.rtfList;
        float fX = rtfList.rect.width;

        // The loop below reads children 0 to nMaxLength-1 of rtfList by index after this call.
        m_pUtil.Load_Prefab_List(nMaxLength, rtfList, m_sUI.sReward.rtfPrefab);

        for (nI = 0; nI < nMaxLength; nI++)
        {
            RectTransform rtfChild = rtfList.GetChild(nI).GetComponent<RectTransform>();

            rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Reward_{0}", nI).ToString();
            // Each marker sits at width × its threshold / lMax: with a width of 600 and thresholds
            // 20, 60 and 100, the markers land at x 120, 360 and 600.
            rtfChild.anchoredPosition = new Vector2(fX * m_pTool.m_apDayReward[nI].lMaxCnt / lMax, 0);
            rtfChild.localScale = Vector3.one;
            rtfChild.GetComponent<Day_Quest_Reward>().Set_Data(0, nI);
        }

        m_sUI.sReward.sliGage.minValue = 0;
        // Points above lMax fill the slider, which clamps to its maximum, while the text below
        // still shows the exact number.
        m_sUI.sReward.sliGage.maxValue = lMax;
        m_sUI.sReward.sliGage.value = m_pUser.m_pDayQuest.m_nPoint;
        m_sUI.sReward.txtPoint.text = m_pUser.m_pDayQuest.m_nPoint.ToString();
    }
    /// <summary>
    /// 일일 임무 리스트
    /// </summary>
    private void Set_List()
    {
        int nI;
        int nMaxLength = m_pUser.m_pDayQuest.m_listView.Count;
        RectTransform rtfList = m_sUI.rtfList;

        m_pUtil.Load_Prefab_List(nMaxLength, rtfList, m_sUI.rtfPrefab);
        // Each item is placed at vPos, and vPos then moves by minus vPlus, starting 5 below the
        // top: if vPlus is (0, 105, 0), items sit at y −5, −110 and −215.
        Vector3 vPlus = m_pUtil.Set_List_Size(m_sUI.pScroll, rtfList, m_sUI.rtfPrefab, nMaxLength, 5, 5, false, true);
        Vector3 vPos = new Vector3(0.0f, -5.0f, 0.0f);

        for (nI = 0; nI < nMaxLength; nI++)
        {
            RectTransform rtfChild = rtfList.GetChild(nI).GetComponent<RectTransform>();

            rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nI).ToString();
            rtfChild.anchoredPosition = vPos;
            rtfChild.localScale = Vector3.one;
            rtfChild.GetComponent<Day_Quest_List_Item>().Set_Data(m_pUser.m_pDayQuest.m_listView[nI]);
            vPos -= vPlus;
        }
    }
    #endregion
}
