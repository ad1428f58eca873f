/*
 * Shows one chat message with the sender name, a clickable event icon, a time label placed after
 * the text, and an optional translation. Set_ChatData stores the message and applies the
 * translation preference through Check_Translate. Check_Translate either starts the
 * Start_Translate coroutine or restores the original text, and then resizes the row with Set_UI. A
 * coroutine cannot start while the object is inactive, so the request is flagged as pending and
 * OnEnable replays it. FixedUpdate keeps moving the time label and refreshing its text.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Post_ChetList_Item : Mgr, ITranslateEvent
{
	[ Serializable ]
	private struct SUI
	{
		public Image			imgBG;
		public Text				txtUserName;
		public CustomText		ptxtMsg;
		public Text				txtTime;
		public GameObject		objPosBtn;
		public Button			btnInfo;
	}
	[ SerializeField, Space(10), Header("-- UI --") ]
	private SUI					m_sUI;

	[ Space(5), Header("-- Basic --"), Tooltip("이름 + 채팅 메세지 전체 길이") ]
	[ SerializeField ]
	private float				m_fMaxW;						

	private Post_Chatting		m_pData;
	private bool				m_bTranslate;
	/// <summary>
	/// Set when translation is wanted but the object is inactive, so OnEnable knows to run
	/// Check_Translate later.
	/// </summary>
	private bool				m_bTranslatePending;

	private void OnEnable ()
	{
		// Rows with no message yet are skipped, because Check_Translate reads m_pData.
		if ( m_pData == null )	return;

		// Missing preference defaults to 1, so translation is on unless turned off; re-run only
		// when the setting changed while hidden or a translation was deferred while inactive.
		bool			bOk		= ( PlayerPrefs.GetInt ( "Chat_Translate", 1 ) == 1 ) ? true : false;
		if ( m_bTranslate != bOk || m_bTranslatePending == true )
		{
			m_bTranslate	= bOk;
			Check_Translate ();
		}
	}

	public void Set_ChatData ( Post_Chatting pChatData )
	{
		m_pData					= pChatData;

		m_sUI.txtUserName.text	= m_pData.m_strName;
		string		strMsg		= new StringBuilder ().AppendFormat ( "{0} : {1}", m_pData.m_strName, m_pUtil.Get_ColorCodeChange ( m_pData.m_strMsg ) ).ToString ();
		// An empty sender name is replaced by a red label from the message table; the name display
		// repeats this rule wherever it is set.
		if ( m_pData.m_strName.Length < 1 )		m_sUI.txtUserName.text	= new StringBuilder ().AppendFormat ( "<color=#ff0000>{0}</color>", m_pStr.Get_InterMsg ( 297 ) ).ToString ();

		m_sUI.ptxtMsg.text			= new StringBuilder().AppendFormat ( "{0}", m_pUtil.Get_ColorCodeChange ( m_pData.m_strMsg ) ).ToString ();

		m_bTranslate				= ( PlayerPrefs.GetInt ( "Chat_Translate", 1 ) == 1 ) ? true : false;
		Check_Translate ();

		int				nIconIdx	= 25;
		Regex			rxEvent		= new Regex ( StringList.strRegexEvent );

		// The event test runs on the combined "name : message" string, not on the message alone.
		bool			bEvent		= ( rxEvent.Matches ( strMsg ).Count > 0 );
		if ( bEvent == true )
		{
			Image		imgBtn		= m_sUI.objPosBtn.GetComponent<Image>();
			imgBtn.sprite			= m_pRes.Get_Icon ( EIcon.NORMAL, nIconIdx );
			imgBtn.SetNativeSize ();
		}
		m_sUI.objPosBtn.SetActive ( bEvent );

		Set_UI ();
	}

	private void Set_UI ()
	{
		// Text width is capped at m_fMaxW, and the background is sized from the same width.
		// Example: preferred 500 with max 400 gives text 400 and background 700, since 300 is
		// added.
		float		fWidth			= m_sUI.ptxtMsg.preferredWidth;
		if ( fWidth > m_fMaxW )		fWidth	= m_fMaxW;

		RectTransform		rectItem		= GetComponent<RectTransform>();

		m_sUI.ptxtMsg.rectTransform.sizeDelta		= new Vector2 ( fWidth, m_sUI.ptxtMsg.preferredHeight );
		m_sUI.ptxtMsg.rectTransform.offsetMax		= new Vector2 ( -20, m_sUI.ptxtMsg.rectTransform.offsetMax.y );

		m_sUI.imgBG.rectTransform.sizeDelta			= new Vector2 ( fWidth + 300, m_sUI.ptxtMsg.preferredHeight + 20 );

		// Only the row height changes: the text height plus 20, which matches the background's
		// padding.
		rectItem.sizeDelta							= new Vector2 ( rectItem.sizeDelta.x, m_sUI.ptxtMsg.preferredHeight + 20 );
	}

	private void FixedUpdate ()
	{
		Set_Time ();
	}
	public void Set_Time ()
	{
		if ( m_pData == null )		return;

		long		lTime		= m_pData.m_pSTime.Get_Time ( true );

		// Puts the time label 5 units past the end of the last rendered character, so it follows
		// the message as it wraps or changes.
		float		fPosX		= m_sUI.ptxtMsg.transform.localPosition.x + m_sUI.ptxtMsg.m_rectLastCharPos.x + m_sUI.ptxtMsg.m_rectLastCharPos.width + 5;
		float		fPosY		= m_sUI.txtTime.transform.localPosition.y;
		m_sUI.txtTime.transform.localPosition	= new Vector2 ( fPosX, fPosY );
		m_sUI.txtTime.text		= new StringBuilder().AppendFormat ( "({0})", m_pStr.Get_Time ( 2, lTime ) ).ToString ();
	}

	public void IconClickBtn ()
	{
		if ( m_sUI.ptxtMsg.Is_ClickEvent () == true )		m_sUI.ptxtMsg.Call_FirstEvent ();
	}

#region 번역
	private void Check_Translate ()
	{
		// Pending is true only for the translate-on-but-inactive case, so any other call clears a
		// stale flag.
		m_bTranslatePending	= ( m_bTranslate == true && gameObject.activeInHierarchy == false );
		if ( m_bTranslate == true && gameObject.activeInHierarchy == true )		StartCoroutine ( Start_Translate () );
		else
		{
			m_sUI.txtUserName.text	= m_pData.m_strName;
			if ( m_pData.m_strName.Length < 1 )		m_sUI.txtUserName.text	= new StringBuilder ().AppendFormat ( "<color=#ff0000>{0}</color>", m_pStr.Get_InterMsg ( 297 ) ).ToString ();
			m_sUI.ptxtMsg.text		= new StringBuilder().AppendFormat ( "{0}", m_pUtil.Get_ColorCodeChange ( m_pData.m_strMsg ) ).ToString ();
			Set_UI ();
		}
	}
	
	public void ChangeTranslate ( bool bOriginal )
	{
		// Passing true shows the original text, and passing false shows the translation.
		m_bTranslate		= !bOriginal;
		Check_Translate ();
	}

	private IEnumerator Start_Translate ()
	{
		List<string>		listDelString	= new List<string> ();
		// Codes removed from the message are kept in listDelString, and Get_Pars_TranslateData
		// puts them back into whichever text is shown.
		string				strMsg			= m_pUtil.Get_DelCode_TranslateData ( m_pData.m_strMsg, listDelString );

		if ( m_pData.m_lUID != 0 )
		{
			// The server is asked only for messages with a nonzero UID, no cached translation and
			// non-empty stripped text; every other case falls through to the cached or local path
			// below.
			if (	m_pData.m_strMsgTranslate == null ||
					m_pData.m_strMsgTranslate.Equals ( string.Empty ) == true )
			{
				if ( strMsg.Equals ( string.Empty ) == false )
				{
					object[]		aobj	= new object[4] { -1, m_pData.m_nIdx, m_pUtil.Get_Language_NoToCode ( m_pUser.m_nLanguage ), strMsg };
					m_pNet.PushCmd ( EProtocol.REQ_CHAT_TRANSLATE, true, aobj, delegate ( NetData data, ushort ushOutCode )
					{
						if ( ushOutCode != 0 )
						{
							// The row may be destroyed before the reply arrives; Unity's
							// overloaded == makes a destroyed component compare equal to null.
							if ( this == null )		return;
							strMsg		= string.Empty;
						}
						else
						{
							if ( this == null )		return;
							strMsg		= data.m_pData.ReadInfoString ();
							// The raw translation is cached on the shared message data before the
							// codes are put back, so later rows reuse it without another request.
							m_pData.m_strMsgTranslate	= strMsg;
							strMsg		= m_pUtil.Get_Pars_TranslateData ( strMsg, listDelString );
							Set_UI ();
						}

						// A failed or empty translation falls back to showing the original
						// message.
						if ( strMsg.Length < 1 )
						{
							m_sUI.txtUserName.text	= m_pData.m_strName;
							if ( m_pData.m_strName.Length < 1 )		m_sUI.txtUserName.text	= new StringBuilder ().AppendFormat ( "<color=#ff0000>{0}</color>", m_pStr.Get_InterMsg ( 297 ) ).ToString ();
							m_sUI.ptxtMsg.text		= new StringBuilder().AppendFormat ( "{0}", m_pUtil.Get_ColorCodeChange ( m_pData.m_strMsg ) ).ToString ();
						}
						else
						{
							m_sUI.txtUserName.text	= m_pData.m_strName;
							if ( m_pData.m_strName.Length < 1 )		m_sUI.txtUserName.text	= new StringBuilder ().AppendFormat ( "<color=#ff0000>{0}</color>", m_pStr.Get_InterMsg ( 297 ) ).ToString ();
							// The two-character pair is replaced before the single one; otherwise
							// "\\r\\n" would leave a stray "\\r" in front of the newline.
							strMsg		= strMsg.Replace ( "\\r\\n", "\n" );
							strMsg		= strMsg.Replace ( "\\n", "\n" );
							m_sUI.ptxtMsg.text		= new StringBuilder().AppendFormat ( "{0}", strMsg ).ToString ();
						}
						Set_UI ();
					} );
					yield break;
				}
			}
		}

		// For a zero UID, the locally stripped message is parsed back and shown instead of a
		// translation.
		if ( m_pData.m_lUID != 0 )		strMsg		= m_pData.m_strMsgTranslate;
		strMsg		= m_pUtil.Get_Pars_TranslateData ( strMsg, listDelString );
		if ( strMsg.Length < 1 )
		{
			m_sUI.txtUserName.text	= m_pData.m_strName;
			if ( m_pData.m_strName.Length < 1 )		m_sUI.txtUserName.text	= new StringBuilder ().AppendFormat ( "<color=#ff0000>{0}</color>", m_pStr.Get_InterMsg ( 297 ) ).ToString ();
			m_sUI.ptxtMsg.text		= new StringBuilder().AppendFormat ( "{0}", m_pUtil.Get_ColorCodeChange ( m_pData.m_strMsg ) ).ToString ();
		}
		else
		{
			m_sUI.txtUserName.text	= m_pData.m_strName;
			if ( m_pData.m_strName.Length < 1 )		m_sUI.txtUserName.text	= new StringBuilder ().AppendFormat ( "<color=#ff0000>{0}</color>", m_pStr.Get_InterMsg ( 297 ) ).ToString ();
			strMsg		= strMsg.Replace ( "\\r\\n", "\n" );
			strMsg		= strMsg.Replace ( "\\n", "\n" );
			m_sUI.ptxtMsg.text		= new StringBuilder().AppendFormat ( "{0}", strMsg ).ToString ();
		}
		Set_UI ();
	}
#endregion
}
