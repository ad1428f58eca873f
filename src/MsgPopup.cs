/*
 * Runs one persistent overlay manager for a single modal message popup, a deferred level-up
 * message, a one-line tooltip box, center and system messages, a connection indicator, and the
 * center and talk overlay layers. Set_Msg stores a request in m_pMsgData. Start_MsgPop clears the
 * popup container, instantiates the prefab named after the message type and passes it the message
 * number and values. The Yes, No and Etc handlers clear the container and report the pressed
 * button through the stored delegate. m_nCenInterMode records which overlay was opened last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using QuarolorUtil;

public class MsgPopup : Mgr
{
	[SerializeField] private SOneLineInfo		m_sOneLineInfo;
	[SerializeField] private GameObject[]		m_aobjConnect;
	[SerializeField] private Transform  		m_tfMsgPopList;
	public MsgData m_pMsgData = new MsgData();
	/// <summary>
	/// Holds a level-up request that arrived while a popup was visible. Update shows it once the
	/// container is inactive, and a later request overwrites an earlier one.
	/// </summary>
	private MsgData m_pLvupData;

	[SerializeField] private CenMsg  m_pCenMsg;
	[SerializeField] private SystemMsg m_pSystemMsg;
	[SerializeField] private Transform  m_tfCenterInter;
	[SerializeField] private Transform  m_tfTalkInter;


	private object m_objMsg;
	/// <summary>
	/// Counts the FixedUpdate steps left before raycasting is turned back on after
	/// Set_KeyEvent(false).
	/// </summary>
	private int nSkipCnt;
	/// <summary>
	/// Destroy_CenterInter sets this to 0 and the overlay methods set it to 1–5. Only 3 and 4 are
	/// read, by IS_Loading and IS_TalkBox.
	/// </summary>
	private int m_nCenInterMode;

//-----------------------------------------------------------------------------------
	private void Awake()
	{
		// Keeps the overlays and popup state alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		Init();
	}
//-----------------------------------------------------------------------------------
	public void Init()
	{
		FpsToggle();
		Destroy_CenterInter();
		SystemMsg_Init();
		CenMsg_Init();
		MsgPop_Init();
		// Passing false hides both connection objects.
		Start_Connect(false);

		m_sOneLineInfo.rtfActive.gameObject.SetActive(false);
	}
//-----------------------------------------------------------------------------------
	public void FpsToggle()
	{
	}
//-----------------------------------------------------------------------------------
	private void Update()
	{
		// Only the first touch is checked; when it ends, the one-line box closes wherever the tap
		// landed.
		if( Input.touchCount > 0 )
		{
			Touch API = Input.GetTouch(0);
			TouchPhase Phase = API.phase;

			if( Phase == TouchPhase.Ended )
			{
				OneLineClose();
			}
		}

		if( !m_tfMsgPopList.gameObject.activeSelf )
		{
			// At this point the container is inactive, so Set_Msg takes its immediate branch and
			// opens the stored message instead of deferring it again. Clearing the field
			// afterwards stops a replay on the next frame.
			if( m_pLvupData != null )
			{
				Set_Msg( m_pLvupData.m_eType, m_pLvupData.m_nMsgNo, m_pLvupData.m_aobjValue, m_pLvupData.m_pMsgEndDelegate );
				m_pLvupData = null;
			}
		}
	}
	//-----------------------------------------------------------------------------------
	public bool AppEndCall()
	{
		// Returns true when exit may proceed. Any child under the center or talk layer blocks it.
		// A Yes/No popup or message number 1 allows exit. Any other open popup gets NoBtn and this
		// call returns false.
		if( 0 < m_tfCenterInter.childCount ) return false;
		if( 0 < m_tfTalkInter.childCount ) return false;
		if( m_tfMsgPopList.gameObject.activeSelf )
		{
			if( m_pMsgData.m_eType == EMsgPopup.Msg_YN
			|| m_pMsgData.m_nMsgNo == 1 )
			{
				return true;
			}
			else
			{
				NoBtn();
				return false;
			}
		}

		return true;
	}

	public void MsgPop_Init()
	{
		// Destroy takes effect after the current update, so childCount does not drop within this
		// loop or this frame.
		for( int ii=m_tfMsgPopList.childCount-1; ii>-1; ii-- )
		{
			Destroy( m_tfMsgPopList.GetChild(ii).gameObject, 0 );
		}
	
		m_tfMsgPopList.gameObject.SetActive(false);
	}
	//---------------------------------------------------------------------------------
	private void Set_ScreenShotImg (int nMode)
	{
		StartCoroutine(Set_ScreenShotMsg());
	}

	// 코루틴을 통해 화면을 스크린 샷 이미지로 가림
	private IEnumerator Set_ScreenShotMsg()
	{
		// Waiting for the end of the frame lets the frame finish rendering before the screenshot
		// becomes the container's background.
		yield return new WaitForEndOfFrame();
		Image imgBg = m_tfMsgPopList.GetComponent<Image>();
		imgBg.sprite = m_pUtil.Get_Screenshot();

		Start_MsgPop();
	}

	public void Set_Msg( EMsgPopup eType, int nMsgNo=0, object[] aobjValue=null, MsgDelegate pEndDelegate=null )
	{
		// A level-up message that arrives over an open popup is stored instead of replacing the
		// popup.
		if( m_tfMsgPopList.gameObject.activeSelf && eType == EMsgPopup.Msg_UserLvUP )
		{
			m_pLvupData = new MsgData();
			m_pLvupData.m_eType = eType;
			m_pLvupData.m_nMsgNo = nMsgNo;
			m_pLvupData.m_aobjValue = aobjValue;
			m_pLvupData.m_pMsgEndDelegate = pEndDelegate;
		}
		else
		{
			m_pMsgData.m_eType = eType;
			m_pMsgData.m_nMsgNo = nMsgNo;
			m_pMsgData.m_aobjValue = aobjValue;
			m_pMsgData.m_pMsgEndDelegate = pEndDelegate;
			Start_MsgPop();
		}
	}
	private void Start_MsgPop()
	{
		MsgPop_Init();

		// The prefab path comes from the enum name, so Msg_YN loads "UI/Inter/Prefabs/Msg/Msg_YN".
		// That prefab needs an IMsgEvent component for the Set_Active call below.
		RectTransform rtfMsg = m_pUtil.LoadPrefab( string.Format("UI/Inter/Prefabs/Msg/{0}", m_pMsgData.m_eType.ToString()), true, m_tfMsgPopList.transform, false).GetComponent<RectTransform>();
		rtfMsg.position = m_tfMsgPopList.position;
        if( !m_tfMsgPopList.gameObject.activeSelf )
		    m_tfMsgPopList.gameObject.SetActive(true);
		// Kept so the button handlers can return the popup object to the end delegate.
		m_objMsg = rtfMsg.gameObject;
		rtfMsg.GetComponent<IMsgEvent>().Set_Active( m_pMsgData.m_nMsgNo, m_pMsgData.m_aobjValue );

		m_pSnd.PlayEffSound(1);
	}

	public void YesBtn()
	{
		// The popup is cleared before the delegate runs, so a delegate that opens a new message
		// through Set_Msg keeps that new popup.
		MsgPop_Init();
		m_pSnd.PlayEffSound(1);
		if( m_pMsgData.m_pMsgEndDelegate != null )
		{
			m_pMsgData.m_pMsgEndDelegate(EMsgBtn.YES, m_objMsg);
		}
	}
	public void NoBtn()
	{
		// No is ignored for Msg_NoClose and Msg_Agree and for message number 1. Those popups stay
		// open even when AppEndCall routes a back press here.
		switch (m_pMsgData.m_eType) {
		case EMsgPopup.Msg_NoClose:
		case EMsgPopup.Msg_Agree:
			return;
		default:
			if (m_pMsgData.m_nMsgNo == 1) {
				return;
			}
			break;
		}

		MsgPop_Init();
		
		m_pSnd.PlayEffSound(1);
		if( m_pMsgData.m_pMsgEndDelegate != null )
		{
			m_pMsgData.m_pMsgEndDelegate(EMsgBtn.NO, m_objMsg);
		}
	}
	public void EtcBtn()
	{
		MsgPop_Init();

		m_pSnd.PlayEffSound(1);
		if( m_pMsgData.m_pMsgEndDelegate != null )
		{
			m_pMsgData.m_pMsgEndDelegate(EMsgBtn.ETC, m_objMsg );
		}
	}
	public void EtcObj( object objOut )
	{
		MsgPop_Init();

		m_pSnd.PlayEffSound(1);
		if( m_pMsgData.m_pMsgEndDelegate != null )
		{
			// Unlike EtcBtn, this handler hands the caller's object to the delegate instead of the
			// popup object.
			m_pMsgData.m_pMsgEndDelegate(EMsgBtn.ETC_OBJ, objOut );
		}
	}

	public void BackMsg( object objMsg, MsgDelegate pEndDelegate=null)
	{
		// Reactivates an existing popup object and the container without loading a prefab or
		// changing m_pMsgData.
		m_tfMsgPopList.gameObject.SetActive(true);
		
		m_objMsg = objMsg;
		((GameObject)m_objMsg).SetActive(true);
	}
	public EMsgPopup Get_Msg()
	{
		// The type is reported only while the container holds children. Because destruction is
		// deferred, the old type can still be reported during the frame in which the popup closes.
		if( 0 < m_tfMsgPopList.childCount )
		{
			return m_pMsgData.m_eType;
		}

		return EMsgPopup.Msg_None;
	}

	public void Set_KeyEvent( bool bOn )
	{
		GraphicRaycaster rayIcon = GetComponent<GraphicRaycaster>();
		if( rayIcon.enabled != bOn )
		{
			// Turning raycasts off starts a two-step countdown. FixedUpdate goes 2 → 1 → 0 and
			// then calls Set_KeyEvent(true), so the block lasts two fixed steps.
			if( !bOn )
				nSkipCnt = 2;

			rayIcon.enabled = bOn;
		}
	}
	public bool IsActive()
	{
		return m_tfMsgPopList.gameObject.activeSelf;
	}
	private void FixedUpdate()
	{
		if( 0 < nSkipCnt )
		{
			nSkipCnt--;
			if( nSkipCnt < 1 )
			{
				Set_KeyEvent(true);
			}
		}
	}
	public void CenMsg_Init()
	{
		m_pCenMsg.gameObject.SetActive( false );
	}
	public void Set_CenterMsg( string strMsg )
	{
		// Null or empty text leaves the center message unchanged.
		if( strMsg == null || strMsg.Length == 0 )
			return;

		m_pCenMsg.Set_Active(strMsg);
	}

	public void SystemMsg_Init()
	{
		m_pCenMsg.gameObject.SetActive( false );
	}
	public void Start_SystemMsg( string strMsg )
	{
		m_pSystemMsg.Set_Msg( strMsg );
	}
	public void Clear_SystemMsg( )
	{
		m_pSystemMsg.Clear_Msg();
	}



	public void Set_OneLineInfo( string strMsg, Vector3 v3Pos )
	{
		// Empty text leaves the box in its current state.
		if( strMsg.Length < 1 )
			return;

		// Sizes are reset before measuring so the text is measured against a 290-wide area.
		m_sOneLineInfo.rtfActive.sizeDelta = new Vector2( 300, 50);
		m_sOneLineInfo.txtMsg.rectTransform.sizeDelta = new Vector2( 290, 40);
		m_sOneLineInfo.txtMsg.text = strMsg;
		m_sOneLineInfo.txtMsg.SetNativeSize();



		RectTransform rtfView = GetComponent<RectTransform>();
		float    x = m_sOneLineInfo.txtMsg.preferredWidth;
		float    y = m_sOneLineInfo.txtMsg.preferredHeight;
		
		// Text width is capped at 290 and the height is read again. For example, a preferred width
		// of 400 becomes 290, and the box becomes 320 wide and preferredHeight + 30 tall.
		if (290 < x) {
			x = 290;
			y = m_sOneLineInfo.txtMsg.preferredHeight;
		}
		m_sOneLineInfo.txtMsg.rectTransform.sizeDelta = new Vector2(x, y);
		m_sOneLineInfo.txtMsg.SetNativeSize();

		x += 30;
		y += 30;
		m_sOneLineInfo.rtfActive.sizeDelta = new Vector2( x, y );
		m_sOneLineInfo.rtfActive.gameObject.SetActive(true);

		float fPosX = v3Pos.x;
		// Places the box two box-heights above the given point. A box height of 50 puts it 100
		// units higher.
		float fPosY = v3Pos.y + y + y;
		Vector3 v3Tmp = new Vector3( fPosX, fPosY, 0);
		m_sOneLineInfo.rtfActive.position = v3Tmp;

		fPosX = m_sOneLineInfo.rtfActive.anchoredPosition.x;
		fPosY = m_sOneLineInfo.rtfActive.anchoredPosition.y;
		// Clamps in anchored space so the right edge stays within the view width and the left edge
		// stays at or above 0. For example, with a view width of 1280, x 1100 and width 320, x
		// becomes 960.
		if( fPosX + x > rtfView.sizeDelta.x )
		{
			fPosX = rtfView.sizeDelta.x - x;
		}
		else if( fPosX < 0 )
		{
			fPosX = 0;
		}
		// Anchored y is clamped to 0 or below, which keeps the box from rising above its anchor.
		if( fPosY > 0 )
		{
			fPosY = 0;
		}
		v3Tmp = new Vector3( fPosX, fPosY, 0);
		m_sOneLineInfo.rtfActive.anchoredPosition = v3Tmp;

		// The 15-unit inset is half of the 30-unit padding added to each dimension.
		m_sOneLineInfo.txtMsg.rectTransform.anchoredPosition = new Vector2( 15, -15 );
	}
	public void OneLineClose()
	{
		if( m_sOneLineInfo.rtfActive.gameObject.activeSelf )
		{
			m_sOneLineInfo.rtfActive.gameObject.SetActive(false);
		}
	}


	public void Start_Connect( bool bView )
	{
		// Index 1 is always hidden here; only index 0 is shown when bView is true.
		m_aobjConnect[0].SetActive(false);
		m_aobjConnect[1].SetActive(false);
		if( !bView )
			return;

		m_aobjConnect[0].SetActive(bView);
	}

//------------------------------------------------------------------
// Common Inter
//------------------------------------------------------------------
	public void Destroy_CenterInter()
	{
		// Clears both overlay layers and resets the mode to 0.
		for( int ii=m_tfCenterInter.childCount-1; ii>-1; ii-- )
		{
			Destroy( m_tfCenterInter.GetChild(ii).gameObject, 0 );
		}

		for( int ii=m_tfTalkInter.childCount-1; ii>-1; ii-- )
		{
			Destroy( m_tfTalkInter.GetChild(ii).gameObject, 0 );
		}

		m_nCenInterMode = 0;
	}
//-----------------------
	[System.Serializable]
	private struct SLoading {
		public GameObject objActive;
		public Image      txtLabel;
	}

	public void Start_CardPackAni( List<General> pList )
	{
		m_pSnd.PlayEffSound(1);
		// Every call adds another instance under the center layer without removing earlier ones.
		RectTransform rtfGenPack = m_pUtil.LoadPrefab_NoCaching( "UI/Inter/Prefabs/Get_GenPack", true, m_tfCenterInter).GetComponent<RectTransform>();
		rtfGenPack.anchoredPosition = Vector2.zero;
		rtfGenPack.GetComponent<Get_GenPack>().Start_GenPackAni( pList );
		m_nCenInterMode = 1;
	}
//-----------------------
	public void Start_CardPackAni_5( List<General> pList )
	{
		m_pSnd.PlayEffSound(1);
		RectTransform rtfGenPack = m_pUtil.LoadPrefab_NoCaching( "UI/Inter/Prefabs/Get_GenPack_5", true, m_tfCenterInter).GetComponent<RectTransform>();
		rtfGenPack.anchoredPosition = Vector2.zero;
		rtfGenPack.GetComponent<Get_GenPack>().Start_GenPackAni( pList );
		m_nCenInterMode = 1;
	}
//-----------------------
	public void Start_Illust( int nIdx )
	{
		m_pSnd.PlayEffSound(1);
		RectTransform rtfGenPack = m_pUtil.LoadPrefab_NoCaching( "UI/Inter/Prefabs/GenIllust", true, m_tfCenterInter).GetComponent<RectTransform>();
		rtfGenPack.anchoredPosition = Vector2.zero;
		rtfGenPack.GetComponent<GenIllust>().Set_Data( nIdx );
		m_nCenInterMode = 2;
	}
//-----------------------
	public void Start_Loading( EMainState eState, int nBG )
	{
		// The loading overlay plays no sound and sets mode 3, which IS_Loading checks.
		RectTransform rtfGenPack = m_pUtil.LoadPrefab_NoCaching( "UI/Inter/Prefabs/SceneChange", true, m_tfCenterInter).GetComponent<RectTransform>();
		rtfGenPack.anchoredPosition = Vector2.zero;
		rtfGenPack.GetComponent<SceneChange>().Loading_Scene( eState, nBG );
		m_nCenInterMode = 3;
	}

	public void Start_Talk_Tuto( int nIdx, NetDelegate pEndCB )
	{
		m_pSnd.PlayEffSound(1);
		// Talk boxes go under the talk layer rather than the center layer, but they also set mode
		// 4.
		RectTransform rtfGenPack = m_pUtil.LoadPrefab_NoCaching( "UI/Inter/Prefabs/TalkBox", true, m_tfTalkInter).GetComponent<RectTransform>();
		rtfGenPack.anchoredPosition = Vector2.zero;
		rtfGenPack.GetComponent<TalkBox>().Start_Talk_Tuto( nIdx, pEndCB );
		m_nCenInterMode = 4;
	}
//-----------------------
	public void Start_Talk( string strTalk, NetDelegate pEndCB = null )
	{
		m_pSnd.PlayEffSound(1);
		RectTransform rtfGenPack = m_pUtil.LoadPrefab_NoCaching( "UI/Inter/Prefabs/TalkBox", true, m_tfTalkInter).GetComponent<RectTransform>();
		rtfGenPack.anchoredPosition = Vector2.zero;
		rtfGenPack.GetComponent<TalkBox>().Start_Talk_String( strTalk, pEndCB );
		m_nCenInterMode = 4;
	}


	public void Day_PopUp( int nIdx, NetDelegate pEndCB )
	{
		m_pSnd.PlayEffSound(1);
		RectTransform rtfGenPack = m_pUtil.LoadPrefab_NoCaching( "UI/Inter/Prefabs/Msg/Msg_Day_PopUp", true, m_tfCenterInter).GetComponent<RectTransform>();
		rtfGenPack.anchoredPosition = Vector2.zero;
		// The day popup always receives message number 1 and no values.
		rtfGenPack.GetComponent<Msg_Day_PopUp>().Set_Active( 1, null );
		m_nCenInterMode = 5;
	}

//-----------------------
	public bool IS_Loading()
	{
		return m_nCenInterMode == 3;
	}
	public bool IS_TalkBox()
	{
		return m_nCenInterMode == 4;
	}
//-----------------------
	[System.Serializable]
	private struct SOneLineInfo {
		public RectTransform	rtfActive;
		public Text			txtMsg;
	}
}
