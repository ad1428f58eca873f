/*
 * Popup for picking a language and a nation from two flag grids. Each grid is sized to its items,
 * with scrolling turned off when all of them fit. The user's current language and nation start
 * highlighted, and the handlers keep one highlighted item per grid in m_pSelectLanguage and
 * m_pSelectNation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Select_Language : Mgr, IMsgEvent
{
    [SerializeField]
    private SUI m_sUI;
    public RectTransform m_rtfPrefab;

    /// <summary>
    /// Null until the first selection; the handlers check this before clearing the old highlight.
    /// </summary>
    [HideInInspector]
    public Nation_Flag_List_Item m_pSelectLanguage;
    [HideInInspector]
    public Nation_Flag_List_Item m_pSelectNation;

    [System.Serializable]
    private struct SList
    {
        public Text txtTitle;
        public ScrollRect pScroll;
        public RectTransform rtfList;
    }

    [System.Serializable]
    private struct SUI
    {
        public SList sLanguage;
        public SList sNation;

        public Text txtBtnLabel;
    }

    public void Set_Active(int nMsgNo, params object[] aobjValue)
    {
        m_sUI.sLanguage.txtTitle.text = m_pStr.Get_InterMsg(400);
        m_sUI.sNation.txtTitle.text = m_pStr.Get_InterMsg(401);

        Set_List_Language();
        Set_List_Nation();

        m_sUI.txtBtnLabel.text = "OK";

        this.gameObject.SetActive(true);
    }

    private void Set_List_Language()
    {
        int i;
        // A fixed six entries; index i is the language number.
        int nCnt = 6;

        GridLayoutGroup pGLG = m_sUI.sLanguage.rtfList.GetComponent<GridLayoutGroup>();
        RectTransform Rect = m_sUI.sLanguage.pScroll.GetComponent<RectTransform>();
        // Columns are how many cell-plus-spacing widths fit the viewport, and rows round up items
        // over columns. Example: width 600 with cells of 90 and spacing of 10 gives 6 columns, so
        // 6 languages fill 1 row and 7 would need 2.
        int nCnt2 = (int)(Rect.rect.width / (pGLG.cellSize.x + pGLG.spacing.x));
        int nCnt3 = nCnt / nCnt2;
        if (nCnt % nCnt2 > 0)
            ++nCnt3;
        float fNewSize = nCnt3 * (pGLG.cellSize.y + pGLG.spacing.y);
        // When all rows fit, scrolling and its scrollbar are turned off and the content is
        // stretched to the viewport height.
        if (Rect.rect.height > fNewSize)
        {
            m_sUI.sLanguage.pScroll.enabled = false;
            m_pUtil.Set_Active_Scrollbar(m_sUI.sLanguage.pScroll, false);
            fNewSize = Rect.rect.height;
        }
        // Unlike the nation list, the width is set to the viewport width.
        m_sUI.sLanguage.rtfList.sizeDelta = new Vector2(Rect.rect.width, fNewSize);
        m_sUI.sLanguage.rtfList.anchoredPosition = Vector2.zero;

        m_pUtil.Load_Prefab_List(nCnt, m_sUI.sLanguage.rtfList, m_rtfPrefab);

        for (i = 0; i < nCnt; ++i)
        {
            RectTransform rtfTemp = m_sUI.sLanguage.rtfList.GetChild(i).GetComponent<RectTransform>();

            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.localScale = Vector3.one;

            Nation_Flag_List_Item pItem = rtfTemp.GetComponent<Nation_Flag_List_Item>();
            // The flag is the nation tied to language i: number to language code, then code to
            // nation number.
            pItem.Set_Data(m_pUtil.Get_Language_CodeToNationNo(m_pUtil.Get_Language_NoToCode(i)), SelectLanguage, true);
            if (m_pUser.m_nLanguage == i)
                SelectLanguage(pItem);
        }
    }

    private void Set_List_Nation()
    {
        int i;
        // One entry per nation icon, index being the nation number; here the scrollbar is left as
        // it is when scrolling is turned off.
        int nCnt = m_pRes.Get_Icon_Cnt(EIcon.NATION);

        m_pUtil.Load_Prefab_List(nCnt, m_sUI.sNation.rtfList, m_rtfPrefab);

        GridLayoutGroup pGLG = m_sUI.sNation.rtfList.GetComponent<GridLayoutGroup>();
        RectTransform Rect = m_sUI.sNation.pScroll.GetComponent<RectTransform>();
        int nCnt2 = (int)(Rect.rect.width / (pGLG.cellSize.x + pGLG.spacing.x));
        int nCnt3 = nCnt / nCnt2;
        if (nCnt % nCnt2 > 0)
            ++nCnt3;
        float fNewSize = nCnt3 * (pGLG.cellSize.y + pGLG.spacing.y);
        if(Rect.rect.height > fNewSize)
        {
            m_sUI.sNation.pScroll.enabled = false;
            fNewSize = Rect.rect.height;
        }
        m_sUI.sNation.rtfList.sizeDelta = new Vector2(m_sUI.sNation.rtfList.sizeDelta.x, fNewSize);
        m_sUI.sNation.rtfList.anchoredPosition = Vector2.zero;

        for (i = 0; i < nCnt; ++i)
        {
            RectTransform rtfTemp = m_sUI.sNation.rtfList.GetChild(i).GetComponent<RectTransform>();

            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.localScale = Vector3.one;

            Nation_Flag_List_Item pItem = rtfTemp.GetComponent<Nation_Flag_List_Item>();
            pItem.Set_Data(i, SelectNation, false);
            if (m_pUser.m_nNation == i)
                SelectNation(pItem);
        }
    }

    /// <summary>
    /// Clears the previous highlight, if any, so only one language stays marked.
    /// </summary>
    private void SelectLanguage(object objFlag)
    {
        if (m_pSelectLanguage != null)
            m_pSelectLanguage.Set_BG(false);

        m_pSelectLanguage = (Nation_Flag_List_Item)objFlag;
        m_pSelectLanguage.Set_BG(true);
    }

    private void SelectNation(object objFlag)
    {
        if (m_pSelectNation != null)
            m_pSelectNation.Set_BG(false);

        m_pSelectNation = (Nation_Flag_List_Item)objFlag;
        m_pSelectNation.Set_BG(true);
    }

    #region MSG_INTERFACE
    // YES 공통 버튼
    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    // NO 공통 버튼
    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
    #endregion
}
