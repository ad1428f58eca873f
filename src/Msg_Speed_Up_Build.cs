/*
 * Shows a speed-up dialog for a building's running task and lets the player pick a bag item and
 * how many of it to spend. Set_Active stores the Build_Info and runs Set_UI. Set_UI writes the
 * title and the gauge range, then calls Set_List, which filters and sorts usable bag items, lays
 * them out in a row and selects the first one. Select_Item derives the count slider's maximum from
 * the remaining time. The m_nCnt property keeps the slider and the input field in step within that
 * range, and Update refreshes the countdown and the cash price every frame.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Speed_Up_Build : Mgr, IMsgEvent
{
    [SerializeField] private SUI m_sUI;
    [SerializeField] private ScrollRect m_pScroll;
    [SerializeField] private RectTransform m_rtfList;
    [SerializeField] private RectTransform m_rtfPrefab;
    /// <summary>
    /// Building whose task is being sped up; every UI method reads it, so Set_Active has to set it
    /// before anything else runs.
    /// </summary>
    private Build_Info m_pBuild;
    /// <summary>
    /// Currently highlighted list entry, or null when the bag holds no usable item; Select_Item
    /// clears the previous entry's highlight before replacing it.
    /// </summary>
    public SpeedUpMsg_List_Item m_pSelectItem;

    // ===================================================================
    // Init
    // ===================================================================
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        // The caller passes the building as the first value; the cast throws if it is anything
        // else.
        m_pBuild = (Build_Info)aobjValue[0];
        // Cleared before Set_UI so that Select_Item does not un-highlight an entry left over from
        // an earlier opening.
        m_pSelectItem = null;
        Set_UI();

        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        StringBuilder sb = new StringBuilder();
        // The title depends on state: PLAY describes the running job by building role, REMOVE
        // names the building being removed, and every other state gets the build or upgrade
        // wording.
        switch (m_pBuild.m_eState)
        {
            case EBuildState.PLAY:
                switch (m_pBuild.m_pTData.eRole)
                {
                    case EBuildRole.MAKE_ARMY: 
                        // Army name is looked up by m_nValue1 and m_nValue2, and m_nValue3 follows
                        // it in brackets.
                        sb.Append(m_pTool.m_apArmy[m_pBuild.m_nValue1][m_pBuild.m_nValue2].strName);
                        sb.AppendFormat("({0}) ", m_pBuild.m_nValue3);
                        sb.Append(m_pStr.Get_InterMsg(157));
                        break;
                    case EBuildRole.STUDY:
                        // m_nValue2 is shown as the level, and the data array is zero-based, so
                        // level 3 reads index 2.
                        TStudyDataValue pStudy = m_pTool.m_apStudy[m_pBuild.m_nValue1].m_apData[m_pBuild.m_nValue3][m_pBuild.m_nValue2 - 1];
                        sb.Append(pStudy.strName);
                        sb.AppendFormat("(LV.{0}) ", m_pBuild.m_nValue2);
                        sb.Append(m_pStr.Get_InterMsg(156));
                        break;
                    case EBuildRole.CURE_INJURY:
                        sb.Append(m_pStr.Get_InterMsg(111));
                        break;
                }
                break;
            case EBuildState.REMOVE:
                sb.Append(m_pBuild.m_pTData.strName);
                sb.AppendFormat("(LV.{0}) ", m_pBuild.m_nLV);
                sb.Append(m_pStr.Get_InterMsg(205));
                break;
            default:
                // Level 0 picks the new-build message; any higher level picks the upgrade message
                // with the level appended.
                if (m_pBuild.m_nLV == 0)
                    sb.AppendFormat("{0} {1})", m_pStr.Get_InterMsg(94), m_pBuild.m_pTData.strName).ToString();
                else
                    sb.AppendFormat("{0} {1} (Lv.{2})", m_pStr.Get_InterMsg(95), m_pBuild.m_pTData.strName, m_pBuild.m_nLV).ToString();
                break;
        }
        m_sUI.txtName.text = sb.ToString();
        // Gauge range is the full span from start to end time; Set_TimeUI moves the value within
        // it.
        m_sUI.sliTimeGage.maxValue = (float) (m_pBuild.m_pETime.m_nTime - m_pBuild.m_pSTime.m_nTime);
        m_sUI.ptxtCashLabel.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(96)).ToString();
        m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(378);
        Set_List();
    }

    /// <summary>
    /// Runs every frame while the dialog is active, so the countdown and the price follow the
    /// clock.
    /// </summary>
    void Update()
    {
        Set_TimeUI();
    }

    private void Set_TimeUI()
    {
        // Slider value is the start time's Get_Time(false) reading divided by 1000 and truncated.
        m_sUI.sliTimeGage.value = (int)(m_pBuild.m_pSTime.Get_Time(false) / 1000);
        m_sUI.txtTime.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, m_pBuild.m_pETime.Get_Time(true))).ToString();
        
        // For upgrades and removals the price drops by the cash value of the free build time. For
        // example, a cost of 50 with a free-time value of 20 shows 30, and any result of 1 or less
        // shows 1. Cases outside both branches show the full Get_Cash.
        if(m_pBuild.m_eState == EBuildState.UPGRADE || m_pBuild.m_eState == EBuildState.REMOVE)
        {
            if (m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(m_pMula.Get_Free_Build_Time()) > 1)
                m_sUI.txtCashPrice.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(m_pMula.Get_Free_Build_Time()))).ToString();
            else
                m_sUI.txtCashPrice.text = "</AC> 1";
        }            
        else if(m_pBuild.m_pTData.eRole == EBuildRole.STUDY && m_pBuild.m_eState == EBuildState.PLAY)
        {
            // A study in progress gets the same reduction, with Get_TimeToCash(300) in place of
            // the free build time and the same floor of 1.
            if (m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(300) > 1)
                m_sUI.txtCashPrice.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(300))).ToString();
            else
                m_sUI.txtCashPrice.text = "</AC> 1";
        }            
        else
            m_sUI.txtCashPrice.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(m_pBuild.Get_Cash())).ToString();
    }

    /// <summary>
    /// Keeps bag items with a positive count, shop data and the EXPENDABILITYITEM kind. nGetIdx 103
    /// is kept in every case, plus one more index chosen by state or role: 104 for upgrade or
    /// removal, 105 for making army, 106 for study, 107 for curing. Any other role leaves the list
    /// empty.
    /// </summary>
    private void Set_List()
    {
        List<Bag_Item_Data> list = new List<Bag_Item_Data>();
        TShopData pShopData;
        if (m_pBuild.m_eState == EBuildState.UPGRADE || m_pBuild.m_eState == EBuildState.REMOVE)
        {
            // Walks the bag backwards; the Sort below sets the final order anyway.
            for (int i = m_pUser.m_listBagItem.Count - 1; i > -1; i--)
            {
                pShopData = m_pUser.m_listBagItem[i].m_pShop;
                if (m_pUser.m_listBagItem[i].m_nCnt > 0 && pShopData != null && m_pUser.m_listBagItem[i].m_nCnt > 0 && pShopData.eKind == EItemKind.EXPENDABILITYITEM)
                {
                    if (pShopData.nGetIdx == 103 || pShopData.nGetIdx == 104)
                        list.Add(m_pUser.m_listBagItem[i]);
                }
            }
        }
        else
        {
            switch (m_pBuild.m_pTData.eRole)
            {
                case EBuildRole.MAKE_ARMY: 
                    for (int i = m_pUser.m_listBagItem.Count - 1; i > -1; i--)
                    {
                        pShopData = m_pUser.m_listBagItem[i].m_pShop;
                        if (m_pUser.m_listBagItem[i].m_nCnt > 0 && pShopData != null && pShopData.eKind == EItemKind.EXPENDABILITYITEM)
                        {
                            if (pShopData.nGetIdx == 103 || pShopData.nGetIdx == 105)
                                list.Add(m_pUser.m_listBagItem[i]);
                        }
                    }
                    break;
                case EBuildRole.STUDY: 
                    for (int i = m_pUser.m_listBagItem.Count - 1; i > -1; i--)
                    {
                        pShopData = m_pUser.m_listBagItem[i].m_pShop;
                        if (m_pUser.m_listBagItem[i].m_nCnt > 0 && pShopData != null && pShopData.eKind == EItemKind.EXPENDABILITYITEM)
                        {
                            if (pShopData.nGetIdx == 103 || pShopData.nGetIdx == 106)
                                list.Add(m_pUser.m_listBagItem[i]);
                        }
                    }
                    break;
                case EBuildRole.CURE_INJURY: 
                    for (int i = m_pUser.m_listBagItem.Count - 1; i > -1; i--)
                    {
                        pShopData = m_pUser.m_listBagItem[i].m_pShop;
                        if (m_pUser.m_listBagItem[i].m_nCnt > 0 && pShopData != null && pShopData.eKind == EItemKind.EXPENDABILITYITEM)
                        {
                            if (pShopData.nGetIdx == 103 || pShopData.nGetIdx == 107)
                                list.Add(m_pUser.m_listBagItem[i]);
                        }
                    }
                    break;
            }
        }
        // Sorts ascending by shop sort number, with ties broken by bag index (see CompareTo).
        list.Sort(CompareTo);
        
        int nCnt = list.Count;
        // With nothing to spend, All_Spend calls m_pMsg.EtcObj(false) before the empty list is
        // laid out.
        if (nCnt <= 0)
            All_Spend();

        // The loop below reads children 0 to nCnt-1 of m_rtfList, so it relies on this call
        // leaving at least nCnt children.
        m_pUtil.Load_Prefab_List(nCnt, m_rtfList, m_rtfPrefab);

        // Items sit in one row, each the prefab width plus a 5 unit gap apart, starting 5 in. For
        // example, width 100 and 3 items give x = 5, 110, 215 and a list width of 105 * 3 + 5 =
        // 320.
        Vector3 vecMove = new Vector3(m_rtfPrefab.sizeDelta.x + 5, 0, 0);
        m_rtfList.sizeDelta = new Vector2(vecMove.x * nCnt + 5, 0);
        Vector3 vec = new Vector3(5, 0, 0);

        // With no items, Select_Item(null) zeroes the count slider.
        if(nCnt < 1)
            Select_Item(null);
        for(int i = 0; i < nCnt; i++)
        {
            RectTransform rtf = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtf.anchoredPosition = vec;
            rtf.localScale = Vector3.one;

            SpeedUpMsg_List_Item pItem = rtf.GetComponent<SpeedUpMsg_List_Item>();
            pItem.Set_Data(list[i], Select_Item);
            // The first entry is selected by default, which also sets the count slider for it.
            if (i == 0)
                Select_Item(pItem);
            vec += vecMove;
        }
        RectTransform rtfArea = m_pScroll.GetComponent<RectTransform>();
        // Scrolling is turned on only when the row is wider than the scroll view; otherwise the
        // scrollbar is hidden as well.
        m_pScroll.enabled = m_rtfList.sizeDelta.x > rtfArea.rect.width;
        if(!m_pScroll.enabled)
            m_pUtil.Set_Active_Scrollbar(m_pScroll, false);
        // Content is reset to the left edge each time the list is rebuilt.
        m_rtfList.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Orders by nSortNum ascending, then by m_nIdx ascending when the sort numbers match.
    /// </summary>
    private int CompareTo(Bag_Item_Data pBefor, Bag_Item_Data pNext)                                
    {
        TShopData pDataBefor = pBefor.m_pShop;
        TShopData pDataNext = pNext.m_pShop;

        if (pDataBefor.nSortNum != pDataNext.nSortNum)
            return pDataBefor.nSortNum.CompareTo(pDataNext.nSortNum);
        
        return pBefor.m_nIdx.CompareTo(pNext.m_nIdx);
    }

    /// <summary>
    /// Receives the clicked entry as object, or null for none, from the list callback and from
    /// Set_List, and sets the count slider's range from the remaining time.
    /// </summary>
    private void Select_Item(object objSelect)
    {
        if (m_pSelectItem != null )
            m_pSelectItem.Set_Select(false);
        long nMaxCnt = 1;

        // Null path: the slider range becomes 0 to 0. The setter raises m_nCnt = 0 to 1 and then
        // cuts it back to the maximum of 0, so the count ends at 0.
        if (objSelect == null)
        {
            m_pSelectItem = null;
            m_sUI.sliCnt.minValue = 0;
            m_sUI.sliCnt.maxValue = 0;
            nMaxCnt = 0;
            m_nCnt = 0;
        }
        else
        {
            m_pSelectItem = (SpeedUpMsg_List_Item) objSelect;
            Bag_Item_Data pBag = m_pSelectItem.m_pBag;

            // Remaining time to the end; each branch divides it by the item's nCnt to find how
            // many items can be used.
            long nTime = m_pBuild.m_pETime.Get_Time(true);
            if (m_pBuild.m_eState == EBuildState.UPGRADE || m_pBuild.m_eState == EBuildState.REMOVE)
            {
                // Example: remaining 1000, free time 300 and item nCnt 60 give 700 / 60 = 11.
                // Since 1000 > 60, one more is added, so the result is 12.
                nTime -= m_pMula.Get_Free_Build_Time();
                nMaxCnt = nTime / pBag.m_pShop.nCnt;
                if (nTime + m_pMula.Get_Free_Build_Time() > pBag.m_pShop.nCnt)
                    nMaxCnt += 1;
            }
            else if (m_pBuild.m_pTData.eRole == EBuildRole.STUDY && m_pBuild.m_eState == EBuildState.PLAY)
            {
                // The study case does the same with 300 subtracted instead of the free build time.
                nTime -= 300;
                nMaxCnt = nTime / pBag.m_pShop.nCnt;
                if (nTime + 300 > pBag.m_pShop.nCnt)
                    nMaxCnt += 1;
            }
            else
            {
                // No reduction here: remaining 125 with nCnt 60 gives 125 / 60 = 2, plus 1 because
                // 125 > 60, so 3.
                nMaxCnt = nTime / pBag.m_pShop.nCnt;
                if (nTime > pBag.m_pShop.nCnt)
                    nMaxCnt += 1;
            }

            // The result is kept between 1 and the number of that item the player owns.
            if (nMaxCnt < 1) nMaxCnt = 1;
            if (nMaxCnt > pBag.m_nCnt) nMaxCnt = pBag.m_nCnt;

            m_sUI.sliCnt.minValue = 1;
            // maxValue is set before m_nCnt because the setter clamps against it; in the reverse
            // order the old maximum would apply.
            m_sUI.sliCnt.maxValue = nMaxCnt;
            m_nCnt = (int)nMaxCnt;
            m_pSelectItem.Set_Select(true);
            // The label shows the clamped maximum, for example /12.
            m_sUI.txtMaxCnt.text = new StringBuilder().AppendFormat("/{0}", m_nCnt).ToString();
        }
    }

    // ===================================================================
    // Event
    // ===================================================================
    public int m_nCnt 
    { 
        // Every write is clamped to at least 1 and at most the slider's maxValue, and the maximum
        // wins, so a maxValue of 0 gives 0. The result is then pushed to both the slider and the
        // input field.
        set
        {
            m_nValue = value;
            if (m_nValue < 1)
                m_nValue = 1;
            if (m_nValue > m_sUI.sliCnt.maxValue)
                m_nValue = (int)m_sUI.sliCnt.maxValue;

            m_sUI.sliCnt.value = m_nValue;
            m_sUI.pInput.text = new StringBuilder(string.Empty).Append(m_nValue).ToString();
        }
        get{ return m_nValue; }
    }

    private int m_nValue;

    public void YesBtn() { m_pMsg.YesBtn(); }
    public void EtcBtn() { m_pMsg.EtcBtn(); }
    public void NoBtn() { m_pMsg.NoBtn(); }
    /// <summary>
    /// Slider and input field handlers both route through m_nCnt, so whichever control changes, the
    /// other shows the clamped value.
    /// </summary>
    public void OnValueChanged_Slider()        { m_nCnt = (int)m_sUI.sliCnt.value; }
    /// <summary>
    /// Empty text counts as 1; int.Parse throws on text that is not an integer.
    /// </summary>
    public void OnValueChanged_InputField()    { m_nCnt = m_sUI.pInput.text.Length > 0 ? int.Parse(m_sUI.pInput.text) : 1; }
    public void Value_ChangeEnd()              { m_nCnt = m_sUI.pInput.text.Length > 0 ? int.Parse(m_sUI.pInput.text) : 1; }
    /// <summary>
    /// Up and down steps go through the setter, so they stop at 1 and at the slider's maximum.
    /// </summary>
    public void UpBtn()                        { m_nCnt++; }
    public void DownBtn()                      { m_nCnt--; }
    public void All_Spend()                    { m_pMsg.EtcObj(false); }

    /// <summary>
    /// Inspector-assigned references to the dialog's widgets, grouped so that one serialized field
    /// holds them all.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public Text txtName;
        public Text txtTime;
        public CustomText ptxtCashLabel;
        public Text txtCashPrice;
        public Slider sliTimeGage;
        public Slider sliCnt;
        public InputField pInput;
        public Text txtMaxCnt;
        public Text txtBtnLabel;
    }
}
