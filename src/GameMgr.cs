using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's manager: a persistent singleton made on first access (like Sound.Instance). It owns
/// the sub-managers that every Mgr/MgrClass accessor reads, the scene managers registered by each
/// scene, the main state, the options, and the state shared between screens.
/// It derives from Mgr, so the accessor names read on it (m_pMgr.m_pMsg, m_pMgr.m_pPlay,
/// m_pMgr.m_pWar) are the same objects as m_pMsgPopup, m_pPlayMgr and m_pWarMgr.
/// </summary>
public class GameMgr : Mgr
{
	static GameMgr m_cGameMgr;
	public static GameMgr		Instance
	{
		get
		{
			if( m_cGameMgr == null )
			{
				m_cGameMgr = (GameMgr)UtilClass.SetInstance(typeof(GameMgr));

				DontDestroyOnLoad(m_cGameMgr.gameObject);
			}

			return m_cGameMgr;
		}
	}

	// MsgPop number of the back key's quit question.
	const int			QUIT_MSG_NO		= 0;
	const int			OPTION_CNT		= 7;		// option flags sent with REQ_CONFIG_OTHER
	const int			OPTION_STATE_MAX = 16;		// room for every EOption / EOptionState index
	const int			PUSH_CNT		= 3;
	const int			WEATHER_CNT		= 3;		// type, intensity, value (REQ_CONFIG_INFO)

	// World object UIDs: objects other than players carry their EWorldObj_Type above bit 40
	// (player UIDs are 32-bit). See Get_IDToType.
	const int			WORLD_ID_TYPE_SHIFT	= 40;

	#region 매니져
	public AppData				m_pAppData;
	public UtilClass			m_pUtilClass;
	public Tool_Data			m_pToolData;
	public Mula					m_pCalcMula;
	public Public_Resources		m_pResources;
	public StringList			m_pString;
	public User_Data			m_pUserData;

	public Link_Facebook		m_pFacebook;
	public GoogleMgr			m_pGoogle;
	public GameCenterMgr		m_pGameCenter;
	public NaverMgr				m_pNaver;
	public PurchaseHandler		m_pPurchase;

	public MsgPopup				m_pMsgPopup;
	public Quest_Action			m_pQuestAction;

	// Scene managers: each registers itself in its Awake/Start and is dropped on a scene change.
	public PlayMap				m_pPlayMgr;
	public WorldMap_Object		m_pFieldMgr;
	public MiniMapMgr			m_pMinimapMgr;
	public ServerMap			m_pServerMapMgr;
	public War					m_pWarMgr;
	public Royal_Shield			m_pRoyal_Shield;
	public Royal_Seal			m_pRoyal_Seal;
	#endregion

	#region 상태
	public EMainState			m_eMainState	= EMainState.LOGO;
	private EMainState			m_ePrevMainState = EMainState.PLAY;

	// Auth token sent with REQ_LOGIN (SNS logins); none in this build.
	public string				m_strToken		= string.Empty;

	// Options (REQ_CONFIG_INFO / REQ_CONFIG_OTHER): [0] background sound, [1] effects,
	// [2]..[3] game options, [4]..[6] graphics high/mid/low. The defaults hold until the server's
	// values arrive; Sound.Init reads them before that.
	public bool[]				m_abOptionState	= New_OptionState();
	public bool[]				m_abPushState	= new bool[PUSH_CNT] { true, true, true };
	public int[]				m_anWeatherOptionState = new int[WEATHER_CNT];

	public EDayNight			m_eDayNight;
	private long				m_lNextHourTime	= 0;

	public int					m_nServerNo;
	public int					m_nPrevServerNo;
	#endregion

	#region 월드맵
	// Tile size in world units: Royal_Shield places itself at tile * 10.
	public int					m_nTileW		= 10;
	public int					m_nTileH		= 10;
	// Height of the world map's ground plane (screen rays are cut there).
	public float				m_fWY			= 0.0f;

	// Where the world map camera goes when the map opens (m_bWorldInit); WorldMap_Object keeps
	// the position up to date while the map is shown.
	public bool					m_bWorldInit;
	public float				m_fWorldInitPosX;
	public float				m_fWorldInitPosZ;
	public float				m_fWorldInitSize;

