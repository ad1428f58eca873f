/*
 * Shows one system post in a detail panel, using either a reward layout that lists its non-empty
 * items or a message layout with buttons for a code or a link. Three shared buttons in asBtn serve
 * both layouts. While the UI is built, each visible button stores a mode: 0 claims the items, 1
 * copies the code and 2 opens the URL. Select later reads that stored mode to choose its action.
 * Set_Data must run first; BackCall and UI_Reset rebuild from the post it stored.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;
using System.Collections.Generic;

public class Inter_Post_Detail_Info_Msg : Mgr, IInterEvent
{
    [SerializeField] private SUI m_sUI;
    [SerializeField] private RectTransform m_rtfItemPrefab ;

    /// <summary>
    /// The post on screen. It is set only in Set_Data and is read by every rebuild and by Select.
    /// </summary>
    private Post_System m_pPost;

    public void Set_Active()
    {
     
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

    public void Set_Data(Post_System pPost)
    {
        m_pPost = pPost;
        // The read flag is set before Check_NoneReadCnt runs at the end, so the recount sees this
        // post as read.
        m_pPost.m_bRead = true;

        m_sUI.pTitle.Set_Title(m_pStr.Get_BaseMenuTitle((int)EMenu.NAME.POST));

        // Resets the item list position only when a new post is opened; rebuilds through BackCall
        // or UI_Reset keep it.
        m_sUI.sItem.sItem.rtfList.anchoredPosition = Vector3.zero;

        Set_UI();
        gameObject.SetActive(true);

        m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.SYSTEM);
    }

    void Set_UI()
    {
        // Both layouts are hidden, and Set_SystemUI then re-enables exactly one of them.
        m_sUI.sMsg.objActive.SetActive(false);
        m_sUI.sItem.objActive.SetActive(false);

        Set_SystemUI();
        
    }

    void Set_SystemUI()
    {      
            // m_bItemCheck chooses the reward layout when true and the message layout when false.
            if(m_pPost.m_bItemCheck)
            {
                m_sUI.sItem.objActive.SetActive(true);
                m_sUI.sItem.sTitleBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(306);
                m_sUI.sItem.sTitleBox.sInfo.txtInfo.text = m_pPost.m_pMng.m_strTitle;

                m_sUI.sItem.sInfoBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(307);
                m_sUI.sItem.sInfoBox.sInfo.txtInfo.text = m_pPost.m_pMng.m_strMsg;
                RectTransform pRtf = m_sUI.sItem.sInfoBox.sInfo.txtInfo.rectTransform;
                // Sizes the body text to its preferred height so the box follows the message
                // length.
                pRtf.sizeDelta = new Vector2(pRtf.sizeDelta.x, m_sUI.sItem.sInfoBox.sInfo.txtInfo.preferredHeight);

                List<Post_Item> pList = new List<Post_Item>();
                // Slots whose kind is NONE are skipped, so the grid shows only real items, in
                // array order.
                for(int i=0;i< m_pPost.m_pMng.m_apItem.Length;i++)
                {
                    if (m_pPost.m_pMng.m_apItem[i].m_eKind != EItemKind.NONE)
                        pList.Add(m_pPost.m_pMng.m_apItem[i]);
                }

                int nCnt = pList.Count;
                m_pUtil.Load_Prefab_List(nCnt, m_sUI.sItem.sItem.rtfList, m_rtfItemPrefab);

                // Rows hold two items, rounded up: 3 items give 1 + 1 = 2 rows, so the list height
                // is 10 + 140 = 150.
                int nLineCnt = nCnt / 2;
                if (nCnt % 2 > 0)
                    nLineCnt++;

                m_sUI.sItem.sItem.rtfList.sizeDelta = new Vector2(m_sUI.sItem.sItem.rtfList.sizeDelta.x, 10 + (70 * nLineCnt));

                

                for (int i = 0; i < nCnt; i++)
                {
                    pRtf = m_sUI.sItem.sItem.rtfList.GetChild(i).GetComponent<RectTransform>();

                    pRtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                    pRtf.localScale = Vector3.one;

                    pRtf.GetComponent<Post_Detail_Info_List_Item>().Set_Data(pList[i].m_eKind, pList[i].m_nIdx, 0, new StringBuilder().AppendFormat("x{0}", m_pUtil.CommaValue(pList[i].m_nCnt)).ToString());
                }
                // The reward layout uses only the third button, in mode 0. Once the post is
                // claimed, that button is grayed and its Button component disabled.
                m_sUI.asBtn[0].imgBg.gameObject.SetActive(false);
                m_sUI.asBtn[1].imgBg.gameObject.SetActive(false);
                m_sUI.asBtn[2].imgBg.gameObject.SetActive(true);

                m_sUI.asBtn[2].imgBg.material = m_pPost.m_bGet ? m_pRes.m_matGray : null;
                m_sUI.asBtn[2].imgBg.GetComponent<Button>().enabled = !m_pPost.m_bGet;

                m_sUI.asBtn[2].txtLabel.text = m_pStr.Get_InterMsg(341);
                m_sUI.asBtn[2].nMode = 0;

                m_sUI.sItem.sItem.txtTitle.text = m_pStr.Get_InterMsg(363);
            }
            else
            {
                m_sUI.sMsg.objActive.SetActive(true);
                m_sUI.sMsg.sTitleBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(306);
                m_sUI.sMsg.sTitleBox.sInfo.txtInfo.text = m_pPost.m_pMng.m_strTitle;

                m_sUI.sMsg.sInfoBox.sInfo.txtTitle.text = m_pStr.Get_InterMsg(307);
                m_sUI.sMsg.sInfoBox.sInfo.txtInfo.text = m_pPost.m_pMng.m_strMsg;
                RectTransform pRtf = m_sUI.sMsg.sInfoBox.sInfo.txtInfo.rectTransform;
                pRtf.sizeDelta = new Vector2(pRtf.sizeDelta.x, m_sUI.sMsg.sInfoBox.sInfo.txtInfo.preferredHeight);

                // All three buttons are hidden, and the third one's gray material and disabled
                // state are cleared, because an earlier reward rebuild may have set them.
                m_sUI.asBtn[0].imgBg.gameObject.SetActive(false);
                m_sUI.asBtn[1].imgBg.gameObject.SetActive(false);
                m_sUI.asBtn[2].imgBg.gameObject.SetActive(false);
                m_sUI.asBtn[2].imgBg.material = null;
                m_sUI.asBtn[2].imgBg.GetComponent<Button>().enabled = true;

                // With both a code and a URL, the first two buttons take modes 1 and 2. With only
                // one of them, the third button takes that mode alone; with neither, no button
                // shows.
                if (m_pPost.m_pMng.m_strCode.Length > 0 && m_pPost.m_pMng.m_strURL.Length > 0)
                {
                    m_sUI.asBtn[0].imgBg.gameObject.SetActive(true);
                    m_sUI.asBtn[0].nMode = 1; // 복사
                    m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(685); // 코드 복사

                    m_sUI.asBtn[1].imgBg.gameObject.SetActive(true);
                    m_sUI.asBtn[1].nMode = 2; // 이동
                    m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(686); // 웹페이지 이동
                }
                else
                {
                    if (m_pPost.m_pMng.m_strCode.Length > 0)
                    {
                        m_sUI.asBtn[2].imgBg.gameObject.SetActive(true);
                        m_sUI.asBtn[2].nMode = 1; // 복사
                        m_sUI.asBtn[2].txtLabel.text = m_pStr.Get_InterMsg(685); // 코드 복사
                    }
                    else if (m_pPost.m_pMng.m_strURL.Length > 0)
                    {
                        m_sUI.asBtn[2].imgBg.gameObject.SetActive(true);
                        m_sUI.asBtn[2].nMode = 2; // 이동
                        m_sUI.asBtn[2].txtLabel.text = m_pStr.Get_InterMsg(686); // 웹페이지 이동
                    }
                }
            }
    }

    /// <summary>
    /// The argument only selects an entry of asBtn (0 to 2). The mode stored in that entry decides
    /// the action, and any other mode does nothing.
    /// </summary>
    public void Select(int nMode)
    {
        switch(m_sUI.asBtn[nMode].nMode)
        {
            case 0: // 아이템 받기
                {
                    // An already-claimed post returns here. Otherwise the callback saves the post
                    // list and rebuilds the panel, whatever nCode is.
                    if (m_pPost.m_bGet)
                        return;

                    m_pSnd.PlayEffSound(1);

                    List<object> pList = new List<object>();
                    pList.Add(m_pPost);

                    m_pUser.m_pPost.Get_Item(EPostKind.SYSTEM, pList, delegate (int nCode)
                    {
                        m_pUser.SavePostList();

                        UI_Reset();

                    });
                }
                break;

            case 1: // 코드 복사
                {
                    m_pSnd.PlayEffSound(1);

                    // Copies the post's code to the clipboard through the utility, then shows
                    // centre message 75.
                    m_pUtil.CopyClipboard(m_pPost.m_pMng.m_strCode);
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(75));
                }
                break;

            case 2: // 웹페이지 이동
                {
                    // Opens the URL with Unity's Application.OpenURL; unlike the other two modes,
                    // it plays no sound.
                    Application.OpenURL(m_pPost.m_pMng.m_strURL);
                }
                break;
        }
    }

    [System.Serializable]
    struct SUI
    {
        public UITItle pTitle;
        public SMsg sMsg;
        public SItem sItem;
        /// <summary>
        /// Set_SystemUI and Select use indices 0 to 2, so asBtn needs at least three entries.
        /// </summary>
        public SBtn[] asBtn;
    }

    [System.Serializable]
    struct SMsg
    {
        public GameObject objActive;

        public SBox sTitleBox;
        public SBox sInfoBox;
    }

    [System.Serializable]
    struct SItem
    {
        public GameObject objActive;

        public SBox sTitleBox;
        public SBox sInfoBox;
        public SItemBox sItem;
    }

    [System.Serializable]
    struct SBox
    {
        public Image imgBox;
        public STextInfo sInfo;
    }

    [System.Serializable]
    struct SBtn
    {
        /// <summary>
        /// Hidden in the inspector because it is written only by Set_SystemUI at run time.
        /// </summary>
        [HideInInspector]
        public int nMode;        
        public Image imgBg;        
        public Text txtLabel;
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
