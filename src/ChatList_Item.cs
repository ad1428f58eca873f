/*
 * Renders one chat message row with optional machine translation, a timestamp that follows the
 * last character, and a shortcut button to shared battle or scout reports. Set_ChatData stores the
 * message and writes the original text. Check_Translate then either keeps that text or starts
 * Start_Translate, which reuses a translation cached on the message data or requests one from the
 * server. Each text change is followed by Set_UI, which sizes the text, background and row to the
 * text. FixedUpdate moves the time label every physics step, and the icon and name buttons open
 * report or user detail views through network requests.
 */
using System.Text.RegularExpressions;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatList_Item : Mgr, ITranslateEvent
{
    [SerializeField]
    private SUI					m_sUI;

    /// <summary>
    /// Upper limit for the message text width used in Set_UI; longer preferred widths are clamped
    /// to this value.
    /// </summary>
    [SerializeField]
    private float				m_fMaxW;

    private Chat_Data			m_pData				= null;
    /// <summary>
    /// Whether this row should show translated text. It is set from the saved setting or from
    /// ChangeTranslate.
    /// </summary>
    private bool				m_bTranslate		= false;
    private bool				m_bEnable			= false;
    /// <summary>
    /// Set when translation is wanted but the row is inactive. Unity cannot start a coroutine on an
    /// inactive object, so OnEnable retries once the row is shown.
    /// </summary>
    private bool				m_bTranslatePending	= false;

    [System.Serializable]
    private struct SUI
    {
        public Image				imgBG;
        public Text					txtUserName;
        public CustomText			ptxtMsg;
        public Text					txtTime;
        public GameObject			objPosBtn;
        public Button				btnInfo;
    }

    private void OnEnable()
    {
        // Rows that have not received a message yet have nothing to translate.
        if( m_pData == null )
        {
            return;
        }

        // The translation setting defaults to on (1) when never saved. The row re-checks only when
        // the setting changed while it was hidden or a translation was deferred while inactive,
        // so no request is repeated on every enable.
        bool bEnable = ( PlayerPrefs.GetInt( "Chat_Translate", 1 ) == 1 ) ? true : false;
        if( m_bTranslate != bEnable || m_bTranslatePending == true )
        {
            m_bTranslate = bEnable;
            Check_Translate();
        }
    }

    public void Set_ChatData( Chat_Data pChatData, OneParamDelegate pCB )
    {
        m_pData = pChatData;
        // The name and message joined here are used only for the event pattern test below and are
        // never displayed.
        string strAllMsg = new System.Text.StringBuilder().AppendFormat( "{0} : {1}", m_pData.m_apUser[0].m_strName, m_pUtil.Get_ColorCodeChange( m_pData.Get_Msg() ) ).ToString();
        m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
        m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", m_pUtil.Get_ColorCodeChange( m_pData.Get_Msg() ) ).ToString();

        m_bTranslate = ( PlayerPrefs.GetInt( "Chat_Translate", 1 ) == 1 ) ? true : false;
        Check_Translate();

        // Messages that match the event pattern use icon 25. Report message types switch to icon
        // 64.
        int nIcon = 25;
        Regex tRegex = new Regex( StringList.strRegexEvent );
        bool bIsPost = tRegex.Matches( strAllMsg ).Count > 0;

        // Battle and scout report types always show the post button, whether or not the text
        // matches the pattern.
        switch( (EGuildChatType)m_pData.m_nType )
        {
            case EGuildChatType.ATK_VICTORY:
            case EGuildChatType.ATK_LOSE:
            case EGuildChatType.DEF_VICTORY:
            case EGuildChatType.DEF_LOSE:
            case EGuildChatType.SCOUT:
            {
                bIsPost = true;
                nIcon = 64;
            }
            break;
        }

        m_sUI.objPosBtn.SetActive( bIsPost );

        if( bIsPost == true )
        {
            Image imgIcon = m_sUI.objPosBtn.GetComponent<Image>();
            imgIcon.sprite = m_pRes.Get_Icon( EIcon.NORMAL, nIcon );
            imgIcon.SetNativeSize();
        }

        Set_UI();
    }

    public string Get_BaseMag()
    {
        return m_pData.Get_Msg();
    }

    private void Set_UI()
    {
        // The width is clamped to m_fMaxW. The background adds 300 to the width and 20 to the
        // height, and the row takes the same height. For example, a preferred size of 150x40 gives
        // a 450x60 background and a row height of 60.
        float fWidth = m_sUI.ptxtMsg.preferredWidth;
        if( fWidth > m_fMaxW )
        {
            fWidth = m_fMaxW;
        }

        RectTransform rect = GetComponent<RectTransform>();
        m_sUI.ptxtMsg.rectTransform.sizeDelta = new Vector2( fWidth, m_sUI.ptxtMsg.preferredHeight );
        // Sets the text's right edge 20 units inside its anchor after the resize.
        m_sUI.ptxtMsg.rectTransform.offsetMax = new Vector2( -20, m_sUI.ptxtMsg.rectTransform.offsetMax.y );

        m_sUI.imgBG.rectTransform.sizeDelta = new Vector2( fWidth + 300, m_sUI.ptxtMsg.preferredHeight + 20 );
        rect.sizeDelta = new Vector2( rect.sizeDelta.x, m_sUI.ptxtMsg.preferredHeight + 20 );
    }

    private void FixedUpdate()
    {
        Set_Time();
    }

    public void Set_Time()
    {
        if( m_pData == null )
        {
            return;
        }

        // Time of the message as returned by Get_Time(true), formatted below with style 2 inside
        // parentheses.
        long lTime = m_pData.m_pTime.Get_Time( true );

        // Places the time label 5 units past the right edge of the last rendered character, so it
        // moves with the end of the message.
        float fWidth = m_sUI.ptxtMsg.transform.localPosition.x + m_sUI.ptxtMsg.m_rectLastCharPos.x + m_sUI.ptxtMsg.m_rectLastCharPos.width + 5.0f;
        float fHeight = m_sUI.txtTime.transform.localPosition.y;

        m_sUI.txtTime.transform.localPosition = new Vector2( fWidth, fHeight );

        m_sUI.txtTime.text = new System.Text.StringBuilder().AppendFormat( "({0})", m_pStr.Get_Time( 2, lTime ) ).ToString();
    }

    public void IconClickBtn()
    {
        // Guild chat opens reports with view modes 0 and 1, other channels with 2 and 3. Messages
        // of any other type fall through to the text's first event.
        if( m_pData.m_ePos == EChattingPos.GUILD )
        {
            switch( (EGuildChatType)m_pData.m_nType )
            {
                case EGuildChatType.ATK_VICTORY:
                case EGuildChatType.ATK_LOSE:
                case EGuildChatType.DEF_VICTORY:
                case EGuildChatType.DEF_LOSE:
                    View_Post( 0 );		return;
                case EGuildChatType.SCOUT:
                    View_Post( 1 );		return;
            }
        }
        else
        {
            switch( (EGuildChatType)m_pData.m_nType )
            {
                case EGuildChatType.ATK_VICTORY:
                case EGuildChatType.ATK_LOSE:
                case EGuildChatType.DEF_VICTORY:
                case EGuildChatType.DEF_LOSE:
                    View_Post( 2 );		return;
                case EGuildChatType.SCOUT:
                    View_Post( 3 );		return;
            }
        }

        m_sUI.ptxtMsg.Call_FirstEvent();
    }

    private void View_Post( int nMode )
    {
        m_pSnd.PlayEffSound( 1 );
        // Request payload: view mode, shared post id, a zero, the second user's id, a level or
        // building value, and a tag.
        object[] aObj = new object[6];
        aObj[0] = nMode;
        aObj[1] = m_pData.m_lPostUID;
        aObj[2] = 0;
        aObj[3] = m_pData.m_apUser[1].m_lUID;
        short nLv = 1;

        // When the second user has no id, its name field carries a number. It is parsed for slot 4
        // and the switch below; short.Parse throws if that name is not numeric.
        if( m_pData.m_apUser[1].m_lUID == 0 )
        {
            nLv = short.Parse( m_pData.m_apUser[1].m_strName );
        }

        aObj[4] = nLv;

        // The listed world production building values send an empty tag. Every other value sends
        // the second user's tag.
        switch( (EBuildName)nLv )
        {
            case EBuildName.WORLD_PRODUCT_FOOD:
            case EBuildName.WORLD_PRODUCT_WOOD:
            case EBuildName.WORLD_PRODUCT_STONE:
            case EBuildName.WORLD_PRODUCT_IRON:
            case EBuildName.WORLD_BIG_PRODUCT_FOOD:
            case EBuildName.WORLD_BIG_PRODUCT_WOOD:
            case EBuildName.WORLD_BIG_PRODUCT_STONE:
            case EBuildName.WORLD_BIG_PRODUCT_IRON:
            {
                aObj[5] = string.Empty;
            }
            break;

            default:
            {
                aObj[5] = m_pData.m_apUser[1].m_strTag;
            }
            break;
        }

        m_pNet.PushCmd( EProtocol.REQ_POST_SHARE_INFO, true, aObj, ( NetData data, ushort ushOutCode ) =>
        {
            // Reply code 0 or 2 loads the data as a war report, and 1 loads it as a scout report.
            // Any other code opens nothing.
            switch( ushOutCode )
            {
                case 0:
                {
                    Post_War pData = new Post_War();
                    pData.DataLoad( data.m_pData );
                    m_pInter.State_Change( EInterState.Inter_Post_Detail_Info_War, false );
                    m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_War>().Set_Data( pData, false );
                }
                break;


                case 1:
                {
                    Post_Scout pData = new Post_Scout();
                    pData.DataLoad( data.m_pData );
                    m_pInter.State_Change( EInterState.Inter_Post_Detail_Info_Scout, false );
                    m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_Scout>().Set_Data( pData, false );
                }
                break;

                case 2:
                {
                    Post_War pData = new Post_War();
                    pData.DataLoad( data.m_pData );
                    m_pInter.State_Change( EInterState.Inter_Post_Detail_Info_War, false );
                    m_pInter.m_tfNowInter.GetComponent<Inter_Post_Detail_Info_War>().Set_Data( pData, false );
                }
                break;
            }
        } );
    }

    // 번역 체크
    private void Check_Translate()
    {
        // When IS_Translate is true, the original text is shown and no translation is requested.
        if( m_pData.IS_Translate() == true )
        {
            m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
            m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", m_pUtil.Get_ColorCodeChange( m_pData.Get_Msg() ) ).ToString();
            Set_UI();
        }
        else
        {
            // Translation starts only when it is wanted and the row is active in the hierarchy.
            // Otherwise the original text is shown, and the pending flag records whether OnEnable
            // should try again.
            if( m_bTranslate == true && gameObject.activeInHierarchy == true )
            {
                m_bTranslatePending = false;
                StartCoroutine( Start_Translate() );
            }
            else
            {
                m_bTranslatePending = m_bTranslate;
                m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
                m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", m_pUtil.Get_ColorCodeChange( m_pData.Get_Msg() ) ).ToString();
                Set_UI();
            }
        }
    }

    // 체크
    public void ChangeTranslate( bool bOriginal )
    {
        // Passing true turns translation off and false turns it on; the row is redrawn either way.
        m_bTranslate = !bOriginal;
        Check_Translate();
    }

    // 다른 클래스에서 설정
    public void Set_Msg( string strMsg )
    {
        // An empty string falls back to the original message with its colour codes converted.
        if( strMsg.Length < 1 )
        {
            m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
            m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", m_pUtil.Get_ColorCodeChange( m_pData.Get_Msg() ) ).ToString();
        }
        else
        {
            m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
            m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", strMsg ).ToString();
        }

        Set_UI();
    }

    // 번역 하기
    private IEnumerator Start_Translate()
    {
        // Get_DelCode_TranslateData fills listDelString while producing the text that is sent. The
        // same list is later given to Get_Pars_TranslateData along with the translated text.
        List<string> listDelString	= new List<string>();
        string strMsg				= m_pUtil.Get_DelCode_TranslateData( m_pData.Get_Msg(), listDelString );

        // A server request is made only when no translation is cached on the message and the
        // stripped text is not empty. Every other case reads the cached value.
        if( ( m_pData.m_strMsgTranslate == null || m_pData.m_strMsgTranslate.Equals( string.Empty ) == true ) && strMsg.Equals( string.Empty ) == false )
        {
            object[] aObj = new object[4];
            aObj[0] = m_pData.m_ePos;
            aObj[1] = m_pData.m_nIdx;
            aObj[2] = m_pUtil.Get_Language_NoToCode( m_pUser.m_nLanguage );
            aObj[3] = strMsg;

            m_pNet.PushCmd( EProtocol.REQ_CHAT_TRANSLATE, true, aObj, ( NetData data, ushort ushOutCode ) =>
            {
                if( ushOutCode == (ushort)ERROR_ProtocolCode.Success )
                {
                    // The reply can arrive after the row is destroyed. Unity's overloaded equality
                    // makes a destroyed component equal null, so the callback returns before
                    // touching the UI.
                    if( this == null )
                    {
                        return;
                    }

                    strMsg = data.m_pData.ReadInfoString();
                    // The raw server text is cached on the message data, so later calls for the
                    // same message take the cache branch instead of sending another request.
                    m_pData.m_strMsgTranslate = strMsg;

                    strMsg = m_pUtil.Get_Pars_TranslateData( strMsg, listDelString );
                    Set_UI();
                }
                else
                {
                    if( this == null )
                    {
                        return;
                    }

                    strMsg = string.Empty;
                }

                // An empty result, including one from a failed request, shows the original message
                // instead.
                if( strMsg.Length < 1 )
                {
                    m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
                    m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", m_pUtil.Get_ColorCodeChange( m_pData.Get_Msg() ) ).ToString();
                }
                else
                {
                    // The four-character \r\n sequence is replaced before \n, so no literal \r
                    // text is left in front of the new line break.
                    strMsg = strMsg.Replace( "\\r\\n", "\n" );
                    strMsg = strMsg.Replace( "\\n", "\n" );
                    m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
                    m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", strMsg ).ToString();
                }

                Set_UI();
            } );
        }
        else
        {
            strMsg = m_pData.m_strMsgTranslate;
            strMsg = m_pUtil.Get_Pars_TranslateData( strMsg, listDelString );

            if( strMsg.Length < 1 )
            {
                m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
                m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", m_pUtil.Get_ColorCodeChange( m_pData.Get_Msg() ) ).ToString();
            }
            else
            {
                strMsg = strMsg.Replace( "\\r\\n", "\n" );
                strMsg = strMsg.Replace( "\\n", "\n" );
                m_sUI.txtUserName.text = m_pData.m_apUser[0].m_strName;
                m_sUI.ptxtMsg.text = new System.Text.StringBuilder().AppendFormat( "{0}", strMsg ).ToString();
            }

            Set_UI();
        }

        // Every step runs before this yield, so the coroutine ends on the next frame. A server
        // reply is handled later in the callback.
        yield return null;
    }

    public void User_InfoBtn()
    {
        // While the post button is visible, a name click acts like an icon click. Other non-zero
        // message types open nothing.
        if( m_sUI.objPosBtn.activeSelf == true )
        {
            IconClickBtn();
            return;
        }
        else if( m_pData.m_nType != 0 )
        {
            return;
        }

        Default_User_Data pUserData = new Default_User_Data();
        pUserData.m_lUID = m_pData.m_apUser[0].m_lUID;
        // Loads the sender's details and opens the user detail view only on success.
        pUserData.Check_UserInfo( 0, ( int nCode ) =>
        {
            if( nCode == (int)ERROR_ProtocolCode.Success )
            {
                m_pInter.State_Change( EInterState.Inter_UserDetailInfo, false );
                m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User( pUserData );
            }
        } );
    }
}
