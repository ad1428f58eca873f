/*
 * Search screen with two tabs: tab 0 looks up users and tab 1 looks up guilds. The tab index
 * m_nTabNo picks the row prefab, the placeholder text mode and the request that SearchBtn sends.
 * TabChangeBtn clears both result lists and all rows whenever the tab changes. Search_User or
 * Search_Guild parses a reply into its list and binds it to pooled rows, and each callback drops
 * its reply if the user has switched tabs in the meantime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_SearchUser : Mgr, IInterEvent
{
    [System.Serializable]
    private struct SBtnUI
    {
        public Image imgBG;
        public Text txtLabel;
    }

    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Sprite[] aspBtnBg;
        public SBtnUI[] asTab;
        public Text txtSearchBtn;
        public Text txtSearchInfo;
        public ScrollRect pScroll;
        public InputField pInput;
    }
    [SerializeField] private SUI m_sUI = default;

    [SerializeField] private RectTransform m_rtfList = default;
    [SerializeField] private RectTransform[] m_artfPrefab = default;

    private List<Default_User_Data> m_listUser;
    private List<Guild_Data> m_listGuild;

    /// <summary>
    /// Current tab: 0 for users, 1 for guilds, and -1 only between the start of Set_Active and its
    /// TabChangeBtn call; it also indexes m_artfPrefab.
    /// </summary>
    private int m_nTabNo;

    public void Set_Active()
    {
        if (m_listUser == null) m_listUser = new List<Default_User_Data>();
        if (m_listGuild == null) m_listGuild = new List<Guild_Data>();

        // Set to -1 so that TabChangeBtn(0) never takes its same-tab early return and always
        // clears and rebuilds the screen.
        m_nTabNo = -1;
        TabChangeBtn(0);
        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset() => Set_UI();
    public void CloseBtn() => m_pInter.Back_StateChange();

    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(213));
        m_sUI.pInput.text = string.Empty;
        m_sUI.pInput.characterLimit = 15;
        m_sUI.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText((EInputTextMode)m_nTabNo);
        m_sUI.txtSearchBtn.text = m_pStr.Get_InterMsg(668);
        m_sUI.txtSearchInfo.text = m_pStr.Get_InterMsg(669);

        for (int i = m_sUI.asTab.Length - 1; i > -1; i--)
        {
            // The selected tab gets sprite 1 and the others sprite 0; tab labels use message IDs
            // counting up from 87, e.g. tab 1 uses 88.
            int nSprNo = m_nTabNo == i ? 1 : 0;
            m_sUI.asTab[i].imgBG.sprite = m_sUI.aspBtnBg[nSprNo];
            m_sUI.asTab[i].txtLabel.text = m_pStr.Get_InterMsg(87 + i);
        }
    }

    /// <summary>
    /// Rows are pooled from the current tab's prefab, so m_nTabNo must be set before any list is
    /// built.
    /// </summary>
    private void Check_ChildCnt(int nListCnt)
    {
        m_pUtil.Load_Prefab_List(nListCnt, m_rtfList, m_artfPrefab[m_nTabNo]);
    }

    private void Set_List_User()
    {
        int nListCnt = m_listUser.Count;

        Check_ChildCnt(nListCnt);

        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_sUI.pScroll, m_rtfList, m_artfPrefab[m_nTabNo], nListCnt, 10, 10, false);
        Vector3 vecListPos = new Vector3(5f, 0, 0);

        for (int i = 0; i < nListCnt; i++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecListPos;
            rtfTemp.localScale = Vector3.one;

            rtfTemp.GetComponent<UserList_Item>().Set_Data(m_listUser[i], EUserList_Item_Info.POWER);
            vecListPos += vecDefHeight;
        }
    }

    private void Set_List_Guild()
    {
        int nListCnt = m_listGuild.Count;

        Check_ChildCnt(nListCnt);

        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_sUI.pScroll, m_rtfList, m_artfPrefab[m_nTabNo], nListCnt, 10, 10, false);
        Vector3 vecListPos = new Vector3(5f, 0, 0);

        for (int i = 0; i < nListCnt; i++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecListPos;
            rtfTemp.localScale = Vector3.one;

            rtfTemp.GetComponent<GuildList_Item>().Set_Data(m_listGuild[i]);
            vecListPos += vecDefHeight;
        }
    }

    /// <summary>
    /// Runs on each tab change: deletes every row and empties both lists, so rows made from one
    /// tab's prefab never carry over into the other tab.
    /// </summary>
    private void Destroy_All_List()
    {
        for (int i = m_rtfList.childCount - 1; i > -1; i--)
            Destroy(m_rtfList.GetChild(i).gameObject, 0);
        m_listUser.Clear();
        m_listGuild.Clear();
    }

    public void TabChangeBtn(int nMode)
    {
        // Clicking the tab that is already active keeps the current results.
        if (m_nTabNo == nMode) return;
        m_nTabNo = nMode;
        Destroy_All_List();
        Set_UI();
    }

    public void SearchBtn()
    {
        if (m_sUI.pInput.text.Length < 3)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(1));
            return;
        }

        if (m_nTabNo == 0)
        {
            // The user search sends the tab number as a signed byte and the text; the guild search
            // below sends 1, the text and 0, each number as a signed byte.
            object[] aParam = new object[] { (sbyte)m_nTabNo, m_sUI.pInput.text };
            m_pNet.PushCmd(EProtocol.REQ_USER_SEARCH, true, aParam, (NetData data, ushort ushOutCode) =>
            {
                if (ushOutCode != (ushort)EError.NONE)
                {
                    m_pNet.Start_ErrorMsg_Base();
                    return;
                }

                // The tab can change while a request is pending; a late reply for the other tab is
                // ignored so that it can't fill rows built from the wrong prefab.
                if (m_nTabNo != 0) return;
                Search_User(data.m_pData);
            });
        }
        else
        {
            object[] aParam = new object[] { (sbyte)1, m_sUI.pInput.text, (sbyte)0 };
            m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_SEARCH, true, aParam, (NetData data, ushort ushOutCode) =>
            {
                if (ushOutCode != (ushort)EError.NONE)
                {
                    m_pNet.Start_ErrorMsg_Base();
                    return;
                }

                // Same guard as the user branch, for replies that arrive after a switch back to
                // tab 0.
                if (m_nTabNo != 1) return;
                Search_Guild(data.m_pData);
            });
        }
    }

    private void Search_User(DataParser pData)
    {
        m_listUser.Clear();

        // User replies start with a signed 8-bit count, guild replies with a 16-bit count; the
        // records are then read one after another from the same parser.
        sbyte n1Cnt = pData.ReadInt8();
        for (int i = 0; i < n1Cnt; i++)
        {
            Default_User_Data pUser = new Default_User_Data();
            pUser.Load_UserInfo1(pData);
            m_listUser.Add(pUser);
        }

        Set_List_User();
    }

    private void Search_Guild(DataParser pData)
    {
        m_listGuild.Clear();

        short n2Cnt = pData.ReadInt16();
        for (int i = 0; i < n2Cnt; i++)
        {
            Guild_Data pGuild = new Guild_Data();
            pGuild.Load_GuildInfo(pData);
            m_listGuild.Add(pGuild);
        }

        Set_List_Guild();
    }
}