	// Building to place when the world map opens (Set_WorldBuild → Inter_Sub_WorldMap).
	public EBuildName			m_eBuildIdx		= EBuildName.NONE;

	public WorldSelectObj		m_pWorldAutoSelect;

	// Monster ids from here on are event monsters, one tile large (WC_Monster.Get_TileSize).
	public readonly int			EVENTMON_BLOCK_START = 1000000;

	// Gathering cool times in seconds, from RES_MAP_GATHER_COOL (Load_Res_CoolTime).
	public int					m_nCoolTime_Normal;
	public int					m_nCoolTime_Big;

	// Pop-up talk to show once the world map is up (Set_PopUp_Talk_WorldMap).
	private EPopUpType			m_ePopUpTalk	= EPopUpType.NONE;
	#endregion

	#region 공유 정보
	public AtkCastleInfo		m_pAtkCastleInfo;
	public bool					m_isAtkCastleInfo_Change;
	public bool					m_bAtkCastleApply;

	public AllianceEventInfo	m_pAllianceEventInfo;
	public ShakeEvent			m_pShakeEventInfo;
	public List<EventMng>		m_listEvent		= new List<EventMng>();
	public bool					m_isRebelAlarmOn;

	public bool					m_bNoViewPower;

	// Battle replay (Load_Simul → WAR scene).
	public DataParser			m_pWarData;
	public long					m_lSimulTime;
	#endregion

	private static bool[] New_OptionState()
	{
		bool[] abState = new bool[OPTION_STATE_MAX];
		abState[0] = true;		// background sound
		abState[1] = true;		// effect sound
		abState[5] = true;		// graphics mid
		return abState;
	}

	#region 초기화
	/// <summary>
	/// Runs at the start of the login scene (Mng_Load), again after every return to it. The
	/// lasting managers are made once; the state of a play session is made new.
	/// </summary>
	public void Init()
	{
		// AppData's constructor already uses m_pUtil, so UtilClass comes first (AppData.cs:35).
		if( m_pUtilClass == null )		m_pUtilClass	= new UtilClass();
		if( m_pAppData == null )		m_pAppData		= new AppData();
		if( m_pResources == null )		m_pResources	= new Public_Resources();
		if( m_pString == null )			m_pString		= new StringList();
		if( m_pToolData == null )		m_pToolData		= new Tool_Data();
		if( m_pCalcMula == null )		m_pCalcMula		= new Mula();
		if( m_pUserData == null )		m_pUserData		= new User_Data();
		if( m_pQuestAction == null )	m_pQuestAction	= new Quest_Action();

		if( m_pFacebook == null )		m_pFacebook		= new Link_Facebook();
		if( m_pGoogle == null )			m_pGoogle		= new GoogleMgr();
		if( m_pGameCenter == null )		m_pGameCenter	= new GameCenterMgr();
		if( m_pNaver == null )			m_pNaver		= new NaverMgr();
		if( m_pPurchase == null )
		{
			m_pPurchase = gameObject.GetComponent<PurchaseHandler>();
			if( m_pPurchase == null )
				m_pPurchase = gameObject.AddComponent<PurchaseHandler>();
		}

		// Session state.
		m_pAtkCastleInfo		= new AtkCastleInfo();
		m_pAllianceEventInfo	= new AllianceEventInfo();
		m_pShakeEventInfo		= new ShakeEvent();
		m_pWorldAutoSelect		= new WorldSelectObj();
		m_listEvent.Clear();

		m_isAtkCastleInfo_Change	= false;
		m_bAtkCastleApply			= false;
		m_isRebelAlarmOn			= false;
		m_bNoViewPower				= false;
		m_eBuildIdx					= EBuildName.NONE;
		m_ePopUpTalk				= EPopUpType.NONE;
		m_pWarData					= null;
		m_lNextHourTime				= 0;
		m_pQuestAction.End();

		Set_State(EMainState.LOGIN);

		// The sound and network managers are made here, ahead of their first use.
		Sound	pSnd = m_pSnd;
		NetMng	pNet = m_pNet;
		// The popup manager outlives the scenes: its loading screen ends here on a new login.
		if( m_pMsgPopup != null )
			m_pMsgPopup.Init();
	}
	#endregion

	#region 상태 변경
	public void Set_State(EMainState eState)
	{
		if( eState != m_eMainState )
			m_ePrevMainState = m_eMainState;

		m_eMainState = eState;
	}

