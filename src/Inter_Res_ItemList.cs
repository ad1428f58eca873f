/*
 * Shows the shop items that yield one resource kind, picked by a tab index, as a scrollable list,
 * and tracks how much of a needed amount is still missing. Set_ItemList stores the index and the
 * needed amount. Set_UI runs from BackCall, UI_Reset and List_ChangeBtn: it filters
 * m_pTool.m_apShop to resource items whose nGetIdx matches, sorts them with CompareTo and binds
 * each one to a pooled ItemList_Item row. Set_FillValue lowers the needed amount and leaves the
 * screen once it reaches zero or below.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Res_ItemList : Mgr, IInterEvent
{
    [SerializeField] private UITItle m_pTitle = default;
    [SerializeField] private ScrollRect m_pScroll = default;
    [SerializeField] private RectTransform m_rtfItemList = default;
    [SerializeField] private RectTransform m_rtfItemPrefab = default;
    [SerializeField] private RectTransform m_rtfBtnList = default;
    [SerializeField] private Image[] m_aspBtnArrowList = default;
    [SerializeField] private Sprite[] m_aspBtnArrow = default;

    /// <summary>
    /// Index of the selected resource tab; it also picks the child of m_rtfBtnList whose position
    /// is passed to every row.
    /// </summary>
    private int m_nIdx;
    private long m_lNeedValue;
    private long m_lFillValue;

    public void Set_Active() => gameObject.SetActive(true);
    public void BackCall()
    {
        gameObject.SetActive(true);
        Set_UI();
    }
    public void UI_Reset() => Set_UI();
    public void CloseBtn() => m_pInter.Back_StateChange();

    public void Set_ItemList(int nIdx, long lNeedValue = 0)
    {
        m_nIdx = nIdx;
        m_lNeedValue = lNeedValue;
        m_lFillValue = 0;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Sort comparison for shop indices: by nSortNum ascending, then by the index itself, so
    /// entries with equal sort numbers keep table order; e.g. indices 7 and 3 with the same
    /// nSortNum end up as 3, 7.
    /// </summary>
    private int CompareTo(int nBefor, int nNext)
    {
        TShopData pBefor = m_pTool.m_apShop[nBefor];
        TShopData pNext = m_pTool.m_apShop[nNext];
        if (pBefor.nSortNum != pNext.nSortNum)
            return pBefor.nSortNum.CompareTo(pNext.nSortNum);
        return nBefor.CompareTo(nNext);
    }

    private void Set_UI()
    {
        List<int> listIdx = new List<int>();
        TShopData pData;

        Vector3 vecResCnt = m_rtfBtnList.GetChild(m_nIdx).position;

        // The scan runs backwards, but the Sort below sets the final order.
        for (int i = m_pTool.m_apShop.Length - 1; i > -1; i--)
        {
            pData = m_pTool.m_apShop[i];
            if (pData.eKind == EItemKind.RESITEM && pData.nGetIdx == m_nIdx) listIdx.Add(i);
        }

        listIdx.Sort(CompareTo);

        int nListCnt = listIdx.Count;
        m_pUtil.Load_Prefab_List(nListCnt, m_rtfItemList, m_rtfItemPrefab);
        // The returned vector is the step between rows; each row is placed at the previous
        // position plus this step, starting at x = 5.
        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_pScroll, m_rtfItemList, m_rtfItemPrefab, nListCnt, 10, 10, false);
        Vector3 vecListPos = new Vector3(5f, 0, 0);

        for (int i = 0; i < nListCnt; i++)
        {
            RectTransform rtfTemp = m_rtfItemList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecListPos;
            rtfTemp.localScale = Vector3.one;

            rtfTemp.GetComponent<ItemList_Item>().Set_Data(m_pUser.Search_Item(EItemKind.SHOP, listIdx[i]), listIdx[i], Color.green, vecResCnt, m_lNeedValue);
            vecListPos += vecDefHeight;
        }
    }

    public void List_ChangeBtn(int nResNo)
    {
        m_nIdx = nResNo;
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(206));
        for (int i = m_rtfBtnList.childCount - 1; i > -1; i--)
        {
            Image imgBg = m_rtfBtnList.GetChild(i).GetComponent<Image>();
            imgBg.material = nResNo == i ? null : m_pRes.m_matGray;
            m_aspBtnArrowList[i].sprite = nResNo == i ? m_aspBtnArrow[1] : m_aspBtnArrow[0];
        }
        m_rtfItemList.anchoredPosition = Vector2.zero;
        Set_UI();
    }

    public void Go_CashItemList() => m_pInter.State_Change(EInterState.Inter_Cash_ItemList);

    /// <summary>
    /// Example: a need of 500 minus a fill of 300 leaves 200; a further fill of 250 gives -50,
    /// which takes the screen back.
    /// </summary>
    public void Set_FillValue(long lValue)
    {
        m_lNeedValue -= lValue;

        if (m_lNeedValue <= 0)
            m_pInter.Back_StateChange();
    }
}
