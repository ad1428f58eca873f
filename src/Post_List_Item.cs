/*
 * Renders one row of the post list and acts on it. Set_Data stores a post kind and an index into
 * the matching list on m_pUser.m_pPost, then fills the view. USER rows use the chat panel; every
 * other kind uses the shared "etc" panel. Later calls (View_DetailInfo, Read, Get_Item) look the
 * entry up again from m_eKind and m_nPos, so that index must stay valid for its list while the row
 * is shown. A toggle adds multi-selection: View_CheckBox shows or hides it, Select and Set_Select
 * change it, and IS_Check reports it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Post_List_Item : Mgr {

    /// <summary>
    /// Holds every widget reference for both panels. SerializeField lets Unity fill this private
    /// field from the inspector.
    /// </summary>
    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// Decides which list on m_pUser.m_pPost is indexed and which panel is filled.
    /// </summary>
    private EPostKind m_eKind;
    /// <summary>
    /// Index into the list chosen by m_eKind. It is never range-checked here, so a stale index
    /// throws on the first lookup.
    /// </summary>
    private int m_nPos;

    /// <summary>
    /// Both fields are stored before Set_UI because Set_UI reads them. View_CheckBox(false) hides
    /// the toggle and clears it, so a reused row starts unselected.
    /// </summary>
    public void Set_Data(EPostKind eKind, int nPos) {
        m_eKind = eKind;
        m_nPos = nPos;
        View_CheckBox (false);
        Set_UI ( );
    }

    /// <summary>
    /// USER goes to the chat panel. Every other value goes to Set_EtcUI, including kinds that
    /// Set_EtcUI has no case for.
    /// </summary>
    private void Set_UI () {
        switch (m_eKind) {
            case EPostKind.USER:Set_UserUI ();break;
            default:Set_EtcUI ();break;
        }
    }

    #region Set_UI
    /// <summary>
    /// Fills the chat panel from the chat group at m_nPos. Groups of type ONE show a profile
    /// picture and the other party's name. Other types show a fixed icon and a "[tag] label"
    /// header. The first message in m_listChat supplies the preview text and the time. The unread
    /// marker is recounted at the end.
    /// </summary>
    private void Set_UserUI () {
        m_sUI.sChat.objActive.SetActive (true);
        m_sUI.sEtc.objActive.SetActive (false);

        Post_Chatting_Group pGroup = m_pUser.m_pPost.m_listChatGroup[m_nPos];
        // For groups that are not ONE, icons 1 and 2 are hidden and the Mask on icon 0 is turned
        // off, so icon 0 shows its whole sprite.
        if (pGroup.m_eType != EPostMsgGroupType.ONE) {
            m_sUI.sChat.aimgIcon [2].gameObject.SetActive (false);
            m_sUI.sChat.aimgIcon [1].gameObject.SetActive (false);
            m_sUI.sChat.aimgIcon [0].GetComponent<Mask> ( ).enabled = false;
            m_sUI.sChat.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 46);
            switch (pGroup.m_eType) {
                case EPostMsgGroupType.ALL: {
                        // A group with no messages still gets the tag header, but its preview and
                        // time are blanked. This keeps text from a previous use of the row from
                        // showing.
                        if (pGroup.m_listChat.Count < 1) {
                            m_sUI.sChat.txtName.text = string.Empty;
                            if (pGroup != null) {
                                m_sUI.sChat.txtName.text = new System.Text.StringBuilder () .AppendFormat ("[{0}] {1}", pGroup.m_strTag, m_pStr.Get_InterMsg (764)).ToString ();
                            }
                            m_sUI.sChat.ptxtInfo.text = string.Empty;
                            m_sUI.txtTime.text = string.Empty;
                        }
                        else {
                            // Element 0 of m_listChat is the message previewed. Which message that
                            // is depends on how the list was filled.
                            var pChat = pGroup.m_listChat[0];
                            m_sUI.sChat.txtName.text = new System.Text.StringBuilder () .AppendFormat ("[{0}] {1}", pGroup.m_strTag, m_pStr.Get_InterMsg (764)).ToString ();
                            m_sUI.sChat.ptxtInfo.text = new System.Text.StringBuilder () .AppendFormat ("{0}", pChat.m_strMsg).ToString ();
                            m_sUI.txtTime.text = m_pStr.Get_Time (pChat.m_pSTime);
                           }
                    }
                    break;
                // Covers every group type except ALL and ONE. It differs from ALL only when
                // messages exist: a different label and the user count.
                default: {

                        if (pGroup.m_listChat.Count < 1) {
                            m_sUI.sChat.txtName.text = string.Empty;
                            if (pGroup != null) {
                                m_sUI.sChat.txtName.text = new System.Text.StringBuilder () .AppendFormat ("[{0}] {1}", pGroup.m_strTag, m_pStr.Get_InterMsg (764)).ToString ();
                            }
                            m_sUI.sChat.ptxtInfo.text = string.Empty;
                            m_sUI.txtTime.text = string.Empty;
                        }
                        else {
                            var pChat = pGroup.m_listChat[0];
                            // Unlike the ALL case, this header also shows the member count in
                            // parentheses after the tag and the label.
                            m_sUI.sChat.txtName.text = new System.Text.StringBuilder () .AppendFormat ("[{0}] {1} ({2})", pGroup.m_strTag, m_pStr.Get_InterMsg (765), pGroup.m_nUserCnt).ToString ();
                            m_sUI.sChat.ptxtInfo.text = new System.Text.StringBuilder () .AppendFormat ("{0}", pChat.m_strMsg).ToString ();
                            m_sUI.txtTime.text = m_pStr.Get_Time (pChat.m_pSTime);
                        }
                    }
                    break;
            }
        }
        else {
            // For ONE groups, icons 1 and 2 are shown and the Mask on icon 0 is enabled, so the
            // profile picture in icon 1 is clipped to the frame sprite.
            m_sUI.sChat.aimgIcon [2].gameObject.SetActive (true);
            m_sUI.sChat.aimgIcon [1].gameObject.SetActive (true);
            m_sUI.sChat.aimgIcon [0].GetComponent<Mask> ( ).enabled = true;
            m_sUI.sChat.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.USER_PROFILE, 1);
            // Shows the other participant's picture. For example, if the master UID equals the
            // local user's UID, the group's user image is used; otherwise the master image is
            // used.
            m_pRes.Set_ProFileImg (pGroup.m_lMasterUID == m_pUser.m_lUID ? pGroup.m_lUserImg : pGroup.m_lMasterImg, false, m_sUI.sChat.aimgIcon [1]);
            if (pGroup.m_listChat.Count < 1) {
                m_sUI.sChat.txtName.text = string.Empty;
                if (pGroup != null) {
                    m_sUI.sChat.txtName.text = new System.Text.StringBuilder () .AppendFormat ("[{0}] {1}", pGroup.m_strTag, m_pStr.Get_InterMsg (764)).ToString ();
                }
                m_sUI.sChat.ptxtInfo.text = string.Empty;
                m_sUI.txtTime.text = string.Empty;
            }
            else {
                var pChat = pGroup.m_listChat[0];
                // Picks the other participant's name, but compares names rather than UIDs. If the
                // master name equals the local user's name, m_strUserName is shown.
                if (pGroup.m_strMasterName == m_pUser.m_strName) {
                    m_sUI.sChat.txtName.text = new System.Text.StringBuilder () .AppendFormat ("{0}", pGroup.m_strUserName).ToString ();
                }
                else {
                    m_sUI.sChat.txtName.text = new System.Text.StringBuilder () .AppendFormat ("{0}", pGroup.m_strMasterName).ToString ();
                }
                m_sUI.sChat.ptxtInfo.text = new System.Text.StringBuilder () .AppendFormat ("{0}", pChat.m_strMsg).ToString ();
                m_sUI.txtTime.text = m_pStr.Get_Time (pChat.m_pSTime);
            }
        }
        // The etc panel is hidden for USER rows. Its detail text is still cleared so no older text
        // remains in it.
        m_sUI.sEtc.ptxtDetailInfo.text = string.Empty;

        // m_nNoneReadCnt is recomputed before it is read. The unread marker appears only when that
        // count is above zero.
        pGroup.Check_NoneReadCnt ( );
        m_sUI.objReadCheck.SetActive (pGroup.m_nNoneReadCnt > 0);
    }

    /// <summary>
    /// Shows the etc panel and fills it from the entry of the current kind. Each case sets the
    /// icons, title, body, reward marker and unread marker, and records its send time. The time
    /// label is written once after the switch.
    /// </summary>
    private void Set_EtcUI () {
        m_sUI.sChat.objActive.SetActive (false);
        m_sUI.sEtc.objActive.SetActive (true);

        // Icon 0 is made active for every kind here. Only icons 1 and 2 are toggled per case.
        m_sUI.sEtc.aimgIcon [0].gameObject.SetActive (true);
        // Stays null if m_eKind has no case below, and null is then passed to Get_Time.
        Sync_Time pTime = null;
        switch (m_eKind) {
            case EPostKind.SYSTEM: {
                    var pPost = m_pUser.m_pPost.m_listSystem[m_nPos];
                    pTime = pPost.m_pSTime;

                    m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (false);
                    // showMaskGraphic true draws the mask's own image, which carries the sprite
                    // set next. Profile cases set it false so only the clipped picture in icon 1
                    // shows.
                    m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = true;
                    m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 298);
                    m_sUI.sEtc.txtName.text = pPost.m_pMng.m_strTitle;
                    m_sUI.sEtc.ptxtPos.gameObject.SetActive (false);
                    m_sUI.sEtc.ptxtInfo.text = pPost.m_pMng.m_strMsg;
                    m_sUI.sEtc.ptxtDetailInfo.text = string.Empty;
                    // The reward marker shows only when the post carries items (m_bItemCheck) and
                    // they have not been taken (m_bGet false).
                    m_sUI.sEtc.imgGetItem.gameObject.SetActive (pPost.m_bItemCheck && !pPost.m_bGet);

                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.GUILD: {
                    var pPost = m_pUser.m_pPost.m_listGuild[m_nPos];
                    pTime = pPost.m_pSTime;

                    m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = true;
                    m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 298);
                    m_sUI.sEtc.txtName.text = pPost.m_pMng.Get_Title ( );
                    m_sUI.sEtc.ptxtPos.gameObject.SetActive (false);
                    m_sUI.sEtc.ptxtInfo.text = pPost.m_pMng.Get_Post_Guild_Msg ( );
                    m_sUI.sEtc.ptxtDetailInfo.text = string.Empty;
                    m_sUI.sEtc.imgGetItem.gameObject.SetActive (pPost.m_bItemCheck && !pPost.m_bGet);

                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);

                }
                break;
            case EPostKind.WAR: {
                    var pPost = m_pUser.m_pPost.m_listWar[m_nPos];
                    pTime = pPost.m_pSTime;

                    m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = true;
                    // One of two sprites, chosen by whether this post's side (m_ePos) equals the
                    // war's winning side.
                    m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, pPost.m_ePos == pPost.m_pMng.m_eWinPos ? 390 : 391);
                    // Index of the guild to name. If CheckMyPos is true for guild 0, guild 1 is
                    // named; otherwise guild 0 is. For example, true gives nGuild = 1.
                    int nGuild = pPost.m_pMng.m_apGuild [0].CheckMyPos ( ) ? 1 : 0;
                    // If either guild has no users, the title uses template 808 with the chosen
                    // guild's tag and name. Otherwise it uses template 766 with the name of that
                    // guild's first user.
                    if (pPost.m_pMng.m_apGuild [0].m_listUser.Count == 0 || pPost.m_pMng.m_apGuild [1].m_listUser.Count == 0) {
                        m_sUI.sEtc.txtName.text = new System.Text.StringBuilder () .AppendFormat (m_pStr.Get_InterMsg (808)
                            , pPost.m_pMng.m_apGuild [nGuild].m_strTag
                            , pPost.m_pMng.m_apGuild [nGuild].m_strGuild
                            , pPost.Get_Title ( )
                        ).ToString ();
                    } else {
                        var user = pPost.m_pMng.m_apGuild [nGuild].m_listUser[0];
                        string strName = string.Empty;
                        // For REBEL-type IDs the name is read as "a:b". "a" is both the first
                        // index and the shown level; "b" is the second index. For example, "3:2"
                        // uses m_apAIHwangCorps[3][2] and appends "Lv.3". With fewer than two
                        // parts strName stays empty, and int.Parse throws on non-numeric parts.
                        if (m_pMgr.Get_IDToType (user.m_lUID) == EWorldObj_Type.REBEL) {
                            string[] split = user.m_strName.Split (':');
                            if (split.Length >= 2) {
                                strName = new System.Text.StringBuilder () .AppendFormat ("{0} Lv.{1}", m_pTool.m_apAIHwangCorps [int.Parse (split [0])] [int.Parse (split [1])].strName, int.Parse (split [0])).ToString ();
                            }
                        } else {
                            strName = pPost.m_pMng.m_apGuild [nGuild].m_listUser[0].m_strName;
                        }
                        m_sUI.sEtc.txtName.text = new System.Text.StringBuilder () .AppendFormat (m_pStr.Get_InterMsg (766), strName, pPost.Get_Title ( )).ToString ();
                    }
                    m_sUI.sEtc.ptxtPos.gameObject.SetActive (false);
                    m_sUI.sEtc.ptxtInfo.text = pPost.Get_SimpleInfo ( );
                    m_sUI.sEtc.ptxtDetailInfo.text = string.Empty;
                    m_sUI.sEtc.imgGetItem.gameObject.SetActive (false);

                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);

                }
                break;
            case EPostKind.SCOUT: {
                    var pPost = m_pUser.m_pPost.m_listScout[m_nPos];
                    pTime = pPost.m_pSTime;

                    // A MAIN building shows the defender's profile picture with the mask graphic
                    // hidden. Any other building shows a building icon with icons 1 and 2 hidden.
                    if (pPost.m_eBuild == EBuildName.MAIN) {
                        m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (true);
                        m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (true);
                        m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = false;
                        m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.USER_PROFILE, 1);
                        m_pRes.Set_ProFileImg (pPost.m_pDefCorps.m_lProfileImg, false, m_sUI.sEtc.aimgIcon [1]);
                    } else {
                        m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (false);
                        m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (false);
                        m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = true;

                        // All eight resource-building kinds and REVERT_CASHPOINT get the same
                        // sprite. Listed guild and castle buildings get their own sprites.
                        // Anything else is resolved by Get_GuildBuildIcon.
                        switch (pPost.m_eBuild) {
                            case EBuildName.WORLD_PRODUCT_FOOD:
                            case EBuildName.WORLD_PRODUCT_WOOD:
                            case EBuildName.WORLD_PRODUCT_STONE:
                            case EBuildName.WORLD_PRODUCT_IRON:
                            case EBuildName.WORLD_BIG_PRODUCT_FOOD:
                            case EBuildName.WORLD_BIG_PRODUCT_WOOD:
                            case EBuildName.WORLD_BIG_PRODUCT_STONE:
                            case EBuildName.WORLD_BIG_PRODUCT_IRON:
                                m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 331);
                                break;
                            case EBuildName.WORLD_PRODUCT_REVERT_CASHPOINT:
                                m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 331);
                                break;
                            case EBuildName.WORLD_GUILD_ADD_SIZE:
                                m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 286);
                                break;
                            case EBuildName.WORLD_KING_CASTLE:
                                m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 423);
                                break;
                            case EBuildName.WORLD_KING_CASTLE_TOWER:
                                m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 424);
                                break;
                            default:
                                m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_GuildBuildIcon (pPost.m_eBuild);
                                break;
                        }

                        m_sUI.sEtc.aimgIcon [0].gameObject.SetActive (true);
                    }

                    m_sUI.sEtc.txtName.text = m_pStr.Get_InterMsg (285);
                    m_sUI.sEtc.ptxtPos.gameObject.SetActive (false);

                    // Builds "place([x:y])" from the building's label and the stored coordinates.
                    // For example, x = 12 and y = 34 give "label([12:34])".
                    string strPos = new System.Text.StringBuilder () .AppendFormat ("{0}([{1}:{2}])"
                        , m_pStr.Get_Post_Build_Pos (pPost.m_eBuild)
                        , pPost.m_shUserX
                        , pPost.m_shUserY
                    ).ToString ();
                    // With a defender name, the building picks the template: big resource
                    // buildings, guild buildings and the king castle and tower use 805, and all
                    // others use 287. With an empty name, template 806 gets only the position.
                    if (pPost.m_pDefCorps.m_strName.Length > 0) {
                        switch (pPost.m_eBuild) {
                            case EBuildName.WORLD_BIG_PRODUCT_FOOD:
                            case EBuildName.WORLD_BIG_PRODUCT_WOOD:
                            case EBuildName.WORLD_BIG_PRODUCT_STONE:
                            case EBuildName.WORLD_BIG_PRODUCT_IRON:
                            case EBuildName.WORLD_GUILD_MAIN:
                            case EBuildName.WORLD_GUILD_DOMESTIC:
                            case EBuildName.WORLD_GUILD_WAR:
                            case EBuildName.WORLD_GUILD_WAREHOUSE:
                            case EBuildName.WORLD_GUILD_ADD_SIZE:
                            case EBuildName.WORLD_GUILD_SAVE_ARMY:
                            case EBuildName.WORLD_KING_CASTLE:
                            case EBuildName.WORLD_KING_CASTLE_TOWER: {
                                    m_sUI.sEtc.ptxtInfo.text = new System.Text.StringBuilder () .AppendFormat (m_pStr.Get_InterMsg (805)
                                        , pPost.m_pDefCorps.m_strName
                                        , strPos
                                    ).ToString ();
                            }
                            break;
                            default: {
                                    m_sUI.sEtc.ptxtInfo.text = new System.Text.StringBuilder () .AppendFormat (m_pStr.Get_InterMsg (287)
                                        , pPost.m_pDefCorps.m_strName
                                        , strPos
                                    ).ToString ();
                                }
                                break;
                        }

                    }
                    else {
                        m_sUI.sEtc.ptxtInfo.text = new System.Text.StringBuilder () .AppendFormat (m_pStr.Get_InterMsg (806)
                            , strPos
                        ).ToString ();
                    }
                    m_sUI.sEtc.ptxtDetailInfo.text = string.Empty;
                    m_sUI.sEtc.imgGetItem.gameObject.SetActive (false);

                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.SCOUT_ME: {
                    var pPost = m_pUser.m_pPost.m_listSufferScout[m_nPos];
                    // A SCOUT_ME entry is marked read as soon as it is drawn. Because of that, the
                    // unread marker set at the end of this case is always hidden.
                    pPost.m_bRead = true;
                    pTime = pPost.m_pSTime;

                    m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (true);
                    m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (true);
                    m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = false;
                    m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.USER_PROFILE, 1);
                    m_pRes.Set_ProFileImg (pPost.m_lImgIdx, false, m_sUI.sEtc.aimgIcon [1]);
                    m_sUI.sEtc.txtName.text = m_pStr.Get_InterMsg (286);
                    m_sUI.sEtc.ptxtPos.gameObject.SetActive (false);
                    // Two "name([x:y])" strings, one for the scouting user and one for the scouted
                    // building. Template 288 combines them.
                    string userPos = new System.Text.StringBuilder () .AppendFormat ("{0}([{1}:{2}])"
                        , pPost.m_strName
                        , pPost.m_nUserX
                        , pPost.m_nUserY).ToString ();
                    string defPos = new System.Text.StringBuilder () .AppendFormat ("{0}([{1}:{2}])"
                        , m_pStr.Get_Post_Build_Pos (pPost.m_eBuild)
                        , pPost.m_nPosX
                        , pPost.m_nPosY).ToString ();
                    m_sUI.sEtc.ptxtInfo.text = new System.Text.StringBuilder () .AppendFormat (m_pStr.Get_InterMsg (288)
                        , userPos
                        , defPos
                    ).ToString ();
                    m_sUI.sEtc.ptxtDetailInfo.text = string.Empty;
                    m_sUI.sEtc.imgGetItem.gameObject.SetActive (false);

                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.AI: {
                    var pPost = m_pUser.m_pPost.m_listAI[m_nPos];
                    pTime = pPost.m_pSTime;

                    m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = true;
                    // Sprite 293 is used when there is no winner, or when the winner is EXPLORE at
                    // level 1. Sprite 292 is used otherwise.
                    m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, pPost.m_eWinPos == EAtkPos.NONE || (pPost.m_eWinPos == EAtkPos.EXPLORE && pPost.m_nLV == 1) ? 293 : 292);
                    m_sUI.sEtc.txtName.text = pPost.Get_Title ( );
                    m_sUI.sEtc.ptxtPos.gameObject.SetActive (false);
                    m_sUI.sEtc.ptxtInfo.text = pPost.Get_Info ( );
                    m_sUI.sEtc.ptxtDetailInfo.text = string.Empty;
                    m_sUI.sEtc.imgGetItem.gameObject.SetActive (false);

                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.GATHER: {
                    var pPost = m_pUser.m_pPost.m_listGather[m_nPos];
                    // Like SCOUT_ME, a GATHER entry is marked read when drawn, so its unread
                    // marker is hidden below.
                    pPost.m_bRead = true;
                    pTime = pPost.m_pSTime;

                    m_sUI.sEtc.aimgIcon [2].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [1].gameObject.SetActive (false);
                    m_sUI.sEtc.aimgIcon [0].GetComponent<Mask> ( ).showMaskGraphic = true;
                    m_sUI.sEtc.aimgIcon [0].sprite = m_pRes.Get_Icon (EIcon.SHOP_USERSKILL, 331);

                    string strIconTag = string.Empty;
                    // Each resource and its SUPER variant share one token, which is prefixed to
                    // every amount below. A kind with no case keeps an empty token, so amounts
                    // appear bare.
                    switch (pPost.m_eKind) {
                        case EGatherKind.FOOD:
                        case EGatherKind.SUPER_FOOD:
                            strIconTag = "</F>";
                            break;
                        case EGatherKind.WOOD:
                        case EGatherKind.SUPER_WOOD:
                            strIconTag = "</W>";
                            break;
                        case EGatherKind.STONE:
                        case EGatherKind.SUPER_STONE:
                            strIconTag = "</S>";
                            break;
                        case EGatherKind.IRON:
                        case EGatherKind.SUPER_IRON:
                            strIconTag = "</I>";
                            break;
                        case EGatherKind.REVERT_CASHPOINT:
                            strIconTag = "</RC>";
                            break;
                    }

                    m_sUI.sEtc.txtName.text = pPost.Get_BuildName ( );
                    // GATHER is the only kind that shows the position label. Every other case
                    // hides it.
                    m_sUI.sEtc.ptxtPos.gameObject.SetActive (true);
                    m_sUI.sEtc.ptxtPos.text = new System.Text.StringBuilder () .AppendFormat ("[{0}:{1}]", pPost.m_nPosX, pPost.m_nPosY).ToString ();

                    // Produces "label :  token amount" with two spaces after the colon. The count
                    // is cast to long for CommaValue.
                    var sbInfo = new System.Text.StringBuilder () .AppendFormat ("{0} :  {1}{2}"
                        , m_pStr.Get_InterMsg (289)
                        , strIconTag
                        , m_pUtil.CommaValue ((long)pPost.m_nCnt)
                    );
                    m_sUI.sEtc.ptxtInfo.text = sbInfo.ToString ();
                    System.Text.StringBuilder sbDetailInfo = new System.Text.StringBuilder ();
                    // A tax line is added only for a positive amount. An empty tax tag falls back
                    // to message 359; otherwise the text is "[tag] " followed by message 88. The
                    // same rule applies to realm tax below.
                    if (pPost.m_nTaxCnt > 0) {
                        string strTaxTag = string.Empty;
                        if (pPost.m_strTaxTag.Length < 1) {
                            strTaxTag = m_pStr.Get_InterMsg (359);
                        }
                        else {
                            strTaxTag = new System.Text.StringBuilder () .AppendFormat ("[{0}] {1}", pPost.m_strTaxTag, m_pStr.Get_InterMsg (88)).ToString ();
                        }
                        sbDetailInfo.AppendFormat (m_pStr.Get_InterMsg (703)
                            , strTaxTag
                            , strIconTag + m_pUtil.CommaValue ((long)pPost.m_nTaxCnt)
                        );
                    }
                    if (pPost.m_nRealmTaxCnt > 0) {
                        // The newline is appended even when no first tax line was written. Then
                        // the detail text starts with a line break.
                        sbDetailInfo.Append ("\n");
                        string strTaxTag = string.Empty;
                        if (pPost.m_strRealmTaxTag.Length < 1) {
                            strTaxTag = m_pStr.Get_InterMsg (359);
                        }
                        else {
                            strTaxTag = new System.Text.StringBuilder () .AppendFormat ("[{0}] {1}", pPost.m_strRealmTaxTag, m_pStr.Get_InterMsg (88)).ToString ();
                        }
                        // The realm tax line is prefixed with message 643 and a space before the
                        // shared template 703.
                        sbDetailInfo.Append (m_pStr.Get_InterMsg (643));
                        sbDetailInfo.Append (" ");
                        sbDetailInfo.AppendFormat (m_pStr.Get_InterMsg (703)
                            , strTaxTag
                            , strIconTag + m_pUtil.CommaValue ((long)pPost.m_nRealmTaxCnt)
                        );
                    }
                    m_sUI.sEtc.ptxtDetailInfo.text = sbDetailInfo.ToString ();
                    m_sUI.sEtc.imgGetItem.gameObject.SetActive (false);

                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
        }
        // One write covers every kind. Each case only had to store pTime.
        m_sUI.txtTime.text = m_pStr.Get_Time (pTime);
    }

	#endregion

    /// <summary>
    /// Opens the detail screen for this row's kind and passes it the same entry the row shows.
    /// SCOUT_ME, GATHER and any unlisted kind return without opening a screen, saving, or
    /// recounting.
    /// </summary>
    public void View_DetailInfo () {
        if (m_eKind == EPostKind.SCOUT_ME) {
            return;
        }
        switch (m_eKind) {
            case EPostKind.USER:
                // The screen's component is fetched from m_tfNowInter right after State_Change.
                // The call relies on that field already pointing to the screen just opened, so
                // these two steps must stay in this order.
                m_pInter.State_Change (EInterState.Inter_Post_Chatting);
                m_pInter.m_tfNowInter.GetComponent<Inter_Post_Chatting> ( ).Set_ChatGroup (m_pUser.m_pPost.m_listChatGroup[m_nPos]);
                break;
            case EPostKind.SYSTEM:
                m_pInter.State_Change (EInterState.Inter_Post_Detail_Info_Msg);
                m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_Msg> ( ).Set_Data (m_pUser.m_pPost.m_listSystem[m_nPos]);
                break;
            case EPostKind.GUILD:
                m_pInter.State_Change (EInterState.Inter_Post_Detail_Info_Guild);
                m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_Guild> ( ).Set_Data (m_pUser.m_pPost.m_listGuild[m_nPos]);
                break;
            case EPostKind.WAR:
                m_pInter.State_Change (EInterState.Inter_Post_Detail_Info_War);
                m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_War> ( ).Set_Data (m_pUser.m_pPost.m_listWar[m_nPos]);
                break;
            case EPostKind.SCOUT:
                m_pInter.State_Change (EInterState.Inter_Post_Detail_Info_Scout);
                m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_Scout> ( ).Set_Data (m_pUser.m_pPost.m_listScout[m_nPos]);
                break;
            case EPostKind.AI:
                m_pInter.State_Change (EInterState.Inter_Post_Detail_Info_AI);
                m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_AI> ( ).Set_Data (m_pUser.m_pPost.m_listAI[m_nPos]);
                break;
            default:
                return;
        }
        // Runs only after a screen was opened. It saves the post list and recounts unread posts
        // for this kind alone.
        m_pUser.SavePostList ( );
        m_pUser.m_pPost.Check_NoneReadCnt (m_eKind);
    }

    /// <summary>
    /// Setting isOn to false on both show and hide means any change of checkbox mode clears this
    /// row's selection.
    /// </summary>
    public void View_CheckBox (bool bView) {
        m_sUI.pToggle.gameObject.SetActive (bView);
        m_sUI.pToggle.isOn = false;
    }
    /// <summary>
    /// Sets the selection directly. It does not change whether the toggle is visible.
    /// </summary>
    public void Set_Select (bool bCheck) {
        m_sUI.pToggle.isOn = bCheck;
    }

    /// <summary>
    /// Flips the selection. Like Set_Select, it has an effect on IS_Check only while the toggle is
    /// visible.
    /// </summary>
    public void Select () {
        m_sUI.pToggle.isOn = !m_sUI.pToggle.isOn;
    }

    /// <summary>
    /// A hidden toggle never counts as checked, even if isOn is still true from earlier.
    /// </summary>
    public bool IS_Check () {
        return m_sUI.pToggle.gameObject.activeSelf && m_sUI.pToggle.isOn;
    }

    /// <summary>
    /// Marks this row's entry read and hides its unread marker. It does not save the list or
    /// recount unread posts. Callers handle that, as View_DetailInfo does.
    /// </summary>
    public void Read () {
        switch (m_eKind) {
            case EPostKind.USER: {
                    var pPost = m_pUser.m_pPost.m_listChatGroup[m_nPos];
                    // Chat groups go through Set_Read instead of a flag, and the marker is hidden
                    // unconditionally.
                    pPost.Set_Read ( );
                    m_sUI.objReadCheck.SetActive (false);
                }
                break;
            case EPostKind.SYSTEM: {
                    var pPost = m_pUser.m_pPost.m_listSystem[m_nPos];
                    pPost.m_bRead = true;
                    // Derived from the flag just set to true, so the marker ends up hidden. The
                    // same holds for every case below.
                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.GUILD: {
                    var pPost = m_pUser.m_pPost.m_listGuild[m_nPos];
                    pPost.m_bRead = true;
                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.WAR: {
                    var pPost = m_pUser.m_pPost.m_listWar[m_nPos];
                    pPost.m_bRead = true;
                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.SCOUT: {
                    var pPost = m_pUser.m_pPost.m_listScout[m_nPos];
                    pPost.m_bRead = true;
                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.SCOUT_ME: {

                    var pPost = m_pUser.m_pPost.m_listSufferScout[m_nPos];
                    pPost.m_bRead = true;
                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.AI: {
                    var pPost = m_pUser.m_pPost.m_listAI[m_nPos];
                    pPost.m_bRead = true;
                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
            case EPostKind.GATHER: {
                    var pPost = m_pUser.m_pPost.m_listGather[m_nPos];
                    pPost.m_bRead = true;
                    m_sUI.objReadCheck.SetActive (!pPost.m_bRead);
                }
                break;
        }
    }

    /// <summary>
    /// Returns the entry this row shows as an object, so callers must cast it according to the
    /// kind. SYSTEM and any kind without a case fall through to m_listSystem.
    /// </summary>
    public object Get_Item () {
        switch (m_eKind) {
            case EPostKind.USER:
                return m_pUser.m_pPost.m_listChatGroup[m_nPos];
            case EPostKind.GUILD:
                return m_pUser.m_pPost.m_listGuild[m_nPos];
            case EPostKind.WAR:
                return m_pUser.m_pPost.m_listWar[m_nPos];
            case EPostKind.SCOUT:
                return m_pUser.m_pPost.m_listScout[m_nPos];
            case EPostKind.SCOUT_ME:
                return m_pUser.m_pPost.m_listSufferScout[m_nPos];
            case EPostKind.AI:
                return m_pUser.m_pPost.m_listAI[m_nPos];
            case EPostKind.GATHER:
                return m_pUser.m_pPost.m_listGather[m_nPos];
        }
        return m_pUser.m_pPost.m_listSystem[m_nPos];
    }
    #region Struct
    /// <summary>
    /// Chat panel widgets. aimgIcon needs at least three elements, and element 0 must carry a Mask,
    /// or Set_UserUI throws.
    /// </summary>
    [System.Serializable]
    private struct SChatUI {
        public GameObject objActive;
        public Image[] aimgIcon;
        public Text txtName;
        public CustomText ptxtInfo;
    }
    /// <summary>
    /// Etc panel widgets. The same aimgIcon rule applies. ptxtPos is visible only for GATHER, and
    /// imgGetItem only for SYSTEM and GUILD posts with items not yet taken.
    /// </summary>
    [System.Serializable]
    private struct SEtcUI {
        public GameObject objActive;
        public Image[] aimgIcon;
        public CustomText ptxtPos;
        public Text txtName;
        public CustomText ptxtInfo;
        public CustomText ptxtDetailInfo;
        public Image imgGetItem;
    }
    /// <summary>
    /// The root of the serialized UI. txtTime, pToggle and objReadCheck are shared by both panels;
    /// sChat and sEtc are shown one at a time.
    /// </summary>
    [System.Serializable]
    private struct SUI {
        public SChatUI sChat;
        public SEtcUI sEtc;
        public Text txtTime;
        public Toggle pToggle;
        public GameObject objReadCheck;
    }
    #endregion
}