	/// <summary>
	/// Opens the scene of eState (scene build index = EMainState) behind the loading screen
	/// (MsgPopup.Start_Loading → SceneChange). nBG picks the loading picture, -1 a random one.
	/// The same state is opened again only with bForce. Going to LOGIN ends the game-server
	/// session; the login scene starts over from Mng_Load.
	/// </summary>
	public void MainStateChange(EMainState eState, int nBG = -1, bool bForce = false)
	{
		if( m_pMsgPopup == null )
			return;

		// One change at a time.
		if( m_pMsgPopup.IS_Loading() )
			return;

		if( !bForce && eState == m_eMainState )
			return;

		if( eState == EMainState.LOGIN )
			m_pNet.EndNet();

		if( eState == EMainState.WORLDMAP )
			m_bWorldInit = true;

		// The managers of the scene being left go with it; SceneChange waits for the new one.
		m_pPlayMgr			= null;
		m_pFieldMgr			= null;
		m_pMinimapMgr		= null;
		m_pServerMapMgr		= null;
		m_pWarMgr			= null;
		m_pRoyal_Shield		= null;
		m_pRoyal_Seal		= null;

		Set_State(eState);

		m_pMsgPopup.Start_Loading(eState, nBG);
	}

	/// <summary>
	/// Leaves the battle replay for the state it was opened from.
	/// </summary>
	public void Back_MainState()
	{
		EMainState eState = m_ePrevMainState;
		if( eState < EMainState.PLAY || eState >= EMainState.WAR )
			eState = EMainState.PLAY;

		// The battle scene's objects read the war until the new scene replaces them.
		War pWar = m_pWarMgr;
		MainStateChange(eState, -1, true);
		m_pWarMgr = pWar;
	}

	/// <summary>
	/// Whether the screens (InterPopup) are in use: the city and the three maps. The login and the
	/// battle replay have their own interface.
	/// </summary>
	public bool IS_Inter()
	{
		switch( m_eMainState )
		{
			case EMainState.PLAY:
			case EMainState.WORLDMAP:
			case EMainState.MINIMAP:
			case EMainState.SERVERMAP:
				return true;
		}

		return false;
	}
	#endregion

	#region 월드맵
	/// <summary>
	/// Shows the world map of server nServerNo centred on world position (fX, fZ). On the world
	/// map of that server already shown only the camera moves.
	/// </summary>
	public void Set_WorldView(int nServerNo, float fX, float fZ)
	{
		m_fWorldInitPosX = fX;
		m_fWorldInitPosZ = fZ;

		if( IS_WorldShown(nServerNo) )
		{
			// WorldMap_Object.Update moves the camera on its next frame.
			m_bWorldInit = true;
			return;
		}

		m_nPrevServerNo	= m_nServerNo;
		m_nServerNo		= nServerNo;

		MainStateChange(EMainState.WORLDMAP, -1, true);
	}

	/// <summary>
	/// Starts placing building eBuild on the player's world map at world position (fX, fZ): at once
	/// on the world map, otherwise once it has opened (Inter_Sub_WorldMap.Set_Active).
	/// </summary>
	public void Set_WorldBuild(EBuildName eBuild, float fX, float fZ)
	{
		if( IS_WorldShown(m_pUserData.m_shServerNo) )
		{
			m_fWorldInitPosX	= fX;
			m_fWorldInitPosZ	= fZ;
			m_bWorldInit		= true;

			m_pFieldMgr.Build(eBuild, (int)(fX / m_nTileW), (int)(fZ / m_nTileH));
			return;
		}

		m_eBuildIdx = eBuild;
		Set_WorldView(m_pUserData.m_shServerNo, fX, fZ);
	}

	private bool IS_WorldShown(int nServerNo)
	{
		return m_eMainState == EMainState.WORLDMAP && m_nServerNo == nServerNo && m_pFieldMgr != null
			&& m_pMsgPopup != null && !m_pMsgPopup.IS_Loading();
	}

