/*
 * Shows the details of one scout report and lets the player share it to chat. Set_Data stores the
 * report, marks it read, fills the view through Set_UI and refreshes the unread count for scout
 * mail. BackCall and UI_Reset rebuild the same view from the stored report, so Set_Data must have
 * run first or m_pPost is null. Set_UI clears the scroll list and stacks prefab rows downward,
 * choosing rows by the report's building kind and scout level. Chat_Link and Chat_WorldLink send
 * the stored report in the same six-value share payload; the world variant asks for confirmation
 * through an item-purchase popup first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Post_Detail_Info_Scout : Mgr, IInterEvent
{
    #region Struct
    /// <summary>
    /// Inspector-assigned references: the header box, the defence and position labels, the scroll
    /// list container and one prefab per kind of row that Set_UI can add.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public SBox sTitle;

        public Text txtDef;
        public CustomText ptxtPos;

        public ScrollRect  pScroll;
        public RectTransform rtfList;

        public RectTransform rtfResPrefab;
        public RectTransform rtfArmyPrefab;
        public RectTransform rtfCorpsPrefab;
        public RectTransform rtfStudyPrefab;

        public GameObject objLinkBtn;
    }

    [System.Serializable]
    private struct SBox
    {
        public Image imgBox;
        public STextInfo sInfo;
    }

    [System.Serializable]
    private struct STextInfo
    {
        public Text txtTitle;
        public Text txtInfo;
        public CustomText ptxtTime;
    }
    #endregion

    #region 변수
    [SerializeField]
    private SUI m_sUI;
    /// <summary>
    /// Report shown by this view, set only in Set_Data and read by Set_UI and both share methods.
    /// </summary>
    private Post_Scout m_pPost;
    #endregion


    #region UI
    public void Set_Active()
    {

    }

    /// <summary>
    /// Rebuilds the list from the stored report before showing the view again, so the rows match
    /// its current data.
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

    /// <summary>
    /// Entry point for opening a report; bLink is true when the view is opened from a shared link,
    /// and the link button is then hidden so a shared report can't be shared again from here.
    /// </summary>
    public void Set_Data(Post_Scout pPost, bool bLink = false)
    {
        m_pPost = pPost;
        m_sUI.objLinkBtn.SetActive(!bLink);

        // The read flag is set before the unread count is checked below, so this report is no
        // longer counted as unread.
        m_pPost.m_bRead = true;
        m_sUI.pTitle.Set_Title(m_pStr.Get_BaseMenuTitle(2));
        Set_UI();
        gameObject.SetActive(true);
        m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.SCOUT);
    }

    
    /// <summary>
    /// Rebuilds the whole view; fY tracks the top of the next row and becomes negative as rows are
    /// stacked under one another.
    /// </summary>
    void Set_UI()
    {
        m_sUI.sTitle.sInfo.txtTitle.text = m_pStr.Get_InterMsg(285);
        m_sUI.sTitle.sInfo.ptxtTime.text = m_pStr.Get_Time(m_pPost.m_pSTime, 2);

        float fY = 0f;

        // Children are destroyed from the last index down so the indices still to visit stay valid
        // while each child is removed.
        for (int i = m_sUI.rtfList.childCount - 1; i > -1; i--)
            Destroy(m_sUI.rtfList.GetChild(i).gameObject);

        if(m_pPost.m_eBuild == EBuildName.MAIN)    // 메인성
        {
            // An empty tag drops the bracket prefix, so a tagged owner reads like "[TAG]Name" and
            // an untagged one shows just the name.
            if (m_pPost.m_strTag.Length > 0)
                m_sUI.sTitle.sInfo.txtInfo.text = new StringBuilder().AppendFormat("[{0}]{1}", m_pPost.m_strTag, m_pPost.m_pDefCorps.m_strName).ToString();
            else
                m_sUI.sTitle.sInfo.txtInfo.text = m_pPost.m_pDefCorps.m_strName;

            m_sUI.ptxtPos.text = new StringBuilder().AppendFormat("{0} : [{1}:{2}]", m_pStr.Get_InterMsg(202), m_pPost.m_shUserX, m_pPost.m_shUserY).ToString();

            // Defence numbers are shown only above scout level 2; at level 2 or below the value is
            // replaced by "???".
            if (m_pPost.m_byScoutLV > 2)
                m_sUI.txtDef.text = new StringBuilder().AppendFormat("{0} : {1} / {2}", m_pStr.Get_InterMsg(118), m_pPost.m_shDef, m_pPost.m_shDefMax).ToString();
            else
                m_sUI.txtDef.text = new StringBuilder().AppendFormat("{0} : ???", m_pStr.Get_InterMsg(118)).ToString();

            // The resource row is always added for a main castle; each later row is placed at the
            // current fY, and fY is then lowered by that row's height.
            RectTransform rtfItem = Instantiate<RectTransform>(m_sUI.rtfResPrefab);
            rtfItem.SetParent(m_sUI.rtfList.transform);
            Post_Detail_Info_Scout_Res_ListItem pItem = rtfItem.GetComponent<Post_Detail_Info_Scout_Res_ListItem>();

            rtfItem.anchoredPosition = new Vector2(0, fY);
            rtfItem.localScale = Vector3.one;
            pItem.Set_Data(m_pPost.m_byScoutLV, m_pPost.m_alRes, m_pPost.m_anStandRes);
            // Worked example: a 120-high resource row moves fY from 0 to -120, so the next row
            // starts 120 units lower.
            fY -= rtfItem.sizeDelta.y;

            if (m_pPost.m_byScoutLV > 7)   // 병사
            {
                rtfItem = Instantiate<RectTransform>(m_sUI.rtfArmyPrefab);
                rtfItem.SetParent(m_sUI.rtfList.transform);
                Post_Detail_Info_Scout_Army_ListItem pItem2 = rtfItem.GetComponent<Post_Detail_Info_Scout_Army_ListItem>();

                rtfItem.anchoredPosition = new Vector2(0, fY);
                rtfItem.localScale = Vector3.one;
                // The army row reports its own height from Set_Data, so fY is lowered by that
                // return value instead of by sizeDelta.
                fY -= pItem2.Set_Data(m_pPost.m_byScoutLV, m_pPost.m_listArmy); 
            }

            // Each threshold adds one more row: above 7 the army row, above 8 the defence corps,
            // above 20 research, above 21 one corps row per entry in m_listCorps. A level 9 report
            // gets resources, army and defence corps but no research.
            if (m_pPost.m_byScoutLV > 8)  // 방어부대
            {
                rtfItem = Instantiate<RectTransform>(m_sUI.rtfCorpsPrefab);
                rtfItem.SetParent(m_sUI.rtfList.transform);
                Post_Detail_Info_Scout_Corps_ListItem pItem3 = rtfItem.GetComponent<Post_Detail_Info_Scout_Corps_ListItem>();

                rtfItem.anchoredPosition = new Vector2(0, fY);
                rtfItem.localScale = Vector3.one;
                pItem3.Set_Data(m_pPost.m_byScoutLV, true, m_pPost.m_pDefCorps);
                fY -= rtfItem.sizeDelta.y;
            }

            if (m_pPost.m_byScoutLV > 20)  // 연구
            {
                rtfItem = Instantiate<RectTransform>(m_sUI.rtfStudyPrefab);
                rtfItem.SetParent(m_sUI.rtfList.transform);
                Post_Detail_Info_Scout_Study_ListItem pItem5 = rtfItem.GetComponent<Post_Detail_Info_Scout_Study_ListItem>();

                rtfItem.anchoredPosition = new Vector2(0, fY);
                rtfItem.localScale = Vector3.one;
                pItem5.Set_Data(m_pPost.m_anStudy);
                fY -= rtfItem.sizeDelta.y;
            }

            if(m_pPost.m_byScoutLV > 21)  // SOS병력
            {
                for(int i = 0, cnt = m_pPost.m_listCorps.Count; i < cnt; i++)
                {
                    rtfItem = Instantiate<RectTransform>(m_sUI.rtfCorpsPrefab);
                    rtfItem.SetParent(m_sUI.rtfList.transform);
                    Post_Detail_Info_Scout_Corps_ListItem pItem4 = rtfItem.GetComponent<Post_Detail_Info_Scout_Corps_ListItem>();

                    rtfItem.anchoredPosition = new Vector2(0, fY);
                    rtfItem.localScale = Vector3.one;
                    pItem4.Set_Data(m_pPost.m_byScoutLV, true, m_pPost.m_listCorps[i]);
                    fY -= rtfItem.sizeDelta.y;
                }
            }
        }
        else
        {
            // For any building other than the main castle, only the header text and defence label
            // differ by kind; every kind then gets the position line and one corps row per entry
            // in m_listCorps.
            switch (m_pPost.m_eBuild)
            {
                case EBuildName.WORLD_PRODUCT_FOOD:
                case EBuildName.WORLD_PRODUCT_WOOD:
                case EBuildName.WORLD_PRODUCT_STONE:
                case EBuildName.WORLD_PRODUCT_IRON:
                case EBuildName.WORLD_PRODUCT_REVERT_CASHPOINT:
                    // For ordinary production sites m_shDef supplies the level shown after "LV.",
                    // and the defence label is left blank.
                    m_sUI.sTitle.sInfo.txtInfo.text = new StringBuilder().AppendFormat("{0} LV.{1}", m_pTool.m_apBuild[(int)m_pPost.m_eBuild].strName, m_pPost.m_shDef).ToString();
                    m_sUI.txtDef.text = string.Empty;
                    break;

                case EBuildName.WORLD_BIG_PRODUCT_FOOD:
                case EBuildName.WORLD_BIG_PRODUCT_WOOD:
                case EBuildName.WORLD_BIG_PRODUCT_STONE:
                case EBuildName.WORLD_BIG_PRODUCT_IRON:
                    // Large production sites always show the bracketed tag, even when it is empty,
                    // followed by the building name and level.
                    m_sUI.sTitle.sInfo.txtInfo.text = new StringBuilder().AppendFormat("[{0}]{1} LV.{2}", m_pPost.m_strTag, m_pTool.m_apBuild[(int)m_pPost.m_eBuild].strName, m_pPost.m_shDef).ToString();
                    m_sUI.txtDef.text = string.Empty;
                    break;

                case EBuildName.WORLD_KING_CASTLE:
                case EBuildName.WORLD_KING_CASTLE_TOWER:
                    if (m_pPost.m_strTag.Length > 0)
                        m_sUI.sTitle.sInfo.txtInfo.text = new StringBuilder().AppendFormat("[{0}]{1}", m_pPost.m_strTag, m_pTool.m_apBuild[(int)m_pPost.m_eBuild].strName).ToString();
                    else
                        m_sUI.sTitle.sInfo.txtInfo.text = new StringBuilder().AppendFormat("{0}", m_pTool.m_apBuild[(int)m_pPost.m_eBuild].strName).ToString();

                    m_sUI.txtDef.text = string.Empty;
                    break;

                // Every other kind shows the tag and building name and uses the same level-gated
                // defence text as the main castle.
                default:
                    m_sUI.sTitle.sInfo.txtInfo.text = new StringBuilder().AppendFormat("[{0}]{1}", m_pPost.m_strTag, m_pTool.m_apBuild[(int)m_pPost.m_eBuild].strName).ToString();

                    if (m_pPost.m_byScoutLV > 2)
                        m_sUI.txtDef.text = new StringBuilder().AppendFormat("{0} : {1} / {2}", m_pStr.Get_InterMsg(118), m_pPost.m_shDef, m_pPost.m_shDefMax).ToString();
                    else
                        m_sUI.txtDef.text = new StringBuilder().AppendFormat("{0} : ???", m_pStr.Get_InterMsg(118)).ToString();
                    break;
            }
            m_sUI.ptxtPos.text = new StringBuilder().AppendFormat("{0} : [{1}:{2}]", m_pStr.Get_InterMsg(202), m_pPost.m_shUserX, m_pPost.m_shUserY).ToString();

            for (int i = 0, cnt = m_pPost.m_listCorps.Count; i < cnt; i++)
            {
                RectTransform rtfItem = Instantiate<RectTransform>(m_sUI.rtfCorpsPrefab);
                rtfItem.SetParent(m_sUI.rtfList.transform);
                Post_Detail_Info_Scout_Corps_ListItem pItem3 = rtfItem.GetComponent<Post_Detail_Info_Scout_Corps_ListItem>();

                rtfItem.anchoredPosition = new Vector2(0, fY);
                rtfItem.localScale = Vector3.one;
                pItem3.Set_Data(m_pPost.m_byScoutLV, true, m_pPost.m_listCorps[i]);
                fY -= rtfItem.sizeDelta.y;
            }
        }

        // The content height is set to the total stacked height (-fY), so the ScrollRect can
        // scroll over every added row.
        m_sUI.rtfList.sizeDelta = new Vector2(m_sUI.rtfList.sizeDelta.x, -fY);
    }
    #endregion


    #region 서버
    /// <summary>
    /// Sharing to guild chat requires the player's guild index to be above zero; otherwise only a
    /// centre message is shown and nothing is sent.
    /// </summary>
    public void Chat_Link()
    {
        m_pSnd.PlayEffSound(1);

        if (m_pUser.m_pGuild.m_nIdx > 0)
        {
            // Payload order: share kind, report UID, a fixed value of 14, defender corps UID,
            // building kind as short, and tag; Chat_WorldLink builds the same array with 3 instead
            // of 1 in the first slot.
            object[] objValue = new object[6];

            objValue[0] = 1;
            objValue[1] = m_pPost.m_lUID;
            objValue[2] = 14;
            // Only a main castle report has a defender corps UID; every other kind sends 0L in
            // that slot.
            if (m_pPost.m_eBuild == EBuildName.MAIN)
                objValue[3] = m_pPost.m_pDefCorps.m_lUID;
            else
                objValue[3] = 0L;
            objValue[4] = (short)m_pPost.m_eBuild;
            // Normal and large production sites send an empty tag; every other kind, including the
            // main castle, sends the report's tag.
            switch (m_pPost.m_eBuild)
            {
                case EBuildName.WORLD_PRODUCT_FOOD:
                case EBuildName.WORLD_PRODUCT_WOOD:
                case EBuildName.WORLD_PRODUCT_STONE:
                case EBuildName.WORLD_PRODUCT_IRON:
                case EBuildName.WORLD_BIG_PRODUCT_FOOD:
                case EBuildName.WORLD_BIG_PRODUCT_WOOD:
                case EBuildName.WORLD_BIG_PRODUCT_STONE:
                case EBuildName.WORLD_BIG_PRODUCT_IRON:
                    objValue[5] = string.Empty;
                    break;
                default:
                    objValue[5] = m_pPost.m_strTag;
                    break;
            }
            // Result codes 0 to 2 all show the same centre message, code 3 loads cash data from
            // the response, and any other code opens the base error message.
            m_pNet.PushCmd(EProtocol.REQ_POST_SHARE_INFO, true, objValue, (NetData data, ushort ushOutCode) =>
            {
                switch (ushOutCode)
                {
                    case 0:
                    case 1:
                    case 2:
                        m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(84));
                        break;

                    case 3:
                        m_pUser.Load_Cash(data.m_pData);
                        break;

                    default:
                        m_pNet.Start_ErrorMsg_Base(null);
                        break;
                }
            });
        } 
        else
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(0));  // 연맹에 가입해서 세계 연맹 채팅에 참여하여 보세요
        }
    }

    /// <summary>
    /// Unlike Chat_Link there is no guild check; the request is sent only after the player answers
    /// YES to the item popup.
    /// </summary>
    public void Chat_WorldLink()
    {
        m_pSnd.PlayEffSound(1);

        object[] objValue = new object[6];

        objValue[0] = 3;
        objValue[1] = m_pPost.m_lUID;
        objValue[2] = 14;
        if (m_pPost.m_eBuild == EBuildName.MAIN)
            objValue[3] = m_pPost.m_pDefCorps.m_lUID;
        else
            objValue[3] = 0L;
        objValue[4] = (short)m_pPost.m_eBuild;
        switch (m_pPost.m_eBuild)
        {
            case EBuildName.WORLD_PRODUCT_FOOD:
            case EBuildName.WORLD_PRODUCT_WOOD:
            case EBuildName.WORLD_PRODUCT_STONE:
            case EBuildName.WORLD_PRODUCT_IRON:
            case EBuildName.WORLD_BIG_PRODUCT_FOOD:
            case EBuildName.WORLD_BIG_PRODUCT_WOOD:
            case EBuildName.WORLD_BIG_PRODUCT_STONE:
            case EBuildName.WORLD_BIG_PRODUCT_IRON:
                objValue[5] = string.Empty;
                break;
            default:
                objValue[5] = m_pPost.m_strTag;
                break;
        }

        object[] aobjMsg = new object[1];

        // The popup shows the player's own expendable item 15 when it is owned, and otherwise
        // falls back to shop entry 215.
        Bag_Item_Data pData = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 15);
        aobjMsg[0] = (pData != null) ? pData.m_pShop : m_pTool.m_apShop[215];

        m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Buy, 5, aobjMsg, (EMsgBtn eBtn, object objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
            {
                // objValue is captured by the popup callback, so the payload built above is sent
                // unchanged when YES is pressed; any other button sends nothing.
                m_pNet.PushCmd(EProtocol.REQ_POST_SHARE_INFO, true, objValue, (NetData data, ushort ushOutCode) =>
                {
                    switch (ushOutCode)
                    {
                        case 0:
                        case 1:
                        case 2:
                            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(84));
                            break;

                        case 3:
                            m_pUser.Load_Cash(data.m_pData);
                            break;

                        default:
                            m_pNet.Start_ErrorMsg_Base(null);
                            break;
                    }
                });
            }
        });
    }
    #endregion
}
