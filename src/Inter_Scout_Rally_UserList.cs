/*
 * Shows one alarm group in detail: one row per entry in its listAtkID, plus a header built from
 * the group's first entry. Set_Group must run first, because Set_List, BackCall and UI_Reset all
 * read m_pGroup. Set_List fills the rows, then Set_UI sets the title and calls Set_DetailUI for
 * the header fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Scout_Rally_UserList : Mgr, IInterEvent
{
    [System.Serializable]
    private struct SDetailInfo
    {
        public Text txtTitle;
        public Text txtGuildTag;
        public Text txtGuildName;
        public Text txtCaptainLabel;
        public Text txtCaptainName;
        public Text txtPosLabel;
        public CustomText ptxtPosXY;
        public Text txtCountLabel;
        public Text txtCount;
    }

    [SerializeField] private UITItle m_pTitle = default;
    [SerializeField] private SDetailInfo m_sDetail = default;
    [SerializeField] private ScrollRect m_pScroll = default;
    [SerializeField] private RectTransform m_rtfList = default;
    [SerializeField] private RectTransform m_rtfPrefab = default;

    /// <summary>
    /// Group supplied by Set_Group; it stays null until that call.
    /// </summary>
    private AlarmGroup m_pGroup;

    public void Set_Active()
    {

    }

    public void BackCall()
    {
        Set_List();
        gameObject.SetActive(true);
    }
    public void UI_Reset() => Set_List();
    public void CloseBtn() => m_pInter.Back_StateChange();

    /// <summary>
    /// Entry point for this screen: stores the group, builds the rows and the header, then shows
    /// the screen.
    /// </summary>
    public void Set_Group(AlarmGroup pGroup)
    {
        m_pGroup = pGroup;
        Set_List();
        gameObject.SetActive(true);
    }

    private void Set_List()
    {
        int nListCnt = m_pGroup.listAtkID.Count;
        m_pUtil.Load_Prefab_List(nListCnt, m_rtfList, m_rtfPrefab);
        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nListCnt, 10, 10, false);
        Vector3 vecListPos = new Vector3(10f, 0, 0);

        for (int i = 0; i < nListCnt; i++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecListPos;
            rtfTemp.localScale = Vector3.one;

            rtfTemp.GetComponent<Scout_Info_List_Item>().Set_Data(m_pGroup, m_pGroup.listAtkID[i]);
            vecListPos += vecDefHeight;
        }

        Set_UI();
    }

    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(193));

        Set_DetailUI();
    }

    /// <summary>
    /// Tag, guild name, captain name and position all come from listAtkID[0]'s data, so the group
    /// must hold at least one entry; the count field shows the total number of entries.
    /// </summary>
    private void Set_DetailUI()
    {
        m_sDetail.txtTitle.text = m_pStr.Get_InterMsg(233);
        m_sDetail.txtGuildTag.text = new StringBuilder().AppendFormat("[{0}]",m_pGroup.listAtkID[0].m_pData.m_strTag).ToString();
        m_sDetail.txtGuildName.text = m_pGroup.listAtkID[0].m_pData.m_strGuildName;
        m_sDetail.txtCaptainLabel.text = m_pStr.Get_InterMsg(762);
        m_sDetail.txtCaptainName.text = m_pGroup.listAtkID[0].m_pData.m_strName;
        m_sDetail.txtPosLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(196)).ToString();
        // Below scout level 12 the position text is the literal "???"; from level 12 up it reads
        // "[x:y]", e.g. "[120:45]".
        if (m_pGroup.byScoutLV < 12)
        {
            m_sDetail.ptxtPosXY.text = new StringBuilder().AppendFormat("???", m_pGroup.listAtkID[0].m_pData.m_nPosX, m_pGroup.listAtkID[0].m_pData.m_nPosY).ToString();
        }
        else 
        {
            m_sDetail.ptxtPosXY.text = new StringBuilder().AppendFormat("[{0}:{1}]", m_pGroup.listAtkID[0].m_pData.m_nPosX, m_pGroup.listAtkID[0].m_pData.m_nPosY).ToString();
        }
        m_sDetail.txtCountLabel.text = m_pStr.Get_InterMsg(65);
        m_sDetail.txtCount.text = m_pGroup.listAtkID.Count.ToString();
    }
}
