/*
 * Runs the home-base screen. Each frame, except while loading, it eases the camera toward the
 * chosen view angle, refreshes menu badges, the siege, alliance-event and shake-event timers and
 * the VIP icon, and turns touches on the 3D base into tile selection. A press raycasts into the
 * scene to remember the tile and any animal under the pointer. The release raycasts again and,
 * only when it lands on the same tile, opens a button list that Set_BuildBtnList builds from the
 * building's role and state. Set_Active, BackCall and UI_Reset re-enter the screen: they restore
 * the camera from the shared m_pInter.m_v3DInitCamPos, clear the selection and redraw the static
 * parts through Set_UI. That shared position is written back every frame and whenever a tile is
 * selected, and the view mode (0 or 1) is kept in PlayerPrefs under "DomesticView".
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fields marked SerializeField are wired in the Unity inspector. The unmarked fields are runtime
/// state, filled by the entry methods and by touch handling.
/// </summary>
public class Inter_Sub_Base_Domestic : Mgr, IInterEvent
{
    [Header("VIP-------------------------")]
    [SerializeField]
    private Image m_imgVip;
    [Header("CHAT-------------------------")]
    [SerializeField]
    private Last_ChatData m_pChat;
    [Header("MENU-------------------------")]
    [SerializeField]
    private RectTransform m_rtfMenulist;
    [SerializeField]
    private SMenuEff[] m_asMenuEff;
    [Header("BOTTON-------------------------")]
    [SerializeField]
    private SBtnList m_sBuildBtn;
    [SerializeField]
    private Transform[] m_atfResPos;
    [SerializeField]
    private Image m_imgProfile;
    [SerializeField]
    private Text m_txtTipInfo;
    [SerializeField]
    private GameObject[] m_aobjTipEff;
    [SerializeField]
    private Animator m_aniAlram;
    [SerializeField]
    private GameObject m_objTutoEff;
    [SerializeField]
    private GameObject m_objTutoEff_Option;
    [Header("PLAY VIEW-------------------------s")]
    [SerializeField]
    private Image m_imgViewBtn;
    /// <summary>
    /// Indexed by m_nViewMode, so it needs one sprite per view mode (two).
    /// </summary>
    [SerializeField]
    private Sprite[] m_asprViewBtn;
    [Header("ATK CASTLE-------------------------s")]
    [SerializeField]
    private SEventTimer m_sAtkCastleTimeUi;
    [SerializeField]
    private SEventTimer m_sAllianceTimeUi;
    [SerializeField]
    private GameObject m_objSiegeScore;
    [SerializeField]
    private GameObject m_objEmperorBtn;

    [SerializeField]
    private SBuffList m_sBuffListUi;

    [SerializeField]
    private Image m_imgMenuOn;

    [SerializeField]
    private GameObject m_objAlarm_Rebel;

    [SerializeField]
    private SPower m_sPower;

    [Header("Event Shake-------------------------")]
    [SerializeField]
    private GameObject m_objShakeEvent;
    [SerializeField]
    private Text m_txtShakeTimer;
    /// <summary>
    /// Fetched from the main camera by the entry methods. Update fetches it again if it is still
    /// null.
    /// </summary>
    private Camera_Move m_pCamMove;

    /// <summary>
    /// Either 0 or 1. It indexes m_v3Angle and m_asprViewBtn and picks the centre point in
    /// Move_Cam_Center.
    /// </summary>
    private int m_nViewMode;
    /// <summary>
    /// Euler angles for the two views: pitch 65 or 45 degrees, both with a 45-degree yaw.
    /// </summary>
    private Vector3[] m_v3Angle = new Vector3[] { new Vector3(65.0f, 45.0f, 0.0f), new Vector3(45.0f, 45.0f, 0.0f) };
    /// <summary>
    /// Update lerps from this rotation toward m_ViewEnd, then stores the result back here. Each
    /// frame therefore covers a fraction of the remaining gap and the camera eases out.
    /// </summary>
    private Quaternion m_ViewStart;
    private Quaternion m_ViewEnd;

    /// <summary>
    /// While true, Update skips camera dragging and only reacts to a finished touch.
    /// </summary>
    private bool m_bNoCamMove;
    /// <summary>
    /// Tile under the pointer at press time. BuildAction selects only when the release hits this
    /// same tile.
    /// </summary>
    private TileInfo m_pPressTile;
    /// <summary>
    /// Tile whose button list is open. While it is set, Update keeps the list pinned to m_tfBtnPos
    /// on screen.
    /// </summary>
    private TileInfo m_pBtnTile;
    /// <summary>
    /// Animal found under the press. It is rewarded and cleared on a normal release.
    /// </summary>
    private Animal_Info m_pAnimal;
    /// <summary>
    /// World transform whose screen position the open button list follows.
    /// </summary>
    private Transform m_tfBtnPos;

    [System.Serializable]
    private struct SBtnList
    {
        [HideInInspector]
        public List<EBuildBtnMenu> listBtnMenu;

        public Transform tfBtnList;
        public Image imgNameBG;
        public Text txtName;
        public Transform tfMenuList;
    }

    [System.Serializable]
    private struct SMenuEff
    {
        public GameObject objEff;
        public Count_Check pCnt;
    }

    [System.Serializable]
    private struct SEventTimer
    {
        public GameObject objActive;
        public Image imgClock;
        public CustomText ptxtTimer;
        public Text txtInfo;
    }

    [System.Serializable]
    private struct SBuffList
    {
        public RectTransform rtfBuffList;
        public RectTransform rtfPrefab;
    }

    [System.Serializable]
    private struct SPower
    {
        public RectTransform rtfPower;
        public Text txtPower;
    }


    /// <summary>
    /// Full entry into the screen. It resets the camera mover, restores the saved camera position,
    /// clears any selection, redraws the UI, reports the tutorial check, activates the object and
    /// then applies the stored view mode (default 0).
    /// </summary>
    public void Set_Active()
    {
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
        m_pCamMove.Init_Move();

        // This is the only place the list is created. Set_BuildBtnList clears and fills it, so
        // Set_Active must run before any building is selected.
        if (m_sBuildBtn.listBtnMenu == null)
        {
            m_sBuildBtn.listBtnMenu = new List<EBuildBtnMenu>();
        }

        Camera.main.transform.position = m_pInter.m_v3DInitCamPos;
        m_pPressTile = null;
        Build_State_Reset();
        // Clearing the selection hides the button list. During some tutorial steps it also points
        // the tutorial touch effect at the next target tile.
        Select_Build(null);

        Set_UI();
        m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 32, false);
        gameObject.SetActive(true);
        // Comes after SetActive. If the stored mode equals m_nViewMode the camera snaps, otherwise
        // Update eases it.
        Set_View(PlayerPrefs.GetInt("DomesticView", 0));
        m_objTutoEff_Option.SetActive(false);
    }

    /// <summary>
    /// Stores the current camera position so the next entry or return restores it.
    /// </summary>
    private void Save_InitCamPos()
    {
        m_pInter.m_v3DInitCamPos = Camera.main.transform.position;
    }

    /// <summary>
    /// Return from another state. Unlike Set_Active it keeps m_pPressTile and reloads that tile,
    /// and it leaves the view mode and tutorial alone.
    /// </summary>
    public void BackCall()
    {
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
        m_pCamMove.Init_Move();

        Camera.main.transform.position = m_pInter.m_v3DInitCamPos;

        if (m_pPressTile != null)
        {
            m_pPressTile.ReLoad();
        }

        Select_Build(null);
        Set_UI();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Refreshes the screen in place. It does not move the camera or change the object's active
    /// state.
    /// </summary>
    public void UI_Reset()
    {
        m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
        m_pCamMove.Init_Move();

        if (m_pChat != null)
        {
            m_pChat.Change_ChatPos();
        }

        Set_UI();

        if (m_pPressTile != null)
        {
            m_pPressTile.ReLoad();
        }

        Select_Build(null);
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// Redraws the parts that do not change per frame. The per-frame timers and badges are handled
    /// by Update.
    /// </summary>
    private void Set_UI()
    {
        Quest_Check pQst = m_pUser.m_pQuest.Get_Tip();
        // With no tip quest the text is emptied and all three tip effects are turned off.
        m_txtTipInfo.text = (pQst == null) ? string.Empty : pQst.pTData.strInfo;
        m_aobjTipEff[0].SetActive(pQst != null && pQst.eState == EQuestState.IDLE);
        m_aobjTipEff[1].SetActive(pQst != null && pQst.eState == EQuestState.IDLE);
        m_aobjTipEff[2].SetActive(pQst != null && pQst.eState == EQuestState.SUCCESS);
        m_pRes.Set_ProFileImg(m_pUser.m_lImgIdx, false, m_imgProfile);

        Set_MenuList();
        Set_BuffList();


        // Both timer panels and the siege score start hidden here. On the next Update,
        // Set_AtkCastleTimeUi and Set_RebelTimeUi show them again when an event applies.
        m_sAtkCastleTimeUi.objActive.SetActive(false);
        m_sAllianceTimeUi.objActive.SetActive(false);
        m_objSiegeScore.SetActive(false);
        // Requires both conditions: the siege info's UID equals the user's UID, and the siege
        // state is SIEGE_END.
        m_objEmperorBtn.SetActive(m_pMgr.m_pAtkCastleInfo.nUID == m_pUser.m_lUID && m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END);

        TutoData pTuto = m_pUser.m_pTuto;
        // Only during the START tutorial at step 9.
        m_objTutoEff.SetActive(pTuto.m_bISTuto && pTuto.m_eKind == ETutoKind.START && pTuto.m_ashTuto[0] == 9);

        PowerSetting();
    }

    /// <summary>
    /// Shows every menu child and sets its title by index. nNull is -1, which no child index
    /// matches, so no child is hidden.
    /// </summary>
    private void Set_MenuList()
    {
        int nNull = -1;
        float fIntervalY = m_rtfMenulist.rect.height / 6.0f;
        float fPosY = -21.0f;

        for (int i = 0, iPos = m_rtfMenulist.childCount; i < iPos; i++)
        {
            Transform child = m_rtfMenulist.GetChild(i);
            if (i == nNull)
            {
                child.gameObject.SetActive(false);
                continue;
            }
            else
            {
                child.gameObject.SetActive(true);
            }
            // Child 5 is the one menu entry whose icon depends on the user's nation.
            if (i == 5)
            {
                child.GetChild(0).GetComponent<Image>().sprite = m_pRes.Get_Icon(EIcon.NATION, m_pUser.m_nNation);
            }
            child.GetChild(1).GetComponent<Text>().text = m_pStr.Get_BaseMenuTitle(i);
            fPosY -= fIntervalY;

        }
        BtnEffCheck();
    }

    /// <summary>
    /// Runs every frame from Update. A highlight's SetActive is called only when its state changes,
    /// while the counter is set each time. Entries 1 and 4 are not touched.
    /// </summary>
    private void BtnEffCheck()
    {
        // 퀘스트
        int nState = m_pUser.m_pQuest.Get_SuccessCnt();
        bool bState = nState > 0;
        if (m_asMenuEff[0].objEff.activeSelf != bState)
        {
            m_asMenuEff[0].objEff.SetActive(bState);
        }
        m_asMenuEff[0].pCnt.Set_Value(nState);

        // 우편함
        nState = m_pUser.m_pPost.Get_PostCnt(EPostKind.END);
        bState = nState > 0;
        if (m_asMenuEff[2].objEff.activeSelf != bState)
        {
            m_asMenuEff[2].objEff.SetActive(bState);
        }
        m_asMenuEff[2].pCnt.Set_Value(nState);

        // 동맹
        nState = m_pUser.m_pGuild.m_nHelpListCnt + m_pUser.m_pGuild.m_listWar.Count + m_pUser.m_pGuild.m_anSyncCnt[0] + m_pUser.m_pGuild.m_anSyncCnt[1] + m_pUser.m_pGuild.m_anSyncCnt[2] + m_pUser.m_pGuild.Get_StudyCnt(0);
        bState = nState > 0;
        if (m_asMenuEff[3].objEff.activeSelf != bState)
        {
            m_asMenuEff[3].objEff.SetActive(bState);
        }
        m_asMenuEff[3].pCnt.Set_Value(nState);

        // 스킬
        nState = m_pUser.m_nSkillPoint;
        bState = nState > 0;
        if (m_asMenuEff[5].objEff.activeSelf != bState)
        {
            m_asMenuEff[5].objEff.SetActive(bState);
        }
        m_asMenuEff[5].pCnt.Set_Value(nState);

    }

    /// <summary>
    /// The code reads a negative Get_Time(true) as time still to come and displays its negation.
    /// The panel is hidden when the siege is not applied for, or when the next siege is more than
    /// 86400 seconds away (for example -90000 hides it, -3600 shows it).
    /// </summary>
    private void Set_AtkCastleTimeUi()
    {
        if (m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true) < -(86400) || !m_pMgr.m_bAtkCastleApply)
        {
            m_sAtkCastleTimeUi.objActive.SetActive(false);
            m_objSiegeScore.SetActive(false);
            return;
        }

        m_sAtkCastleTimeUi.objActive.SetActive(true);
        m_objSiegeScore.SetActive(true);

        long lMaxTime = 0;
        float fRate = 1.0f;

        switch (m_pMgr.m_pAtkCastleInfo.eAtkCastleState)
        {
            case EAtkCastleState.SIEGE_END:
                {
                    // After a siege, the clock spans the 24 hours leading to the next one.
                    lMaxTime = 86400;

                    if (lMaxTime < 1)
                    {
                        return;
                    }

                    long lTime = m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true);
                    if (m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true) < 0)
                    {
                        // Shows the remaining seconds until the next siege. Once that point is
                        // reached, the zero form below is shown instead.
                        m_sAtkCastleTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0, -m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true)));
                    }
                    else
                    {
                        m_sAtkCastleTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0));
                    }
                    // The fill is the negated ratio. For example, lTime -43200 gives fRate -0.5
                    // and a fill of 0.5, so the clock empties as the siege nears.
                    fRate = (float)((decimal)lTime / (decimal)lMaxTime);
                    m_sAtkCastleTimeUi.imgClock.fillAmount = (fRate > 1.0f) ? 1.0f : -fRate;
                }
                // Within the last 300 seconds (a value above -300) the clock takes colour 1.
                // Otherwise its colour is left as it was.
                if (m_pMgr.m_pAtkCastleInfo.pNext_Siege_STime.Get_Time(true) > -(300))
                {
                    m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
                }

                break;

            case EAtkCastleState.SIEGE_ING:
                {
                    // The span is the siege length from the stored start and end times. If it is
                    // not positive, the method returns and leaves the panel shown but not updated.
                    lMaxTime = (long)m_pMgr.m_pAtkCastleInfo.pSiege_ETime.m_nTime - (long)m_pMgr.m_pAtkCastleInfo.pSiege_STime.m_nTime;

                    if (lMaxTime < 1)
                    {
                        return;
                    }

                    // The fill uses the start time while the text uses the end time. For example,
                    // lTime 900 over a 3600 span gives fRate 0.25 and a fill of 0.75.
                    long lTime = m_pMgr.m_pAtkCastleInfo.pSiege_STime.Get_Time(true);
                    if (m_pMgr.m_pAtkCastleInfo.pSiege_ETime.Get_Time(true) < 0)
                    {
                        m_sAtkCastleTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0, -m_pMgr.m_pAtkCastleInfo.pSiege_ETime.Get_Time(true)));
                    }
                    else
                    {
                        m_sAtkCastleTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0));
                    }

                    fRate = (float)((decimal)lTime / (decimal)lMaxTime);
                    m_sAtkCastleTimeUi.imgClock.fillAmount = (fRate > 1.0f) ? 1.0f : (1 - fRate);

                    // Colour 1 in the last 300 seconds before the end, colour 3 otherwise.
                    if (m_pMgr.m_pAtkCastleInfo.pSiege_ETime.Get_Time(true) > -(300))
                    {
                        m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
                    }
                    else
                    {
                        m_sAtkCastleTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[3];
                    }
                }
                break;

            case EAtkCastleState.ROYALSEAL_ING:
                {
                    // The royal seal phase has a fixed one-hour span.
                    lMaxTime = 3600;

                    if (lMaxTime < 1)
                    {
                        return;
                    }

                    long lTime = m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true);
                    // The text shows 3600 minus lTime. For example, lTime 600 shows 3000 seconds,
                    // and the fill becomes 1 - 600/3600, about 0.83.
                    m_sAtkCastleTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0, lMaxTime - m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true)));
                    fRate = (float)((decimal)lTime / (decimal)lMaxTime);
                    m_sAtkCastleTimeUi.imgClock.fillAmount = (fRate > 1.0f) ? 1.0f : (1 - fRate);
                    // Colour 2 below 300, colour 1 above 3300, colour 0 in between.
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
                }
                break;
            // Any other siege state hides the panel and the score.
            default:
                {
                    m_sAtkCastleTimeUi.objActive.SetActive(false);
                    m_objSiegeScore.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Alliance-event clock, called every frame. It handles only IDLE and the two rebel states. Any
    /// other state leaves the panel as it is.
    /// </summary>
    private void Set_RebelTimeUi()
    {
        long lMaxTime = 0;
        float fRate = 1.0f;

        m_objAlarm_Rebel.SetActive(m_pMgr.m_isRebelAlarmOn);

        switch (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState)
        {
            case EAllianceEventState.IDLE:
                m_sAllianceTimeUi.objActive.SetActive(false);
                return;

            case EAllianceEventState.HWANG_REBEL:
                m_sAllianceTimeUi.objActive.SetActive(true);
                // The HWANG_REBEL clock spans 300 seconds, measured from the event start time.
                lMaxTime = 300;

                if (lMaxTime > 0)
                {
                    long lTime = m_pMgr.m_pAllianceEventInfo.m_pSTime.Get_Time(true);


                    // A negative value counts down: the text shows -lTime, the info line shows the
                    // current wave and the fill is -lTime/300, capped at 1. For example, -150
                    // gives a fill of 0.5.
                    if (lTime < 0)
                    {
                        m_sAllianceTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0, -lTime));
                        m_sAllianceTimeUi.txtInfo.text = string.Format(m_pStr.Get_InterMsg(855), m_pMgr.m_pAllianceEventInfo.m_nHwangWave);

                        fRate = (float)(-(decimal)lTime / (decimal)lMaxTime);
                        // Colours are assigned only when they differ, so a steady state causes no
                        // per-frame change.
                        if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[0])
                        {
                            m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[0];
                        }
                        m_sAllianceTimeUi.imgClock.fillAmount = (fRate > 1.0f) ? 1.0f : fRate;
                    }
                    else
                    {
                        // Once the time is reached, the timer shows zero, the info line is
                        // cleared, the clock is full and it switches to colour 1.
                        m_sAllianceTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0));
                        m_sAllianceTimeUi.txtInfo.text = string.Format("{0}", string.Empty);
                        m_sAllianceTimeUi.imgClock.fillAmount = 1;
                        if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[1])
                        {
                            m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
                        }
                    }
                }
                break;

            case EAllianceEventState.LORD_REBEL:
                m_sAllianceTimeUi.objActive.SetActive(true);
                // The LORD_REBEL clock spans 1800 seconds, measured from the rebel state's end
                // time. Its display rules match the HWANG case.
                lMaxTime = 1800;

                if (lMaxTime > 0)
                {
                    long lTime = m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.pETime.Get_Time(true);

                    if (lTime < 0)
                    {
                        m_sAllianceTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0, -lTime));
                        m_sAllianceTimeUi.txtInfo.text = string.Format(m_pStr.Get_InterMsg(875));

                        fRate = (float)(-(decimal)lTime / (decimal)lMaxTime);
                        if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[0])
                        {
                            m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[0];
                        }
                        m_sAllianceTimeUi.imgClock.fillAmount = (fRate > 1.0f) ? 1.0f : fRate;
                    }
                    else
                    {
                        m_sAllianceTimeUi.ptxtTimer.text = string.Format("{0}", m_pStr.Get_Time(0));
                        m_sAllianceTimeUi.txtInfo.text = string.Format("{0}", string.Empty);
                        m_sAllianceTimeUi.imgClock.fillAmount = 1;
                        if (m_sAllianceTimeUi.imgClock.color != m_pRes.m_acolAtkCastleTimerBG[1])
                        {
                            m_sAllianceTimeUi.imgClock.color = m_pRes.m_acolAtkCastleTimerBG[1];
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The shake event runs for a 60-second window from its first start time. It is hidden when
    /// there is no event or before the window opens (negative time).
    /// </summary>
    private void Set_ShakeEventUi()
    {
        long lMaxTime = 0;

        if (m_pMgr.m_pShakeEventInfo.m_nEventCount > 0)
        {
            lMaxTime = 60;
            long lTime = m_pMgr.m_pShakeEventInfo.m_apSTime[0].Get_Time(true);

            if (lTime < 0)
            {
                m_objShakeEvent.SetActive(false);
                return;
            }
            // For example, lTime 45 shows 15 seconds in format 3. Check_Shake is polled on every
            // frame inside the window.
            if (lTime < lMaxTime)
            {
                m_objShakeEvent.SetActive(true);
                m_txtShakeTimer.text = string.Format("{0}", m_pStr.Get_Time(3, lMaxTime - lTime));

                m_pMgr.m_pShakeEventInfo.Check_Shake();
            }
            else
            {
                // After the window the timer shows zero and the panel hides. If the user did not
                // join, Reset_Join runs, and it runs again on every later frame while that stays
                // so.
                m_txtShakeTimer.text = string.Format("{0}", m_pStr.Get_Time(3));

                if (m_pMgr.m_pShakeEventInfo.m_bJoin == false)
                {
                    m_pMgr.m_pShakeEventInfo.Reset_Join();
                }
                m_objShakeEvent.SetActive(false);
            }
        }
        else
        {
            m_objShakeEvent.SetActive(false);
        }
    }


    /// <summary>
    /// The order matters. Nothing runs while loading. Rotation easing, badges, alarms and timers
    /// run before input. The camera position is saved each frame so the entry methods can restore
    /// it.
    /// </summary>
    private void Update()
    {
        if (m_pMsg.IS_Loading())
        {
            return;
        }
        if (!Camera.main.transform.rotation.eulerAngles.Equals(m_ViewEnd))
        {
            // The lerp factor is deltaTime*2. At 60 fps that is about 0.033, so each frame closes
            // about 3% of the remaining angle.
            Camera.main.transform.rotation = Quaternion.Lerp(m_ViewStart, m_ViewEnd, Time.deltaTime * 2.0f);
            m_ViewStart = Camera.main.transform.rotation;
        }
        BtnEffCheck();
        m_pUser.m_pAlarm.Check_Alam(m_aniAlram);
        Set_AtkCastleTimeUi();
        Set_RebelTimeUi();
        Set_ShakeEventUi();

        if (m_pCamMove == null)
        {
            m_pCamMove = Camera.main.transform.GetComponent<Camera_Move>();
            m_pCamMove.Init_Move();
        }

        // Keeps the shared start position current, so Set_Active and BackCall return the camera to
        // where it was last seen.
        m_pInter.m_v3DInitCamPos = Camera.main.transform.position;
        CheckVip();

        // While camera movement is locked, only a first touch ending outside UI is handled.
        // TouchReleased(0) unlocks movement but selects nothing, and the return also skips
        // repositioning the button list.
        if (m_bNoCamMove)
        {
            if (!m_pCamMove.IsPointerOverGameObject())
            {
                if (Input.touchCount > 0)
                {
                    Touch SubTouch = Input.GetTouch(0);
                    switch (SubTouch.phase)
                    {
                        case TouchPhase.Ended:
                            TouchReleased(0);
                            break;
                    }
                }
            }
            return;
        }

        // Press and release go to TouchPress and TouchReleased. The last argument is false while a
        // tutorial is running.
        m_pCamMove.MouseMoveCheck(TouchPress, null, TouchReleased, !m_pUser.m_pTuto.m_bISTuto);

        // Moves the open list with its building as the camera moves.
        if (m_pBtnTile != null && m_sBuildBtn.tfBtnList.gameObject.activeSelf)
        {
            m_sBuildBtn.tfBtnList.position = UnityEngine.Camera.main.WorldToScreenPoint(m_tfBtnPos.position);
        }
    }

    /// <summary>
    /// Uses buff slot 2. With less than one second left the image gets the grey material; otherwise
    /// the material is cleared.
    /// </summary>
    public void CheckVip()
    {
        if (m_pUser.m_apBuff[2].m_pETime.Get_Time(true) < 1)
        {
            m_imgVip.material = m_pRes.m_matGray;
        }
        else if (m_pUser.m_apBuff[2].m_pETime.Get_Time(true) > 0)
        {
            m_imgVip.material = null;
        }
    }

    /// <summary>
    /// Locking movement also resets the mover so a drag in progress stops. Unlocking only clears
    /// the flag.
    /// </summary>
    public void Set_NoCamMove(bool bNotMove)
    {
        if (bNotMove)
        {
            m_pCamMove.Init_Move();
        }
        m_bNoCamMove = bNotMove;
    }

    /// <summary>
    /// Returns the lock flag, so true means the camera is locked.
    /// </summary>
    public bool IS_CamMove()
    {
        return m_bNoCamMove;
    }

    private void TouchPress()
    {
        Check_CamMove();
    }

    /// <summary>
    /// Always unlocks the camera. Only state 1 goes on: it closes any open list, resolves the tap
    /// through BuildAction and then awards the remembered animal.
    /// </summary>
    private void TouchReleased(int nTouchState)
    {
        Set_NoCamMove(false);

        if (nTouchState == 1)
        {
            if (m_pBtnTile != null)
            {
                Select_Build(null);
            }
            BuildAction();
            if (m_pAnimal != null)
            {
                m_pMgr.m_pPlay.Award_AnimalRescource(m_pAnimal.transform);
                m_pAnimal = null;
            }
        }
    }

    /// <summary>
    /// Press-time raycast. Walks from the hit object up its parents to the first TileInfo; if there
    /// is none, m_pPressTile is null.
    /// </summary>
    private void Check_CamMove()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Camera.main.farClipPlane))
        {
            Transform tfBase = hit.transform;
            m_pPressTile = tfBase.GetComponent<TileInfo>();

            while (m_pPressTile == null)
            {
                tfBase = tfBase.parent;
                if (tfBase == null)
                {
                    break;
                }
                m_pPressTile = tfBase.GetComponent<TileInfo>();
            }
            // The animal search starts at the hit's parent, not at the hit object itself, and runs
            // only while m_pAnimal is null.
            tfBase = hit.transform;
            while (m_pAnimal == null)
            {
                tfBase = tfBase.parent;
                if (tfBase == null)
                {
                    break;
                }
                m_pAnimal = tfBase.GetComponent<Animal_Info>();
            }
        }
    }

    /// <summary>
    /// Release-time raycast. Selection happens only when this hit resolves to the tile remembered
    /// at press time, so dragging onto another tile selects nothing.
    /// </summary>
    private void BuildAction()
    {
        if (m_pPressTile != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Camera.main.farClipPlane))
            {
                Transform tfBase = hit.transform;
                Transform tfObj = hit.transform;
                TileInfo pTile = tfBase.GetComponent<TileInfo>();
                Build_Controller pController = tfObj.GetComponent<Build_Controller>();

                // While climbing, tfObj trails one level behind tfBase. It ends as the tile's
                // child on the hit path, or as the hit itself when the hit carries TileInfo. The
                // controller is the first Build_Controller met on that path.
                while (pTile == null)
                {
                    tfObj = tfBase;
                    tfBase = tfBase.parent;
                    if (tfBase == null)
                    {
                        break;
                    }
                    pTile = tfBase.GetComponent<TileInfo>();
                    if (pController == null)
                    {
                        pController = tfObj.GetComponent<Build_Controller>();
                    }
                }
                // A blocked tile is opened instead of selected.
                if (pTile != null && pTile.m_ePos == EBuildPosition.BLOCK)
                {
                    pTile.Block_Open();
                    return;
                }

                if (pTile == m_pPressTile)
                {
                    // If no controller was on the hit path, the tile's children are searched from
                    // last to first.
                    if (pController == null && pTile != null && pTile.transform.childCount > 0)
                    {
                        for (int i = pTile.transform.childCount - 1; i > -1; i--)
                        {
                            pController = pTile.transform.GetChild(i).GetComponent<Build_Controller>();
                            if (pController != null)
                            {
                                break;
                            }
                        }
                    }

                    Select_Build(pTile, tfObj, pController);
                    m_pPressTile = null;
                    return;
                }
            }
        }
        // A miss or a different tile clears the press and ends the quick action.
        m_pPressTile = null;
        m_pQAction.End();
    }

    /// <summary>
    /// Stores the tile and anchor and hides the list before anything else, so Select_Build(null)
    /// simply closes the selection. A non-null pTile needs a non-null tfObj, because its position
    /// places the list; every caller that passes a tile also passes one.
    /// </summary>
    public void Select_Build(TileInfo pTile, Transform tfObj = null, Build_Controller pController = null)
    {
        m_pBtnTile = pTile;
        m_tfBtnPos = tfObj;
        m_sBuildBtn.tfBtnList.gameObject.SetActive(false);

        if (m_pUser.m_pTuto.m_bISTuto)
        {
            switch (m_pUser.m_pTuto.m_eKind)
            {
                case ETutoKind.START:
                    switch (m_pUser.m_pTuto.m_ashTuto[0])
                    {
                        case 4:
                            // The tutorial touch effect targets the step's tile. It gets null when
                            // the tapped tile is already that target: for example, step 4 points
                            // at tile 10 unless tile 10 was tapped.
                            m_pUser.m_pTuto.StartTouchEFf(pTile == null || pTile.m_nPos != 10 ? m_pPlay.m_atfTile[10] : null, new Vector3(0, 10, 0));
                            break;

                        case 8:
                            m_pUser.m_pTuto.StartTouchEFf(pTile == null || pTile.m_nPos != 1 ? m_pPlay.m_atfTile[1] : null, new Vector3(0, 10, 0));
                            break;

                        case 10:
                            m_pUser.m_pTuto.StartTouchEFf(pTile == null || pTile.m_nPos != 0 ? m_pPlay.m_atfTile[0] : null, new Vector3(0, 10, 0));
                            break;

                        case 14:
                            m_pUser.m_pTuto.StartTouchEFf(pTile == null || pTile.m_nPos != 8 ? m_pPlay.m_atfTile[8] : null, new Vector3(0, 10, 0));
                            break;
                    }
                    break;

                case ETutoKind.GEN_MANAGE:
                    {
                        Build_Info pBuild = m_pUser.Get_TileBuildInfo(EBuildName.GEN_MANAGE);
                        // Here the target tile comes from where the user's GEN_MANAGE building
                        // stands.
                        m_pUser.m_pTuto.StartTouchEFf(pTile == null || pTile.m_nPos != pBuild.m_nTileIdx ? m_pPlay.m_atfTile[pBuild.m_nTileIdx] : null, new Vector3(0, 10, 0));
                    }
                    break;

                case ETutoKind.TR_MANAGE:
                    {
                        Build_Info pBuild = m_pUser.Get_TileBuildInfo(EBuildName.TR_MANAGE);
                        m_pUser.m_pTuto.StartTouchEFf(pTile == null || pTile.m_nPos != pBuild.m_nTileIdx ? m_pPlay.m_atfTile[pBuild.m_nTileIdx] : null, new Vector3(0, 10, 0));
                    }
                    break;
            }
        }

        if (pTile != null)
        {
            // The tutorial can veto a tile that is not its current target.
            if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TILE, pTile.m_nPos))
            {
                return;
            }

            Save_InitCamPos();
            // When ClickEvent returns true, the tile handled the tap itself and only the camera
            // mover is reset.
            if (!pTile.ClickEvent())
            {
                // An empty tile whose m_ePos is 0 opens no list, and the selection is dropped.
                if (pTile.m_pBuild == null && pTile.m_ePos == 0)
                {
                    m_pBtnTile = null;
                    return;
                }
                // The list is placed 40 pixels below the object's screen point.
                m_sBuildBtn.tfBtnList.position = UnityEngine.Camera.main.WorldToScreenPoint(tfObj.position) - new Vector3(0, 40, 0);
                Set_BuildBtnList(tfObj, pController);
            }
            else
            {
                m_pCamMove.Init_Move();
            }
        }
    }

    /// <summary>
    /// Requires m_pBtnTile to hold a building. Buttons are appended in a fixed order: INFO (except
    /// EVENT and PORT roles), then GEN_SET, then the removal speed-ups, then upgrade-state buttons,
    /// then role buttons. For example, an idle, upgradeable MAIN building yields INFO, UPGRADE,
    /// CITY_INFO and BUFF_LIST.
    /// </summary>
    private void Set_BuildBtnList(Transform tfObj = null, Build_Controller pController = null)
    {
        Build_Info pBuild = m_pBtnTile.m_pBuild;
        TBuildData pBdata = pBuild.m_pTData;

        m_sBuildBtn.listBtnMenu.Clear();
        m_sBuildBtn.txtName.text = string.Format("{0}", pBdata.strName, pBuild.m_nLV);
        // The name field is at least 120 wide, and its background is 10 wider than the name.
        Vector2 v2Size = new Vector2(Mathf.Max(m_sBuildBtn.txtName.preferredWidth, 120), m_sBuildBtn.txtName.rectTransform.sizeDelta.y);
        m_sBuildBtn.txtName.rectTransform.sizeDelta = v2Size;
        m_sBuildBtn.imgNameBG.rectTransform.sizeDelta = v2Size + new Vector2(10.0f, 0.0f);

        switch (pBdata.eRole)
        {
            case EBuildRole.EVENT:
            case EBuildRole.PORT:
                break;

            default:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.INFO);
                break;
        }

        if (pBdata.eGenstat != EUseGeneralStat.NONE && pBuild.m_eState != EBuildState.REMOVE)
        {
            m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.GEN_SET);
        }

        if (pBuild.m_eState == EBuildState.REMOVE)
        {
            m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP_CASH);

            if (m_pUser.Is_Have_Speed_Item(pBuild))
            {
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP);
            }
        }

        if (pBdata.apUpgrade != null)
        {
            switch (pBuild.m_eState)
            {
                case EBuildState.IDLE:
                    // Upgrade is offered while the level is below the last index. With five
                    // upgrade entries, levels 0 to 3 get the button.
                    if (pBuild.m_nLV < pBdata.apUpgrade.Length - 1)
                    {
                        m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.UPGRADE);
                    }
                    break;

                case EBuildState.UPGRADE:
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP_CASH);

                    if (m_pUser.Is_Have_Speed_Item(pBuild))
                    {
                        m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP);
                    }
                    break;
            }
        }

        switch (pBdata.eRole)
        {
            case EBuildRole.MAIN:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.CITY_INFO);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.BUFF_LIST);
                break;

            case EBuildRole.TROOP_ARMY_UP:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.CORPS_SET);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.ARMY_STATE);
                break;

            case EBuildRole.MAKE_ARMY:
                if (pBuild.m_eState == EBuildState.PLAY)
                {
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP_CASH);

                    if (m_pUser.Is_Have_Speed_Item(pBuild))
                    {
                        m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP);
                    }
                }
                else if (pBuild.m_eState == EBuildState.IDLE)
                {
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.MAKE_ARMY);
                }
                break;

            case EBuildRole.STUDY:
                if (pBuild.m_eState == EBuildState.PLAY)
                {
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP_CASH);

                    if (m_pUser.Is_Have_Speed_Item(pBuild))
                    {
                        m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP);
                    }
                }

                if (pBuild.m_eState != EBuildState.UPGRADE && pBuild.m_eState != EBuildState.PLAY)
                {
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.STUDY);
                }
                break;

            case EBuildRole.GUILD_SUPPORT:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.DEF_CORPS_LIST);
                break;

            case EBuildRole.EVENT:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.DAY_QUEST);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.EVENT);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.INVITE);
                break;

            case EBuildRole.CURE_INJURY:
                if (pBuild.m_eState == EBuildState.PLAY)
                {
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP_CASH);

                    if (m_pUser.Is_Have_Speed_Item(pBuild))
                    {
                        m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SPEED_UP);
                    }
                }
                else if (pBuild.m_eState == EBuildState.IDLE)
                {
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.CURE_INJURY);
                }
                break;

            case EBuildRole.TR_MANAGE:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.TR_MANAGE);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.TR_LVUP);
                break;

            case EBuildRole.GEN_MANAGE:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.GEN_MANAGE);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.GEN_COMPOSE);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.GEN_COLLECTION);
                break;

            case EBuildRole.GEN_TRADE:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.GEN_MARKET);
                break;

            case EBuildRole.CASTLE_GATE:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.CASTLE_DEF);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.DEF_CORPS);
                break;

            case EBuildRole.SCOUT_TOWER:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.SCOUT_INFO);
                break;

            case EBuildRole.PRODUCT:
                if (pBuild.m_eState == EBuildState.PLAY)
                {
                    // A producing building in PLAY state offers UPGRADE and PRODUCT_END.
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.UPGRADE);
                    m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.PRODUCT_END);
                }
                break;

            case EBuildRole.PORT:
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.DAY_REWARD);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.ITEMPACK_DAY_30);
                m_sBuildBtn.listBtnMenu.Add(EBuildBtnMenu.PORT_SHOP);
                break;
        }

        int nBtnCnt = m_sBuildBtn.listBtnMenu.Count;

        // With no buttons the list stays hidden, because Select_Build already hid it.
        if (nBtnCnt < 1)
        {
            return;
        }

        // Only the layout at index count-1 is shown. Its child j is bound to list entry j, so that
        // layout must have exactly count children; four buttons use layout child 3. The buttons
        // receive m_pPressTile, not m_pBtnTile.
        for (int i = 0; i < m_sBuildBtn.tfMenuList.childCount; i++)
        {
            Transform child = m_sBuildBtn.tfMenuList.GetChild(i);
            if (i == nBtnCnt - 1)
            {
                child.gameObject.SetActive(true);

                for (int j = 0; j < child.childCount; j++)
                {
                    child.GetChild(j).GetComponent<BuildBtnMenu>().Set_Menu(m_pPressTile, m_sBuildBtn.listBtnMenu[j], SelectCB);
                }
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }

        // Centres the camera on the object, plays its select animation and reports quick-action
        // check 1. The list is shown and the sound played only after that.
        if (tfObj != null)
        {
            m_pCamMove.Cam_Pos_Move(tfObj.position);
        }

        if (pController != null)
        {
            pController.Start_Ani(EBuild_Ani.Select);
            m_pQAction.Check(1);
        }
        m_sBuildBtn.tfBtnList.gameObject.SetActive(true);
        m_pSnd.PlayEffSound(1);
    }

    /// <summary>
    /// Passed to every menu button: saves the camera position and closes the selection.
    /// </summary>
    private void SelectCB()
    {
        Save_InitCamPos();
        Select_Build(null);
    }

    private void Build_State_Reset()
    {

    }

    /// <summary>
    /// Shortcut to a building slot, handled only in the PLAY state and with tutorial check 50 +
    /// nIdx. A negative slot is empty; for slot 1 that uses shop item 166 when owned and buys it
    /// otherwise.
    /// </summary>
    public void Link_Build(int nIdx)
    {
        if (m_pMgr.m_eMainState != EMainState.PLAY)
        {
            return;
        }

        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 50 + nIdx))
        {
            return;
        }

        if (nIdx == 0)
        {
            // Slot 0 also recentres the camera before moving to the building.
            Move_Cam_Center();
        }

        if (m_pUser.m_anBuildSlot[nIdx] < 0)
        {
            if (nIdx == 1)
            {
                if (m_pUser.IS_Item(EItemKind.SHOP, 166))
                {
                    Bag_Item_Data pItem = m_pUser.Search_Item(EItemKind.SHOP, 166);
                    m_pUser.Use_Item(pItem);
                }
                else
                {
                    m_pUser.BuyItem(166);

                }
            }

            return;
        }

        m_pSnd.PlayEffSound(1);
        // Move_Cam_Build selects as well, by default. The explicit Select_Build below runs in
        // every case and needs at least one Build_Controller under the tile.
        Move_Cam_Build(m_pUser.m_anBuildSlot[nIdx]);

        TileInfo pTile = m_pPlay.m_atfTile[m_pUser.m_anBuildSlot[nIdx]].GetComponent<TileInfo>();
        Build_Controller[] pControllers = pTile.GetComponentsInChildren<Build_Controller>();
        Transform tfObj = pControllers[0].transform;

        Select_Build(pTile, tfObj, pControllers[0]);
    }

    /// <summary>
    /// Treats this component's position as a screen point and raycasts through it. The camera then
    /// shifts in x and z by the gap between the hit and the tile, so the tile lands under that
    /// point. For example, hit (10,0,20) and tile (4,0,5) move the camera by (-6,0,-15).
    /// </summary>
    public void Move_Cam_Build(int nTileIdx, bool bSelect = true)
    {
        TileInfo pTile = m_pPlay.m_atfTile[nTileIdx].GetComponent<TileInfo>();
        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        Ray ray = Camera.main.ViewportPointToRay(Camera.main.ScreenToViewportPoint(transform.position));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Camera.main.farClipPlane))
        {
            Vector3 v = pTile.transform.position;
            Vector3 v2 = hit.point - v;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - v2.x, Camera.main.transform.position.y, Camera.main.transform.position.z - v2.z);
        }

        Build_Info pBuild = pTile.m_pBuild;

        // Selects an idle building, or a busy one that has neither finished nor asked for help.
        if (bSelect && pBuild != null)
        {
            Build_Controller[] pControllers = pTile.GetComponentsInChildren<Build_Controller>();
            Transform tfObj = pControllers[0].transform;
            m_pPressTile = pTile;

            switch (pBuild.m_eState)
            {
                case EBuildState.IDLE:
                    Select_Build(pTile, tfObj, pControllers[0]);
                    break;

                default:
                    if (!pBuild.IS_PlayEnd() && !pBuild.IS_CallHelp())
                    {
                        Select_Build(pTile, tfObj, pControllers[0]);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Jumps to a fixed x/z for the current view mode, keeping the height. Nothing happens if the
    /// ray hits nothing.
    /// </summary>
    public void Move_Cam_Center()
    {
        Ray ray = Camera.main.ViewportPointToRay(Camera.main.ScreenToViewportPoint(transform.position));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Camera.main.farClipPlane))
        {
            switch (m_nViewMode)
            {
                case 0:
                    Camera.main.transform.position = new Vector3(-81, Camera.main.transform.position.y, 92);
                    break;

                case 1:
                    Camera.main.transform.position = new Vector3(-156, Camera.main.transform.position.y, -12);
                    break;
            }
        }
    }

    public void BuildResItemGet(Transform tfBuild, EResItem eItem)
    {
        // Randomises the start by up to 10 units in x and z. The effect flies from that screen
        // point to the item's resource slot.
        Vector3 v3Pos = new Vector3(m_pUtil.GetRandomM((-10.0f), 10.0f), 0.0f, m_pUtil.GetRandomM((-10.0f), 10.0f));
        object[] aobjParam = new object[3] { eItem, Camera.main.WorldToScreenPoint(tfBuild.position + v3Pos), m_atfResPos[(int)eItem].position };
        m_pInter.m_pUpEffMgr.Start_Eff(EInter_EffType.Get_Res, aobjParam);
    }

    public void BuildResItemGet_Value(Transform tfBuild, EResItem eItem, int nGetCnt)
    {
        // Count popup at the item's resource slot: its parameters are position, 0, the count
        // widened to long, and green.
        object[] aobjParam = new object[4] { m_atfResPos[(int)eItem].position, 0, (long)nGetCnt, Color.green };
        m_pInter.m_pUpEffMgr.Start_Eff(EInter_EffType.Get_Cnt, aobjParam);
    }

    public void ViewChange()
    {
        m_pSnd.PlayEffSound(1);
        // Toggles between modes 0 and 1.
        Set_View(1 - m_nViewMode);
    }

    /// <summary>
    /// The same mode snaps the rotation and stops the easing. A different mode sets the target, and
    /// Update eases toward it. Either way the mode is saved and the button sprite updated.
    /// </summary>
    private void Set_View(int nMode)
    {
        if (m_nViewMode == nMode)
        {
            Camera.main.transform.rotation = Quaternion.Euler(m_v3Angle[nMode]);
            m_ViewEnd = m_ViewStart = Camera.main.transform.rotation;
        }
        else
        {
            m_ViewStart = Camera.main.transform.rotation;
            m_ViewEnd = Quaternion.Euler(m_v3Angle[nMode]);
        }

        m_nViewMode = nMode;

        PlayerPrefs.SetInt("DomesticView", m_nViewMode);
        m_imgViewBtn.sprite = m_asprViewBtn[m_nViewMode];
    }

    /// <summary>
    /// nMenu must be below the menu's child count.
    /// </summary>
    public Transform Get_MenuPos(int nMenu)
    {
        return m_rtfMenulist.GetChild(nMenu);
    }

    /// <summary>
    /// Re-shows the layout for the current button count and plays the popup effect on button nIdx.
    /// nIdx must be below that count.
    /// </summary>
    public void Set_PopUpEff(int nIdx)
    {
        int nBtnCnt = m_sBuildBtn.listBtnMenu.Count;

        if (nBtnCnt < 1)
        {
            return;
        }

        for (int i = 0; i < m_sBuildBtn.tfMenuList.childCount; i++)
        {
            Transform child = m_sBuildBtn.tfMenuList.GetChild(i);
            if (i == nBtnCnt - 1)
            {
                child.gameObject.SetActive(true);
                child.GetChild(nIdx).GetComponent<BuildBtnMenu>().Set_PopUpEff();
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }





    /// <summary>
    /// Lists buff slots from index 3 upward that have time left, makes the prefab count match and
    /// binds each item. For example, active slots 3 and 7 become Item_0 showing slot 3 and Item_1
    /// showing slot 7.
    /// </summary>
    public void Set_BuffList()
    {
        List<int> listBtnMenu = new List<int>();
        listBtnMenu.Clear();

        for (int i = 3; i < m_pUser.m_apBuff.Length; i++)
        {
            long lTime = m_pUser.m_apBuff[i].m_pETime.Get_Time(true);
            if (lTime > 0)
            {
                listBtnMenu.Add(i);
            }
        }

        m_pUtil.Load_Prefab_List(listBtnMenu.Count, m_sBuffListUi.rtfBuffList, m_sBuffListUi.rtfPrefab);

        for (int i = 0; i < listBtnMenu.Count; i++)
        {
            RectTransform pUI = m_sBuffListUi.rtfBuffList.GetChild(i).GetComponent<RectTransform>();
            pUI.name = string.Format(new StringBuilder().AppendFormat("Item_{0}", i).ToString());
            pUI.GetComponent<BuffList_Small_Item>().Set_Data(listBtnMenu[i]);
        }
    }

    public void Set_TutoEff_Option(bool bOn)
    {
        m_objTutoEff_Option.SetActive(bOn);
    }

    /// <summary>
    /// Fits the power frame to the text: its width is the text's preferred width plus 55, and its
    /// height is unchanged.
    /// </summary>
    public void PowerSetting()
    {
        m_sPower.txtPower.text = m_pUtil.CommaValue(m_pUser.m_lPower);

        float width = m_sPower.txtPower.preferredWidth;
        RectTransform rectParent = GetComponent<RectTransform>();

        m_sPower.rtfPower.sizeDelta = new Vector2(width + 55, m_sPower.rtfPower.sizeDelta.y);
    }
}
