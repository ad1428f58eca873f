/*
 * Shows one chat group's messages as a stacked list with day separator lines, and handles sending,
 * translation toggling and inviting. Set_ChatGroup must run first: it stores the group that the
 * other methods read, resets the scroll offset and records the first message index in m_sPos.
 * Set_UI labels the buttons and calls Set_List, which places one item per message, adds day lines
 * and sizes the scroll content; BackCall, UI_Reset and Set_Translate rebuild through this path.
 * Sends and invites are queued network commands whose callbacks update the input field and the
 * group.
 */
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Inter_Post_Chatting : Mgr, IInterEvent
{
    [SerializeField] private UITItle m_pTitle;

    [SerializeField] private SUI m_sUI;
    [System.Serializable] private struct SUI
    {
        public SBtnUI sTransBtn;
        public SBtnUI sSendBtn;
        public SBtnUI sInvit;
    }
    [System.Serializable] private struct SBtnUI
    {
        public Image        imgBG;
        public Text         txtLabel;
    }
    [SerializeField] private InputField     m_inputText;
    [SerializeField] private RectTransform  m_rtfList;
    [SerializeField] private RectTransform  m_rtfChatList;
    [SerializeField] private RectTransform  m_rtflineList;

    [SerializeField] private RectTransform  m_rtfDayLine;
    [SerializeField] private RectTransform  m_rtfPrefab;

    private struct SPosition
    {
        public Vector2  v2Position;
        public long     lStartUID;
        public long     lEndUID;
    }
    /// <summary>
    /// Set_List sums the heights of messages whose index is greater than lStartUID and uses the sum
    /// to shift a scrolled list, then moves lStartUID to the first message's index.
    /// </summary>
    private SPosition               m_sPos;
    
    /// <summary>
    /// Null until Set_ChatGroup; Set_UI reads it, so BackCall and UI_Reset need a group set first.
    /// </summary>
    private Post_Chatting_Group     m_pGroup = null;

    public void Set_Active() { }
    //  인터페이스 백 호출 함수
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }
    //  인터페이스 UI 리셋 호출 함수
    public void UI_Reset()
    { 
        Set_UI();
    }

    //  버튼 입력 =============================================
    //  버튼 입력 ----------------------------------------------
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    
    public void Set_ChatGroup(Post_Chatting_Group pGroup)
    {
        m_pGroup = pGroup;
        m_pGroup.m_nNoneReadCnt = 0;
        m_inputText.text = string.Empty;
        m_inputText.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.CHATTING);

        m_sPos.v2Position = Vector2.zero;
        if (m_pGroup.m_listChat.Count > 0)
        {
            m_sPos.lStartUID = m_pGroup.m_listChat[0].m_nIdx;
            m_sPos.lEndUID = m_pGroup.m_listChat[m_pGroup.m_listChat.Count - 1].m_nIdx;
        }
        else
        {
            m_sPos.lStartUID = 0;
            m_sPos.lEndUID = 0;
        }

        // With the offset at zero, the shift at the end of Set_List is skipped on this first
        // build, because that shift needs a negative y.
        m_rtfList.anchoredPosition = Vector2.zero;

        Set_UI();

        // Runs after Set_UI, whose Set_List marks every listed message read.
        m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.USER);

        gameObject.SetActive(true);
    }
    
    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_BaseMenuTitle(2));

        //  번역
        int nTrans = PlayerPrefs.GetInt("Chat_Translate", 1);
        // A stored 0 greys the translate button; an unsaved key reads as 1, so the button starts
        // normal.
        m_sUI.sTransBtn.imgBG.material = nTrans == 0 ? m_pRes.m_matGray : null;
        m_sUI.sTransBtn.txtLabel.text = m_pStr.Get_InterMsg(667);

        //  전송
        m_sUI.sSendBtn.txtLabel.text = m_pStr.Get_InterMsg(648);
        
        //  초대
        m_sUI.sInvit.txtLabel.text = m_pStr.Get_InterMsg(642);
        // Invite is shown only for GROUP chats.
        m_sUI.sInvit.imgBG.gameObject.SetActive(m_pGroup.m_eType == EPostMsgGroupType.GROUP);

        Set_List();
    }

    public void SendBtn()
    {
        // Empty input sends nothing; the field is cleared only in the callbacks, so the text stays
        // until the server answers.
        if (m_inputText.text.Length < 1)
            return;

        // A group UID below 1 means the group is not on the server yet, so the first message goes
        // with a create request instead.
        if (m_pGroup.m_lUID < 1)
        {
            object[] aData = new object[2];
            aData[0] = m_pGroup;
            aData[1] = m_inputText.text;

            m_pNet.PushCmd(EProtocol.REQ_POST_GROUP_CHAT_CREATE, true, aData, (NetData data, ushort ushOutCode) =>
            {
                // On success the reply loads into the group and the group joins the user's group
                // chat list; the input is cleared whatever the outcome.
                if (ushOutCode != 0)
                    m_pNet.Start_ErrorMsg_Base();
                else
                {
                    m_pGroup.DataLoad(data.m_pData);
                    m_pUser.m_pPost.Add_GroupChatList(m_pGroup);
                }

                m_inputText.text = string.Empty;
            });

            return;
        }

        
        {
            object[] aData = new object[2];
            aData[0] = m_pGroup;
            aData[1] = m_inputText.text;
                        
            m_pNet.PushCmd(EProtocol.REQ_POST_GROUP_CHAT, true, aData, (NetData data, ushort ushOutCode) =>
            {
                m_inputText.text = string.Empty;

                if (ushOutCode != 0)
                    m_pNet.Start_ErrorMsg_Base();
            });
        }
    }

    private void Destroy_DayLine()
    {
        int count = m_rtflineList.childCount -1;
        for (int i = count; i > -1; --i)
        {
            Destroy(m_rtflineList.GetChild(i).gameObject);
        }
    }
    private void Set_List()
    {
        int nCnt = m_pGroup.m_listChat.Count;
        // The loop below reads the first nCnt children of m_rtfChatList, so it relies on this call
        // leaving at least that many.
        m_pUtil.Load_Prefab_List(nCnt, m_rtfChatList, m_rtfPrefab);

        int count = m_rtflineList.childCount - 1;
        for (int i = count; i > -1; --i)
        {
            Destroy(m_rtflineList.GetChild(i).gameObject);
        }

        Vector3 v3Add = Vector3.zero;
        // v3Gap is the running y; each item sits at it, then it grows by the item height plus 5,
        // plus any day line. Example: a 40 high item at y 5 moves it to 50; with a 20 high line
        // after the item, the line sits at 50 and v3Gap becomes 75.
        Vector3 v3Gap = new Vector3(0F, 5F, 0F);
        float fListSizeDelta = 0f;

        int nNewDayCount = 0;

        int nYear0 = 0, nMonth0 = 0, nDay0 = 0;
        int nOrigin0 = 0, _null = 0;
        if (nCnt > 0)
        {
            // nYear0, nMonth0 and nDay0 hold the day of the message being placed; inside the loop
            // they are moved on to message i+1.
            m_pGroup.m_listChat[0].m_pSTime.Get_Day(out nYear0, out nMonth0, out nDay0, out nOrigin0, out _null, out _null);
        }

        for (int i = 0; i < nCnt; ++i)
        {
            RectTransform rtfItem = m_rtfChatList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.anchoredPosition = v3Gap;
            rtfItem.localScale = Vector3.one;

            Post_ChetList_Item script = rtfItem.GetComponent<Post_ChetList_Item>();
            script.Set_ChatData(m_pGroup.m_listChat[i]);
            m_pGroup.m_listChat[i].m_bRead = true;

            v3Add = new Vector3(0F, rtfItem.sizeDelta.y + 5F, 0F);

            bool bNewDay = false;

            int nBackYear = nYear0;
            int nBackMonth = nMonth0;
            int nBackDay = nDay0;
            // Example: messages on day 3, day 3 and day 4 get a line after the second showing day
            // 3 and, since nNewDayCount is then 1, a closing line after the third showing day 4; a
            // chat whose messages all share one day gets no line.
            if (i < (nCnt - 1))
            {
                int nOrigin1 = 0;
                m_pGroup.m_listChat[i+1].m_pSTime.Get_Day(out nYear0, out nMonth0, out nDay0, out nOrigin1, out _null, out _null);
                
                // A line is placed after message i when message i+1 falls on another day, and it
                // shows the day of message i.
                if (nBackYear != nYear0 || nBackMonth != nMonth0 || nBackDay != nDay0)
                {
                    bNewDay = true;                    
                }

                if (bNewDay)
                {
                    ++nNewDayCount;
                }
            }
            else
            {
                bNewDay = nNewDayCount > 0;
            }

            if (bNewDay)
            {
                RectTransform rtf = Instantiate(m_rtfDayLine);
                rtf.SetParent(m_rtflineList.transform);
                rtf.name = "Line";
                rtf.anchoredPosition = v3Gap + v3Add;
                rtf.offsetMax = new Vector2(0F, rtf.offsetMax.y);

                ChatDayLine_Item script2 = rtf.GetComponent<ChatDayLine_Item>();
                // Set_Day gets only the month and day of the message before the line.
                script2.Set_Day(nBackMonth, nBackDay);

                rtf.localScale = Vector3.one;

                // The line's height plus 5 joins this message's step, so later items start past it
                // and the shift sum includes it.
                v3Add += new Vector3(0F, rtf.sizeDelta.y + 5F, 0F);
            }

            if(m_pGroup.m_listChat[i].m_nIdx > m_sPos.lStartUID)
            {
                fListSizeDelta += v3Add.y;
            }

            v3Gap += v3Add;
        }

        float fSizeDelta = v3Gap.y;
        RectTransform rtfParent = m_rtfList.transform.parent.GetComponent<RectTransform>();
        if (fSizeDelta < rtfParent.rect.height)
            fSizeDelta = rtfParent.rect.height;

        m_rtfList.sizeDelta = new Vector2(m_rtfList.sizeDelta.x, fSizeDelta);
        // When messages with an index above lStartUID added height and the content sits at a
        // negative y, the offset moves down by that height and lStartUID advances, so a later
        // rebuild counts only messages with a larger index.
        if (m_pGroup.m_listChat.Count > 0 && fListSizeDelta > 0)
        {
            if (m_rtfList.anchoredPosition.y < 0)
            {
                if(m_rtfList.anchoredPosition.y < 0)
                {
                    m_rtfList.anchoredPosition -= new Vector2(0F, fListSizeDelta);
                }
                
                m_sPos.lStartUID = m_pGroup.m_listChat[0].m_nIdx;
            }
        }
    }


    public void Set_Translate()
    {
        //  번역
        int nTrans = PlayerPrefs.GetInt("Chat_Translate", 1);
        // Flips 1 and 0 and saves the result; 0 greys the button.
        nTrans = 1 - nTrans;
        PlayerPrefs.SetInt("Chat_Translate", nTrans);

        m_sUI.sTransBtn.imgBG.material = nTrans == 0 ? m_pRes.m_matGray : null;

        int nIdx = m_rtfChatList.childCount - 1;
        for(int i = nIdx; i > -1; --i)
        {
            ITranslateEvent script = m_rtfChatList.GetChild(i).GetComponent<ITranslateEvent>();
            // Each item gets true when the value is 0, and Set_List then re-places the items from
            // their current heights.
            script.ChangeTranslate(nTrans == 0);
        }

        Set_List();
    }

    public void InviteBtn()
    {
        // For a group not yet on the server the popup only edits the local group: the member list
        // becomes the player's own guild entry followed by the selected users, the type becomes
        // ALL or GROUP, and no request is sent.
        if(m_pGroup.m_lUID < 1)
        {
            //초대화면 
            m_pMsg.Set_Msg(EMsgPopup.Msg_ChatRoom_Invite, 0, null, (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.ETC_OBJ)
                {
                    m_pGroup.m_listUser.Clear();

                    Msg_ChatRoom_Invite msg = (Msg_ChatRoom_Invite)objMsg;
                    if(msg.m_bAll)
                    {
                        m_pGroup.m_eType = EPostMsgGroupType.ALL;
                    }
                    else
                    {
                        m_pGroup.m_eType = EPostMsgGroupType.GROUP;
                    }

                    m_pGroup.m_listUser.Add(m_pUser.m_pGuild.Search_User(m_pUser.m_lUID));

                    for (int i = 0, count = msg.m_listSelectUser.Count; i < count; ++i)
                    {
                        m_pGroup.m_listUser.Add(msg.m_listSelectUser[i]);
                    }                    
                }
            });

            return;
        }

        if (m_pGroup.m_eType == EPostMsgGroupType.ONE)
            return;

        //리스트 받아오기 
        m_pGroup.UserList((int nCode) =>
        {
            if(nCode == 0)
            {
                object[] datas = new object[1];
                datas[0] = m_pGroup;

                //초대화면 
                m_pMsg.Set_Msg(EMsgPopup.Msg_ChatRoom_Invite, 0, datas, (EMsgBtn eBtn, object objMsg) =>
                {
                    if (eBtn == EMsgBtn.ETC_OBJ)
                    {
                        Msg_ChatRoom_Invite msg = (Msg_ChatRoom_Invite)objMsg;

                        object[] inviteDatas = new object[2];
                        inviteDatas[0] = m_pGroup;
                        inviteDatas[1] = msg.m_listSelectUser;

                        m_pNet.PushCmd(EProtocol.REQ_POST_GROUP_CHAT_INVITE, true, inviteDatas, (NetData data, ushort ushOutCode) =>
                        {
                            if (ushOutCode != 0)
                                m_pNet.Start_ErrorMsg_Base();
                        });
                    }
                });
            }
        });
    }
}
