/*
 * Shows a top ranking list of users or alliances for one metric, together with the player's own
 * rank and value. Inter_Ranking_List calls Set_List with a tab (0 users, 1 alliances) and a metric
 * index; Set_List picks the display kind, clears the cached lists, draws the header with rank 0
 * and sends the matching request through LoadUserRank or LoadGuildRank. Each response fills
 * m_listUser or m_listGuild, sorts it in descending order of the chosen metric, works out the
 * player's own rank and value, and redraws the header and list. m_nIdx and m_nTab stay set between
 * calls because the sorters and Set_UI read them.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// *************************************************
//
// *************************************************
public class Inter_Ranking : Mgr, IInterEvent
{
    [SerializeField] private SUI m_sUI;
    [SerializeField] private ScrollRect m_pScroll;
    /// <summary>
    /// Shared parent for both list kinds; m_artfPrefab[0] is the user row template and
    /// m_artfPrefab[1] the alliance row template.
    /// </summary>
    [SerializeField] private RectTransform m_artfList;
    [SerializeField] private RectTransform[] m_artfPrefab;

    /// <summary>
    /// Display kind chosen in Set_List; it picks the screen title through Get_RankName and is
    /// passed to every row.
    /// </summary>
    private EUserList_Item_Info m_eInfo;
    //

    private int m_nIdx;
    private int m_nTab;                                     //Default_User_Data, Guild_Data

    private int m_nRank;                                    //내 랭킹
    private long m_lInfoValue;                              //출력할 정보 값

    //Default_User_Data
    private List<Default_User_Data> m_listUser = new List<Default_User_Data>();

    //Guild_Data
    private List<Guild_Data> m_listGuild = new List<Guild_Data>();
    //============================================================
    //
    //============================================================
    #region ==================== [ UI ] ====================
    //
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Text txtMyRank;
        public Text txtMyInfo;
    }
    #endregion
    //============================================================
    //
    //============================================================
    #region ==================== [ 일반 ] ====================
    /// <summary>
    /// 화면 활성화
    /// </summary>
    public void Set_Active()
    {

    }
    /// <summary>
    /// 뒤로가기 화면 활성화
    /// </summary>
    public void BackCall()
    {
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// UI 재구성
    /// </summary>
    public void UI_Reset()
    {

    }
    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    /// <summary>
    /// 리스트 설정
    /// </summary>
    public void Set_List(int nTab, int nIdx)
    {
        m_nIdx = nIdx;
        m_nTab = nTab;

        // Both lists are cleared first because the response callbacks append to them rather than
        // replace them.
        m_listUser.Clear();
        m_listGuild.Clear();

        // POWER is the default for metric 0 and any unmatched index; tab 0 maps 1, 2, 3 to
        // ENEMY_USER, MAIN_BUILD_LV and USER_LV, tab 1 maps 1 and 2 to ENEMY_USER and SIZE. E.g.
        // Set_List(1, 2) shows SIZE.
        m_eInfo = EUserList_Item_Info.POWER;
        switch (nTab)
        {
            case 0: //유저
                switch (nIdx)
                {
                    case 1:
                        m_eInfo = EUserList_Item_Info.ENEMY_USER;
                        break;
                    case 2:
                        m_eInfo = EUserList_Item_Info.MAIN_BUILD_LV;
                        break;
                    case 3:
                        m_eInfo = EUserList_Item_Info.USER_LV;
                        break;
                }
                break;
            case 1: //연맹
                switch (nIdx)
                {
                    case 1:
                        m_eInfo = EUserList_Item_Info.ENEMY_USER;
                        break;
                    case 2:
                        m_eInfo = EUserList_Item_Info.SIZE;
                        break;
                }
                break;
        }

        // Reset so the header drawn before the response arrives takes the rank-0 branch in Set_UI.
        m_nRank = 0;
        m_lInfoValue = 0;

        // Set_UI and the list builder run here on the empty state, then again inside the response
        // callback once data is loaded.
        Set_UI();
        switch (nTab)
        {
            case 0:
                Set_List_User();
                LoadUserRank();
                break;
            case 1:
                Set_List_Guild();
                LoadGuildRank();
                break;
        }

        this.gameObject.SetActive(true);
    }
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_RankName((int)m_eInfo));

        switch (m_nTab)
        {
            case 0:
                // A rank of 0 or above 999 is shown as the literal 1000 followed by message 092
                // instead of the number; e.g. rank 1500 and rank 0 both show 1000, while rank 42
                // shows 42.
                if (m_nRank > 999 || m_nRank == 0)
                    m_sUI.txtMyRank.text = new StringBuilder().AppendFormat("{0} : 1000{1}", m_pStr.Get_InterMsg(091), m_pStr.Get_InterMsg(092)).ToString();
                else
                    m_sUI.txtMyRank.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(091), m_pUtil.CommaValue(m_nRank)).ToString();

                m_sUI.txtMyInfo.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(093), m_pUtil.CommaValue(m_lInfoValue)).ToString();
                break;
            case 1:
                // With no alliance grade the rank line is replaced entirely by message 235; the
                // value line is still drawn.
                if (m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
                    m_sUI.txtMyRank.text = m_pStr.Get_InterMsg(235);
                else
                {
                    if (m_nRank > 999 || m_nRank == 0)
                        m_sUI.txtMyRank.text = new StringBuilder().AppendFormat("{0} : 1000{1}", m_pStr.Get_InterMsg(688), m_pStr.Get_InterMsg(092)).ToString();
                    else
                        m_sUI.txtMyRank.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(688), m_pUtil.CommaValue(m_nRank)).ToString();
                }

                m_sUI.txtMyInfo.text = new StringBuilder().AppendFormat("{0} : {1}", m_pStr.Get_InterMsg(093), m_pUtil.CommaValue(m_lInfoValue)).ToString();
                break;
        }
    }
    private void Destroy_All()
    {
        m_listUser.Clear();
        m_listGuild.Clear();
    }
    private void Set_List_User()
    {
        int nI;
        int nMaxLength = m_listUser.Count;

        m_pUtil.Load_Prefab_List(nMaxLength, m_artfList, m_artfPrefab[0]);
        // Set_List_Size returns the per-row step; rows start at (5, 0) and each following row is
        // offset by adding that step.
        Vector3 vPlus = m_pUtil.Set_List_Size(m_pScroll, m_artfList, m_artfPrefab[0], nMaxLength, 10, 10, false, true);
        Vector3 vPos = new Vector3(5.0f, 0.0f, 0.0f);

        for (nI = 0; nI < nMaxLength; nI++)
        {
            RectTransform rtfChild = m_artfList.GetChild(nI).GetComponent<RectTransform>();

            rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nI).ToString();
            rtfChild.anchoredPosition = vPos;
            rtfChild.localScale = Vector3.one;
            // The displayed rank is the row position plus one, so it follows the local sort order.
            rtfChild.GetComponent<RankUserList_Item>().Set_Data(m_listUser[nI], m_eInfo, nI + 1);

            vPos += vPlus;
        }
    }
    /// <summary>
    /// Same layout as Set_List_User, using the alliance template and the RankGuildList_Item row
    /// component.
    /// </summary>
    private void Set_List_Guild()
    {
        int nI;
        int nMaxLength = m_listGuild.Count;

        m_pUtil.Load_Prefab_List(nMaxLength, m_artfList, m_artfPrefab[1]);
        Vector3 vPlus = m_pUtil.Set_List_Size(m_pScroll, m_artfList, m_artfPrefab[1], nMaxLength, 10, 10, false, true);
        Vector3 vPos = new Vector3(5.0f, 0.0f, 0.0f);

        for (nI = 0; nI < nMaxLength; nI++)
        {
            RectTransform rtfChild = m_artfList.GetChild(nI).GetComponent<RectTransform>();

            rtfChild.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nI).ToString();
            rtfChild.anchoredPosition = vPos;
            rtfChild.localScale = Vector3.one;
            rtfChild.GetComponent<RankGuildList_Item>().Set_Data(m_listGuild[nI], m_eInfo, nI + 1);

            vPos += vPlus;
        }
    }
    #endregion
    public void LoadGuildRank()
    {
        object[] aobjParams = new object[2];
        // The alliance request sends the metric index plus 4 as a signed byte, while the user
        // request sends the index itself; both also send the server number.
        aobjParams[0] = (sbyte)(4 + m_nIdx);        //연맹
        aobjParams[1] = m_pMgr.m_nServerNo;         //서버 번호

        m_pNet.PushCmd(EProtocol.REQ_RANKING_ALLIANCE_TOP, true, aobjParams, (NetData data, ushort ushOutCode) =>
        {
            if (ushOutCode == 0)
            {
                int nI;

                // Response fields are read in order: a 32-bit rank, a 16-bit count, then that many
                // alliance records read by Load_GuildInfo1.
                m_nRank = data.m_pData.ReadInt32();
                int nCnt = data.m_pData.ReadInt16();
                for (nI = 0; nI < nCnt; nI++)
                {
                    Guild_Data pData = new Guild_Data();
                    pData.Load_GuildInfo1(data.m_pData);
                    m_listGuild.Add(pData);
                }
                m_listGuild.Sort(CompareTo_Guild);

                // Scans the sorted list from the end for the player's alliance; a match replaces
                // the server rank with its 1-based position, e.g. index 4 gives rank 5. With no
                // match the server value stays.
                nCnt = m_listGuild.Count - 1;
                for (; nCnt > -1; nCnt--)
                {
                    if(m_listGuild[nCnt].m_nIdx == m_pUser.m_pGuild.m_nIdx)
                    {
                        m_nRank = (nCnt + 1);
                        break;
                    }
                }

                // The info value is filled only when there is a rank: power by default, kill count
                // for metric 1, size for metric 2; rank 0 leaves it at 0.
                m_lInfoValue = 0;
                if (m_nRank > 0)
                {
                    m_lInfoValue = m_pUser.m_pGuild.m_lPower;
                    switch (m_nIdx)
                    {
                        case 1:
                            m_lInfoValue = m_pUser.m_pGuild.m_lKillCnt;
                            break;
                        case 2:
                            m_lInfoValue = m_pUser.m_pGuild.m_nSize;
                            break;
                    }
                }

                Set_UI();
                Set_List_Guild();
            }
            else
                m_pNet.Start_ErrorMsg_Base(null);
        });
    }
    /// <summary>
    /// Descending sort on the metric chosen by m_nIdx, matching the request: kill count for 1, size
    /// for 2, power otherwise; comparing pNext against pBefor is what makes the order descending.
    /// </summary>
    private int CompareTo_Guild(Guild_Data pBefor, Guild_Data pNext)
    {
        switch (m_nIdx)
        {
            case 1:
                return pNext.m_lKillCnt.CompareTo(pBefor.m_lKillCnt);
            case 2:
                return pNext.m_nSize.CompareTo(pBefor.m_nSize);
            default:
                return pNext.m_lPower.CompareTo(pBefor.m_lPower);
        }
    }
    public void LoadUserRank()
    {
        object[] aobjParams = new object[2];
        aobjParams[0] = (sbyte)m_nIdx;        //유저
        aobjParams[1] = m_pMgr.m_nServerNo;         //서버 번호

        m_pNet.PushCmd(EProtocol.REQ_RANKING_LORD_TOP, true, aobjParams, (NetData data, ushort ushOutCode) =>
        {
            if (ushOutCode == 0)
            {
                int nI;

                // Same field order as the alliance response, with user records read by
                // Load_UserInfo1.
                m_nRank = data.m_pData.ReadInt32();
                int nCnt = data.m_pData.ReadInt16();
                for (nI = 0; nI < nCnt; nI++)
                {
                    Default_User_Data pData = new Default_User_Data();
                    pData.Load_UserInfo1(data.m_pData);
                    m_listUser.Add(pData);
                }
                m_listUser.Sort(CompareTo_User);

                // Matches the player by m_lUID; if found, the position in the sorted list
                // overrides the server rank.
                nCnt = m_listUser.Count - 1;
                for (; nCnt > -1; nCnt--)
                {
                    if (m_listUser[nCnt].m_lUID == m_pUser.m_lUID)
                    {
                        m_nRank = (nCnt + 1);
                        break;
                    }
                }

                // Unlike the alliance case, the info value is always filled here: power by
                // default, m_alStatistical[1] for metric 1, Get_PossessBuildLV(1) for metric 2 and
                // level for metric 3.
                m_lInfoValue = m_pUser.m_lPower;
                switch (m_nIdx)
                {
                    case 1:
                        m_lInfoValue = m_pUser.m_alStatistical[1];
                        break;
                    case 2:
                        m_lInfoValue = m_pUser.Get_PossessBuildLV(1);
                        break;
                    case 3:
                        m_lInfoValue = m_pUser.m_nLV;
                        break;
                }

                Set_UI();
                Set_List_User();
            }
            else
                m_pNet.Start_ErrorMsg_Base(null);
        });
    }
    /// <summary>
    /// Descending order on kill count, building level, level, or power by default, chosen by m_nIdx
    /// to match the request.
    /// </summary>
    private int CompareTo_User(Default_User_Data pBefor, Default_User_Data pNext)
    {
        switch (m_nIdx)
        {
            case 1:
                return pNext.m_lKillCnt.CompareTo(pBefor.m_lKillCnt);
            case 2:
                return pNext.m_nBuildLV.CompareTo(pBefor.m_nBuildLV);
            case 3:
                return pNext.m_nLV.CompareTo(pBefor.m_nLV);
            default:
                return pNext.m_lPower.CompareTo(pBefor.m_lPower);
        }
    }
}
