/*
 * Drives the world-map screen overlay: menu buttons with badge counts, siege, rebel and shake
 * event timers, VIP and power displays, a readout of the tile under the camera centre, and tap
 * selection of world objects. Set_Active or BackCall fetch the main camera's Camera_Move and run
 * Set_UI once. Set_UI hides the timer panels, and Update then re-evaluates badges and timers every
 * frame unless a message is loading, and routes camera input through Camera_Move. Taps arrive in
 * TouchReleased, which ray-casts into the scene and hands the picked WorldObj or ground point to
 * Select_ObjMenu, which holds the current selection.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Sub_WorldMap : Mgr, IInterEvent
{
	// Inspector 연결
	[SerializeField] private Image m_imgVip;
	[SerializeField] private Last_ChatData m_pChat;
	[SerializeField] private SCamMoveUI m_pCamUI;
	[SerializeField] private WorldCorpsListCheck m_pWorldCorps;
	[SerializeField] private RectTransform m_rtfMenulist;
	[SerializeField] private SMenuEff[] m_asMenuEff;
	[SerializeField] private Select_ObjMenu m_pSelectMenu;
	[SerializeField] private Image m_imgProfile;
	[SerializeField] private Animator m_aniAlram;
	[SerializeField] private GameObject m_objTutoEff;
	[SerializeField] private GameObject m_objMyServerUI;
	// ATK_Castle
	[SerializeField] private SEventTimer m_sAtkCastleTimeUi;
	[SerializeField] private SEventTimer m_sAllianceTimeUi;
	[SerializeField] private GameObject m_objSiegeScore;
	[SerializeField] private GameObject m_objEmperorBtn;
	[SerializeField] private Image m_imgMenuOn;
	[SerializeField] private GameObject m_objAlarm_Rebel;

	[SerializeField] private SPower m_sPower;
	// 흔들기 이벤트
	[SerializeField] private GameObject m_objShakeEvent;
	[SerializeField] private Text m_txtShakeTimer;

	// 변수
	private Camera_Move m_pCamMove;

	/// <summary>
	/// Entry point when the screen opens. Unlike BackCall it initialises the selection menu. When
	/// m_eBuildIdx holds a building it places it on the tile containing the stored init position,
	/// e.g. m_fWorldInitPosX 250 with tile width 10 gives column 25.
	/// </summary>
	public void Set_Active()
	{
		m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
		m_pSelectMenu.Init();

		Set_UI();
		gameObject.SetActive(true);

		m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 28, false);

		if (m_pMgr.m_eBuildIdx != EBuildName.NONE)
			m_pWCObj.Build(m_pMgr.m_eBuildIdx, (int)(m_pMgr.m_fWorldInitPosX / m_pMgr.m_nTileW), (int)(m_pMgr.m_fWorldInitPosZ / m_pMgr.m_nTileH));
	}
	/// <summary>
	/// Return path from another screen: it keeps the existing selection menu state but resets
	/// camera movement through Init_Move before rebuilding the UI.
	/// </summary>
	public void BackCall()
	{
		m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
		m_pCamMove.Init_Move();

		Set_UI();
		gameObject.SetActive(true);
	}
	public void UI_Reset()
	{
		// m_pChat is optional in the inspector, so chat is repositioned only when it is assigned.
		if (m_pChat != null)
			m_pChat.Change_ChatPos();

		Set_UI();
	}
	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}
	/// <summary>
	/// One-off refresh. Timer panels and siege score are hidden here, and Set_AtkCastleTimeUi and
	/// Set_RebelTimeUi in Update decide whether to show them again.
	/// </summary>
	private void Set_UI()
	{
		m_pRes.Set_ProFileImg(m_pUser.m_lImgIdx, false, m_imgProfile);

		Set_MenuList();

		m_pWorldCorps.Set_List();

		m_objMyServerUI.SetActive(m_pUser.m_shServerNo == m_pMgr.m_nServerNo);
		
		m_sAllianceTimeUi.objActive.SetActive(false);
		m_sAtkCastleTimeUi.objActive.SetActive(false);
		m_objSiegeScore.SetActive(false);
		// The emperor button needs all three conditions: the user's own server is being viewed,
		// the castle info's nUID equals the user's UID, and the state is SIEGE_END.
		m_objEmperorBtn.SetActive(m_pUser.m_shServerNo == m_pMgr.m_nServerNo && m_pMgr.m_pAtkCastleInfo.nUID == m_pUser.m_lUID && m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END);
		
		// 튜토리얼 (해당 UI 비활성화 시키기)
		TutoData pTuto = m_pUser.m_pTuto;
		// The tutorial effect shows only in START step 10 while the first corps is not idle.
		m_objTutoEff.SetActive(pTuto.m_bISTuto && (pTuto.m_eKind == ETutoKind.START && pTuto.m_ashTuto[0] == 10 && m_pUser.m_apCorps[0].m_eState != ECorpsState.IDLE));

		PowerSetting();
	}
	/// <summary> 메뉴 배치시키기 </summary>
	private void Set_MenuList()
	{
		// Child index i is compared against EBaseMenu and passed to Get_BaseMenuTitle, so the
		// children under m_rtfMenulist must be ordered like the EBaseMenu values. Each child needs
		// an Image as its first child and a Text as its second.
		int nStart = -1;
		
		float fHeight = m_rtfMenulist.rect.height / 6f;
		float fAdjustPos = -21f;
		int nMenuListCnt = m_rtfMenulist.childCount;
		for (int i = 0; i < nMenuListCnt; ++i)
		{
			Transform pBtnObj = m_rtfMenulist.GetChild(i);

			if (i == nStart)
				pBtnObj.gameObject.SetActive(false);
			else
			{
				pBtnObj.gameObject.SetActive(true);

				if(i == (int)EBaseMenu.ALLIANCE)	// 동맹이면 국가별로 표시되는 아이콘이 다르다.
					pBtnObj.GetChild(0).GetComponent<Image>().sprite = m_pRes.Get_Icon(EIcon.NATION, m_pUser.m_nNation);

				Text pTitle = pBtnObj.GetChild(1).GetComponent<Text>();
				pTitle.text = m_pStr.Get_BaseMenuTitle(i);

				fAdjustPos -= fHeight;
			}
		}
		BtnEffCheck();
	}
	/// <summary> WorldMap 의 BtnEff 를 새로고침 </summary>
	private void BtnEffCheck()
	{
		// Runs every frame from Update, so each badge calls SetActive only when its state changes,
		// while the count is always pushed. m_asMenuEff is indexed by EBaseMenu and must hold
		// entries for QUEST, EVENT, ALLIANCE and SKILL.
		int nCnt = m_pUser.m_pQuest.Get_SuccessCnt();
		bool bActive = nCnt > 0;
		if (m_asMenuEff[(int)EBaseMenu.QUEST].objEff.activeSelf != bActive)
			m_asMenuEff[(int)EBaseMenu.QUEST].objEff.SetActive(bActive);
		m_asMenuEff[(int)EBaseMenu.QUEST].pCnt.Set_Value(nCnt);

		nCnt = m_pUser.m_pPost.Get_PostCnt(EPostKind.END);
		bActive = nCnt > 0;
		if (m_asMenuEff[(int)EBaseMenu.EVENT].objEff.activeSelf != bActive)
			m_asMenuEff[(int)EBaseMenu.EVENT].objEff.SetActive(bActive);
		m_asMenuEff[(int)EBaseMenu.EVENT].pCnt.Set_Value(nCnt);

		// The alliance badge sums the help list count, war list size, the first three sync
		// counters and study count 0, so 2 helps and 1 war give 3 and show the badge.
		nCnt = m_pUser.m_pGuild.m_nHelpListCnt + m_pUser.m_pGuild.m_listWar.Count + m_pUser.m_pGuild.m_anSyncCnt[0] + m_pUser.m_pGuild.m_anSyncCnt[1] +
			m_pUser.m_pGuild.m_anSyncCnt[2] + m_pUser.m_pGuild.Get_StudyCnt(0);
		bActive = nCnt > 0;
		if (m_asMenuEff[(int)EBaseMenu.ALLIANCE].objEff.activeSelf != bActive)
			m_asMenuEff[(int)EBaseMenu.ALLIANCE].objEff.SetActive(bActive);
		m_asMenuEff[(int)EBaseMenu.ALLIANCE].pCnt.Set_Value(nCnt);

		nCnt = m_pUser.m_nSkillPoint;
		bActive = nCnt > 0;
		if (m_asMenuEff[(int)EBaseMenu.SKILL].objEff.activeSelf != bActive)
			m_asMenuEff[(int)EBaseMenu.SKILL].objEff.SetActive(bActive);
		m_asMenuEff[(int)EBaseMenu.SKILL].pCnt.Set_Value(nCnt);
	}
	/// <summary> 내 영지로 이동 </summary>
	public void Move_MyPos()
	{
		// A false tutorial Click_Check cancels the action. Otherwise the selection menu is closed
		// before the view jumps to the user's own position.
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 31))
			return;

		SelectObj(null);

		m_pWCObj.Init_MyPos();
	}
	/// <summary> 지정한 좌표로 이동 </summary>
	public void WorldMap_MovePosBtn()
	{
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 30))
			return;

		// Casts a ray through the screen centre and intersects it with the horizontal plane y =
		// m_fWY. With origin y 100, m_fWY 0 and direction y -0.5, the distance is -100 / -0.5 =
		// 200. Dividing world x and z by tile size gives the tile, e.g. x 255 with width 10 shows
		// X 25.
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width, Screen.height, 0) * 0.5f);

		float fTemp = ray.origin.y - m_pMgr.m_fWY;
		Vector3 v3Pos = (ray.origin + ray.direction * (-fTemp / ray.direction.y));

		m_pCamUI.txtCamPos.text = new StringBuilder().AppendFormat("X : {0}, Y : {1}", (int)(v3Pos.x / m_pMgr.m_nTileW), (int)(v3Pos.z / m_pMgr.m_nTileH)).ToString();

		object[] aobjMsg = new object[2] { (int)(v3Pos.x / m_pMgr.m_nTileW), (int)(v3Pos.z / m_pMgr.m_nTileH) };
		// The current tile goes to the popup as initial values. On YES the entered tile is
		// converted back to its world-space centre, e.g. column 25 with width 10 gives 25 * 10 + 5
		// = 255.
		m_pMsg.Set_Msg(EMsgPopup.Msg_WorldMap_MovePos, 0, aobjMsg, (eEvent, obj) =>
		{
			if (eEvent == EMsgBtn.YES)
			{
				Msg_WorldMap_MovePos pMsg = ((GameObject)obj).GetComponent<Msg_WorldMap_MovePos>();

				int nX = pMsg.GetX();
				int nY = pMsg.GetY();

				m_pWCObj.ViewDirectPos(new Vector3(nX * m_pMgr.m_nTileW + m_pMgr.m_nTileW * 0.5f, 0, nY * m_pMgr.m_nTileH + m_pMgr.m_nTileH * 0.5f), 0);
			}
		});
	}
	#region Set_UI
	/// <summary>
	/// Called every frame. The panel hides when the next-siege Get_Time(true) value is below
	/// -86400, castle attack is not applied, or another server is viewed. A negative Get_Time(true)
	/// is treated as time still to go: its negation is shown as the countdown, and 0 is shown once
	/// the moment is reached.
	/// </summary>
	private void Set_AtkCastleTimeUi()
	{
		// ATK_CASTLE_TIME UI 체크
		if (m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true) < -86400 || !m_pMgr.m_bAtkCastleApply || m_pUser.m_shServerNo != m_pMgr.m_nServerNo)
		{
			m_sAtkCastleTimeUi.objActive.SetActive(false);
			m_objSiegeScore.SetActive(false);

		}
		else
		{
			m_sAtkCastleTimeUi.objActive.SetActive(true);
			m_objSiegeScore.SetActive(true);

			long nTotal = 0;
			float fGauge = 1f;

			// Each state picks a total span and a reference stamp, and the gauge is elapsed
			// divided by total, clamped at 1. A total below 1 ends the case early and leaves the
			// panel's previous text and fill in place.
			switch (m_pMgr.m_pAtkCastleInfo.eAtkCastleState)
			{
				// The clock switches to colour 1 once the next siege is within 300 (Get_Time above
				// -300). Before that its colour is left unchanged.
				case EAtkCastleState.SIEGE_END:
					nTotal = 86400;
					if (nTotal < 1)
						break;
					long nPass = m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true);
					if (m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true) < 0)
					{
						m_sAtkCastleTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, -m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true))).ToString();
					}
					else
					{
						m_sAtkCastleTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, 0)).ToString();
					}
					fGauge = (float)((decimal)nPass / (decimal)nTotal);
					m_sAtkCastleTimeUi.imgClock.fillAmount = fGauge > 1 ? 1f : -fGauge;

					if (m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true) > -300)
					{
						m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
					}
					break;
				case EAtkCastleState.SIEGE_ING:
					// The span comes from the stored end and start stamps. With 600 elapsed of
					// 1800 the fill is 1 - 600/1800 ≈ 0.67. The clock uses colour 1 from 300
					// before the end onward and colour 3 before that.
					nTotal = m_pMgr.m_pAtkCastleInfo.pSiege_ETime.m_nTime - m_pMgr.m_pAtkCastleInfo.pSiege_STime.m_nTime;
					if (nTotal < 1)
						break;
					long SiegePass = m_pMgr.m_pAtkCastleInfo.pSiege_STime.Get_Time(true);
					if (m_pMgr.m_pAtkCastleInfo.pSiege_ETime.Get_Time(true) < 0)
					{
						m_sAtkCastleTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, -m_pMgr.m_pAtkCastleInfo.pSiege_ETime.Get_Time(true))).ToString();
					}
					else
					{
						m_sAtkCastleTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, 0)).ToString();
					}
					fGauge = (float)((decimal)SiegePass / (decimal)nTotal);
					m_sAtkCastleTimeUi.imgClock.fillAmount = fGauge > 1 ? 1f : 1 - fGauge;
					if (m_pMgr.m_pAtkCastleInfo.pSiege_ETime.Get_Time(true) > -300)
					{
						m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
					}
					else
					{
						m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[3];
					}
					break;
				case EAtkCastleState.ROYALSEAL_ING:
					// The countdown is 3600 minus elapsed, so 1200 elapsed shows 2400 with fill 1
					// - 1200/3600 ≈ 0.67. Colour 2 covers the first 300, colour 1 applies after
					// 3300, and colour 0 applies in between.
					nTotal = 3600;
					if (nTotal < 1)
						break;
					long nRoyalPass = m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true);
					m_sAtkCastleTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, 3600 - m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true))).ToString();
					fGauge = (float)((decimal)nRoyalPass / (decimal)nTotal);
					m_sAtkCastleTimeUi.imgClock.fillAmount = fGauge > 1 ? 1f : 1 - fGauge;
					if (m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true) < 300)
					{
						m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[2];
					}
					else if (m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true) > 3300)
					{
						m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
					}
					else
					{
						m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[0];
					}

					break;
				// Any other castle state hides both the timer panel and the siege score.
				default:
					m_sAtkCastleTimeUi.objActive.SetActive(false);
					m_objSiegeScore.SetActive(false);
					break;
			}
		}
	}
	/// <summary>
	/// The rebel alarm follows m_isRebelAlarmOn every frame. IDLE hides the panel, and states
	/// outside the three cases leave it as it was.
	/// </summary>
	private void Set_RebelTimeUi()
	{
		// REBEL_TIME UI 체크
		long nTotal = 0;
		float fGauge = 1f;

		m_objAlarm_Rebel.SetActive(m_pMgr.m_isRebelAlarmOn);

		switch (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState)
		{
			case EAllianceEventState.IDLE:
				m_sAllianceTimeUi.objActive.SetActive(false);
				break;
			case EAllianceEventState.HWANG_REBEL:
				m_sAllianceTimeUi.objActive.SetActive(true);
				nTotal = 300;
				if (nTotal > 0)
				{
					// A negative elapsed value means the event has not started yet. Its negation
					// is both the countdown and the gauge numerator, so -150 against 300 fills 0.5
					// and -600 clamps to 1. The info line formats message 855 with the current
					// wave.
					long nRebelPass = m_pMgr.m_pAllianceEventInfo.m_pSTime.Get_Time(true);

					if (nRebelPass < 0)
					{
						m_sAllianceTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, -nRebelPass)).ToString();
						m_sAllianceTimeUi.txtInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(855), m_pMgr.m_pAllianceEventInfo.m_nHwangWave).ToString();

						fGauge = (float)((decimal)-nRebelPass / (decimal)nTotal);
						if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[0])
							m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[0];

						m_sAllianceTimeUi.imgClock.fillAmount = fGauge > 1f ? 1f : fGauge;
					}
					else
					{
						// Once the moment is reached, the text shows zero, the info line is
						// emptied, and the clock is full in colour 1. Colours are assigned only
						// when they differ, as in the branch above.
						m_sAllianceTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, 0)).ToString();
						m_sAllianceTimeUi.txtInfo.text = new StringBuilder().AppendFormat("{0}", string.Empty).ToString();
						m_sAllianceTimeUi.imgClock.fillAmount = 1f;
						if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[1])
							m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
					}
				}
				break;
			case EAllianceEventState.LORD_REBEL:
				m_sAllianceTimeUi.objActive.SetActive(true);
				nTotal = 1800;
				if (nTotal > 0)
				{
					// Lord rebel counts down to the state's end stamp rather than a start stamp,
					// against 1800, so -900 fills 0.5.
					long nRebelPass = m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.pETime.Get_Time(true);

					if (nRebelPass < 0)
					{
						m_sAllianceTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, -nRebelPass)).ToString();
						m_sAllianceTimeUi.txtInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(875)).ToString();

						fGauge = (float)((decimal)-nRebelPass / (decimal)nTotal);
						if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[0])
							m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[0];

						m_sAllianceTimeUi.imgClock.fillAmount = fGauge > 1f ? 1f : fGauge;
					}
					else
					{
						m_sAllianceTimeUi.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, 0)).ToString();
						m_sAllianceTimeUi.txtInfo.text = new StringBuilder().AppendFormat("{0}", string.Empty).ToString();
						m_sAllianceTimeUi.imgClock.fillAmount = 1f;
						if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[1])
							m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
					}
				}
				break;
		}
	}
	/// <summary>
	/// Only the first start stamp is read. Before it, the panel hides. During the first 60 it shows
	/// 60 minus elapsed (45 elapsed shows 15) and calls Check_Shake every frame. After that it
	/// shows zero, calls Reset_Join if the user has not joined, and hides.
	/// </summary>
	private void Set_ShakeEventUi()
	{
		long nTotal = 0;

		// 흔들기 이벤트 체크
		if (m_pMgr.m_pShakeEventInfo.m_nEventCount > 0)
		{
			nTotal = 60;
			long nPass = m_pMgr.m_pShakeEventInfo.m_apSTime[0].Get_Time(true);

			if (nPass < 0)
			{
				m_objShakeEvent.SetActive(false);
			}
			else if(nPass < 60)
			{
				m_objShakeEvent.SetActive(true);
				m_txtShakeTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(3, nTotal - nPass)).ToString();

				m_pMgr.m_pShakeEventInfo.Check_Shake();
			}
			else
			{
				m_txtShakeTimer.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(3, 0)).ToString();

				if (!m_pMgr.m_pShakeEventInfo.m_bJoin)
					m_pMgr.m_pShakeEventInfo.Reset_Join();

				m_objShakeEvent.SetActive(false);
			}
		}
		else
		{
			m_objShakeEvent.SetActive(false);
		}
	}
	/// <summary>
	/// Uses the same screen-centre ray as WorldMap_MovePosBtn. Storing the camera position in
	/// v3CamPos lets Update skip this work until the camera moves.
	/// </summary>
	private void Set_CamMoveUI()
	{
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width, Screen.height, 0) * 0.5f);

		float fTemp = ray.origin.y - m_pMgr.m_fWY;
		Vector3 v3Pos = (ray.origin + ray.direction * (-fTemp / ray.direction.y));

		m_pCamUI.txtCamPos.text = new StringBuilder().AppendFormat("X : {0}, Y : {1}", (int)(v3Pos.x / m_pMgr.m_nTileW), (int)(v3Pos.z / m_pMgr.m_nTileH)).ToString();
		m_pCamUI.v3CamPos = Camera.main.transform.position;
	}
	#endregion Set_UI
	/// <summary>
	/// The getter yields null while the menu is closed, so the touch code treats a closed menu as
	/// having no selection. The setter forwards to Set_SelectObj, so the selection itself lives in
	/// Select_ObjMenu.
	/// </summary>
	private WorldObj m_pSelectObj
	{
		get { return m_pSelectMenu.IS_Open() ? m_pSelectMenu.m_pWorldObj : null; }
		set { m_pSelectMenu.Set_SelectObj(value); }
	}
	/// <summary>
	/// Nothing runs while a message reports loading. Camera_Move is re-fetched whenever the cached
	/// reference is null. TouchMove and TouchReleased go to MouseMoveCheck as callbacks, and its
	/// last flag is true only outside the tutorial.
	/// </summary>
	private void Update()
	{
		if (m_pMsg.IS_Loading() == true)
			return;

		BtnEffCheck();

		// Set_UI
		m_pUser.m_pAlarm.Check_Alam(m_aniAlram);
		Set_AtkCastleTimeUi();
		Set_RebelTimeUi();
		Set_ShakeEventUi();

		// CamMove
		if(m_pCamMove == null)
			m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
		CheckVip();

		// UI_Cam
		if (m_pCamUI.v3CamPos != Camera.main.transform.position)
			Set_CamMoveUI();

		// MouseMove 및 조작하기
		m_pCamMove.MouseMoveCheck(null, TouchMove, TouchReleased, !m_pUser.m_pTuto.m_bISTuto);
		
	}

	#region vip고객
	/// <summary>
	/// Grays the VIP icon when the VIP buff's end value is below 1. When the value is positive it
	/// clears the material so the default UI material applies.
	/// </summary>
	public void CheckVip()
	{
		// 해당 이미지의 material 을 uimat 으로 바꿔준다.
		if (m_pUser.m_apBuff[(int)ECashType.VIP].m_pETime.Get_Time(true) < 1)
		{
			m_imgVip.material = m_pRes.m_matGray;
		}
		else if (m_pUser.m_apBuff[(int)ECashType.VIP].m_pETime.Get_Time(true) > 0)
		{
			m_imgVip.material = null;
		}
	}
	#endregion
	///////////////////////////// Tuch Interface /////////////////////////////////
	private void TouchMove()
	{
		// While the menu is open, each drag notifies it through Set_NoMoveCam_Target.
		if (m_pSelectMenu.IS_Open())
			m_pSelectMenu.Set_NoMoveCam_Target();
	}
	/// <summary>
	/// Only touch state 1 is handled. Every collider along the ray is collected, and the currently
	/// selected object is skipped, so repeated taps on stacked objects move on to another one.
	/// </summary>
	private void TouchReleased(int nTouchState)
	{
		if (nTouchState == 1)
		{
			if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 29))
				return;

			Ray pRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] aRayHit = Physics.RaycastAll(pRay, Camera.main.farClipPlane);
			if (aRayHit != null && aRayHit.Length > 0)
			{
				WorldObj pTempObj = null;
				int nCnt = aRayHit.Length;

				// Option 3 sets the priority. When it is set, corps are tried before other
				// objects; otherwise non-corps objects go first. In both cases the first match in
				// hit-array order wins.
				if (m_pMgr.m_abOptionState[3])
				{
					for (int i = 0; i < nCnt; ++i)
					{
						WorldObj pWorldObj = aRayHit[i].transform.GetComponent<WorldObj>();
						if (pWorldObj != null)
						{
							if (pWorldObj.m_eType == EWorldObj_Type.CORPS && m_pSelectObj != pWorldObj)
							{
								pTempObj = pWorldObj;
								break;
							}
						}
					}

					if (pTempObj == null)
					{
						for (int i = 0; i < nCnt; ++i)
						{
							WorldObj pWorldObj = aRayHit[i].transform.GetComponent<WorldObj>();
							if (pWorldObj != null)
							{
								if (pWorldObj.m_eType != EWorldObj_Type.CORPS && m_pSelectObj != pWorldObj)
								{
									pTempObj = pWorldObj;
									break;
								}
							}
						}
					}
				}
				else
				{
					// 1. 궁성 ,요새 찾기
					for (int i = 0; i < nCnt; ++i)
					{
						WorldObj pWorldObj = aRayHit[i].transform.GetComponent<WorldObj>();
						if (pWorldObj != null)
						{
							if (pWorldObj.m_eType != EWorldObj_Type.CORPS && m_pSelectObj != pWorldObj)
							{
								pTempObj = pWorldObj;
								break;
							}
						}
					}
					if (pTempObj == null)
					{
						for (int i = 0; i < nCnt; ++i)
						{
							WorldObj pWorldObj = aRayHit[i].transform.GetComponent<WorldObj>();
							if (pWorldObj != null)
							{
								if (pWorldObj.m_eType == EWorldObj_Type.CORPS && m_pSelectObj != pWorldObj)
								{
									pTempObj = pWorldObj;
									break;
								}
							}
						}
					}
				}

				// With nothing selectable and the menu closed, the first hit's point is selected
				// as a ground position. With nothing selectable and the menu open, SelectObj(null)
				// closes the menu.
				if (pTempObj == null && !m_pSelectMenu.IS_Open())
				{
					SelectPos(aRayHit[0].point);
				}
				else
				{
					SelectObj(pTempObj);
				}
			}
			else if (m_pSelectMenu.IS_Open())
			{
				SelectObj(null);
			}
		}
	}

	public void SelectPos(Vector3 v3Pos)
	{
		m_pSelectMenu.Set_SelectPos(v3Pos);
	}

	/// <summary>
	/// A null object closes the menu. Monsters never become the selection: on the user's own server
	/// their click info is loaded with a callback that does nothing, and on other servers nothing
	/// happens. Every other type becomes the selection through the property setter.
	/// </summary>
	public void SelectObj(WorldObj obj)
	{
		if (obj == null)
		{
			m_pSelectMenu.MenuOff();
		}
		else
		{
			switch (obj.m_eType)
			{
				case EWorldObj_Type.MONSTER:
				{
					if (m_pUser.m_shServerNo == m_pMgr.m_nServerNo)
					{
						WorldObj_Mon pCorps = (WorldObj_Mon)obj;
						pCorps.m_pData.Load_Click_Info((int nCode) =>
						{
							return;
						});
					}
				}
				break;
			
			default:
				{
					m_pSelectObj = obj;
				}
				break;
			}
		}
	}

	#region SelectMenu 
	public Transform Get_MenuPos(int nMenu)
	{
		return (m_rtfMenulist.GetChild(nMenu));
	}
	/// <summary>
	/// Unlike m_pSelectObj, this returns the menu's object even while the menu is closed.
	/// </summary>
	public WorldObj Get_Selected_WorldObj()
	{
		return (m_pSelectMenu != null) ? m_pSelectMenu.m_pWorldObj : null;
	}
	#endregion SelectMenu
	///////////////////////////// Tuch Interface /////////////////////////////////

	#region Power
	public void PowerSetting()
	{
		// Sizes the power box to its comma-formatted text plus 55 of padding and keeps the height,
		// e.g. a preferred width of 120 gives 175.
		m_sPower.txtPower.text = m_pUtil.CommaValue(m_pUser.m_lPower);
		float preferedWidth = m_sPower.txtPower.preferredWidth;
		RectTransform cam_UI = GetComponent<RectTransform>();
		m_sPower.rtfPower.sizeDelta = new Vector2(preferedWidth + 55f, m_sPower.rtfPower.sizeDelta.y);
	}
	#endregion
	[System.Serializable]
	private struct SCamMoveUI
	{
		public Text txtCamPos;
		/// <summary>
		/// Last camera position, which Update compares against to detect movement. It is hidden
		/// from the inspector and filled by Set_CamMoveUI.
		/// </summary>
		[HideInInspector] public Vector3 v3CamPos;
	}
	/// <summary>
	/// The siege panel and the alliance panel share this layout. Only the alliance panel fills
	/// txtInfo.
	/// </summary>
	[System.Serializable]
	private struct SEventTimer
	{
		public GameObject objActive;
		public Image imgClock;
		public CustomText ptxtTimer;
		public Text txtInfo;
	}
	[System.Serializable]
	private struct SMenuEff
	{
		public GameObject objEff;
		public Count_Check pCnt;
	}
	[System.Serializable]
	private struct SRebelTimer
	{
		public GameObject objActive;
		public Image imgClock;
		public CustomText ptxtTimer;
	}
	[System.Serializable]
	private struct SPower
	{
		public RectTransform rtfPower;
		public Text txtPower;
	}
}
