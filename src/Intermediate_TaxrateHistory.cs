/*
 * Shows the current tax resource with the user's amount of it, above a list that switches between
 * two views. With m_bView false it lists the penalty amounts from the public data. With it true it
 * requests the depot record from the server, parses one Taxrate_History_Data per entry and lists
 * them below a top row. Set_TaxHistory flips the view and rebuilds; Set_History refreshes the
 * header and the row language, then takes the path for the current view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Taxrate_History : Mgr, IInterEvent
{
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Image imgResBg;
        public Text txtResName;
        public Text txtResOwnCnt;
        public Image imgBtnBg;
        public Text txtBtnlavel;
        public ScrollRect pScroll;
    }
    [SerializeField] private SUI m_sUI = default;

    [SerializeField] private Sprite[] m_aspBtnBg = default;
    [SerializeField] private RectTransform m_rtfList = default;
    [SerializeField] private RectTransform m_rtfItemPrefab = default;

    private List<Taxrate_History_Data> m_plistHistory;
    /// <summary>
    /// False shows penalties and true shows the fetched history; it also picks the button sprite (1
    /// or 0) and the label (703 or 702).
    /// </summary>
    private bool m_bView = false;

    public void Set_Active() => Set_History();
    public void BackCall() => gameObject.SetActive(true);
    public void UI_Reset() => Set_History();
    public void CloseBtn() => m_pInter.Back_StateChange();

    private void Set_History()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(710));
        // The resource name's message ID is 1700 plus the resource's enum value, e.g. value 2 uses
        // 1702.
        m_sUI.txtResName.text = m_pStr.Get_InterMsg(1700 + (int)m_pUser.m_pPublic.eCurTaxRes);
        m_sUI.txtResOwnCnt.text = m_pUser.m_alRes[(int)m_pUser.m_pPublic.eCurTaxRes].ToString();
        int aa = (int)m_pUser.m_pPublic.eCurTaxRes;
        m_sUI.imgResBg.sprite = m_pRes.Get_ItemKindIcon(EItemKind.RESITEM, aa);
        m_sUI.imgBtnBg.sprite = m_aspBtnBg[m_bView ? 0 : 1];
        m_sUI.txtBtnlavel.text = m_pStr.Get_InterMsg(m_bView ? 702 : 703);

        // Updates the language of the rows that already exist, before the list is rebuilt.
        int nListCnt = m_rtfList.childCount;
        for (int i = 0; i < nListCnt; i++)
        {
            Tax_History_List_Item pUI = m_rtfList.GetChild(i).GetComponent<Tax_History_List_Item>();
            pUI.Set_UI_Language();
        }

        if (!m_bView) Set_List((long)EGuildAuthDepth.TAXRATE, null);
        else Load_LogList();
    }

    private void Load_LogList()
    {
        object[] aParam = new object[] { (sbyte)(m_bView ? 0 : 1), (sbyte)m_pUser.m_pPublic.eCurTaxRes };
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_DEPOT_RECORD, false, aParam, (NetData data, ushort ushOutCode) =>
        {
            if (ushOutCode != (ushort)EError.NONE)
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }

            // The reply holds an 8-bit count, then the records; a new list replaces the old one
            // rather than adding to it.
            int n1Cnt = data.m_pData.ReadInt8();
            m_plistHistory = new List<Taxrate_History_Data>();

            for (int i = 0; i < n1Cnt; i++)
            {
                Taxrate_History_Data pLog = new Taxrate_History_Data(data.m_pData);
                m_plistHistory.Add(pLog);
            }
            Set_List((long)EGuildAuthDepth.TAXRATE, null);
        });
    }

    private void Set_List(object EAuth, object strNull)
    {
        EGuildAuthDepth eAuth = (EGuildAuthDepth)EAuth;
        if (m_bView)
        {
            // One extra row is pooled: row 0 is only named and positioned by Take_Item_Tax, and
            // the records fill rows 1 and up; e.g. 3 records need 4 rows, and record 0 goes to row
            // 1.
            Check_ChildCnt(m_plistHistory.Count + 1);

            Take_Item_Tax(0);
            for (int i = 1; i < m_rtfList.childCount; i++)
            {
                Tax_History_List_Item pUI = m_rtfList.GetChild(i).GetComponent<Tax_History_List_Item>();
                pUI.Set_Data(m_plistHistory[i - 1], m_bView);
            }
        }
        else
        {
            // Penalty view: one row per penalty amount, each labeled with the current tax
            // resource.
            List<long> listPenalty = m_pUser.m_pPublic.listPenalty;
            int nCnt = listPenalty.Count;
            Check_ChildCnt(nCnt);
            for (int i = 0; i < nCnt; i++)
            {
                Tax_History_List_Item pUI = m_rtfList.GetChild(i).GetComponent<Tax_History_List_Item>();
                pUI.Set_Penalty_Data(m_pUser.m_pPublic.eCurTaxRes, listPenalty[i]);
            }
        }
    }

    private void Check_ChildCnt(int nListCnt)
    {
        m_pUtil.Load_Prefab_List(nListCnt, m_rtfList, m_rtfItemPrefab);
    }

    public void Set_TaxHistory()
    {
        // The scroll goes back to the top before the view flips.
        m_sUI.pScroll.content.anchoredPosition = Vector2.zero;
        m_bView = !m_bView;
        Set_History();
    }

    /// <summary>
    /// Names the given row and places it at y = -5 at normal scale.
    /// </summary>
    private void Take_Item_Tax(int nTakeIdx)
    {
        RectTransform rtfTemp = m_rtfList.GetChild(nTakeIdx).GetComponent<RectTransform>();
        rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nTakeIdx).ToString();

        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_sUI.pScroll, m_rtfList, m_rtfItemPrefab, m_rtfList.childCount);
        Vector3 vecListPos = new Vector3(0f, -5f, 0);

        rtfTemp.anchoredPosition = vecListPos;
        rtfTemp.localScale = Vector3.one;
    }
}

public class Taxrate_History_Data : MgrClass
{
    public Sync_Time pTime;
    public long lUID;
    public string strTag;
    public string strName;
    public EResItem eRes;
    public long lTax;

    /// <summary>
    /// Reads, in order: ID as a 32-bit int, the name and tag strings (read with arguments 48 and
    /// 3), the resource as an 8-bit value, the tax as a 32-bit int, and a 32-bit time passed to
    /// Set_Time. This order must match the reply's record layout.
    /// </summary>
    public Taxrate_History_Data(DataParser pData)
    {
        pTime = new Sync_Time(true);
        lUID = pData.ReadInt32();
        strName = pData.ReadString(48);
        strTag = pData.ReadString(3);
        eRes = (EResItem)pData.ReadInt8();
        lTax = pData.ReadInt32();
        int nTime = pData.ReadInt32();
        pTime.Set_Time(nTime);
    }
}
