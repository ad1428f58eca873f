/*
 * Shows the guild's activity log, such as joins, leaves, kicks, grade changes, leader changes and
 * builds. Guild_History_Data parses one log record from the server reply and turns it into display
 * text using a template for its type. Inter_Guild_History requests the log, rebuilds its list from
 * the reply and lays out one item per record. Set_Active, BackCall and UI_Reset draw whatever list
 * is held, which is empty until the first reply arrives; only Set_Active asks the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Guild_History_Data : MgrClass
{
    public EGuildChatType           eType;
    public int                      nValue;
    public Chat_User[]              apUser = new Chat_User[2]; // 만드는 사람 uid 강화아이템 uid / 가입 uid,uid / 탈퇴 uid,uid / 강제 퇴출 uid, uid / 부단장 승진 uid,uid / 부단장 강등 uid,uid
    public Sync_Time                pSTime = new Sync_Time(true);

    /// <summary>
    /// Reads one record in a fixed order: an 8-bit type, two Chat_User blocks, a 32-bit seconds
    /// value passed to Sync_Time, then an 8-bit value used as a member grade for promote and
    /// demote. Changing this order breaks every later record in the same reply.
    /// </summary>
    public                          Guild_History_Data(DataParser pData)
    {
        eType    = (EGuildChatType)pData.ReadInt8(); // 체팅 타입

        for (int i = 0; i < 2; ++i)
            apUser[i] = new Chat_User(pData);

        int nSec = pData.ReadInt32(); // 타임 얻기
        pSTime.Set_Time(nSec);

        nValue = pData.ReadInt8(); // 등급변경시
    }
    public string                   Get_Msg()
    {
        // The type's template is filled with arguments chosen by type. Types not listed below
        // return an empty string even if a template exists.
        string strMsg = m_pStr.Get_Chat_Guild_String(eType, string.Empty);
        switch (eType)
        {
            case EGuildChatType.JOIN:           // 가입
            case EGuildChatType.QUIT:           // 퇴사
            case EGuildChatType.EXPLORE:        // 탐색
                return new System.Text.StringBuilder().AppendFormat(strMsg, apUser[0].m_strName).ToString();

            case EGuildChatType.KICKOUT:        // 강퇴
                // Kicks, promotions and demotions name both users, in slot order 0 then 1.
                return new System.Text.StringBuilder().AppendFormat(strMsg, apUser[0].m_strName, apUser[1].m_strName).ToString();

            case EGuildChatType.PROMOTE:        // 승진
            case EGuildChatType.DEMOTE:         // 강등
                // nValue is treated as the new member grade and shown by its grade name.
                return new System.Text.StringBuilder().AppendFormat(strMsg, apUser[0].m_strName, apUser[1].m_strName, m_pStr.Get_GuildGradeName((EGuildMemberGrade)nValue)).ToString();

            case EGuildChatType.CHANGE_LEADER:  // 리더위임
            case EGuildChatType.CHANGE_LEADER_AUTO:  // 리더 강제위임
                // Leader changes name only the second user.
                return new System.Text.StringBuilder().AppendFormat(strMsg, apUser[1].m_strName).ToString();

            case EGuildChatType.BUILD:
                // For builds, the second slot's UID is used as an index into m_pTool.m_apBuild to
                // fetch the building name.
                return new System.Text.StringBuilder().AppendFormat(strMsg, apUser[0].m_strName, m_pTool.m_apBuild[apUser[1].m_lUID].strName).ToString();

            default:
                return string.Empty;
        }
    }
}

public class Inter_Guild_History : Mgr, IInterEvent
{
    [System.Serializable]
    struct SUI
    {
        public UITItle              pTitle;
        public ScrollRect           pScroll;
        public RectTransform        rtfList;
        public RectTransform        rtfPrefab;
    }

    [SerializeField] SUI            m_sUI;
    
    List<Guild_History_Data>        m_listHistory = new List<Guild_History_Data>();

    //===============================================================================
    // Interface Func
    //===============================================================================
    public void                     Set_Active()
    {        
        Set_UI();       // 재갱신
        Load_History(); // 서버

        gameObject.SetActive(true);
    }
    public void                     BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }
    public void                     UI_Reset()
    {
        Set_UI();
    }
    //-------------------------------------------------------------------------------
    // Main Func
    //-------------------------------------------------------------------------------
    public void                     CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    //-------------------------------------------------------------------------------
    void                            Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(226)); // 길드 to 유저 로그
        Set_List();
    }
    //-------------------------------------------------------------------------------
    void                            Set_List()
    {
        int nCnt;
        int nMax = m_listHistory.Count;

        m_pUtil.Load_Prefab_List(nMax, m_sUI.rtfList, m_sUI.rtfPrefab);

        Vector3 vecGab = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nMax, 9, 9, false, true);
        Vector3 vecPos = new Vector3(9, 0, 0);

        for (nCnt = 0; nCnt < nMax; ++nCnt)
        {
            RectTransform rtf = m_sUI.rtfList.GetChild(nCnt).GetComponent<RectTransform>();
            rtf.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", nCnt).ToString();
            rtf.anchoredPosition = vecPos;
            rtf.localScale = Vector3.one;
            rtf.GetComponent<Guild_History_List_Item>().Set_Data(m_listHistory[nCnt]);
            vecPos += vecGab;
        }
    }

    //===============================================================================
    // Net Func
    //===============================================================================
    void                            Load_History()
    {
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_STATE_RECORD, true, null, (data, ushOutCode) =>
        {
            if (ushOutCode != (ushort)(EOutCode.NONE))
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }

            // The list is cleared only on success, so a failed request keeps the previous log on
            // screen.
            m_listHistory.Clear();

            // The reply starts with an 8-bit record count; the constructor then parses each record
            // in order.
            int nCnt, nMax = (int)data.m_pData.ReadInt8();
            for (nCnt = 0; nCnt < nMax; ++nCnt)
            {
                m_listHistory.Add(new Guild_History_Data(data.m_pData));
            }

            Set_List();
        });
    }
}
