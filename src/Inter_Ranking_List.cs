/*
 * Shows the ranking menu: one user section and one alliance section, each with buttons naming a
 * ranking metric. Set_Active, BackCall and UI_Reset all relabel through Set_UI. A button calls
 * View_UserRanking or View_GuildRanking with its metric index, and ViewRank switches to the
 * Inter_Ranking screen and hands it the tab and index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// *************************************************
//
// *************************************************
public class Inter_Ranking_List : Mgr, IInterEvent
{
    [SerializeField] private UITItle m_pTitle;
    /// <summary>
    /// Entry 0 is the user section with four button labels, entry 1 the alliance section with
    /// three.
    /// </summary>
    [SerializeField] private SUI[] m_asUI;
    //============================================================
    //
    //============================================================
    #region ==================== [ UI ] ====================
    //
    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public Text[] atxtBtnLabel;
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
        Set_UI();
    }
    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(090));   //순위

        m_asUI[0].txtTitle.text = m_pStr.Get_InterMsg(087);     //유저
        m_asUI[1].txtTitle.text = m_pStr.Get_InterMsg(088);     //연맹

        m_asUI[0].atxtBtnLabel[0].text = m_pStr.Get_RankName(0);
        m_asUI[0].atxtBtnLabel[1].text = m_pStr.Get_RankName(1);
        m_asUI[0].atxtBtnLabel[2].text = m_pStr.Get_RankName(2);
        m_asUI[0].atxtBtnLabel[3].text = m_pStr.Get_RankName(3);

        // The alliance buttons reuse rank names 0 and 1 but take name 4 for their third button,
        // which Inter_Ranking opens as metric index 2 with the SIZE kind.
        m_asUI[1].atxtBtnLabel[0].text = m_pStr.Get_RankName(0);
        m_asUI[1].atxtBtnLabel[1].text = m_pStr.Get_RankName(1);
        m_asUI[1].atxtBtnLabel[2].text = m_pStr.Get_RankName(4);
    }
    #endregion
    public void View_UserRanking(int nIdx)
    {
        ViewRank(0, nIdx);
    }
    public void View_GuildRanking(int nIdx)
    {
        ViewRank(1, nIdx);
    }
    private void ViewRank(int nTab, int nIdx)
    {
        // The state change runs first; m_tfNowInter is read after it and must then hold an
        // Inter_Ranking for Set_List to be called.
        m_pInter.State_Change(EInterState.Inter_Ranking, false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Ranking>().Set_List(nTab, nIdx);
    }
}
