/*
 * Drives the guild building screen: a set of tabs indexed by EType (BUILD, FLAG, WORK, RES), each
 * with one button and one scroll list. CheckCnt rebuilds the per-tab counters from the guild's
 * building and resource lists. Set_UI styles the tab buttons with those counts, shows only the
 * selected tab's list, and then Set_List calls the filler for that tab. Every filler works the
 * same way: make sure the list has enough child cells, get the cell step from Set_List_Size, then
 * place and fill the cells starting from x = 5. m_nBtnPos is the selected tab, and it also picks
 * which SList the fillers and Set_List_Prefab use.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Build : Mgr, IInterEvent
{
    [SerializeField] UITItle m_pTitle;
    [SerializeField] SFlagListUI m_sFlagUI;
    [SerializeField] SBtnInfo[] m_asBtnList;
    [SerializeField] SList[] m_asList;
    [SerializeField] Sprite[] m_aspBtnBg;
    [SerializeField] Sprite[] m_aspBtnArrow;
    /// <summary>
    /// Per-tab maximum and current counts, indexed by EType. Every CheckCnt call creates them anew,
    /// so values never carry over between refreshes.
    /// </summary>
    int[] m_anMaxCnt;
    int[] m_anCnt;
    /// <summary>
    /// Tile coordinates passed to the building list items and used by Flag_BuildBtn as the
    /// placement position.
    /// </summary>
    int m_nTileX = 0;
    int m_nTileY = 0;
    /// <summary>
    /// The selected tab is kept between openings. If the screen was last left on another tab,
    /// ViewListBtn(0) in Set_Active plays the click sound.
    /// </summary>
    int m_nBtnPos = 0;

    [System.Serializable]
    struct SBtnInfo
    {
        public Image imgBG;
        public Text txtLabel;
        public Image imgMark;
        public Text txtCnt;
    }
    [System.Serializable]
    struct SFlagListUI
    {
        public Image imgBg;
        public Image imgMark;
        public GameObject objEff;
        public Text txtLabel;
        public Text txtInfo;
        public Text txtBtn;
    }
    [System.Serializable]
    struct SList
    {
        public GameObject objActive;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    public void Set_Active()
    {
        // The tab is drawn once from cached data, then Load_BuildList refreshes the lists. Only a
        // zero result code triggers a recount and a redraw of the tab selected at that moment,
        // which may no longer be 0 if the user switched tabs meanwhile.
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(225));
        CheckCnt();
        // Sets the target tile to the player's own position.
        Set_Tile(m_pUser.m_nPosX, m_pUser.m_nPosY);
        ViewListBtn(0);
        m_pUser.m_pGuild.Load_BuildList(delegate (int nCode)
        {
            if (nCode == 0)
            {
                CheckCnt();
                ViewListBtn(m_nBtnPos);
            }
        });
        gameObject.SetActive(true);
    }

    public void BackCall()
    {
        // Returning from another screen only resets the title; the lists keep what was drawn
        // before.
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(225));
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    public void Set_Tile(int nTileX, int nTileY)
    {
        m_nTileX = nTileX;
        m_nTileY = nTileY;
    }

    void CheckCnt()
    {
        m_anMaxCnt = new int[(int)EType.MAX];
        m_anCnt = new int[(int)EType.MAX];
        // This maximum of five matches the five fixed entries that Set_BuildList shows.
        m_anMaxCnt[(int)EType.BUILD] = 5;
        m_anMaxCnt[(int)EType.FLAG] = m_pUser.m_pGuild.Get_FlagMax();
        for (int i = m_pUser.m_pGuild.m_listBuild.Count - 1; i > -1; i--)
        {
            WC_GuildBuild pBuild = m_pUser.m_pGuild.m_listBuild[i];
            // A building with time left counts as in progress. WORK count and maximum are made
            // equal below, so that button shows a single number.
            if (pBuild.pETime.Get_Time(true) > 0)
            {
                m_anMaxCnt[(int)EType.WORK]++;
            }
            // Buildings with role WORLD_GUILD_ADD_SIZE count toward FLAG and all others toward
            // BUILD, so each building adds to exactly one of the two.
            if (pBuild.pTBuild.eRole != EBuildRole.WORLD_GUILD_ADD_SIZE)
            {
                m_anCnt[(int)EType.BUILD]++;
            }
            else
            {
                m_anCnt[(int)EType.FLAG]++;
            }
        }
        m_anCnt[(int)EType.WORK] = m_anMaxCnt[(int)EType.WORK];
        for (int i = m_pUser.m_pGuild.m_listRes.Count - 1; i > -1; i--)
        {
            switch (m_pUser.m_pGuild.m_listRes[i].eResKind)
            {
                case EGatherKind.SUPER_FOOD:
                case EGatherKind.SUPER_WOOD:
                case EGatherKind.SUPER_STONE:
                case EGatherKind.SUPER_IRON:
                    // All four super resource kinds add to the RES maximum, but only those not in
                    // COOL state add to the count. Three such nodes with one cooling show 2/3.
                    if (m_pUser.m_pGuild.m_listRes[i].eState != EMapObjState.COOL)
                    {
                        m_anCnt[(int)EType.RES]++;
                    }
                    m_anMaxCnt[(int)EType.RES]++;
                    break;
            }
        }
    }

    public void ViewListBtn(int nPos)
    {
        // The click sound plays only on an actual tab change; the redraw happens either way.
        if (m_nBtnPos != nPos) { m_pSnd.PlayEffSound(1); }
        m_nBtnPos = nPos;
        Set_UI();
    }

    void Set_UI()
    {
        // Counts are recomputed on every redraw, so UI_Reset and tab changes show current numbers.
        CheckCnt();
        // The loop runs over EType.MAX entries, so m_asBtnList and m_asList need at least that
        // many. Sprite index 1 marks the selected tab and index 0 the others.
        for (int i = m_anMaxCnt.Length - 1; i > -1; i--)
        {
            bool isViewList = i == m_nBtnPos;
            m_asBtnList[i].imgBG.sprite = m_aspBtnBg[isViewList ? 1 : 0];
            m_asBtnList[i].imgMark.sprite = m_aspBtnArrow[isViewList ? 1 : 0];
            // WORK shows a single count because CheckCnt makes its current and maximum values
            // equal.
            if (i == (int)EType.WORK)
            {
                m_asBtnList[i].txtCnt.text = new StringBuilder().AppendFormat("{0}", m_anMaxCnt[i]).ToString();
            }
            else
            {
                m_asBtnList[i].txtCnt.text = new StringBuilder().AppendFormat("{0}/{1}", m_anCnt[i], m_anMaxCnt[i]).ToString();
            }
            m_asBtnList[i].txtLabel.text = m_pStr.Get_GuildBuildBtnName(i);
            m_asList[i].objActive.SetActive(isViewList);
        }
        Set_List();
    }

    void Set_List()
    {
        switch (m_nBtnPos)
        {
            case (int)EType.BUILD: Set_BuildList(); break;
            case (int)EType.FLAG: Set_FlagUserList(); break;
            case (int)EType.WORK: Set_Build_State_List(); break;
            case (int)EType.RES: Set_Res_List(); break;
        }
    }

    void Set_List_Prefab(int nMax)
    {
        // The fillers read children 0 to nMax - 1 of rtfList, so this must run before their loops.
        m_pUtil.Load_Prefab_List(nMax, m_asList[m_nBtnPos].rtfList, m_asList[m_nBtnPos].rtfPrefab);
    }

    void Set_BuildList()
    {
        RectTransform rtfCell = m_asList[m_nBtnPos].rtfPrefab;
        // Fixed display order of the five guild building types. Its length has to stay in step
        // with the BUILD maximum set in CheckCnt.
        EBuildName[] aeSortBuild = new EBuildName[] { EBuildName.WORLD_GUILD_MAIN, EBuildName.WORLD_GUILD_DOMESTIC, EBuildName.WORLD_GUILD_WAR, EBuildName.WORLD_GUILD_WAREHOUSE, EBuildName.WORLD_GUILD_SAVE_ARMY };
        int nMax = aeSortBuild.Length;
        Set_List_Prefab(nMax);
        Vector3 v3CellSize = m_pUtil.Set_List_Size(m_asList[m_nBtnPos].pScroll, m_asList[m_nBtnPos].rtfList, rtfCell, nMax, 5,9, false, true);
        // The first cell sits at x = 5, and each next cell is shifted by the step that
        // Set_List_Size returns.
        Vector3 v3SetPos = new Vector3(5, 0, 0);
        for (int i = 0; i < nMax; i++)
        {
            RectTransform rtfItem = m_asList[m_nBtnPos].rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.anchoredPosition = v3SetPos;
            rtfItem.localScale = Vector3.one;
            rtfItem.GetComponent<Guild_Build_Main_List_Item>().Set_Data((int)aeSortBuild[i], m_nTileX, m_nTileY);
            v3SetPos += v3CellSize;
        }
    }

    void Set_FlagUserList()
    {
        m_pRes.Set_ProFileImg(m_pUser.m_pGuild.m_lMark, true, m_sFlagUI.imgBg, m_sFlagUI.imgMark, m_sFlagUI.objEff == null ? null : m_sFlagUI.objEff.GetComponent<RectTransform>());
        m_sFlagUI.txtLabel.text = new StringBuilder().AppendFormat("{0} : {1}/{2}", m_pStr.Get_InterMsg(242), m_anCnt[(int)EType.FLAG], m_anMaxCnt[(int)EType.FLAG]).ToString();
        m_sFlagUI.txtInfo.text = m_pTool.m_apBuild[36].strInfo;
        m_sFlagUI.txtBtn.text = m_pStr.Get_InterMsg(94);
        // The build button is shown only to members ranked above MEMBER.
        m_sFlagUI.txtBtn.transform.parent.gameObject.SetActive(m_pUser.m_pGuild.m_eGrade > EGuildMemberGrade.MEMBER);

        RectTransform rtfCell = m_asList[m_nBtnPos].rtfPrefab;
        int nMax = m_pUser.m_pGuild.m_listFlagUser.Count;
        Set_List_Prefab(nMax);
        Vector3 v3CellSize = m_pUtil.Set_List_Size(m_asList[m_nBtnPos].pScroll, m_asList[m_nBtnPos].rtfList, rtfCell, nMax, 5,9, false, true);
        Vector3 v3SetPos = new Vector3(5, 0, 0);
        for (int i = 0; i < nMax; i++)
        {
            RectTransform rtfItem = m_asList[m_nBtnPos].rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.anchoredPosition = v3SetPos;
            rtfItem.localScale = Vector3.one;
            // Items get a one-based position, so the first flag user is numbered 1.
            rtfItem.GetComponent<Guild_Flag_List_Item>().Set_Data(i + 1, m_pUser.m_pGuild.m_listFlagUser[i]);
            v3SetPos += v3CellSize;
        }
    }

    public void Flag_BuildBtn()
    {
        m_pSnd.PlayEffSound(1);
        // Placing a flag requires building 30 to exist in the guild. Otherwise a center message
        // naming that building is shown and nothing is placed.
        if (m_pUser.m_pGuild.Search_Build(30) == null)
        {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[30].strName).ToString());
            return;
        }
        // Tile coordinates become world coordinates by multiplying by the tile size: tile (10, 4)
        // with 256 by 128 tiles gives (2560, 512).
        m_pMgr.Set_WorldBuild(EBuildName.WORLD_GUILD_ADD_SIZE, m_nTileX * m_pMgr.m_nTileW, m_nTileY * m_pMgr.m_nTileH);
    }

    void Set_Build_State_List()
    {
        RectTransform rtfCell = m_asList[m_nBtnPos].rtfPrefab;
        List<WC_GuildBuild> aList = new List<WC_GuildBuild>();
        // Collects in-progress buildings with the same time test as CheckCnt. Walking backwards
        // makes the list order the reverse of m_listBuild.
        for (int i = m_pUser.m_pGuild.m_listBuild.Count - 1; i > -1; i--)
        {
            WC_GuildBuild pBuild = m_pUser.m_pGuild.m_listBuild[i];
            if (pBuild.pETime.Get_Time(true) > 0) { aList.Add(pBuild); }
        }
        int nMax = aList.Count;
        Set_List_Prefab(nMax);
        Vector3 v3CellSize = m_pUtil.Set_List_Size(m_asList[m_nBtnPos].pScroll, m_asList[m_nBtnPos].rtfList, rtfCell, nMax, 5,9, false, true);
        Vector3 v3SetPos = new Vector3(5, 0, 0);
        for (int i = 0; i < nMax; i++)
        {
            RectTransform rtfItem = m_asList[m_nBtnPos].rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.anchoredPosition = v3SetPos;
            rtfItem.localScale = Vector3.one;
            rtfItem.GetComponent<Guild_Build_State_List_Item>().Set_Data(aList[i]);
            v3SetPos += v3CellSize;
        }
    }

    void Set_Res_List()
    {
        RectTransform rtfCell = m_asList[m_nBtnPos].rtfPrefab;
        List<WC_Res> aList = new List<WC_Res>();
        for (int i = m_pUser.m_pGuild.m_listRes.Count - 1; i > -1; i--)
        {
            // Only super resources outside COOL state are listed, which matches the RES count
            // rather than its maximum.
            if (m_pUser.m_pGuild.m_listRes[i].eState != EMapObjState.COOL)
            {
                switch (m_pUser.m_pGuild.m_listRes[i].eResKind)
                {
                    case EGatherKind.SUPER_FOOD:
                    case EGatherKind.SUPER_WOOD:
                    case EGatherKind.SUPER_STONE:
                    case EGatherKind.SUPER_IRON:
                        aList.Add(m_pUser.m_pGuild.m_listRes[i]);
                        break;
                }
            }
        }
        int nMax = aList.Count;
        Set_List_Prefab(nMax);
        // Cells are filled after this sort, so their order follows Res_CompareTo.
        aList.Sort(Res_CompareTo);
        Vector3 v3CellSize = m_pUtil.Set_List_Size(m_asList[m_nBtnPos].pScroll, m_asList[m_nBtnPos].rtfList, rtfCell, nMax, 5, 9, false, true);
        Vector3 v3SetPos = new Vector3(5, 0, 0);
        for (int i = 0; i < nMax; i++)
        {
            RectTransform rtfItem = m_asList[m_nBtnPos].rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.anchoredPosition = v3SetPos;
            rtfItem.localScale = Vector3.one;
            rtfItem.GetComponent<Guild_Res_List_Item>().Set_Data(aList[i]);
            v3SetPos += v3CellSize;
        }
    }

    /// <summary>
    /// Orders by resource kind, then by nResCnt ascending, then by distance from the player's tile
    /// truncated to an int. Distances of 3.6 and 3.2 both become 3 and compare equal, and List.Sort
    /// does not keep the order of equal items.
    /// </summary>
    int Res_CompareTo(WC_Res pBefore, WC_Res pNext)
    {
        int nBefore = (int)Vector2.Distance(new Vector2(m_pUser.m_nPosX, m_pUser.m_nPosY), new Vector2(pBefore.nTileX, pBefore.nTileY));
        int nNext = (int)Vector2.Distance(new Vector2(m_pUser.m_nPosX, m_pUser.m_nPosY), new Vector2(pNext.nTileX, pNext.nTileY));
        if (pBefore.eResKind != pNext.eResKind) { return pBefore.eResKind.CompareTo(pNext.eResKind); }
        if (pBefore.nResCnt != pNext.nResCnt) { return pBefore.nResCnt.CompareTo(pNext.nResCnt); }
        if (nBefore != nNext) { return nBefore.CompareTo(nNext); }
        return 0;
    }
}
