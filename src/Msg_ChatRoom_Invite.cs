/*
 * Lets the user pick guild members to invite into a chat room. Members are shown one grade at a
 * time, and picks, made singly or all at once, are collected in m_listSelectUser. Set_Active must
 * run first, because it creates the selection list and binds m_pData before ViewListBtn builds the
 * tabs and rows. Every change to the selection ends in Set_UI, which refreshes the head count.
 * InviteBtn passes the popup on only when something is picked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class Msg_ChatRoom_Invite : Mgr, IMsgEvent
{    
    /// <summary>
    /// Indexed by grade number. Set_UI only touches entries 1 to 5, so the array needs at least six
    /// entries.
    /// </summary>
    [SerializeField] SBtnInfo[] m_asBtnList;
    [SerializeField] Sprite[] m_aspBtnMark;
    [SerializeField] ScrollRect m_pScroll;
    [SerializeField] RectTransform m_rtfList;
    [SerializeField] RectTransform m_rtfPrefab;
    [SerializeField] SCheckUI m_sCheckUI;
    [SerializeField] Text m_txtInviteLabel;

    /// <summary>
    /// Members already in the room. It stays null when Set_Active gets no value array, and then
    /// only the local user counts as already present.
    /// </summary>
    public Post_Chatting_Group m_pGroup;
    /// <summary>
    /// Pending invitees, recreated on each opening. It can hold members of grades other than the
    /// one on screen.
    /// </summary>
    public List<Default_User_Data> m_listSelectUser;

    Guild_Data m_pData;
    EGuildMemberGrade m_eGrade;

    [System.Serializable]
    struct SBtnInfo
    {
        public Image imgBg;
        public Text txtLabel;
        public Image imgMark;
        public Text txtCnt;
    }

    [System.Serializable]
    struct SCheckUI
    {
        public GameObject objCheck;
        public Text txtLabel;
        public Text txtCnt;
    }


    /// <summary>
    /// The checkbox object's active state is the flag itself. Setting it true marks every loaded
    /// row selected. It then refills the selection with every guild member of all grades who is
    /// neither in the room nor the local user. Setting it false clears the rows and the selection
    /// alike.
    /// </summary>
    public bool m_bAll
    {
        get
        {
            return m_sCheckUI.objCheck.activeSelf;
        }
        set
        {
            m_sCheckUI.objCheck.SetActive(value);
            int n;
            if (m_sCheckUI.objCheck.activeSelf)
            {
                n = m_rtfList.childCount - 1;
                for (; n > -1; n--)
                {
                    RectTransform rect = m_rtfList.GetChild(n).GetComponent<RectTransform>();
                    ChatRoom_Invite_Member_List_Item item = rect.GetComponent<ChatRoom_Invite_Member_List_Item>();

                    item.Select(true);
                }

                m_listSelectUser.Clear();
                
                n = m_pData.m_listUser.Count - 1;
                for (; n > -1; n--)
                {
                    if (false == Check_User(m_pData.m_listUser[n].m_lUID)) m_listSelectUser.Add(m_pData.m_listUser[n]);
                }
            }
            else
            {
                n = m_rtfList.childCount - 1;
                for (; n > -1; n--)
                {
                    RectTransform rect = m_rtfList.GetChild(n).GetComponent<RectTransform>();
                    ChatRoom_Invite_Member_List_Item item = rect.GetComponent<ChatRoom_Invite_Member_List_Item>();

                    item.Select(false);
                }

                m_listSelectUser.Clear();
            }
            
            Set_UI();
        }
    }
    /// <summary>
    /// Opens on grade 5. The selection list and m_pData must exist before ViewListBtn, because
    /// Set_UI reads the list's count and Set_List calls Check_Select.
    /// </summary>
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pGroup = null;
        if (aobjValue != null)
        {
            m_pGroup = (Post_Chatting_Group)aobjValue[0];
        }

        m_listSelectUser = new List<Default_User_Data>();
        m_pData = m_pUser.m_pGuild;
        ViewListBtn(5);
        Set_UI();
        // Runs after the rows are built, so the setter's false branch deselects every row just
        // loaded, empties the selection and leaves the checkbox off.
        m_bAll = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Redraws the grade tabs and the head-count line. The count adds the pending picks, one for
    /// the local user and the room's current members: two picks in a room of three give 6, shown
    /// against Guild_MaxMamberCnt.
    /// </summary>
    void Set_UI()
    {
        for (int n = 1, nCount = 6; n < nCount; n++)
        {
            m_asBtnList[n].imgBg.material = (n == (int)m_eGrade) ? null : m_pRes.m_matGray;
            m_asBtnList[n].imgMark.sprite = m_aspBtnMark[(n == (int)m_eGrade) ? 1 : 0];
            // Grade 1 shows only its member count. Grades 2 to 5 show count over maximum, such as
            // 4/10.
            if (1 == n) m_asBtnList[n].txtCnt.text = new StringBuilder().AppendFormat("{0}", m_pData.Get_GradeCnt((EGuildMemberGrade)n)).ToString();
            else m_asBtnList[n].txtCnt.text = new StringBuilder().AppendFormat("{0}/{1}", m_pData.Get_GradeCnt((EGuildMemberGrade)n), m_pData.Get_GradeMaxCnt((EGuildMemberGrade)n)).ToString();
            m_asBtnList[n].txtLabel.text = m_pStr.Get_GuildGradeName((EGuildMemberGrade)n);
        }

        m_sCheckUI.txtLabel.text = m_pStr.Get_InterMsg(304);
        int nCnt = m_listSelectUser.Count + 1;
        if (m_pGroup != null)
        {
            nCnt += m_pGroup.m_listUser.Count;
        }

        // While select-all is on, message 764 replaces the numeric count.
        if (m_bAll)
        {
            m_sCheckUI.txtCnt.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(764)).ToString();
        }
        else
        {
            m_sCheckUI.txtCnt.text = new StringBuilder().AppendFormat("{0} {1}/{2}", m_pStr.Get_InterMsg(304), nCnt, m_pData.Guild_MaxMamberCnt()).ToString();
        }
    }
    /// <summary>
    /// Loads one prefab row per member of the viewed grade, walking the guild list from its end.
    /// Rows are placed from (5, 0, 0) onward in steps of the interval that Set_List_Size returns.
    /// </summary>
    void Set_List()
    {
        List<Default_User_Data> listData = new List<Default_User_Data>();
        int n = m_pData.m_listUser.Count - 1;
        for (; n > -1; n--)
        {
            if (m_pData.m_listUser[n].m_eGrade == m_eGrade)
            {
                listData.Add(m_pData.m_listUser[n]);
            }
        }

        int nCount = listData.Count;
        m_pUtil.Load_Prefab_List(nCount, m_rtfList, m_rtfPrefab);

        Vector3 vecInterval = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nCount, 9, 9);
        Vector3 vecPos = new Vector3(5, 0, 0);
        n = 0;
        for (; n < nCount; n++)
        {
            RectTransform rect = m_rtfList.GetChild(n).GetComponent<RectTransform>();
            rect.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", n).ToString();
            rect.anchoredPosition = vecPos;
            rect.localScale = Vector3.one;

            ChatRoom_Invite_Member_List_Item item = rect.GetComponent<ChatRoom_Invite_Member_List_Item>();
            // Each row gets two flags. The first is whether the member is already present, as a
            // room member or the local user. The second is whether it shows as selected, which
            // also counts pending picks, so switching tabs keeps earlier choices ticked.
            item.Set_Data(listData[n], Check_User(listData[n].m_lUID), Check_Select(listData[n].m_lUID), SelectMember);
            vecPos += vecInterval;
        }
    }

    public bool Check_User(long lUID)
    {
        if (m_pGroup != null)
        {
            for (int n = m_pGroup.m_listUser.Count - 1; n > -1; n--)
            {
                if (m_pGroup.m_listUser[n].m_lUID == lUID)
                    return true;
            }
        }
        
        if (m_pUser.m_lUID == lUID) 
            return true;

        return false;
    }

    public bool Check_Select(long lUID)
    {
        if (m_pGroup != null)
        {
            for (int n = m_pGroup.m_listUser.Count - 1; n > -1; n--)
            {
                if (m_pGroup.m_listUser[n].m_lUID == lUID)
                    return true;
            }
        }

        for (int n = m_listSelectUser.Count - 1; n > -1; n--)
        {
            if (m_listSelectUser[n].m_lUID == lUID)
                return true;
        }
        if (m_pUser.m_lUID == lUID) return true;
        return false;
    }
    
    public void ViewListBtn(int nGrade)
    {
        m_eGrade = (EGuildMemberGrade)nGrade;
        Set_UI();
        Set_List();
    }

    /// <summary>
    /// Toggles one member: removes it if already picked, otherwise appends it.
    /// </summary>
    void SelectMember(object objItem)
    {
        Default_User_Data data = (Default_User_Data)objItem;

        int n = m_listSelectUser.Count - 1;
        for (; n > -1; n--)
        {
            if (m_listSelectUser[n] == data)
            {
                m_listSelectUser.Remove(data);
                // Turns the checkbox off directly rather than through m_bAll, so the other picks
                // made by select-all stay in the list.
                if (m_bAll)
                {
                    m_sCheckUI.objCheck.SetActive(false);
                }
                Set_UI();
                return;
            }
        }

        m_listSelectUser.Add(data);
        Set_UI();
    }

    public void SelectAll()
    {
        m_bAll = !m_bAll;

    }

    /// <summary>
    /// Needs at least one pick, else it shows center message 107. Otherwise it hands the popup,
    /// with its public selection, to m_pMsg.EtcObj.
    /// </summary>
    public void InviteBtn()
    {
        if (m_listSelectUser.Count < 1)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(107));
            return;
        }

        m_pMsg.EtcObj(this);
    }
    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
