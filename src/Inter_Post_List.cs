/*
 * Drives the mailbox screen, where a row of tab buttons, one per post kind, picks which of the
 * user's post lists is laid out as a scroll list of Post_List_Item rows. ChangeList stores the tab
 * in m_nBtnPos. A coroutine then rebuilds the rows on a later frame, while the tab buttons and
 * selection mode are refreshed at once. In selection mode, rows can be checked in bulk, read, or
 * deleted through a REQ_POST_DEL request; its reply removes the posts from m_pUser.m_pPost, saves
 * the list and rebuilds the view. Once per calendar day, View_Pop shows a notice whose button
 * sends a REQ_POST_DEL_GET request for posts older than the cutoff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Post_List : Mgr, IInterEvent
{
    #region inspector
    /// <summary>
    /// One tab button: its background swaps sprite and lifts when selected, and pCount shows that
    /// kind's post count.
    /// </summary>
    [System.Serializable]
    private struct SBtn
    {
        public Image imgBG;

        public Text txtLabel;

        public Count_Check pCount;
    }

    /// <summary>
    /// Inspector-bound UI; asBtn is indexed by EPostKind value, so Set_UI needs at least
    /// EPostKind.END entries in it.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SBtn[] asBtn;
        public sMode sMode;
    }
    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// Widgets of the selection-mode bar; bView is the live selection-mode flag and is written
    /// through Set_Mode.
    /// </summary>
    [System.Serializable]
    private struct sMode
    {
        public Image imgBG;
        public GameObject[] aobjActive;
        public Text[] atxtLabel;

        public bool bView;
    }

    /// <summary>
    /// Indexed by Set_BtnUI (0 for an idle tab, 1 for the selected tab) and by Set_ModeUI (2 when
    /// selection mode is off, 0 when it is on), so it needs at least three sprites.
    /// </summary>
    [SerializeField]
    private Sprite[] m_asprBtn;

    [SerializeField]
    private ScrollRect m_pScroll;

    [SerializeField]
    private RectTransform m_rtfList;
    [SerializeField]
    private RectTransform m_rtfPrefab;
    #endregion

    /// <summary>
    /// Current tab, used both as an index into asBtn and, cast to EPostKind, to choose the post
    /// list; kept across BackCall and UI_Reset.
    /// </summary>
    private int m_nBtnPos;
    private int m_nCheckDay;

    /// <summary>
    /// Entry point: runs the daily notice check with the stored warning flag as bAuto, then opens
    /// on tab 0.
    /// </summary>
    public void Set_Active()
    {
        View_Pop(m_pUser.m_pPost.m_bNoneReadDailyWarning);

        Set_UI();
        ChangeList(0);

        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Returning from a child screen keeps the previously chosen tab instead of resetting to 0.
    /// </summary>
    public void BackCall()
    {
        Set_UI();
        ChangeList(m_nBtnPos);

        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
        ChangeList(m_nBtnPos);
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// Tab label ids run consecutively from 296, one per kind; for example, kind 2 reads message
    /// 298.
    /// </summary>
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_BaseMenuTitle(2));
        for (int i = 0; i < (int)EPostKind.END; ++i)
            m_sUI.asBtn[i].txtLabel.text = m_pStr.Get_InterMsg(296 + i);
    }
    /// <summary>
    /// The selected tab gets sprite 1 and y offset 5, keeping its x; every other tab gets sprite 0
    /// and y 0. Counts are refreshed for every tab, not only the selected one.
    /// </summary>
    private void Set_BtnUI()
    {
        for(int i = 0; i < m_sUI.asBtn.Length; ++i)
        {
            m_sUI.asBtn[i].imgBG.sprite = m_asprBtn[(i == m_nBtnPos ? 1 : 0)];
            m_sUI.asBtn[i].imgBG.rectTransform.anchoredPosition = new Vector2(m_sUI.asBtn[i].imgBG.rectTransform.anchoredPosition.x,
                ((m_nBtnPos == i )? 5f : 0f));

            m_sUI.asBtn[i].pCount.Set_Value(m_pUser.m_pPost.Get_PostCnt((EPostKind)i));
        }
    }

    private void Set_ModeUI()
    {
        // SCOUT_ME and GATHER rows never show checkboxes, matching Delete_Check_Post, which
        // deletes those kinds as a whole without reading checks.
        switch((EPostKind)m_nBtnPos)
        {
            case EPostKind.SCOUT_ME:
            case EPostKind.GATHER:
                // Swaps which of the two action groups is shown, then clears every row's checkbox
                // and selection.
                m_sUI.sMode.aobjActive[2].SetActive(false);
                m_sUI.sMode.aobjActive[3].SetActive(true);

                for (int i = m_rtfList.childCount - 1; i > -1; --i)
                {
                    var pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    pItem.View_CheckBox(false);
                    pItem.Set_Select(false);
                }
                break;
            default:
                m_sUI.sMode.aobjActive[2].SetActive(true);
                m_sUI.sMode.aobjActive[3].SetActive(false);

                // Object 0 shows only outside selection mode while tab 0 is selected, and object 1
                // only inside it. The mode button background uses sprite 2 when the mode is off
                // and sprite 0 when it is on.
                m_sUI.sMode.aobjActive[0].SetActive(m_sUI.sMode.bView == false && m_nBtnPos == 0);
                m_sUI.sMode.aobjActive[1].SetActive(m_sUI.sMode.bView);
                m_sUI.sMode.atxtLabel[0].text = m_pStr.Get_InterMsg(642);
                m_sUI.sMode.imgBG.sprite = m_asprBtn[(m_sUI.sMode.bView == false ? 2 : 0)];

                // Every row's checkbox follows bView and its selection is reset, so switching mode
                // or tab never carries old checks over.
                for (int i = m_rtfList.childCount - 1; i > -1; --i)
                {
                    var pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    pItem.View_CheckBox(m_sUI.sMode.bView);
                    pItem.Set_Select(false);
                }
                break;
        }
    }


    /// <summary>
    /// Toggles the whole list: if any row is already checked, all rows are unchecked, and only when
    /// none is checked are all rows checked. For example, with 1 of 5 checked, the result is 0
    /// checked. Does nothing outside selection mode.
    /// </summary>
    public void All_Select()
    {
        if (m_sUI.sMode.bView == false)
            return;

        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);
        if (m_sUI.sMode.bView)
        {
            bool bCheck = true;
            for (int i = m_rtfList.childCount - 1; i > -1; --i)
            {
                if (m_rtfList.GetChild(i).GetComponent<Post_List_Item>().IS_Check() == true)
                {
                    bCheck = false;
                    break;
                }
            }
            for (int i = m_rtfList.childCount - 1; i > -1; --i)
            {
                Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                pItem.Set_Select(bCheck);
            }
        }
    }

    /// <summary>
    /// Collects the checked rows of the current tab into the list for that kind and sends every
    /// list; lists for other kinds stay empty. Returns without a request when nothing is checked,
    /// or, for SCOUT_ME and GATHER, when the list has no rows.
    /// </summary>
    public void Delete_Check_Post()
    {
        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);

        List<Post_Chatting_Group> plistUser = new List<Post_Chatting_Group>();
        List<Post_System> plistSystem = new List<Post_System>();
        List<Post_Guild> plistGuild = new List<Post_Guild>();
        List<Post_War> plistWar = new List<Post_War>();
        List<Post_Scout> plistScout = new List<Post_Scout>();
        bool bSScout = false;
        List<Post_AI> plistAI = new List<Post_AI>();
        bool bGather = false;

        switch ((EPostKind)m_nBtnPos)
        {
            case EPostKind.USER:
                for (int i=m_rtfList.childCount-1; i > -1; --i)
                {
                    Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    if (pItem.IS_Check())
                    {
                        plistUser.Add((Post_Chatting_Group)pItem.Get_Item());
                    }
                }
                if (plistUser.Count < 1)
                    return;
                break;

            case EPostKind.SYSTEM:
                for (int i = m_rtfList.childCount - 1; i > -1; --i)
                {
                    Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    if (pItem.IS_Check())
                    {
                        plistSystem.Add((Post_System)pItem.Get_Item());
                    }
                }
                if (plistSystem.Count < 1)
                    return;
                break;

            case EPostKind.GUILD:
                for (int i = m_rtfList.childCount - 1; i > -1; --i)
                {
                    Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    if (pItem.IS_Check())
                    {
                        plistGuild.Add((Post_Guild)pItem.Get_Item());
                    }
                }
                if (plistGuild.Count < 1)
                    return;
                break;

            case EPostKind.WAR:
                for (int i = m_rtfList.childCount - 1; i > -1; --i)
                {
                    Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    if (pItem.IS_Check())
                    {
                        plistWar.Add((Post_War)pItem.Get_Item());
                    }
                }
                if (plistWar.Count < 1)
                    return;
                break;

            case EPostKind.SCOUT:
                for (int i = m_rtfList.childCount - 1; i > -1; --i)
                {
                    Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    if (pItem.IS_Check())
                    {
                        plistScout.Add((Post_Scout)pItem.Get_Item());
                    }
                }
                if (plistScout.Count < 1)
                    return;
                break;
            // These two kinds send a flag instead of a list: the PushCmd call passes 0 when the
            // flag was set here and 1 otherwise.
            case EPostKind.SCOUT_ME:
                if (m_rtfList.childCount < 1)
                    return;
                bSScout = true;
                break;
            case EPostKind.AI:
                for (int i = m_rtfList.childCount - 1; i > -1; --i)
                {
                    Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
                    if (pItem.IS_Check())
                    {
                        plistAI.Add((Post_AI)pItem.Get_Item());
                    }
                }
                if (plistAI.Count < 1)
                    return;
                break;
            case EPostKind.GATHER:
                if (m_rtfList.childCount < 1)
                    return;
                bGather = true;
                break;
        }

        // The lists are captured by the callback, which runs when the reply arrives, after this
        // method has returned.
        m_pNet.PushCmd(EProtocol.REQ_POST_DEL, true, plistUser, plistSystem, plistGuild, plistWar, plistScout, (bSScout == true ? 0 : 1), plistAI, (bGather == true ? 0 : 1),
            new NetResponscall((NetData data, ushort ushOutCode) =>
            {
                // A nonzero code shows the generic error and leaves local data untouched.
                if (ushOutCode != 0)
                {
                    m_pNet.Start_ErrorMsg_Base(null);
                }
                else
                {
                    // The reply starts with a 16-bit count followed by that many 64-bit UIDs; each
                    // match is dropped from plistSystem, so that system post is kept locally. A
                    // second count-and-UID block does the same for guild posts.
                    int nCnt = data.m_pData.ReadInt16();
                    for (int i = 0; i < nCnt; ++i)
                    {
                        long lUID = data.m_pData.ReadInt64();
                        for (int k = plistSystem.Count - 1; k > -1; --k)
                        {
                            if(plistSystem[k].m_lUID == lUID)
                            {
                                plistSystem.Remove(plistSystem[k]);
                                break;
                            }
                        }
                    }

                    int nCntG = data.m_pData.ReadInt16();
                    for (int i = 0; i < nCntG; ++i)
                    {
                        long lUID = data.m_pData.ReadInt64();
                        for (int k = plistGuild.Count - 1; k > -1; --k)
                        {
                            if (plistGuild[k].m_lUID == lUID)
                            {
                                plistGuild.Remove(plistGuild[k]);
                                break;
                            }
                        }
                    }

                    // After the checked groups are removed, any chat left in m_listChat with
                    // m_lGroupUID 0 is also purged.
                    if (plistUser.Count > 0)
                    {
                        for (int i=plistUser.Count-1; i > -1; --i)
                            m_pUser.m_pPost.Remove_GroupChat(plistUser[i]);

                        for (int i = m_pUser.m_pPost.m_listChat.Count - 1; i > -1; --i)
                        {
                            if (m_pUser.m_pPost.m_listChat[i].m_lGroupUID == 0)
                            {
                                m_pUser.m_pPost.m_listChat.Remove(m_pUser.m_pPost.m_listChat[i]);
                            }
                        }
                    }
                    if (plistSystem.Count > 0)
                    {
                        for (int i = plistSystem.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_System(plistSystem[i]);
                    }
                    if (plistGuild.Count > 0)
                    {
                        for (int i = plistGuild.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_Guild(plistGuild[i]);
                    }
                    if(plistWar.Count > 0)
                    {
                        for (int i = plistWar.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_War(plistWar[i]);
                    }
                    if (plistScout.Count > 0)
                    {
                        for (int i = plistScout.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_Scout(plistScout[i]);
                    }
                    // Whole-kind removals for SCOUT_ME and GATHER run only when their flag was set
                    // above.
                    if (bSScout == true)
                            m_pUser.m_pPost.Remove_Suffer_Scout();

                    if (plistAI.Count > 0)
                    {
                        for (int i = plistAI.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_AI(plistAI[i]);
                    }
                    if (bGather == true)
                        m_pUser.m_pPost.Remove_Gather();

                    // Any UID returned by the server (nCnt or nCntG above zero) selects the
                    // failure message; otherwise the success message is shown.
                    m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg((nCnt > 0 || nCntG > 0 ? (int)EPopUpMsg.Del_Mail_work_fail : (int)EPopUpMsg.Del_Mail_work)));
                    // Unread counts are recomputed for all kinds and saved, then the same tab is
                    // rebuilt.
                    m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.END);
                    m_pUser.SavePostList();

                    ChangeList(m_nBtnPos);
                }
            }
        ));
    }

    /// <summary>
    /// Marks every checked row as read. On the SYSTEM and GUILD tabs, rows with m_bItemCheck set
    /// and m_bGet still false are gathered into one Get_Item request, whose callback saves and
    /// rebuilds the list. Otherwise, counts are updated and saved without rebuilding.
    /// </summary>
    public void Read_All()
    {
        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);

        List<object> plistGet = new List<object>();
        for (int i = m_rtfList.childCount - 1; i > -1; --i)
        {
            Post_List_Item pItem = m_rtfList.GetChild(i).GetComponent<Post_List_Item>();
            if (pItem.IS_Check())
            {
                pItem.Read();
                switch ((EPostKind)m_nBtnPos)
                {
                    case EPostKind.SYSTEM:
                        Post_System pSystem = (Post_System)pItem.Get_Item();
                        if(pSystem.m_bItemCheck == true && pSystem.m_bGet == false)
                        {
                            plistGet.Add(pSystem);
                        }
                        break;
                    case EPostKind.GUILD:
                        Post_Guild pGuild = (Post_Guild)pItem.Get_Item();
                        if (pGuild.m_bItemCheck == true && pGuild.m_bGet == false)
                        {
                            plistGet.Add(pGuild);
                        }
                        break;
                }
            }
        }

        if(plistGet.Count > 0)
        {
            m_pUser.m_pPost.Get_Item((EPostKind)m_nBtnPos, plistGet, (nCode) =>
            {
                m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.END);
                m_pUser.SavePostList();

                ChangeList(m_nBtnPos);
            });
        }
        else
        {
            m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.END);
            m_pUser.SavePostList();
        }

        // Runs at once, so tab counts refresh before any Get_Item callback arrives.
        Set_BtnUI();
    }

    /// <summary>
    /// Shows the connecting indicator and yields one frame before rebuilding, letting the indicator
    /// render before Set_List runs.
    /// </summary>
    private IEnumerator Loading_PostList()
    {
        m_pMsg.Start_Connect(true);
        yield return null;

        Set_List();

        m_pMsg.Start_Connect(false);
    }

    /// <summary>
    /// Resizes the content, ensures nMax row prefabs exist, then places each child from y -5
    /// downward, stepping by vPos. Child i is fed entry nMax-i-1, so with 3 entries, children 0, 1
    /// and 2 show entries 2, 1 and 0.
    /// </summary>
    private void Set_List()
    {
        int nMax = Get_ListMax();
        Vector3 vPos = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nMax, 10, 10);
        Vector3 vStart = new Vector3(0f, -5f, 0f);
        m_pUtil.Load_Prefab_List(nMax, m_rtfList, m_rtfPrefab);
      
        EPostKind eKind = (EPostKind)m_nBtnPos;

        // Chat groups are re-sorted on every rebuild, whatever the tab.
        m_pUser.m_pPost.m_listChatGroup.Sort(ChatGroup_CompareTo);
        for (int i = 0; i < nMax; ++i)
        {
            RectTransform pItem = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            pItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            pItem.anchoredPosition = vStart;
            pItem.localScale = Vector3.one;
            pItem.GetComponent<Post_List_Item>().Set_Data(eKind, nMax-i-1);

            vStart -= vPos;
        }

        // Opening the GATHER or SCOUT_ME tab saves the post list and recounts unread posts for
        // that kind only.
        switch (eKind)
        {
            case EPostKind.GATHER:
            case EPostKind.SCOUT_ME:
                m_pUser.SavePostList();

                m_pUser.m_pPost.Check_NoneReadCnt(eKind);
                break;
        }
    }

    /// <summary>
    /// Row count for the current tab; any value outside the listed kinds gives 0, which yields an
    /// empty list.
    /// </summary>
    public int Get_ListMax()
    {
        switch ((EPostKind)m_nBtnPos)
        {
            case EPostKind.USER: return m_pUser.m_pPost.m_listChatGroup.Count;
            case EPostKind.SYSTEM: return m_pUser.m_pPost.m_listSystem.Count;
            case EPostKind.GUILD: return m_pUser.m_pPost.m_listGuild.Count;
            case EPostKind.WAR: return m_pUser.m_pPost.m_listWar.Count;
            case EPostKind.SCOUT: return m_pUser.m_pPost.m_listScout.Count;
            case EPostKind.SCOUT_ME: return m_pUser.m_pPost.m_listSufferScout.Count;
            case EPostKind.AI: return m_pUser.m_pPost.m_listAI.Count;
            case EPostKind.GATHER: return m_pUser.m_pPost.m_listGather.Count;
        }

        return 0;
    }

    /// <summary>
    /// The object is activated first because Unity cannot start a coroutine on an inactive object.
    /// The coroutine runs to its first yield now and rebuilds rows a frame later, so Set_BtnUI and
    /// Set_Mode(false) act on the rows present at this point. Every tab change leaves selection
    /// mode.
    /// </summary>
    public void ChangeList(int nPos)
    {
        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);
        m_nBtnPos = nPos;

        if (isActiveAndEnabled == false)
            gameObject.SetActive(true);

        StartCoroutine(Loading_PostList());
        Set_BtnUI();
        Set_Mode(false);
    }

    /// <summary>
    /// Opens the invite popup. On ETC_OBJ, the user's own guild entry goes first in the member
    /// list, followed by each selected user, and the group type is ALL when m_bAll is set,
    /// otherwise GROUP.
    /// </summary>
    public void CreateChatRoomBtn()
    {
        m_pMsg.Set_Msg(EMsgPopup.Msg_ChatRoom_Invite, (int)EInput.none, null, (EMsgBtn eBtn, object objMsg) =>
        {
            if(eBtn == EMsgBtn.ETC_OBJ)
            {
                Post_Chatting_Group pChat = new Post_Chatting_Group();
                Msg_ChatRoom_Invite pInviteUser = (Msg_ChatRoom_Invite)objMsg;

                pChat.m_listUser.Add(m_pUser.m_pGuild.Search_User(m_pUser.m_lUID));

                for (int k = 0, kEnd = pInviteUser.m_listSelectUser.Count; k < kEnd; ++k)
                {
                    pChat.m_listUser.Add(pInviteUser.m_listSelectUser[k]);                    
                }

                if (pInviteUser.m_bAll == true)
                    pChat.m_eType = EPostMsgGroupType.ALL;
                else
                    pChat.m_eType = EPostMsgGroupType.GROUP;

                // The state must change first so m_tfNowInter points at the chatting screen before
                // the group is handed over.
                m_pInter.State_Change(EInterState.Inter_Post_Chatting, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_Post_Chatting>().Set_ChatGroup(pChat);
            }
        });
    }

    public void View_Mode()
    {
        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);

        Set_Mode(!m_sUI.sMode.bView);
    }

    public void Set_Mode(bool bCheck)
    {
        m_sUI.sMode.bView = bCheck;
        Set_ModeUI();
    }

    /// <summary>
    /// Compares the first chats' times with the arguments swapped, so List.Sort puts the group
    /// whose first chat is later first. Each group needs at least one chat, since index 0 is read
    /// unconditionally.
    /// </summary>
    private int ChatGroup_CompareTo(Post_Chatting_Group pBefor, Post_Chatting_Group pNext)
    {
        Post_Chatting pChat01 = pNext.m_listChat[0];
        Post_Chatting pChat02 = pBefor.m_listChat[0];

        return pChat01.m_pSTime.Get_Time().CompareTo(pChat02.m_pSTime.Get_Time());
    }

    /// <summary>
    /// True when the stored checked date differs from today in day, month or year. For example,
    /// checked on the 31st and now the 1st gives true from the day test alone.
    /// </summary>
    public bool IS_New()
    {
        int nYear;
        int nMonth;
        int nDay;
        int nHour;
        int nMin;
        int nSec;

        m_pUtil.GetToDay(m_pUtil.GetCurTime_Sync(), out nYear, out nMonth, out nDay, out nHour, out nMin, out nSec);
        // Debug builds log the stored day against the current day.
        if(Debug.isDebugBuild)
        {
            Debug.LogWarning("체크데이 : " + m_pUser.m_pPost.m_pCheckedDate.Day + " 엔데이 : " + nDay);
        }
        if (m_pUser.m_pPost.m_pCheckedDate.Day != nDay)
        {
            return true;
        }
        if (m_pUser.m_pPost.m_pCheckedDate.Month != nMonth)
        {
            return true;
        }
        if (m_pUser.m_pPost.m_pCheckedDate.Year != nYear)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Trace from Set_Active: with the flag false, the popup shows; with the flag true on a new
    /// day, the flag is cleared and the popup shows; with the flag true on the same day, the method
    /// returns. With bAuto false, the popup always shows.
    /// </summary>
    public void View_Pop(bool bAuto)
    {
        if (m_pUser.m_pPost.m_bNoneReadDailyWarning == true && IS_New())
            m_pUser.m_pPost.m_bNoneReadDailyWarning = false;

        if (bAuto == true && m_pUser.m_pPost.m_bNoneReadDailyWarning == true)
            return;
        

        // Confirming the popup runs the old-post cleanup.
        m_pMsg.Set_Msg(EMsgPopup.Msg_OK, (int)EPopUpMsg.MAIL_Alram_text, null, (EMsgBtn eBtn, object objMsg) =>
        {
            Delete_30Day_Post();
        });
        // The flag is set and saved as soon as the popup is queued, before any button is pressed.
        m_pUser.m_pPost.m_bNoneReadDailyWarning = true;
        m_pUser.m_pPost.Save_DailyWarning();
    }

    /// <summary>
    /// Gathers posts of every kind whose m_pSTime.m_nTime is below the current time minus 2592000
    /// and sends them in one request, or returns when none qualify. Chat groups are judged by their
    /// first chat and are skipped when GetFirstChat returns null.
    /// </summary>
    public void Delete_30Day_Post()
    {
        m_pSnd.PlayEffSound((int)SND.GUI_BTN_OK);

        List<Post_Chatting_Group> plistUser = new List<Post_Chatting_Group>();
        List<Post_System> plistSystem = new List<Post_System>();
        List<Post_Guild> plistGuild = new List<Post_Guild>();
        List<Post_War> plistWar = new List<Post_War>();
        List<Post_Scout> plistScout = new List<Post_Scout>();
        List<Post_Suffer_Scout> plistSufferScout = new List<Post_Suffer_Scout>();
        List<Post_AI> plistAI = new List<Post_AI>();
        List<Post_Gather> plistGather = new List<Post_Gather>();

        int nDay = (int)m_pUtil.GetCurTime_Sync();
        // Example: a current time of 10,000,000 gives a cutoff of 7,408,000; a post stamped
        // 7,407,999 qualifies, one stamped 7,408,000 does not.
        int nDel = nDay - 2592000;


        for(int i=m_pUser.m_pPost.m_listChatGroup.Count-1; i > -1; --i)
        {
            Post_Chatting_Group pGroup = m_pUser.m_pPost.m_listChatGroup[i];
            Post_Chatting pChat = pGroup.GetFirstChat();

            if (pChat != null && pChat.m_pSTime.m_nTime < nDel)
                plistUser.Add(pGroup);
        }

        for (int i = m_pUser.m_pPost.m_listSystem.Count - 1; i > -1; --i)
        {
            Post_System pSystem = m_pUser.m_pPost.m_listSystem[i];
            if (pSystem.m_pSTime.m_nTime < nDel)
                plistSystem.Add(pSystem);
        }

        for (int i = m_pUser.m_pPost.m_listGuild.Count - 1; i > -1; --i)
        {
            Post_Guild pGuild = m_pUser.m_pPost.m_listGuild[i];
            if (pGuild.m_pSTime.m_nTime < nDel)
                plistGuild.Add(pGuild);
        }

        for (int i = m_pUser.m_pPost.m_listWar.Count - 1; i > -1; --i)
        {
            Post_War pWar = m_pUser.m_pPost.m_listWar[i];
            if (pWar.m_pSTime.m_nTime < nDel)
                plistWar.Add(pWar);
        }

        // Suffer-scout and gather posts go to the server as the highest m_nIdx among the old ones
        // rather than as lists; that value stays 0 when none qualify.
        int nMaxIdx1 = 0;

        for (int i = m_pUser.m_pPost.m_listSufferScout.Count - 1; i > -1; --i)
        {
            Post_Suffer_Scout pScout = m_pUser.m_pPost.m_listSufferScout[i];
            if (pScout.m_pSTime.m_nTime < nDel)
            {
                if (nMaxIdx1 < pScout.m_nIdx)
                    nMaxIdx1 = pScout.m_nIdx;
                plistSufferScout.Add(pScout);
            }
        }

        for (int i = m_pUser.m_pPost.m_listScout.Count - 1; i > -1; --i)
        {
            Post_Scout pScout = m_pUser.m_pPost.m_listScout[i];
            if (pScout.m_pSTime.m_nTime < nDel)
                plistScout.Add(pScout);
        }

        for (int i = m_pUser.m_pPost.m_listAI.Count - 1; i > -1; --i)
        {
            Post_AI pAI = m_pUser.m_pPost.m_listAI[i];
            if (pAI.m_pSTime.m_nTime < nDel)
                plistAI.Add(pAI);
        }

        int nMaxIdx2 = 0;

        for (int i = m_pUser.m_pPost.m_listGather.Count - 1; i > -1; --i)
        {
            Post_Gather pGather = m_pUser.m_pPost.m_listGather[i];
            if (pGather.m_pSTime.m_nTime < nDel)
            {
                if (nMaxIdx2 < pGather.m_nIdx)
                    nMaxIdx2 = pGather.m_nIdx;
                plistGather.Add(pGather);
            }
        }

        if (plistUser.Count == 0 && plistSystem.Count == 0 && plistGuild.Count == 0 && plistWar.Count == 0 && plistScout.Count == 0 && plistSufferScout.Count == 0 && plistAI.Count == 0 && plistGather.Count == 0)
            return;

        m_pNet.PushCmd(EProtocol.REQ_POST_DEL_GET, true, plistUser, plistSystem, plistGuild, plistWar, plistScout, nMaxIdx1, plistAI, nMaxIdx2,
            new NetResponscall((NetData data, ushort ushOutCode) =>
            {
                if (ushOutCode != 0)
                {
                    m_pNet.Start_ErrorMsg_Base(null);
                }
                else
                {
                    // The reply is passed to Load_Post_Get_Item with the 30-day message before the
                    // local lists are trimmed.
                    m_pUser.Load_Post_Get_Item(data.m_pData, (int)EPopUpMsg.Del_Mail_work_30day);

                    if (plistUser.Count > 0)
                    {
                        for (int i = plistUser.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_GroupChat(plistUser[i]);

                        for (int i = m_pUser.m_pPost.m_listChat.Count - 1; i > -1; --i)
                        {
                            if (m_pUser.m_pPost.m_listChat[i].m_lGroupUID == 0)
                            {
                                m_pUser.m_pPost.m_listChat.Remove(m_pUser.m_pPost.m_listChat[i]);
                            }
                        }
                    }

                    if (plistSystem.Count > 0)
                    {
                        for (int i = plistSystem.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_System(plistSystem[i]);
                    }
                    if (plistGuild.Count > 0)
                    {
                        for (int i = plistGuild.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_Guild(plistGuild[i]);
                    }
                    if (plistWar.Count > 0)
                    {
                        for (int i = plistWar.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_War(plistWar[i]);
                    }
                    if (plistScout.Count > 0)
                    {
                        for (int i = plistScout.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_Scout(plistScout[i]);
                    }
                    if (plistSufferScout.Count > 0)
                    {
                        for (int i = plistSufferScout.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_Suffer_Scout(plistSufferScout[i]);
                    }
                    if (plistAI.Count > 0)
                    {
                        for (int i = plistAI.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_AI(plistAI[i]);
                    }
                    if (plistGather.Count > 0)
                    {
                        for (int i = plistGather.Count - 1; i > -1; --i)
                            m_pUser.m_pPost.Remove_Gather(plistGather[i]);
                    }

                    m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.END);
                    m_pUser.SavePostList();

                    // Unity's overloaded == is true for a destroyed component, so the rebuild is
                    // skipped if the screen was destroyed while waiting; the data is already saved
                    // by this point.
                    if (this == null)
                        return;

                    ChangeList(m_nBtnPos);
                }
            }
        ));
    }
}
