/*
 * Shows one guild post in a detail panel, using one of two layouts. The reward layout lists the
 * post's non-empty items in a two-per-row grid with a claim button. The message layout shows the
 * title and body, plus two action buttons only for invitations. Set_Data must run before anything
 * else because every other method reads the stored post. BackCall and UI_Reset rebuild the same UI
 * from that post. The claim, Join and Cancel handlers send requests whose callbacks refresh the
 * panel, save the post list or leave this state.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;
using System.Collections.Generic;

public class Inter_Post_Detail_Info_Guild : Mgr, IInterEvent
{
    [SerializeField] private SUI m_sUI;
    [SerializeField] private RectTransform m_rtfItemPrefab ;

    /// <summary>
    /// The post currently on screen. It is assigned only in Set_Data and then read by every rebuild
    /// and button handler.
    /// </summary>
    private Post_Guild m_pPost;

    public void Set_Active()
    {
     
    }

    /// <summary>
    /// Rebuilds from the stored post before reactivating, so the panel shows the post's current
    /// claimed state when it is returned to.
    /// </summary>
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

    public void Set_Data(Post_Guild pPost)
    {
        m_pPost = pPost;
        // The read flag is set before Check_NoneReadCnt runs at the end of this method, so that
        // recount already treats this post as read.
        m_pPost.m_bRead = true;

        m_sUI.pTitle.Set_Title(m_pStr.Get_BaseMenuTitle((int)EMenu.NAME.POST));

        // Moves the item list back to its origin only when a new post is opened; BackCall and
        // UI_Reset skip this step and keep the list where it was.
        m_sUI.sItem.sItem.rtfList.anchoredPosition = Vector3.zero;

        Set_UI();
        gameObject.SetActive(true);

        m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.GUILD);
    }

    void Set_UI()
    {
        // Both layouts are hidden first, so only the one that Set_GuildUI turns back on ends up
        // visible.
        m_sUI.sMsg.objActive.SetActive(false);
        m_sUI.sItem.objActive.SetActive(false);

        Set_GuildUI();

        // These labels are filled after Set_GuildUI whichever branch ran, including when the item
        // layout stays hidden.
        m_sUI.sItem.sTitleBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(306);
        m_sUI.sItem.sItem.txtTitle.text = m_pStr.Get_InterMsg(363);
    }

    void Set_GuildUI()
    {
        // m_bItemCheck chooses the layout: true builds the reward layout, false builds the message
        // layout.
        if(m_pPost.m_bItemCheck)
            {
                m_sUI.sItem.objActive.SetActive(true);
                m_sUI.sItem.sTitleBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(306);
                m_sUI.sItem.sTitleBox.sInfo.txtInfo.text = m_pPost.m_pMng.Get_Title();

                m_sUI.sItem.sInfoBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(307);
                m_sUI.sItem.sInfoBox.sInfo.txtInfo.text = m_pPost.m_pMng.Get_Post_Guild_Msg();
                RectTransform pRtf = m_sUI.sItem.sInfoBox.sInfo.txtInfo.rectTransform;
                // Sets the body text's height to its preferred height, so the box grows with the
                // length of the message.
                pRtf.sizeDelta = new Vector2(pRtf.sizeDelta.x, m_sUI.sItem.sInfoBox.sInfo.txtInfo.preferredHeight);

                List<Post_Item> pList = new List<Post_Item>();
                // Only slots whose kind is not NONE are kept, so empty slots leave no gaps and the
                // shown order is the array order.
                for (int i = 0; i < m_pPost.m_pMng.m_apItem.Length; i++)
                {
                    if (m_pPost.m_pMng.m_apItem[i].m_eKind != EItemKind.NONE)
                        pList.Add(m_pPost.m_pMng.m_apItem[i]);
                }

                int nCnt = pList.Count;
                // The loop below reads the first nCnt children of rtfList by index, so it depends
                // on this call leaving at least that many children.
                m_pUtil.Load_Prefab_List(nCnt, m_sUI.sItem.sItem.rtfList, m_rtfItemPrefab);

                // Two items per row, rounded up: 5 items give 5/2 = 2 rows, plus 1 for the
                // remainder, so 3 rows.
                int nLineCnt = nCnt / 2;
                if (nCnt % 2 > 0)
                    nLineCnt++;

                // The list height is 10 plus 70 per row. For example, 3 rows give 220 and 0 items
                // give 10.
                m_sUI.sItem.sItem.rtfList.sizeDelta = new Vector2(m_sUI.sItem.sItem.rtfList.sizeDelta.x, 10 + (70 * nLineCnt));

               

                for (int i = 0; i < nCnt; i++)
                {
                    pRtf = m_sUI.sItem.sItem.rtfList.GetChild(i).GetComponent<RectTransform>();

                    pRtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                    pRtf.localScale = Vector3.one;

                    // Each entry receives the item kind, the item index, a fixed 0 and a label
                    // made of "x" followed by the comma-formatted count.
                    pRtf.GetComponent<Post_Detail_Info_List_Item>().Set_Data(pList[i].m_eKind, pList[i].m_nIdx, 0, new StringBuilder().AppendFormat("x{0}", m_pUtil.CommaValue(pList[i].m_nCnt)).ToString());
                }

                // A claimed post gets the gray material and a disabled Button; an unclaimed one
                // gets no material and an enabled Button.
                m_sUI.sItem.imgBtnBg.material = m_pPost.m_bGet ? m_pRes.m_matGray : null;
                m_sUI.sItem.imgBtnBg.GetComponent<Button>().enabled = !m_pPost.m_bGet;
            }
            else
            {
                m_sUI.sMsg.objActive.SetActive(true);
                m_sUI.sMsg.sTitleBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(306);
                m_sUI.sMsg.sTitleBox.sInfo.txtInfo.text = m_pPost.m_pMng.Get_Title();

                m_sUI.sMsg.sInfoBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(307);
                m_sUI.sMsg.sInfoBox.sInfo.txtInfo.text = m_pPost.m_pMng.Get_Post_Guild_Msg();
                RectTransform pRtf = m_sUI.sMsg.sInfoBox.sInfo.txtInfo.rectTransform;
                pRtf.sizeDelta = new Vector2(pRtf.sizeDelta.x, m_sUI.sMsg.sInfoBox.sInfo.txtInfo.preferredHeight);

                // Only invitation posts show the two buttons, with their labels taken from
                // messages 662 and 663; every other kind hides both.
                if(m_pPost.m_pMng.m_eKind == EPostGuildMngKind.INVITE)
                {
                    m_sUI.sMsg.aobjBtn[0].SetActive(true);
                    m_sUI.sMsg.aobjBtn[1].SetActive(true);

                    m_sUI.sMsg.aobjBtn[0].transform.GetChild(0).GetComponent<Text>().text = m_pStr.Get_InterMsg(662);
                    m_sUI.sMsg.aobjBtn[1].transform.GetChild(0).GetComponent<Text>().text = m_pStr.Get_InterMsg(663);
                }
                else
                {
                    m_sUI.sMsg.aobjBtn[0].SetActive(false);
                    m_sUI.sMsg.aobjBtn[1].SetActive(false);
                }
            }
    }

    /// <summary>
    /// Invitation posts and already-claimed posts return here without sound or request. Otherwise
    /// the post is sent alone in a list, and the callback saves the post list and rebuilds the
    /// panel without checking nCode.
    /// </summary>
    public void Get_ItemBtn()
    {
        if(m_pPost.m_pMng.m_eKind == EPostGuildMngKind.INVITE)
        {
            return;
        }

        if (m_pPost.m_bGet)
            return;

        m_pSnd.PlayEffSound(1);

        List<object> pList = new List<object>();
        pList.Add(m_pPost);

        m_pUser.m_pPost.Get_Item(EPostKind.GUILD, pList, delegate (int nCode)
        {
            m_pUser.SavePostList();

            UI_Reset();

        });
    }

    public void Join()
    {
        // Join does nothing for posts that are not invitations.
        if (m_pPost.m_pMng.m_eKind != EPostGuildMngKind.INVITE)
            return;

        object[] aParams = new object[2];
        aParams[0] = m_pPost.m_lUID;                            // UID
        // The request carries the post UID and the second entry of m_alValue, cast to int.
        aParams[1] = (int)m_pPost.m_pMng.m_alValue[1];          // IDX
     
        m_pSnd.PlayEffSound(1);

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_JOIN, true, aParams, delegate (NetData data, ushort ushOutCode)
        {
            // A nonzero out code only shows the base error message and leaves local guild data
            // untouched.
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
            }
            else
            {
                UnityEngine.Debug.Log("체크");
                // The guild data is initialised, then given the index read from the response, and
                // only after Check_GuildInfo calls back are the message, sync and screen change
                // done.
                m_pUser.m_pGuild.Init();
                m_pUser.m_pGuild.m_nIdx = data.m_pData.ReadInt32();

                m_pUser.m_pGuild.Check_GuildInfo(0, true, delegate (int nCode2) 
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat("[{0}]{1} {2}", m_pPost.m_pMng.m_strTag, m_pPost.m_pMng.m_strGuildName, m_pStr.Get_CenterMsg(32)).ToString());

                    m_pUser.m_pGuild.Sync_GuildData(null, true);

                    // Stores 1 under "ChatViewPos" in PlayerPrefs, which persists it, just before
                    // switching to the base screen.
                    PlayerPrefs.SetInt("ChatViewPos", 1);
                    m_pInter.State_Change(EInterState.Inter_BaseInter, false);

                });
            }
        });
 
    }

    /// <summary>
    /// Cancel acts only on invitations. It sends eight slots, one list per post category plus two
    /// option values of 1, and only the guild slot holds this post.
    /// </summary>
    public void Cancel()
    {
        if (m_pPost.m_pMng.m_eKind != EPostGuildMngKind.INVITE)
            return;

        List<Post_Guild> pList = new List<Post_Guild>();
        pList.Add(m_pPost);

        object[] aParams = new object[8];
        aParams[0] = new List<Post_Chatting_Group>();   // GroupChat
        aParams[1] = new List<Post_System>();           // System
        aParams[2] = pList;                             // GuildChat
        aParams[3] = new List<Post_War>();              // GuildWar
        aParams[4] = new List<Post_Scout>();            // Scout
        aParams[5] = 1;                                 // Option
        aParams[6] = new List<Post_AI>();               // AI
        aParams[7] = 1;                                 // Option 챗 / 편지
      
        m_pNet.PushCmd(EProtocol.REQ_POST_DEL, true, aParams, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
            }
            else
            {
                // On success the post is removed locally, unread counts are rechecked with
                // EPostKind.END, and the list is saved before returning to the previous state.
                m_pUser.m_pPost.Remove_Guild(m_pPost);

                m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.END);

                m_pUser.SavePostList();

                m_pInter.Back_StateChange();
            }
        });
    }

    /// <summary>
    /// Inspector-bound references; sMsg and sItem are the two alternative layouts that Set_UI
    /// switches between.
    /// </summary>
    [System.Serializable]
    struct SUI
    {
        public UITItle pTitle;
        public SMsg sMsg;
        public SItem sItem;
    }

    [System.Serializable]
    struct SMsg
    {
        public GameObject objActive;

        public SBox sTitleBox;
        public SBox sInfoBox;

        /// <summary>
        /// Set_GuildUI uses entries 0 and 1, and reads a Text component from each button's first
        /// child.
        /// </summary>
        public GameObject[] aobjBtn;
    }

    [System.Serializable]
    struct SItem
    {
        public GameObject objActive;

        public SBox sTitleBox;
        public SBox sInfoBox;
        public SItemBox sItem;

        public Image imgBtnBg;
      
    }

    [System.Serializable]
    struct SBox
    {
        public Image imgBox;
        public STextInfo sInfo;
    }

    [System.Serializable]
    struct SItemBox
    {
        public Image imgBox;
        public Text txtTitle;
        public RectTransform rtfList;
    }

    [System.Serializable]
    struct STextInfo
    {
        public Text txtTitle;
        public Text txtInfo;
    }

}
