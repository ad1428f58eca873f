/*
 * Popup for picking a guild nation from a grid of flags. Set_List loads one item per nation icon,
 * sizes the grid and highlights the guild's current nation. SelectItem keeps a single highlighted
 * item in m_pSelectItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Select_Nation : Mgr, IMsgEvent
{
    [SerializeField]
    private SUI m_sUI;

    [HideInInspector]
    public Nation_Flag_List_Item m_pSelectItem;

    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    public void Set_Active(int nMsgNo, params object[] aobjValue)
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(401);
        Set_List();

        this.gameObject.SetActive(true);
    }

    private void Set_List()
    {
        int i;
        int nCnt = m_pRes.Get_Icon_Cnt(EIcon.NATION);

        m_pUtil.Load_Prefab_List(nCnt, m_sUI.rtfList, m_sUI.rtfPrefab);

        GridLayoutGroup pGLG = m_sUI.rtfList.GetComponent<GridLayoutGroup>();
        RectTransform Rect = m_sUI.pScroll.GetComponent<RectTransform>();
        // Columns fit the viewport width and rows round up: 25 nations over 6 columns gives 4 full
        // rows plus a partial one, 5 rows.
        int nCnt2 = (int)(Rect.rect.width / (pGLG.cellSize.x + pGLG.spacing.x));
        int nCnt3 = nCnt / nCnt2;
        if (nCnt % nCnt2 > 0)
            ++nCnt3;
        float fNewSize = nCnt3 * (pGLG.cellSize.y + pGLG.spacing.y);
        // If all rows fit, scrolling is turned off and the content takes the viewport height; its
        // width is kept.
        if (Rect.rect.height > fNewSize)
        {
            m_sUI.pScroll.enabled = false;
            fNewSize = Rect.rect.height;
        }
        m_sUI.rtfList.sizeDelta = new Vector2(m_sUI.rtfList.sizeDelta.x, fNewSize);
        m_sUI.rtfList.anchoredPosition = Vector2.zero;

        for (i = 0; i < nCnt; ++i)
        {
            RectTransform rtfTemp = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();

            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.localScale = Vector3.one;

            Nation_Flag_List_Item pItem = rtfTemp.GetComponent<Nation_Flag_List_Item>();
            // The index is the nation number, compared with the guild's nation to choose the
            // starting selection.
            pItem.Set_Data(i, SelectItem, false);
            if (m_pUser.m_pGuild.m_nNation == i)
                SelectItem(pItem);

        }
    }

    /// <summary>
    /// Unhighlights the previous item, if any, then highlights the new one.
    /// </summary>
    private void SelectItem(object objFlag)
    {
        if (m_pSelectItem != null)
            m_pSelectItem.Set_BG(false);

        m_pSelectItem = (Nation_Flag_List_Item)objFlag;
        m_pSelectItem.Set_BG(true);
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