	/// <summary>
	/// Kind of world object of a UID: players have 32-bit UIDs; the server gives other objects
	/// (EWorldObj_Type &lt;&lt; 40) | serial.
	/// </summary>
	public EWorldObj_Type Get_IDToType(long lUID)
	{
		long lType = lUID >> WORLD_ID_TYPE_SHIFT;
		if( lType <= 0 || lType >= (long)EWorldObj_Type.END )
			return EWorldObj_Type.USER;

		return (EWorldObj_Type)lType;
	}

	/// <summary>
	/// RES_MAP_GATHER_COOL: i32 cool time of normal resource fields, i32 of the big ones
	/// (seconds).
	/// </summary>
	public void Load_Res_CoolTime(DataParser pData)
	{
		m_nCoolTime_Normal	= pData.ReadInt32();
		m_nCoolTime_Big		= pData.ReadInt32();
	}

	/// <summary>
	/// A pop-up link that leads to the world map (Day_PopUp) shows its talk once the map is up.
	/// </summary>
	public void Set_PopUp_Talk_WorldMap(EPopUpType ePopUpType)
	{
		m_ePopUpTalk = ePopUpType;
	}

	private void Update_PopUpTalk()
	{
		if( m_ePopUpTalk == EPopUpType.NONE )
			return;

		if( m_eMainState != EMainState.WORLDMAP || m_pFieldMgr == null || m_pMsgPopup == null || m_pMsgPopup.IS_Loading() )
			return;

		EPopUpType eType = m_ePopUpTalk;
		m_ePopUpTalk = EPopUpType.NONE;

		int nLanguage = (m_pUserData.m_lUID > 0) ? m_pUserData.m_nLanguage : m_pAppData.m_nLanguageNo;
		m_pMsgPopup.Start_Talk(m_pToolData.Get_PopUpString(nLanguage, eType), null);
	}
	#endregion

	#region 전투 재생
	/// <summary>
	/// Replays battle lWarUID (REQ_WAR_SIMUL_INFO; reply: i32 length + the recorded battle data of
	/// Make_SimulData.Get_SimulData) in the WAR scene. nTime is the battle's time, which sets the
	/// replay's daylight.
	/// </summary>
	public void Load_Simul(long lWarUID, int nTime)
	{
		m_pNet.PushCmd(EProtocol.REQ_WAR_SIMUL_INFO, true, new object[] { lWarUID }, (NetData data, ushort ushOutCode) =>
		{
			if( ushOutCode != 0 )
			{
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}

			int nLen = data.m_pData.ReadInt32();
			if( nLen <= 0 )
			{
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}

			m_pWarData		= new DataParser(data.m_pData.ReadBytes(nLen));
			m_lSimulTime	= nTime;

			MainStateChange(EMainState.WAR, -1, true);
		});
	}
	#endregion

	#region 옵션
	/// <summary>
	/// Sends the option flags (REQ_CONFIG_OTHER). bGraphic: a graphics level was picked, so the
	/// city applies it now.
	/// </summary>
	public void Set_Option(bool bGraphic)
	{
		object[] aobjValue = new object[OPTION_CNT];
		for( int i = 0; i < OPTION_CNT; ++i )
			aobjValue[i] = m_abOptionState[i];

		m_pNet.PushCmd(EProtocol.REQ_CONFIG_OTHER, true, aobjValue, (NetData data, ushort ushOutCode) =>
		{
			if( ushOutCode != 0 )
				m_pNet.Start_ErrorMsg_Base(null);
		});

		if( bGraphic && m_pPlayMgr != null )
			m_pPlayMgr.DirectingQuailitySetting();
	}

	/// <summary>
	/// Sends the push settings (REQ_CONFIG_NOTIFICATIONS). The reply goes to
	/// NetProtocol.ResponseMsg_Config_Notifications, which reports it.
	/// </summary>
	public void Set_PushOption()
	{
		object[] aobjValue = new object[PUSH_CNT];
		for( int i = 0; i < PUSH_CNT; ++i )
			aobjValue[i] = m_abPushState[i];

		m_pNet.PushCmd(EProtocol.REQ_CONFIG_NOTIFICATIONS, true, aobjValue);
	}
	#endregion

