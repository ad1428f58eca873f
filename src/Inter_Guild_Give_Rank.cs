/*
 * Shows a ranking of guild members by donation points for one of three periods (day, week or
 * total), chosen with three tab buttons. Set_Active fills a local list from the guild's member
 * list and draws it at once. Load_RankList then requests ranking data, writes each returned
 * member's image, name and point totals onto the record Search_User finds, and redraws. Set_List
 * sorts the local list for the current mode on every draw and gives each item its 1-based rank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Give_Rank : Mgr, IInterEvent
{
    [System.Serializable]
    struct SBtnInfo
    {
        public Image                imgBG;
        public Text                 txtLabel;
    }
    [System.Serializable]
    struct SList
    {
        public ScrollRect           pScroll;
        public RectTransform        rtfList;
        public RectTransform        rtfPrefab;
    }
    [System.Serializable]
    struct SUI
    {
        public UITItle              pTitle;
        public SBtnInfo[]           asBtn;
        public SList                sList;
    }

    [SerializeField] SUI            m_sUI;
    [SerializeField] Sprite[]       m_aspBtnBg;
    
    int                             m_nListMode;
    /// <summary>
    /// Rebuilt on each Set_Active from the guild's member list, taken in reverse order. Sorting
    /// reorders only this list.
    /// </summary>
    List<Default_User_Data>         m_listUser = new List<Default_User_Data>();

    //===============================================================================
    // Interface Func
    //===============================================================================
    public void                     Set_Active()
    {
        m_listUser.Clear();
        for (int i = m_pUser.m_pGuild.m_listUser.Count - 1; i > -1; --i)
        {
            m_listUser.Add(m_pUser.m_pGuild.m_listUser[i]);
        }

        Set_UI();
        Load_RankList();
        gameObject.SetActive(true);
    }
    public void                     BackCall()
    {
         Set_List_Data();
         gameObject.SetActive(true);
    }
    public void                     UI_Reset()
    {
        Set_List_Data();
    }
    public void                     CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    //===============================================================================
    // Main Func
    //===============================================================================
    public void                     ChangeListBtn(int nMode)
    {
        if (m_nListMode != nMode)
        {
            m_pSnd.PlayEffSound(1);
        }
        // The mode is kept across reopenings: 0 is day, 1 is week and 2 is total, matching the
        // comparer.
        m_nListMode = nMode;
        Set_UI();
    }
    void                            Set_List_Data()
    {
        Set_UI();
    }
    //-------------------------------------------------------------------------------
    void                            Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(253));

        // The three tab buttons are labelled by messages 272 to 274, and the one matching the mode
        // uses highlight sprite 1.
        for (int i = 0; i < 3; ++i)
        {
            m_sUI.asBtn[i].imgBG.sprite = m_aspBtnBg[i == m_nListMode ? 1 : 0];
            m_sUI.asBtn[i].txtLabel.text = m_pStr.Get_InterMsg(272 + i);
        }
        Set_List();
    }
    void                            Set_List()
    {
        // Sorting on every draw means a mode change or fresh server data is reflected in the
        // order.
        m_listUser.Sort(CompareTo);

        int i, nMax = m_listUser.Count;
        m_pUtil.Load_Prefab_List(nMax, m_sUI.sList.rtfList, m_sUI.sList.rtfPrefab);
        Vector3 vecGab = m_pUtil.Set_List_Size(m_sUI.sList.pScroll, m_sUI.sList.rtfList, m_sUI.sList.rtfPrefab, nMax, 10, 10, false, true);
        Vector3 vecPos = new Vector3(5, 0, 0);
        for (i = 0; i < nMax; ++i)
        {
            RectTransform rtf = m_sUI.sList.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtf.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtf.anchoredPosition = vecPos;
            rtf.localScale = Vector3.one;
            // Rank is the row position plus one, so tied members still get distinct ranks in UID
            // order.
            rtf.GetComponent<Guild_Give_Rank_List_Item>().Set_Data(m_listUser[i], m_nListMode, i + 1);
            vecPos += vecGab;
        }
    }

    /// <summary>
    /// Sorts in descending order because pNext is compared to pBefor: 80 day points sort before 50,
    /// and on equal points the larger UID comes first. Unknown modes fall back to day points.
    /// </summary>
    int                             CompareTo(Default_User_Data pBefor, Default_User_Data pNext)
    {
        switch (m_nListMode)
        {
            case 1: // 1:주간
                if (pNext.m_nGive_Point_Week == pBefor.m_nGive_Point_Week)
                    return pNext.m_lUID.CompareTo(pBefor.m_lUID);
                else
                    return pNext.m_nGive_Point_Week.CompareTo(pBefor.m_nGive_Point_Week);

            case 2: // 2:누적
                if (pNext.m_lGive_Point_All == pBefor.m_lGive_Point_All)
                    return pNext.m_lUID.CompareTo(pBefor.m_lUID);
                else
                    return pNext.m_lGive_Point_All.CompareTo(pBefor.m_lGive_Point_All);

            default: // 0:하루
                if (pNext.m_nGive_Point_Day == pBefor.m_nGive_Point_Day)
                    return pNext.m_lUID.CompareTo(pBefor.m_lUID);
                else
                    return pNext.m_nGive_Point_Day.CompareTo(pBefor.m_nGive_Point_Day);
        }
    }

    //===============================================================================
    // Net Func
    //===============================================================================
    void                            Load_RankList()
    {
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_DONATION_RANK, true, null, (data, ushOutCode) => // 길드 기부 랭킹 리스트
        {
            if (ushOutCode != (ushort)(EOutCode.NONE))
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }
            
            // Reply layout: a 16-bit count, then for each member a 32-bit UID widened to long, a
            // 64-bit image index, a name read with length 48, 32-bit day and week points, and
            // 64-bit total points. The fields must be read in this order.
            int nMax = data.m_pData.ReadInt16();
            for (int i = 0; i < nMax; ++i)
            {
                long  lUID                  = data.m_pData.ReadInt32();
                Default_User_Data pUser     = m_pUser.m_pGuild.Search_User(lUID);

                pUser.m_lImgIdx             = data.m_pData.ReadInt64();
                pUser.m_strName             = data.m_pData.ReadString(48);
                pUser.m_nGive_Point_Day     = data.m_pData.ReadInt32();
                pUser.m_nGive_Point_Week    = data.m_pData.ReadInt32();
                pUser.m_lGive_Point_All     = data.m_pData.ReadInt64();
            }

            // Redraws with the updated values; the local list itself is not rebuilt here.
            Set_List();
        });
    }
}
