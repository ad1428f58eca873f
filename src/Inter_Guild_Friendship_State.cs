/*
 * Shows the guild's relations with other guilds under four tabs: alliances, friendships, enemies,
 * and pending alliance requests, where the last tab merges request and response entries. CheckCnt
 * tallies each tab from the guild's friendship list. Set_UI styles the tab buttons and writes
 * their counts, then Set_List fills the scroll view with the entries Get_List picks for the open
 * tab. Set_Active draws from the data already held, then Load_Friendship fetches fresh data and
 * redraws the same tab when the load returns code 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Friendship_State : Mgr, IInterEvent
{
    [System.Serializable]
    struct SBtnInfo
    {
        public Image                imgBG;
        public Text                 txtLabel;
        public Image                imgMark;
        public Text                 txtCnt;
    }
    [System.Serializable]
    struct SList
    {
        public ScrollRect           pScroll;
        public RectTransform        rtfList;
        public RectTransform        rtfPrefab;
    }

    [SerializeField] UITItle        m_pTitle;
    
    [SerializeField] SBtnInfo[]     m_asBtnList;
    [SerializeField] SList          m_sList;
    [SerializeField] Sprite[]       m_aspBtnBg;
    [SerializeField] Sprite[]       m_aspBtnArrow;

    /// <summary>
    /// Entry counts per tab, indexed like the tab buttons: 0 alliance, 1 friendship, 2 enemy, and 3
    /// for requests and responses together. Rebuilt by CheckCnt.
    /// </summary>
    int[]                           m_anCnt;
    /// <summary>
    /// Index of the open tab, 0 to 3; it also selects the filter in Get_List.
    /// </summary>
    int                             m_nBtnPos;

    //===============================================================================
    // Interface Func
    //===============================================================================
    public void                     Set_Active()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(254));
        CheckCnt();
        // The screen always opens on the alliance tab. The click sound plays here if another tab
        // was open last time.
        ViewListBtn(0);
        Load_Friendship();
        gameObject.SetActive(true);
    }
    public void                     BackCall()
    {
        // Returning only retitles and shows the screen; the list and counts stay as last drawn.
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(225));
        gameObject.SetActive(true);
    }
    public void                     UI_Reset()
    {
        CheckCnt();
        Set_UI();
    }
    public void                     CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    //-------------------------------------------------------------------------------
    // Main Func
    //-------------------------------------------------------------------------------
    public void                     ViewListBtn(int nPos)
    {
        // The sound plays only on an actual tab switch, but the list is redrawn even when the open
        // tab is pressed again.
        if (m_nBtnPos != nPos)
        {
            m_pSnd.PlayEffSound(1);
        }
        m_nBtnPos = nPos;
        Set_UI();
    }
    void                            Set_UI()
    {
        // Maps each tab index to the grade whose name labels that tab. Tab 3 is labelled with the
        // ALLIANCE_REQ name, although it also lists ALLIANCE_RES entries.
        EFriendshipGrade[] aeMode = new EFriendshipGrade[4] { EFriendshipGrade.ALLIANCE, EFriendshipGrade.FRIENDSHIP, EFriendshipGrade.ENEMY, EFriendshipGrade.ALLIANCE_REQ };
        for (int i = 3; i > -1; --i)
        {
            bool bMode = i == m_nBtnPos;
            m_asBtnList[i].imgBG.sprite = m_aspBtnBg[bMode ? 1 : 0];
            // The open tab shows the highlighted background and arrow sprites at normal rotation;
            // closed tabs flip the arrow 180 degrees about X.
            m_asBtnList[i].imgMark.transform.rotation = Quaternion.Euler(bMode ? 0 : 180, 0, 0);
            m_asBtnList[i].imgMark.sprite = m_aspBtnArrow[bMode ? 1 : 0];

            // The alliance tab shows its count against a fixed 2, so one alliance reads '1/2'. The
            // other tabs show the bare count.
            if (i != 0)
            {
                m_asBtnList[i].txtCnt.text = new System.Text.StringBuilder().Append(m_anCnt[i]).ToString();
            }
            else
            {
                m_asBtnList[i].txtCnt.text = new System.Text.StringBuilder().AppendFormat("{0}/{1}", m_anCnt[i], 2).ToString();
            }

            m_asBtnList[i].txtLabel.text = m_pStr.Get_FriendshipGradeName(aeMode[i]);
        }
        Set_List();
    }
    //-------------------------------------------------------------------------------
    void                            Set_List_Prefab(int nMax)
    {
        m_pUtil.Load_Prefab_List(nMax, m_sList.rtfList, m_sList.rtfPrefab);
    }
    //-------------------------------------------------------------------------------
    void                            Set_List()
    {
        int nCnt;
        RectTransform rtfItem = m_sList.rtfPrefab;
        List<int> anList = Get_List();
        int nMax = anList.Count;
        // The loop below reads children 0 to nMax-1, so Load_Prefab_List must leave at least nMax
        // children under rtfList. Set_List_Size returns the step between items, and placement
        // starts at x 5.
        Set_List_Prefab(nMax);
        Vector3 vecGab = m_pUtil.Set_List_Size(m_sList.pScroll, m_sList.rtfList, rtfItem, nMax, 9, 9, false, true);
        Vector3 vecPos = new Vector3(5, 0, 0);
        for (nCnt = 0; nCnt < nMax; ++nCnt)
        {
            RectTransform rtf = m_sList.rtfList.GetChild(nCnt).GetComponent<RectTransform>();
            rtf.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", nCnt).ToString();
            rtf.anchoredPosition = vecPos;
            rtf.localScale = Vector3.one;
            // Each item gets the friendship entry at the index Get_List stored, not the entry at
            // its row number.
            rtf.GetComponent<Guild_Friendship_State_List_Item>().Set_Data(m_pUser.m_pGuild.m_listFriendship[anList[nCnt]]);
            vecPos += vecGab;
        }
    }
    //-------------------------------------------------------------------------------
    List<int>                       Get_List()
    {
        // Returns indices into m_listFriendship, walked from the end so later entries appear
        // first. Tab 3 lists every ALLIANCE_REQ entry before any ALLIANCE_RES entry, and an
        // unknown tab index gives an empty list.
        List<int> anList = new List<int>();
        switch (m_nBtnPos)
        {
            case 0:
                for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
                {
                    if (m_pUser.m_pGuild.m_listFriendship[i].m_eFGrade == EFriendshipGrade.ALLIANCE)
                    {
                        anList.Add(i);
                    }
                }
                break;
            case 1:
                for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
                {
                    if (m_pUser.m_pGuild.m_listFriendship[i].m_eFGrade == EFriendshipGrade.FRIENDSHIP)
                    {
                        anList.Add(i);
                    }
                }
                break;
            case 2:
                for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
                {
                    if (m_pUser.m_pGuild.m_listFriendship[i].m_eFGrade == EFriendshipGrade.ENEMY)
                    {
                        anList.Add(i);
                    }
                }
                break;
            case 3:
                for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
                {
                    if (m_pUser.m_pGuild.m_listFriendship[i].m_eFGrade == EFriendshipGrade.ALLIANCE_REQ)
                    {
                        anList.Add(i);
                    }
                }

                for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
                {
                    if (m_pUser.m_pGuild.m_listFriendship[i].m_eFGrade == EFriendshipGrade.ALLIANCE_RES)
                    {
                        anList.Add(i);
                    }
                }
                break;
        }

        return anList;
    }
    //-------------------------------------------------------------------------------
    void                            CheckCnt()
    {
        // A fresh array is made on each call so counts never accumulate across reloads. Grades
        // other than the five handled below are not counted.
        m_anCnt = new int[4] { 0, 0, 0, 0 };
        for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; --i)
        {
            switch (m_pUser.m_pGuild.m_listFriendship[i].m_eFGrade)
            {
                case EFriendshipGrade.FRIENDSHIP:   m_anCnt[1]++;   break;
                case EFriendshipGrade.ENEMY:        m_anCnt[2]++;   break;
                case EFriendshipGrade.ALLIANCE:     m_anCnt[0]++;   break;
                case EFriendshipGrade.ALLIANCE_REQ:
                case EFriendshipGrade.ALLIANCE_RES: m_anCnt[3]++;   break;
            }
        }
    }

    //===============================================================================
    // Net Func
    //===============================================================================
    void                            Load_Friendship()
    {
        // On success the counts are rebuilt and the current tab is redrawn; because the tab index
        // is unchanged, ViewListBtn plays no sound. Other codes leave the screen as it was drawn.
        m_pUser.m_pGuild.Load_Friendship((nCode) =>
        {
            if (nCode == 0)
            {
                CheckCnt();
                ViewListBtn(m_nBtnPos);
            }
        });
    }
}