	#region 시간
	/// <summary>
	/// Day or night from the server hour (the replay's darkest band, War.Set_WarTime: after 22
	/// or up to 6 o'clock is night), checked again at every full hour.
	/// </summary>
	public void Set_HourTimer()
	{
		long lNow = m_pUtilClass.GetCurTime_Sync();

		int nYear, nMon, nDay, nHour, nMin, nSec;
		m_pUtilClass.GetToDay(lNow, out nYear, out nMon, out nDay, out nHour, out nMin, out nSec);

		EDayNight eDayNight = (22 < nHour || nHour <= 6) ? EDayNight.NIGHT : EDayNight.DAY;
		if( eDayNight != m_eDayNight )
		{
			m_eDayNight = eDayNight;
			if( m_pPlayMgr != null )
				m_pPlayMgr.Change_DayNight(m_eDayNight);
		}

		m_lNextHourTime = lNow - (lNow % 3600) + 3600;
	}

	private void Update_HourTimer()
	{
		if( m_lNextHourTime <= 0 || m_pUtilClass == null )
			return;

		if( m_pUtilClass.GetCurTime_Sync() >= m_lNextHourTime )
			Set_HourTimer();
	}
	#endregion

	#region 텍스트 링크
	/// <summary>
	/// A link tapped in a text (CustomText, StringList.strRegexEvent): "x:y" or "[x:y]" is a tile
	/// of the player's world map, anything else a web address.
	/// </summary>
	public void TextCallBackEvent(string strValue)
	{
		if( string.IsNullOrEmpty(strValue) )
			return;

		string[] astrPos = strValue.Trim('[', ']').Split(':');
		int nTileX, nTileY;
		if( astrPos.Length == 2 && int.TryParse(astrPos[0], out nTileX) && int.TryParse(astrPos[1], out nTileY) )
		{
			if( !IS_Inter() )
				return;

			InterPopup pInter = m_pInter;
			if( pInter != null && pInter.m_eState != EInterState.Inter_BaseInter )
				pInter.State_Change(EInterState.Inter_BaseInter);

			m_pWorldAutoSelect.Set_Select_Obj(nTileX, nTileY);
			return;
		}

		string strUrl = strValue;
		if( strUrl.StartsWith("www.", StringComparison.OrdinalIgnoreCase) )
			strUrl = "http://" + strUrl;

		Application.OpenURL(strUrl);
	}
	#endregion

	#region Update
	void Update()
	{
		Update_BackKey();
		Update_HourTimer();
		Update_AtkCastleInfo();
		Update_PopUpTalk();
		if( IS_Inter() )
			m_pUserData.Check_Time();
	}

	/// <summary>
	/// Back key: an open popup or screen is closed first (MsgPopup/InterPopup.AppEndCall); with
	/// nothing left, the quit question comes, and back on it (or on the network error) quits.
	/// The battle replay goes back to the map it was opened from.
	/// </summary>
	private void Update_BackKey()
	{
		if( !Input.GetKeyDown(KeyCode.Escape) )
			return;

		if( m_pMsgPopup == null || m_pMsgPopup.IS_Loading() )
			return;

		if( !m_pMsgPopup.AppEndCall() )
			return;

		if( m_pMsgPopup.IsActive() )
		{
			Application.Quit();
			return;
		}

		if( m_eMainState == EMainState.WAR )
		{
			Back_MainState();
			return;
		}

		InterPopup pInter = m_pInter;
		if( pInter != null && !pInter.AppEndCall() )
			return;

		m_pMsgPopup.Set_Msg(EMsgPopup.Msg_YN, QUIT_MSG_NO, null, (EMsgBtn eBtn, object objMsg) =>
		{
			if( eBtn == EMsgBtn.YES )
				Application.Quit();
		});
	}

	/// <summary>
	/// The siege information is asked for once the game is up after loading
	/// (m_isAtkCastleInfo_Change, Login_Loading); the reply goes to
	/// NetProtocol.ResponseMsg_ATK_CASTLE_INFO. The config index is the server number, as in
	/// REQ_ATK_CASTLE_GRADE_INFO.
	/// </summary>
	private void Update_AtkCastleInfo()
	{
		if( !m_isAtkCastleInfo_Change || !IS_Inter() )
			return;

		m_isAtkCastleInfo_Change = false;
		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_INFO, false, new object[] { (int)m_pUserData.m_shServerNo });
	}

	void OnApplicationPause(bool bPause)
	{
		if( bPause )
			m_pSnd.OnPause();
		else
			m_pSnd.OnResume();
	}
	#endregion
}
