/*
 * Runs a chat screen with two channels, 0 for all players and 1 for the guild, selected by
 * m_nChatPos. Set_Active resets input and per-channel bounds, then opens the channel saved in
 * PlayerPrefs through Set_Change_ChatListBtn. Channel 0 is first fetched from the server, and
 * Set_List then lays out one row per message plus a date separator wherever the day changes.
 * OnScrollValueChange pages in more messages once the list is dragged past a threshold, guarded by
 * abLoad and alEnd. SendBtn posts a message and merges the echoed message into the user's list.
 * The translation toggle is kept in PlayerPrefs and pushed to every row.
 */
using System.Collections.Generic;
using GlobalDefine;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Chatting : Mgr, IInterEvent
{
	#region System variable
	[SerializeField] UITItle		m_pTitle;
	[SerializeField] SUI			m_sUI;

	[SerializeField] Sprite[]		m_aspBtnBg;
	[SerializeField] InputField		m_inputText;

	[SerializeField] RectTransform	m_rtfMask;
	[SerializeField] RectTransform	m_rtfList;
	[SerializeField] RectTransform	m_rtfUpLoad;
	[SerializeField] RectTransform	m_rtfChatList;
	[SerializeField] RectTransform	m_rtflineList;
	[SerializeField] RectTransform	m_rtfDayLine;
	[SerializeField] RectTransform	m_rtfPrefab;

	/// <summary>
	/// Per-channel bounds, indexed by m_nChatPos. lStartUID holds the index of the first list entry
	/// at the last refresh, and Set_List uses it to measure how much content now lies beyond that
	/// entry.
	/// </summary>
	SPosition[]						m_asPos	= new SPosition[ 2 ]{
																new SPosition(),
																new SPosition(),
															};
	/// 0 : ALL,	1 : Guild
	bool[]							abLoad	= new bool[ 2 ]{ false, false };
	/// <summary>
	/// List count at the last paging request, per channel. A further request is skipped while the
	/// count is unchanged, and the count is reset to 0 when a channel is opened.
	/// </summary>
	long[]							alEnd	= new long[ 2 ]{ 0, 0 };
	/// <summary>
	/// Rows registered through Add_List; cleared on every channel switch.
	/// </summary>
	public List<TransData>			m_listTransChat	= new List<TransData>();

	int								m_nChatPos;
	#endregion

	#region System function
	#endregion

	#region User function
	public void Set_Active(){
		gameObject.SetActive( true );

		UtilClass.Initialize( abLoad );
		m_inputText.text = string.Empty;
		m_inputText.placeholder.GetComponent<Text>().text	= m_pStr.Get_InputHideText( EInputTextMode.CHATTING );

		m_asPos[ 0 ].v2Position = Vector2.zero;
		if ( 0 < m_pUser.m_listChat_All.Count ){
			m_asPos[ 0 ].lStartUID = m_pUser.m_listChat_All[ 0 ].m_nIdx;
			m_asPos[ 0 ].lEndUID = m_pUser.m_listChat_All[ m_pUser.m_listChat_All.Count-1 ].m_nIdx;
		}
		else{
			m_asPos[ 0 ].lStartUID = 0;
			m_asPos[ 0 ].lEndUID = 0;
		}

		m_asPos[ 1 ].v2Position = Vector2.zero;
		if ( 0 < m_pUser.m_listChat_Guild.Count ){
			m_asPos[ 1 ].lStartUID = m_pUser.m_listChat_Guild[ 0 ].m_nIdx;
			m_asPos[ 1 ].lEndUID = m_pUser.m_listChat_Guild[ m_pUser.m_listChat_Guild.Count-1 ].m_nIdx;
		}
		else{
			m_asPos[ 1 ].lStartUID = 0;
			m_asPos[ 1 ].lEndUID = 0;
		}

		// -1 matches neither channel, so the following call never returns early and the guild
		// fallback can continue with channel 0.
		m_nChatPos = -1;
		Set_Change_ChatListBtn( PlayerPrefs.GetInt( "ChatViewPos", 0 ) );
	}

	public void BackCall(){
		gameObject.SetActive( true );

		Set_UI();
		Set_List();
	}
	public void UI_Reset(){
		Set_UI();
		Set_List();
	}

	public void CloseBtn(){
		m_pInter.Back_StateChange();
	}

	void Set_UI(){
		m_pTitle.Set_Title( m_pStr.Get_InterMsg( 169 ) );
		for ( int i = m_sUI.sTab.Length-1; -1 < i; --i )
		{
			// The selected tab uses the second background sprite and is raised by 5 units.
			int nBGIndex		= m_nChatPos == i ? 1:0;
			m_sUI.sTab[ i ].imgBG.sprite = m_aspBtnBg[ nBGIndex ];
			m_sUI.sTab[ i ].imgBG.rectTransform.anchoredPosition = new Vector2( m_sUI.sTab[ i ].imgBG.rectTransform.anchoredPosition.x, m_nChatPos == i ? 5f:0f );
		}

		// Defaults to 1; 0 means translation is off and the button is drawn with the gray
		// material.
		int nCache	= PlayerPrefs.GetInt( "Chat_Translate", 1 );
		m_sUI.sTransBtn.imgBG.material = ( nCache == 0 ) ? m_pRes.m_matGray : null;

		m_sUI.sTab[ 0 ].txtLabel.text	= m_pStr.Get_InterMsg( 476 );
		m_sUI.sTab[ 1 ].txtLabel.text	= m_pStr.Get_InterMsg( 88 );

		m_sUI.sTransBtn.txtLabel.text	= m_pStr.Get_InterMsg( 667 );
		m_sUI.sSendBtn.txtLabel.text	= m_pStr.Get_InterMsg( 648 );
	}

	public void					SendBtn(){
		// Empty input sends nothing and leaves the scroll position alone.
		if ( m_inputText.text.Length < 1 )
			return;

		m_pSnd.PlayEffSound( 1 );
		object[]	aobjData = new object[ 2 ];
		aobjData[ 0 ] = m_nChatPos;
		aobjData[ 1 ] = m_inputText.text;
		m_pNet.PushCmd( EProtocol.REQ_CHAT_SEND, true, aobjData, ( NetData data, ushort ushOutCode ) => {
			switch ( ushOutCode ){
			case (ushort)EResultLabel.SUCCESS :
				// The reply starts with an 8-bit channel code. Any value other than 0 or 1 adds no
				// message, but the list is still rebuilt.
				int			nReceivedMode	= data.m_pData.ReadInt8();
				Chat_Data	pData			= new Chat_Data();
				switch ( nReceivedMode ){
				case 0 :	/* All */
					pData.Load_AllChat( data.m_pData );
					m_pUser.AddAllChat( pData );
					m_pUser.SortChat();
					break;
				case 1 :	/* 길드 */
					pData.Load_GuildChat( data.m_pData );
					m_pUser.AddGuildChat( pData );
					m_pUser.SortGuildChat();
					break;
				}

				Set_List();
				break;
			case (ushort)EResultLabel.SYNCRO_ERROR :
				break;
			case (ushort)EResultLabel.CHAT_SEND_ERR :{
				object[]	aobjMsg = new object[ 1 ];
				// The reply carries a wait in seconds-style units that is added to the current
				// time; for example, time 1000 and wait 30 give a countdown ending at 1030 in the
				// popup.
				long		lCoolTime = data.m_pData.ReadInt32();
				Sync_Time	pSyncTime = new Sync_Time( true );
							lCoolTime = m_pUtil.GetCurTime() + lCoolTime;
							pSyncTime.Set_Time( ( int )lCoolTime );
							aobjMsg[ 0 ] = pSyncTime;
				m_pMsg.Set_Msg( EMsgPopup.Msg_SyncYes, 94, aobjMsg, ( EMsgBtn eBtn, object objMsg ) => {
					if ( eBtn == EMsgBtn.YES ){
					}
				});
				break;
				}
			default :
				m_pNet.Start_ErrorMsg_Base( null );
				break;
			}
		});

		// The input is cleared as soon as the request is queued, because its text has already been
		// copied into aobjData.
		m_inputText.text = string.Empty;

		// ScrollRect treats 0 as the bottom end, so a value below 0 asks for the newest end of the
		// list.
		m_rtfMask.GetComponent<ScrollRect>().verticalNormalizedPosition = -0.1f;
	}

	void						Destroy_DayLine(){
		for ( int i = m_rtflineList.childCount-1; -1 < i; --i ){
			Destroy( m_rtflineList.GetChild( i ).gameObject );
		}
	}

	void						Set_List(){
		List< Chat_Data >	pList = m_pUser.m_listChat_All;
		if ( m_nChatPos == 1 )
			pList = m_pUser.m_listChat_Guild;

		int		nLen = pList.Count;
		// The loop below reads child i for each entry, so this call must leave at least nLen
		// children under m_rtfChatList.
		m_pUtil.Load_Prefab_List( pList.Count, m_rtfChatList, m_rtfPrefab );

		for ( int i = m_rtflineList.childCount-1; -1 < i; --i ){
			Destroy( m_rtflineList.GetChild( i ).gameObject );
		}

		Vector3		v3Item		= Vector3.zero;
		// Running y offset for the next row, starting 5 units in.
		Vector3		v3Temp		= new Vector3( 0, 5f, 0 );
		float		fStartPos_Y	= 0;
		int			nYear,nMonth,nDay;
					nYear		= nMonth	= nDay		= 0;
		int			nHour,nMinute,nSecond;
					nHour		= nMinute	= nSecond	= 0;
		// The first entry's date seeds the day comparison; an empty list leaves all fields at 0.
		if ( 0 < nLen )
			pList[ 0 ].m_pTime.Get_Day( out nYear, out nMonth, out nDay, out nHour, out nMinute, out nSecond );

		int			nLineCount	=  0;
		for ( int i = 0; i < nLen; ++i ){
			RectTransform	rtItem = m_rtfChatList.GetChild( i ).GetComponent<RectTransform>();
			rtItem.name = new System.Text.StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtItem.anchoredPosition = v3Temp;
			rtItem.localScale = Vector3.one;
			ChatList_Item	pChatItem	= rtItem.GetComponent<ChatList_Item>();
			pChatItem.Set_ChatData( pList[ i ], Add_List );

			// Step for this row: its height plus 5 units of spacing.
			v3Item = new Vector3( 0, rtItem.sizeDelta.y + 5f, 0 );

			bool		bDayLine	= false;
			int			nPrevDay	= nDay;
			int			nPrevMon	= nMonth;
			int			nPrevYear	= nYear;

			if ( i < nLen-1 ){
				int		nSafe;
				// Compares the next entry's date with the current one. A change puts a separator
				// after the current row, labelled with the current row's month and day.
				pList[ i+1 ].m_pTime.Get_Day( out nYear, out nMonth, out nDay, out nSafe, out nHour, out nMinute );
				bDayLine = nPrevDay != nDay || nPrevMon != nMonth || nPrevYear != nYear;
				if ( bDayLine ){
					++nLineCount;
				}
			}
			else{
				// The last row gets a separator only if at least one date change occurred earlier
				// in the list.
				bDayLine = 0 < nLineCount;
			}
			
			if ( bDayLine ){
				RectTransform		rtTemp	= Instantiate( m_rtfDayLine );
									rtTemp.SetParent( m_rtflineList.transform );
									rtTemp.name = "Line";
									rtTemp.anchoredPosition = v3Temp + v3Item;
									rtTemp.offsetMax = new Vector2( 0, rtTemp.offsetMax.y );
				ChatDayLine_Item	pDayLine	= rtTemp.GetComponent<ChatDayLine_Item>();
									pDayLine.Set_Day( nPrevMon, nPrevDay );
									rtTemp.localScale = Vector3.one;

				// The separator's height plus 5 is added to this row's step, so the next row
				// starts below it.
				v3Item += new Vector3( 0, rtTemp.sizeDelta.y + 5f, 0 );
			}

			// Each row whose index exceeds the stored start index adds its full step to
			// fStartPos_Y.
			if ( pList[ i ].m_nIdx > m_asPos[ m_nChatPos ].lStartUID )
				fStartPos_Y += v3Item.y;

			v3Temp += v3Item;
		}

		// The content height is at least the mask height, so a short list still fills the view.
		float	fMaxTempY = v3Temp.y;
		if ( fMaxTempY < m_rtfMask.rect.height )
			fMaxTempY = m_rtfMask.rect.height;

		m_rtfList.sizeDelta = new Vector2( m_rtfList.sizeDelta.x, fMaxTempY );

		// The list is shifted only when it is already scrolled (y below 0). Updating lStartUID
		// afterwards means the next rebuild measures only entries beyond the current first one.
		if ( 0 < pList.Count && 0 < fStartPos_Y ){
			if ( m_rtfList.anchoredPosition.y < 0 ){
				if ( m_rtfList.anchoredPosition.y < 0 )
					m_rtfList.anchoredPosition -= new Vector2( 0, fStartPos_Y );
				m_asPos[ m_nChatPos ].lStartUID = pList[ 0 ].m_nIdx;
			}
		}
	}

	public void					Set_Translate(){
		m_pSnd.PlayEffSound( 1 );
		int		nCachePrev	= PlayerPrefs.GetInt( "Chat_Translate", 1 );
		// Flips between 1 and 0; for example, a stored 1 becomes 0 and switches translation off.
		int		nCache		= 1 - nCachePrev;
		PlayerPrefs.SetInt( "Chat_Translate", nCache );
		m_sUI.sTransBtn.imgBG.material = ( nCache == 0 ) ? m_pRes.m_matGray : null;
		for ( int i = m_rtfChatList.childCount-1; -1 < i; --i ){
			ITranslateEvent		pEvent	= m_rtfChatList.GetChild( i ).GetComponent<ITranslateEvent>();
			// Each row must carry an ITranslateEvent component.
			pEvent.ChangeTranslate( nCache == 0 );
		}

		// Rebuilt because translated text can change row heights.
		Set_List();
	}

	public void					Set_Change_ChatListBtn( int nPos ){
		if ( m_nChatPos == nPos )
			return;

		m_pSnd.PlayEffSound( 1 );
		// Guild grade 0 cannot open the guild tab. The saved channel falls back to 0, and the call
		// returns if a channel is already shown; on first open (-1) it continues with channel 0.
		if ( nPos == 1
			&& ( int )m_pUser.m_pGuild.m_eGrade == 0 )
		{
			m_pMsg.Set_CenterMsg( m_pStr.Get_CenterMsg( 0 ) );
			PlayerPrefs.SetInt( "ChatViewPos", 0 );
			nPos = 0;
			if ( m_nChatPos != -1 )
				return;
		}

		m_nChatPos = nPos;
		m_rtfList.anchoredPosition = Vector2.zero;

		m_listTransChat.Clear();

		// Clears the paging guard so the new channel can page again.
		alEnd[ nPos ] = 0;
		Set_UI();
		switch ( nPos ){
		case 0 :
			// Channel 0 is reloaded from the server starting at 0, and the bounds and saved
			// channel are set in the callback. Channel 1 uses the guild list already held.
			m_pUser.Chat_List_All( 0, delegate( int nCode ) {
				PlayerPrefs.SetInt( "ChatViewPos", m_nChatPos );

				if ( 0 < m_pUser.m_listChat_All.Count ){
					m_asPos[ nPos ].lStartUID = m_pUser.m_listChat_All[ 0 ].m_nIdx;
					m_asPos[ nPos ].lEndUID = m_pUser.m_listChat_All[ m_pUser.m_listChat_All.Count-1 ].m_nIdx;
				}
				else{
					m_asPos[ nPos ].lStartUID = 0;
					m_asPos[ nPos ].lEndUID = 0;
				}
				Set_List();
			});
			break;
		case 1 :
			PlayerPrefs.SetInt( "ChatViewPos", m_nChatPos );

			if ( 0 < m_pUser.m_listChat_Guild.Count ){
				m_asPos[ nPos ].lStartUID = m_pUser.m_listChat_Guild[ 0 ].m_nIdx;
				m_asPos[ nPos ].lEndUID = m_pUser.m_listChat_Guild[ m_pUser.m_listChat_Guild.Count-1 ].m_nIdx;
			}
			else{
				m_asPos[ nPos ].lStartUID = 0;
				m_asPos[ nPos ].lEndUID = 0;
			}
			Set_List();
			break;
		}
	}

	public void OnScrollValueChange(){
		// Threshold is minus the overflow beyond the mask, minus the load marker's y. For example,
		// a height of 1000, a mask of 600 and a marker at 50 give -450, and dragging below -450
		// pages.
		float	fMax	= -( m_rtfList.sizeDelta.y - m_rtfMask.rect.height ) - m_rtfUpLoad.anchoredPosition.y;
		if ( m_rtfList.anchoredPosition.y < fMax ){
			switch ( m_nChatPos ){
			case 0 :
				// Pages only when no request is pending, more than 9 entries exist and the count
				// changed since the last request; the last entry's index is sent.
				if ( !abLoad[ 0 ] && 9 < m_pUser.m_listChat_All.Count && alEnd[ 0 ] != m_pUser.m_listChat_All.Count ){
					abLoad[ 0 ] = true;
					alEnd[ 0 ] = m_pUser.m_listChat_All.Count;
					m_pUser.Chat_List_All(  m_pUser.m_listChat_All[ m_pUser.m_listChat_All.Count-1 ].m_nIdx, delegate( int nCode ) {
						// The list is redrawn only if this channel is still shown when the reply
						// arrives, but the bounds are updated either way.
						if ( m_nChatPos == 0 ){
							Set_UI();
							Set_List();
						}
						m_asPos[ 0 ].lStartUID = m_pUser.m_listChat_All[ 0 ].m_nIdx;
						m_asPos[ 0 ].lEndUID = m_pUser.m_listChat_All[ m_pUser.m_listChat_All.Count-1 ].m_nIdx;
					});
				}
				break;
			case 1 :
				if ( !abLoad[ 1 ] && 9 < m_pUser.m_listChat_Guild.Count && alEnd[ 1 ] != m_pUser.m_listChat_Guild.Count ){
					abLoad[ 1 ] = true;
					alEnd[ 1 ] = m_pUser.m_listChat_Guild.Count;
					m_pUser.Chat_List_Guild(  m_pUser.m_listChat_Guild[ m_pUser.m_listChat_Guild.Count-1 ].m_nIdx, delegate( int nCode ) {
						if ( m_nChatPos == 1 ){
							Set_UI();
							Set_List();
						}
						m_asPos[ 1 ].lStartUID = m_pUser.m_listChat_Guild[ 0 ].m_nIdx;
						m_asPos[ 1 ].lEndUID = m_pUser.m_listChat_Guild[ m_pUser.m_listChat_Guild.Count-1 ].m_nIdx;
					});
				}
				break;
			}
		}
		else{
			// Moving back inside the threshold re-arms paging for both channels.
			abLoad[ 0 ] = false;
			abLoad[ 1 ] = false;
		}
	}

	/// 번역하기 위한 리스트에 Add 된다
	public void Add_List( object objTemp ){
		// A row already in the list, matched by reference, is ignored.
		ChatList_Item	pTemp = ( ChatList_Item )objTemp;
		for ( int i = m_listTransChat.Count-1; -1 < i; --i )
		{
			if ( m_listTransChat[ i ].pData == pTemp )
				return;
		}

		TransData	pData	= new TransData();
					pData.pData = ( ChatList_Item )objTemp;
					// Keeps the row's base message text alongside the row.
					pData.strData = ( ( ChatList_Item )objTemp ).Get_BaseMag();
		m_listTransChat.Add( pData );
	}
	#endregion

	#region Editor Struct
	[System.Serializable] struct SBtnUI{
		public Image		imgBG;
		public Text			txtLabel;
	};

	struct SPosition{
		public Vector2		v2Position;
		public long			lStartUID;
		public long			lEndUID;
	};
	[System.Serializable] struct SUI {
		public SBtnUI[]		sTab;
		public SBtnUI		sTransBtn;
		public SBtnUI		sSendBtn;
	}
	#endregion
}

/// <summary>
/// Pairs a chat row with its base message text for translation.
/// </summary>
public class TransData{
	public string			strData;
	public ChatList_Item	pData;
}
