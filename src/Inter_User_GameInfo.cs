/*
 * Builds three scrolling lists of player stat rows (base, army and domestic) from index lists
 * whose entries are cast to EUserValue and handed to row items. It also draws a level gauge and a
 * VIP gauge. Set_Active rebuilds the index lists and flags, draws once, and then redraws when the
 * rank sync answers with code 0. ClickArrowArmy and ClickArrowDomestic add or remove a range of
 * values in an index list, and the public flag arrays choose which header rows get a down arrow on
 * the next Set_List. Update recolors every built row each frame from the same flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System;

public class Inter_User_GameInfo : Mgr, IInterEvent
{
    [SerializeField]
    private SUI m_sUI = default(SUI);

    [Serializable]
    private struct SList
    {
        public RectTransform artfList;
        public ScrollRect pScroll;
        public Text txtName;
    }

    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public Text txtLV;
        public Text[] atxtGageValue;
        public Slider[] aslGage;
        public SList[] asList;

        public Count_Check pCheckCnt;
        public GameObject objCheckEff;
    }

    [SerializeField]
    private RectTransform m_rtfPrefab;

    /// <summary>
    /// Row items from the last Set_List, in base, army, domestic order. They are created in
    /// Set_Index_List_, so Set_Active must run before Set_List and its callers.
    /// </summary>
    List<UserGameInfoList_Item>     m_pListUserInfo;
    
    /// <summary>
    /// One index list per scrolling list: 0 is base, 1 is army and 2 is domestic.
    /// </summary>
    List<int>[]                     m_listIndex = new List<int>[3];

    /// <summary>
    /// One flag per army group and per domestic group. This file only ever resets them to false.
    /// </summary>
    public bool[] m_abArmyMode = new bool[4];
    public bool[] m_abDomesticMode = new bool[2];
    public Vector3 m_vListGap = new Vector3();

    public void Set_Active()
    {
        Set_Index_List_();

        Set_UI();
        m_pUser.Sync_RankInfo(new NetDelegate((nCode) => { if (nCode == 0) Set_UI(); }));
        gameObject.SetActive(true);
    }

    void Set_Index_List_()
    {
        m_pListUserInfo = new List<UserGameInfoList_Item>();

        // Base gets 0 to 10 (11 rows). Army gets 11 to 14 plus headers 15, 25, 35 and 45. Domestic
        // gets headers 55 and 59 plus 63 to 68. Set_Active therefore collapses every group, while
        // BackCall keeps the current lists.
        for (int i = 0; i < 3; ++i)
        {
            m_listIndex[i] = new List<int>();
            m_listIndex[i].Clear();
        }

        // 기본
        for(int i = 0; i < 11; ++i)
        {
            m_listIndex[0].Add(i);
        }
        // 군사
        for(int i = 11; i < 15; ++i)
        {
            m_listIndex[1].Add(i);
        }
        m_listIndex[1].Add(15);
        m_listIndex[1].Add(25);
        m_listIndex[1].Add(35);
        m_listIndex[1].Add(45);
        // 내정
        m_listIndex[2].Add(55);
        m_listIndex[2].Add(59);
        for (int i = 63; i < 69; ++i )
        {
            m_listIndex[2].Add(i);
        }

        m_abArmyMode = new bool[4];
        m_abDomesticMode = new bool[2];

        for (int i = 0; i < 4; ++i) m_abArmyMode[i] = false;
        for (int i = 0; i < 2; ++i) m_abDomesticMode[i] = false;
    }

    public void BackCall()
    {
        Set_UI();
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

    private void Set_UI()
    {
        // One screen serves more than one state, so the title depends on whether the current state
        // is Inter_User_GameInfo.
        m_sUI.pTitle.Set_Title(m_pInter.m_eState == EInterState.Inter_User_GameInfo? m_pStr.Get_InterMsg(464) : m_pStr.Get_InterMsg(129));

        m_sUI.asList[0].txtName.text = m_pStr.Get_InterMsg(55);
        m_sUI.asList[1].txtName.text = m_pStr.Get_InterMsg(56);
        m_sUI.asList[2].txtName.text = m_pStr.Get_InterMsg(31);

        // The skill point counter, its effect and the level label are optional and are skipped
        // when not assigned.
        if (m_sUI.pCheckCnt != null)
        {
            m_sUI.pCheckCnt.Set_Value(m_pUser.m_nSkillPoint);
        }

        if (m_sUI.objCheckEff != null)
        {
            m_sUI.objCheckEff.SetActive(m_pUser.m_nSkillPoint > 0);
        }

        if (m_sUI.txtLV != null)
        {
            m_sUI.txtLV.text = new StringBuilder().Append(m_pUser.m_nLV).ToString();
        }

        // Once any slider is assigned, two sliders and two value labels are needed. Each ratio is
        // divided in decimal and then cast, so 250 of 1000 gives 0.25. A zero maximum leaves the
        // slider value as it was, while the text still reads "250/0".
        if (m_sUI.aslGage.Length > 0)
        {
            m_sUI.aslGage[0].maxValue = 1.0f;
            if (m_pUser.m_lMaxExp > 0) m_sUI.aslGage[0].value = (float)(m_pUser.m_lExp / (decimal)m_pUser.m_lMaxExp);
            m_sUI.atxtGageValue[0].text = new StringBuilder().AppendFormat("{0}/{1}", m_pUser.m_lExp, m_pUser.m_lMaxExp).ToString();

            m_sUI.aslGage[1].maxValue = 1.0f;
            if (m_pUser.m_pTVip.lPoint > 0) m_sUI.aslGage[1].value = (float)(m_pUser.m_lVipExp / (decimal)m_pUser.m_pTVip.lPoint);
            m_sUI.atxtGageValue[1].text = new StringBuilder().AppendFormat("{0}/{1}", m_pUser.m_lVipExp, m_pUser.m_pTVip.lPoint).ToString();
        }
        Set_List();
    }

    public void Set_List()
    {
        // Rows are taken from the content children by index, so clearing here keeps this list
        // equal to the rows just built.
        m_pListUserInfo.Clear();

        Set_List_Base();    // 기본
        Set_List_Army();    // 군사
        Set_List_Domestic();// 내정
    }

    void Set_List_Base()
    {
        int nCnt = m_listIndex[0].Count;
        RectTransform artfContent = m_sUI.asList[0].artfList;
        ScrollRect pScroll = m_sUI.asList[0].pScroll;
        // Set_List_Size returns the per-row gap, and rows stack downward from y = -2. A gap of (0,
        // 60, 0) places them at -2, -62, -122.
        Load_List(m_sUI.asList[0].artfList, nCnt);

        Vector3 v3Gap = m_pUtil.Set_List_Size(pScroll, artfContent, m_rtfPrefab, nCnt);

        Vector3 vPos = new Vector3(0, -2.0f, 0);

        for (int i = 0; i < nCnt; ++i)
        {
            RectTransform rtfItem = artfContent.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString(); ;
            rtfItem.anchoredPosition = vPos;
            rtfItem.localScale = Vector3.one;

            var item = rtfItem.GetComponent<UserGameInfoList_Item>();
            item.Set_Data((EUserValue)m_listIndex[0][i]);

            vPos = vPos - v3Gap;

            m_pListUserInfo.Add(item);
        }
    }

    void Set_List_Army()
    {
        int nCnt = m_listIndex[1].Count;
        RectTransform artfContent = m_sUI.asList[1].artfList;
        ScrollRect pScroll = m_sUI.asList[1].pScroll;
        Load_List(m_sUI.asList[1].artfList, nCnt);

        m_vListGap = m_pUtil.Set_List_Size(pScroll, artfContent, m_rtfPrefab, nCnt);
        Vector3 v3Gap = m_pUtil.Set_List_Size(pScroll, artfContent, m_rtfPrefab, nCnt);

        Vector3 vPos = new Vector3(0, -2.0f, 0);

        for (int i = 0; i < nCnt; ++i)
        {
            RectTransform rtfItem = artfContent.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString(); ;
            rtfItem.anchoredPosition = vPos;
            rtfItem.localScale = Vector3.one;

            var item = rtfItem.GetComponent<UserGameInfoList_Item>();
            item.Set_Data((EUserValue)m_listIndex[1][i]);

            // A header whose group flag is set is marked scaled up and gets its arrow turned to
            // point down. Flags 0 to 3 match headers 15, 25, 35 and 45 in that order.
            var quaternion = Quaternion.Euler(new Vector3(0, 0, 270));        // ▽
            if (m_abArmyMode[0] && m_listIndex[1][i] == 15)
            {
                item.m_bScaleUP = true;
                item.RotateArrow(quaternion);
            }
            if (m_abArmyMode[1] && m_listIndex[1][i] == 25)
            {
                item.m_bScaleUP = true;
                item.RotateArrow(quaternion);
            }
            if (m_abArmyMode[2] && m_listIndex[1][i] == 35)
            {
                item.m_bScaleUP = true;
                item.RotateArrow(quaternion);
            }
            if (m_abArmyMode[3] && m_listIndex[1][i] == 45)
            {
                item.m_bScaleUP = true;
                item.RotateArrow(quaternion);
            }

            vPos = vPos - v3Gap;

            m_pListUserInfo.Add(item);
        }
    }

    void Set_List_Domestic()
    {
        int nCnt = m_listIndex[2].Count;
        RectTransform artfContent = m_sUI.asList[2].artfList;
        ScrollRect pScroll = m_sUI.asList[2].pScroll;
        Load_List(m_sUI.asList[2].artfList, nCnt);

        Vector3 v3Gap = m_pUtil.Set_List_Size(pScroll, artfContent, m_rtfPrefab, nCnt);

        Vector3 vPos = new Vector3(0, -2.0f, 0);

        for (int i = 0; i < nCnt; ++i)
        {
            RectTransform rtfItem = artfContent.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString(); ;
            rtfItem.anchoredPosition = vPos;
            rtfItem.localScale = Vector3.one;

            var item = rtfItem.GetComponent<UserGameInfoList_Item>();
            item.Set_Data((EUserValue)m_listIndex[2][i]);

            // Domestic flags 0 and 1 match headers 55 and 59.
            var quaternion = Quaternion.Euler(new Vector3(0, 0, 270));        // ▽
            if (m_abDomesticMode[0] && m_listIndex[2][i] == 55)
            {
                item.m_bScaleUP = true;
                item.RotateArrow(quaternion);
            }
            if (m_abDomesticMode[1] && m_listIndex[2][i] == 59)
            {
                item.m_bScaleUP = true;
                item.RotateArrow(quaternion);
            }

            vPos = vPos - v3Gap;

            m_pListUserInfo.Add(item);
        }
    }

    void Load_List(RectTransform rtfList, int nListCnt)
    {
        m_pUtil.Load_Prefab_List(nListCnt, rtfList, m_rtfPrefab);
    }

    public void RankingListBtn()
    {
        // Starts a guild info check for the local user's guild before opening the ranking list.
        m_pUser.m_pGuild.Check_GuildInfo(0);
        m_pInter.State_Change(EInterState.Inter_Ranking_List);
    }

    public void StudyBtn()
    {
        m_pInter.State_Change(EInterState.Inter_UserStudyList);
    }

    /// <summary>
    /// Adds or removes one army group's stat range and then sorts, so added rows fall in by value.
    /// Neither the flags nor the drawn rows change here; only a later Set_List shows the new list.
    /// </summary>
    public void ClickArrowArmy(int nIndex, bool bScaleUP)
    {
        switch (nIndex)
        {
            case 0:
                listIndexAddRemove(EUserValue.NEAR_ARMY_HP, EUserValue.NEAR_ARMY_FAR_CRI, 1, bScaleUP);
                break;
            case 1:
                listIndexAddRemove(EUserValue.CAVALRY_HP, EUserValue.CAVALRY_FAR_CRI, 1, bScaleUP);
                break;
            case 2:
                listIndexAddRemove(EUserValue.ARCHER_HP, EUserValue.ARCHER_FAR_CRI, 1, bScaleUP);
                break;
            case 3:
                listIndexAddRemove(EUserValue.WIZARD_HP, EUserValue.WIZARD_FAR_CRI, 1, bScaleUP);
                break;
        }
        m_listIndex[1].Sort();
    }

    /// <summary>
    /// Works like the army version, for the two domestic groups on index list 2.
    /// </summary>
    public void ClickArrowDomestic(int nIndex, bool bScaleUP)
    {
        switch (nIndex)
        {
            case 0:
                listIndexAddRemove(EUserValue.PRODUCT_WOOD, EUserValue.PRODUCT_IRON, 2, bScaleUP);
                break;
            case 1:
                listIndexAddRemove(EUserValue.WORLD_PRODUCT_WOOD, EUserValue.WORLD_PRODUCT_IRON, 2, bScaleUP);
                break;
        }
        m_listIndex[2].Sort();
    }

    /// <summary>
    /// The range is inclusive at both ends. With eFirst worth a and eLast worth a + 3, it adds a to
    /// a + 3, or removes one occurrence of each; Remove skips values that are missing.
    /// </summary>
    void listIndexAddRemove(EUserValue eFirst, EUserValue eLast, int nListIdx, bool bScaleUP)
    {
        for (int i = (int)eFirst; i < (int)eLast + 1; i++)
        {
            if (bScaleUP) m_listIndex[nListIdx].Add(i);
            else m_listIndex[nListIdx].Remove(i);
        }
    }

    /// <summary>
    /// Each frame, every row gets both flag arrays, so colors follow the flags without a rebuild.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < m_pListUserInfo.Count; ++i)
        {
            m_pListUserInfo[i].SetColor(m_abArmyMode, m_abDomesticMode);
        }
    }
}
