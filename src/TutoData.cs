/*
 * Drives the in-game tutorials. Each of five tutorial kinds keeps a step counter in m_ashTuto,
 * which Load_Tutorial fills from the server, and a kind is finished once that counter reaches its
 * entry in m_ashTutoEndIdx. AutoCheck_Tuto keeps the active kind or picks the first unfinished
 * kind whose start condition holds. A Tuto_Play_* method then either skips a step the player has
 * already done or shows its talk, camera move and finger effect. UI code routes each action
 * through Click_Check, which asks the active kind's Action_Check_* method whether the action is
 * allowed at the current step and shows an ErrorMsg hint when it is not. Steps advance only
 * through EndTuto, which stores the step returned by the clear request and calls AutoCheck_Tuto
 * again; talk endings come back through TalkEnd as TALK events, and timed pauses armed with
 * m_bDelay and m_pDelayTime are released by Check_Time as TIME events.
 */
using UnityEngine;

/// <summary>
/// All step logic is hard-coded per kind and step, so adding or moving a step means changing the
/// end index table, the Tuto_Play_* switch, the Action_Check_* switch and usually ErrorMsg
/// together.
/// </summary>
public class TutoData : MgrClass 
{
    /// <summary>
    /// NONE means no tutorial is running. The code uses the kind's integer value as the index into
    /// m_ashTuto and m_ashTutoEndIdx, and AutoCheck_Tuto casts 0 to 4 back to kinds. START,
    /// GEN_MANAGE, GEN_TRADE, TR_MANAGE and EMBASSY therefore line up with slots 0 to 4, the same
    /// slots their StartCheck_* methods read.
    /// </summary>
    public ETutoKind    m_eKind;            // 실행 되는 튜토리얼 종류
    /// <summary>
    /// Only two places write this array: Load_Tutorial fills all slots from the server, and the
    /// EndTuto reply replaces the slot of the active kind.
    /// </summary>
    public short[]      m_ashTuto;          // 튜토리얼 진행 상황
    /// <summary>
    /// A kind counts as finished when its step in m_ashTuto is at or above this value;
    /// AutoCheck_Tuto and every StartCheck_* method use that comparison.
    /// </summary>
    public short[]      m_ashTutoEndIdx;    // 튜토리얼 종료 인덱스
    /// <summary>
    /// Deadline for the short pauses between steps. The BUILD_UPGRADE_END handlers set it to the
    /// synced current time plus 2, and Check_Time raises the TIME event once Get_Time() is below 1.
    /// </summary>
    public Sync_Time    m_pDelayTime;

    /// <summary>
    /// The finger effect currently shown, as returned by the effect manager; it is kept so
    /// StartTouchEFf can hide it before showing another one or when guidance is cleared.
    /// </summary>
    private Transform   m_tfEff;
    /// <summary>
    /// True while a step waits for its TIME event; Check_Time does nothing while it is false. Each
    /// TIME handler of a step that sets it also clears it, so TIME is delivered once per pause.
    /// </summary>
    private bool        m_bDelay;

    //-------------------------------------------------------------------------------------------------------
    public bool m_bISTuto
    {
        // True exactly while m_eKind is not NONE.
        get { return (ETutoKind.NONE != m_eKind); }
        set 
        {
            // Assigning false clears the kind; assigning true does nothing, so a tutorial starts
            // only by setting m_eKind directly, as AutoCheck_Tuto does.
            if (value == false)
                m_eKind = ETutoKind.NONE;
        }
    }

    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼
    //-------------------------------------------------------------------------------------------------------
    private NetDelegate m_Load_Tutorial;
    //-------------------------------------------------------------------------------------------------------
    public TutoData()
    {
        m_eKind         = ETutoKind.NONE;
        // One step counter per kind; all stay zero until the reply in Load_Tutorial fills them.
        m_ashTuto       = new short[5];
        // End steps per kind: START finishes at 18 (steps 0 to 17 in Tuto_Play_Start), GEN_MANAGE
        // at 3 (0 to 2), GEN_TRADE at 1, TR_MANAGE at 2 and EMBASSY at 1. Each value is the last
        // step handled in the kind's Tuto_Play_* method plus one.
        m_ashTutoEndIdx = new short[5] { 18, 3, 1, 2, 1 };

        m_pDelayTime    = new Sync_Time(false);
    }

    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 리스트 수신
    public void Load_Tutorial()
    {
        // Requests the saved tutorial progress. The tutorial is chosen only inside the reply
        // handler, so m_eKind is not yet set when this method returns.
        m_pNet.PushCmd(EProtocol.REQ_TUTO_INFO, true, null, (NetData data, ushort ushOutCode) =>
        {
            // On a failed reply the counters keep their previous values and no tutorial is picked.
            if (ushOutCode != (ushort)ENetError.NO_ERROR)                      //결과 에러 처리
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }

            // The reply carries one Int16 per kind, read in kind order 0 to 4, so it must contain
            // exactly these five values in that order.
            for (int i = 0; i < 5; ++i)
                m_ashTuto[i] = data.m_pData.ReadInt16();

            // Now that the counters are known, picks and starts the first runnable tutorial.
            AutoCheck_Tuto();
        });
    }

    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 끝
    private void EndTuto()
    {
        // Sends the active kind, and the reply holds that kind's new step. The callback indexes
        // m_ashTuto with m_eKind as it stands when the reply arrives, so the value is stored under
        // whichever kind is active at that moment.
        m_pNet.PushCmd(EProtocol.REQ_TUTO_CLEAR, true, new object[] { m_eKind }, (NetData data, ushort ushOutCode) =>
        {
            // On error nothing advances: the counter keeps its old value and AutoCheck_Tuto is not
            // called.
            if (ushOutCode != (ushort)ENetError.NO_ERROR) //결과 에러 처리
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }

            m_ashTuto[(short)m_eKind] = data.m_pData.ReadInt16();

            // When START reaches step 8, or GEN_MANAGE reaches step 1 or 2, Sync_GenList runs
            // first and AutoCheck_Tuto runs only in its callback. The following checks, such as
            // Check_GenIdx in Tuto_Play_Gen_Manage, then work on the list that was just synced.
            if ((m_eKind == ETutoKind.START && m_ashTuto[(short)m_eKind] == 8) ||
                (m_eKind == ETutoKind.GEN_MANAGE && m_ashTuto[(short)m_eKind] == 1) || 
                (m_eKind == ETutoKind.GEN_MANAGE && m_ashTuto[(short)m_eKind] == 2))
            {
                m_pUser.Sync_GenList(x =>
                {                    
                    AutoCheck_Tuto();
                });
                // This path and the TR_MANAGE path below return before the Reset_UI at the end;
                // AutoCheck_Tuto still resets the UI itself whenever a kind remains active.
                return;
            }

            // Same ordering for TR_MANAGE reaching step 1: the first test of that step in
            // Tuto_Play_Tr_Manage is Search_Tr, and it runs only after Sync_TrList completes.
            if (m_eKind == ETutoKind.TR_MANAGE && m_ashTuto[(short)m_eKind] == 1)
            {
                m_pUser.Sync_TrList(x =>
                {
                    AutoCheck_Tuto();
                });
                return;
            }

            AutoCheck_Tuto();

            // AutoCheck_Tuto resets the UI only when some kind is active. This covers the case
            // where the step just cleared was the last one and no kind is left.
            if (m_bISTuto == false)
                m_pInter.Reset_UI();
        });
    }
    //-------------------------------------------------------------------------------------------------------
    // 시간 체크
    //-------------------------------------------------------------------------------------------------------
    public void Check_Time()
    {
        // Polled from outside; returns at once unless a tutorial is running and a pause is armed.
        if (m_bISTuto == false || m_bDelay == false)
            return;

        // Passes bMsg false so a refused TIME event shows no hint. Example: at START step 1,
        // BUILD_UPGRADE_END on tile 20 sets the deadline to now plus 2. About two seconds later
        // this call delivers TIME, which clears m_bDelay and plays talk 3.
        if (m_pDelayTime.Get_Time() < 1)
            Click_Check(ETuto_Check.TIME, 0, false);
    }

    //-------------------------------------------------------------------------------------------------------
    // 적절한 튜토리얼 찾는다.
    //-------------------------------------------------------------------------------------------------------
    public void AutoCheck_Tuto()
    {
        // Drops the active kind once its step has reached the end index, e.g. START after the
        // clear request returns 18.
        if (m_eKind != ETutoKind.NONE && m_ashTuto[(short)m_eKind] >= m_ashTutoEndIdx[(short)m_eKind])
        {
            m_bISTuto = false; // 튜토끝
        }
        
        // The search runs in kind order 0 to 4, so the first unfinished kind whose start condition
        // holds wins; START therefore runs before any building tutorial.
        if (m_bISTuto == false) // 튜토 종류 체크
        {
            m_eKind = ETutoKind.NONE;

            for (short i = 0; i < 5; ++i)
            {
                // Skips finished kinds before asking the start condition.
                if (m_ashTuto[i] >= m_ashTutoEndIdx[i])
                    continue;

                // For kinds 1 to 4 the start condition also requires the related building to be
                // possessed.
                if (Check_Tuto((ETutoKind)i) == false)
                    continue;

                m_eKind = (ETutoKind)i;
                break;
            }            
        }
        // A kind that is still active is not chosen again: it is replayed from its current step
        // even if a lower-index kind has become available. When nothing qualified, m_eKind stays
        // NONE and no case runs.
        switch (m_eKind)
        {
            case ETutoKind.START:       Tuto_Play_Start();          break;
            case ETutoKind.GEN_MANAGE:  Tuto_Play_Gen_Manage();     break;
            case ETutoKind.GEN_TRADE:   Tuto_Play_Gen_Trade();      break;
            case ETutoKind.TR_MANAGE:   Tuto_Play_Tr_Manage();      break;
            case ETutoKind.EMBASSY:     Tuto_Play_Embassy();        break;
        }
        // With no tutorial, and unless a talk box is open, the daily popup is shown if it is not
        // suppressed for today, and Check_Evaluate runs when that popup is closed with NO; when it
        // is suppressed, Check_Evaluate runs at once. With a tutorial, the UI is reset after the
        // step has set up its guidance.
        if (m_eKind == ETutoKind.NONE)
        {
            if (m_pMsg.IS_TalkBox() == false)
            {
                if (m_pUser.m_pDay_PopUp.IS_No_Watch_Today() == false)
                {
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Day_PopUp, 0, null, (eBtn, objMsg) =>
                    {
                        if (eBtn == EMsgBtn.NO)
                            m_pUser.Check_Evaluate();
                    });
                }
                else
                    m_pUser.Check_Evaluate();
            }
        }
        else
            m_pInter.Reset_UI();
    }
    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    public bool Check_Tuto(ETutoKind eKind)
    {
        // Start condition of each kind; NONE or any other value yields false.
        switch (eKind)
        {
            case ETutoKind.START: return StartCheck_Start(); 
            case ETutoKind.GEN_MANAGE: return StartCheck_Gen_Manage();
            case ETutoKind.GEN_TRADE: return StartCheck_Gen_Trade();
            case ETutoKind.TR_MANAGE: return StartCheck_Tr_Manage();
            case ETutoKind.EMBASSY: return StartCheck_Embassy();
        }
        return false;
    }
    
    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 하드코딩
    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 시작 체크
    //-------------------------------------------------------------------------------------------------------
    private bool StartCheck_Start()
    {
        // START has no building prerequisite; only its step count matters.
        return m_ashTuto[0] < m_ashTutoEndIdx[0];
    }
    //-------------------------------------------------------------------------------------------------------
    private bool StartCheck_Gen_Manage()
    {
        // Requires a possessed level above zero for building index 10; the next three kinds follow
        // the same pattern with indices 11, 12 and 6.
        return (m_pUser.Get_PossessBuildLV(10) > 0 && m_ashTuto[1] < m_ashTutoEndIdx[1]);
    }
    //-------------------------------------------------------------------------------------------------------
    private bool StartCheck_Gen_Trade()
    {
        return (m_pUser.Get_PossessBuildLV(11) > 0 && m_ashTuto[2] < m_ashTutoEndIdx[2]);
    }
    //-------------------------------------------------------------------------------------------------------
    private bool StartCheck_Tr_Manage()
    {
        return (m_pUser.Get_PossessBuildLV(12) > 0 && m_ashTuto[3] < m_ashTutoEndIdx[3]);
    }
    //-------------------------------------------------------------------------------------------------------
    private bool StartCheck_Embassy()
    {
        return (m_pUser.Get_PossessBuildLV(6) > 0 && m_ashTuto[4] < m_ashTutoEndIdx[4]);
    }

    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 진행
    //-------------------------------------------------------------------------------------------------------
    // 튜토 - 처음 맵에 진입했다.
    //-------------------------------------------------------------------------------------------------------
    private void Tuto_Play_Start()
    {
        // Clears the previous finger effect first. Cases that need one create a new one below; the
        // others leave the screen without it.
        StartTouchEFf(null);

        // Each step first tests whether the player has already done what it teaches and, if so,
        // calls EndTuto to move on. Otherwise it starts the talk whose end drives the next action
        // in Action_Check_Start, and most steps also switch to the base interface, move the camera
        // to a tile and place the finger there with offset (0, 10, 0).
        switch (m_ashTuto[0])
        {
            case 0:
                if (m_pUser.Check_Build(EBuildName.PRODUCT_WOOD))
                {
                    EndTuto();
                    break;
                }
                // Example: when talk 0 ends, TalkEnd(0) reaches Action_Check_Start as TALK 0,
                // which starts talk 1 and only then moves the camera to tile 20 and shows the
                // finger.
                m_pMsg.Start_Talk_Tuto(0, TalkEnd);                
                break;
            case 1:
                if(m_pUser.Get_PossessBuildLV(16) > 0)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(2, TalkEnd);
                // The state switch happens before the next line looks up Inter_Base on
                // m_tfNowInter, so the lookup is made on the interface that is current after the
                // change.
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                // Tile 20 is the tile Action_Check_Start accepts at steps 0 and 1.
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(20);
                StartTouchEFf(m_pPlay.m_atfTile[20], new Vector3(0f, 10f, 0f));
                break;
            case 2:
                if (m_pUser.Check_Build(EBuildName.BARRACKS))
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(4, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                // Tile 10 is the tile guided at steps 2 to 5.
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(10);
                StartTouchEFf(m_pPlay.m_atfTile[10], new Vector3(0f, 10f, 0f));
                break;

            case 3:
                if(m_pUser.Get_PossessBuildLV(4) > 0)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(2, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(10);
                StartTouchEFf(m_pPlay.m_atfTile[10], new Vector3(0f, 10f, 0f));
                break;

            case 4:
                // Skipped once the building on tile 10 is in the PLAY state.
                if(m_pUser.Get_TileBuildInfo(10).m_eState == EBuildState.PLAY)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(6, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(10, false);
                StartTouchEFf(m_pPlay.m_atfTile[10], new Vector3(0f, 10f, 0f));
                break;

            case 5:
                // Skipped once the army count entry [1][1] exceeds 200.
                if(m_pUser.m_apArmyCnt[1][1].m_lTotalCnt > 200)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(8, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(10, false);
                StartTouchEFf(m_pPlay.m_atfTile[10], new Vector3(0f, 10f, 0f));
                break;

            case 6:
                if(m_pUser.Check_Build(EBuildName.PRODUCT_FOOD))
                {
                    EndTuto();
                    break;
                }
                // No camera move here: the end of talk 9 triggers the move to tile 21 in
                // Action_Check_Start.
                m_pMsg.Start_Talk_Tuto(9, TalkEnd);
                break;

            case 7:
                if(m_pUser.Get_PossessBuildLV(15) > 0)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(2, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(21);
                StartTouchEFf(m_pPlay.m_atfTile[21], new Vector3(0f, 10f, 0f));
                break;

            case 8:
                // Skipped once corps 0 reports a setting; otherwise talk 11 runs, and its end
                // guides to tile 1.
                if(m_pUser.m_apCorps[0].IS_CorpSetting())
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(11, TalkEnd);
                break;

            case 9:
                // Skipped once corps 0 has left the IDLE state.
                if(m_pUser.m_apCorps[0].m_eState != ECorpsState.IDLE)
                {
                    EndTuto();
                    break;
                }
                // The talk depends on the main state: 23 in PLAY, otherwise 24, whose end starts
                // the world search in Action_Check_Start.
                if(m_pMgr.m_eMainState == EMainState.PLAY)
                {
                    m_pMsg.Start_Talk_Tuto(23, TalkEnd);
                }
                else
                    m_pMsg.Start_Talk_Tuto(24, TalkEnd);
                break;

            case 10:
                // Skipped once the possessed level for index 1 is above 1, the same test step 11
                // uses.
                if(m_pUser.Get_PossessBuildLV(1) > 1)
                {
                    EndTuto();
                    break;
                }
                // Guidance appears only when no loading is shown and the main state is PLAY.
                // Otherwise the step waits for the BASE_INTER 32 event, which repeats the same
                // tests.
                if(m_pMsg.IS_Loading() == false)
                {
                    if(m_pMgr.m_eMainState == EMainState.PLAY)
                    {
                        m_pMsg.Start_Talk_Tuto(32, TalkEnd);
                        if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                            m_pInter.State_Change(EInterState.Inter_BaseInter);
                        m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(0, false);
                        StartTouchEFf(m_pPlay.m_atfTile[0], new Vector3(0f, 10f, 0f));
                    }
                }
                break;
            case 11:
                if (m_pUser.Get_PossessBuildLV(1) > 1)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(34, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(0, false);
                StartTouchEFf(m_pPlay.m_atfTile[0], new Vector3(0f, 10f, 0f));
                break;

            case 12:
                if(m_pUser.Check_Build(EBuildName.STUDY_BUILD))
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(35, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(8, false);
                StartTouchEFf(m_pPlay.m_atfTile[8], new Vector3(0f, 10f, 0f));
                break;

            case 13:
                if(m_pUser.Get_PossessBuildLV(5) > 0)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(2, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(8, false);
                StartTouchEFf(m_pPlay.m_atfTile[8], new Vector3(0f, 10f, 0f));
                break;

            case 14:
                // Skipped when tile 8's building is in PLAY or the study level entry [2][0] is
                // above zero.
                if(m_pUser.Get_TileBuildInfo(8).m_eState == EBuildState.PLAY || m_pUser.m_abyUserStudyLv[2][0] > 0)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(37, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(8, false);
                StartTouchEFf(m_pPlay.m_atfTile[8], new Vector3(0f, 10f, 0f));
                break;

            case 15:
                if(m_pUser.Check_Build(EBuildName.HOSPITAL))
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(39, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(18);
                StartTouchEFf(m_pPlay.m_atfTile[18], new Vector3(0f, 10f, 0f));
                break;

            case 16:
                if(m_pUser.Get_PossessBuildLV(8) > 0)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(2, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(18);
                StartTouchEFf(m_pPlay.m_atfTile[18], new Vector3(0f, 10f, 0f));
                break;

            // The last START step has no skip test and ends only through the OPTION and TIME
            // events in Action_Check_Start. Set_TutoEff_Option(true) turns on the base interface's
            // option effect.
            case 17:
                m_pMsg.Start_Talk_Tuto(62, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_TutoEff_Option(true);
                break;
        }
    }

    //-------------------------------------------------------------------------------------------------------
    // 장교 관리
    //------------------------------------------------------------------------------------------------------- 
    private void Tuto_Play_Gen_Manage()
    {
        // Looks up the GEN_MANAGE building by name, so the camera and finger follow the tile it
        // actually stands on instead of a fixed tile.
        var tBuild = m_pUser.Get_TileBuildInfo(EBuildName.GEN_MANAGE);
        switch (m_ashTuto[1])
        {
            // Step 0 shows nothing: it returns to the base interface and ends at once, asking the
            // server for step 1.
            case 0:                
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                EndTuto();
                break;
            case 1:                
                // Skipped when Check_GenIdx is true for 769 and false for 733.
                if (m_pUser.Check_GenIdx(769) && m_pUser.Check_GenIdx(733) == false)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(42, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(tBuild.m_nTileIdx);
                StartTouchEFf(m_pPlay.m_atfTile[tBuild.m_nTileIdx], new Vector3(0f, 10f, 0f));
                break;
            case 2:
                // Skipped if Check_GenIdx fails for any of 152, 16, 85 or 144. These are the same
                // four indices the GEN_COMPOSE rule in Action_Check_Gen_Manage requires to be
                // selected.
                if (m_pUser.Check_GenIdx(152) == false || m_pUser.Check_GenIdx(16) == false || m_pUser.Check_GenIdx(85) == false || m_pUser.Check_GenIdx(144) == false)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(49, TalkEnd);
                // Unlike step 1, this does not force the base interface: camera and finger appear
                // only if it is already open. The GEN_MANAGE 1 event in Action_Check_Gen_Manage
                // guides back later.
                if (m_pInter.m_eState == EInterState.Inter_BaseInter)
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(tBuild.m_nTileIdx);
                    StartTouchEFf(m_pPlay.m_atfTile[tBuild.m_nTileIdx], new Vector3(0f, 10f, 0f));
                }
                break;
        }
    }
    //-------------------------------------------------------------------------------------------------------
    // 장교 교체
    //-------------------------------------------------------------------------------------------------------
    private void Tuto_Play_Gen_Trade()
    {
        switch (m_ashTuto[2])
        {
            // Ends the kind's only step and shows talk 54. Action_Check_Gen_Trade has no rules of
            // its own, so while this kind is active only TALK events pass.
            case 0:
                EndTuto();
                m_pMsg.Start_Talk_Tuto(54, TalkEnd);
                break;
        }
    }
    //-------------------------------------------------------------------------------------------------------
    // 장교 전문성 강화
    //-------------------------------------------------------------------------------------------------------
    private void Tuto_Play_Tr_Manage()
    {
        // Same lookup by building name as in Tuto_Play_Gen_Manage, here for TR_MANAGE.
        var tBuild = m_pUser.Get_TileBuildInfo(EBuildName.TR_MANAGE);
        switch (m_ashTuto[3])
        {
            // Step 0 mirrors GEN_MANAGE step 0: back to the base interface and straight on to the
            // next step.
            case 0: if (m_pInter.m_eState != EInterState.Inter_BaseInter) m_pInter.State_Change(EInterState.Inter_BaseInter); EndTuto(); break;
            case 1:
                // Skipped when Search_Tr(1, 0) finds nothing.
                if (m_pUser.Search_Tr(1, 0) == null)
                {
                    EndTuto();
                    break;
                }
                m_pMsg.Start_Talk_Tuto(55, TalkEnd);
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(tBuild.m_nTileIdx);
                StartTouchEFf(m_pPlay.m_atfTile[tBuild.m_nTileIdx], new Vector3(0f, 10f, 0f));
                break;
        }
    }
    //-------------------------------------------------------------------------------------------------------
    private void Tuto_Play_Embassy()
    {
        // Same single-step shape as GEN_TRADE, with talk 61.
        switch (m_ashTuto[4])
        {
            case 0:
                EndTuto();
                m_pMsg.Start_Talk_Tuto(61, TalkEnd);
                break;
        }
    }

    //-------------------------------------------------------------------------------------------------------
    // 튜토 관련 에러 메세지
    //-------------------------------------------------------------------------------------------------------
    public void ErrorMsg()
    {
        // Shows the hint for the current kind and step after Click_Check refuses an action. Most
        // hints are a centre message read through Load_Talk; some restart a talk through
        // Start_Talk_Tuto. Kinds and steps without a case here show nothing.
        switch (m_eKind)
        {
            case ETutoKind.START:
                switch (m_ashTuto[(int)m_eKind])
                {
                    case 0:                                                         m_pMsg.Set_CenterMsg(Load_Talk(1));                     break;
                    case 1: 
                    case 3:
                    // Steps 1, 3 and 7 share text 2, as do steps 13 and 16 below.
                    case 7:                                                         m_pMsg.Set_CenterMsg(Load_Talk(2));                     break;
                    case 2:                                                         m_pMsg.Set_CenterMsg(Load_Talk(5));                     break;
                    case 4:                                                         m_pMsg.Set_CenterMsg(Load_Talk(7));                     break;
                    case 5:                                                         m_pMsg.Set_CenterMsg(Load_Talk(8));                     break;
                    case 6:                                                         m_pMsg.Set_CenterMsg(Load_Talk(10));                    break;
                    case 8:
                        // At step 8 the hint follows the open interface: the base interface
                        // repeats talk 11, formation selection shows text 14, and any other screen
                        // not listed falls back to text 12.
                        switch (m_pInter.m_eState)
                        {
                            case EInterState.Inter_BaseInter:                       m_pMsg.Start_Talk_Tuto(11, TalkEnd);                    break;
                            case EInterState.Inter_Select_Formation:                m_pMsg.Set_CenterMsg(Load_Talk(14));                    break;
                            case EInterState.Inter_Troop_Setting:
                                // Tests run in the same order as the TROOP_SETTING rule: text 21
                                // once Check_Troop_Set(2) holds, talk 16 when position 2 is
                                // selected, and talk 15 otherwise.
                                if(m_pInter.m_tfNowInter.GetComponent<Inter_Troop_Setting>().Check_Troop_Set(2))
                                    m_pMsg.Set_CenterMsg(Load_Talk(21));
                                else if(m_pInter.m_tfNowInter.GetComponent<Inter_Troop_Setting>().Get_SelectPos() == 2)
                                    m_pMsg.Start_Talk_Tuto(16, TalkEnd);
                                else
                                    m_pMsg.Start_Talk_Tuto(15, TalkEnd);
                                break;
                            case EInterState.Inter_Troop_GenSet:
                                // Talk 17 while no selection is made, talk 18 once there is one.
                                if (m_pInter.m_tfNowInter.GetComponent<Inter_Troop_GenSet>().Get_SelectGen() == null)
                                    m_pMsg.Start_Talk_Tuto(17, TalkEnd);
                                else
                                    m_pMsg.Start_Talk_Tuto(18, TalkEnd);
                                break;
                            default:                                                m_pMsg.Set_CenterMsg(Load_Talk(12));                    break;
                        }
                        break;
                    case 9:
                        // At step 9 the hint is text 25 outside the world map and text 27 once
                        // corps 0 is no longer IDLE. While corps 0 is idle, it is text 26 on the
                        // base interface or text 30 in the corps battle screen; other screens show
                        // nothing.
                        if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                        {
                            if(m_pUser.m_apCorps[0].m_eState == ECorpsState.IDLE)
                            {
                                switch (m_pInter.m_eState)
                                {
                                    case EInterState.Inter_BaseInter:               m_pMsg.Set_CenterMsg(Load_Talk(26));                    break;
                                    case EInterState.Inter_Battle_Corps:            m_pMsg.Set_CenterMsg(Load_Talk(30));                    break;
                                }
                            }
                            else
                                m_pMsg.Set_CenterMsg(Load_Talk(27));
                        }
                        else
                            m_pMsg.Set_CenterMsg(Load_Talk(25));
                        break;
                    case 10:
                        // Outside the PLAY state step 10 shows text 27; otherwise it restarts talk
                        // 32.
                        if (m_pMgr.m_eMainState != EMainState.PLAY)
                        {
                            m_pMsg.Set_CenterMsg(Load_Talk(27));
                            break;
                        }
                        m_pMsg.Start_Talk_Tuto(32, TalkEnd);
                        break;
                    case 11:
                        m_pMsg.Set_CenterMsg(Load_Talk(34));                    break;
                    case 12:                                                        m_pMsg.Set_CenterMsg(Load_Talk(36));                    break;
                    case 13:                                                        m_pMsg.Set_CenterMsg(Load_Talk(2));                     break;
                    case 14:                                                        m_pMsg.Set_CenterMsg(Load_Talk(38));                    break;
                    case 15:                                                        m_pMsg.Set_CenterMsg(Load_Talk(40));                    break;
                    case 16:                                                        m_pMsg.Set_CenterMsg(Load_Talk(2));                     break;
                    case 17:                                                        m_pMsg.Set_CenterMsg(Load_Talk(25));                    break;
                }
                break;
            case ETutoKind.GEN_MANAGE:
                switch (m_ashTuto[(int)m_eKind])
                {
                    // At GEN_MANAGE step 1 the hint is text 45 or 48 when nothing is selected in
                    // the manage or level-up screen, text 46 once something is, and text 43 on any
                    // other screen.
                    case 1:
                        switch (m_pInter.m_eState)
                        {
                            case EInterState.Inter_Gen_Manage:
                                if (m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Manage>().Get_SelectGen() == null)
                                    m_pMsg.Set_CenterMsg(Load_Talk(45));
                                else
                                    m_pMsg.Set_CenterMsg(Load_Talk(46));
                                break;
                            case EInterState.Inter_Gen_LvUp:
                                if (m_pInter.m_tfNowInter.GetComponent<Inter_Gen_LvUp>().Get_SelectGen() == null)
                                    m_pMsg.Set_CenterMsg(Load_Talk(48));
                                else
                                    m_pMsg.Set_CenterMsg(Load_Talk(46));
                                break;
                            default:                                                m_pMsg.Set_CenterMsg(Load_Talk(43));                    break;
                        }
                        break;
                    case 2:
                        // Inside the compose screen, talk 51 repeats until all of 16, 85, 144 and
                        // 152 are selected, then talk 52 follows; on other screens it is talk 49.
                        if (m_pInter.m_eState == EInterState.Inter_Gen_Compose)
                        {
                            if (m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(16) == null ||
                                m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(85) == null ||
                                m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(144) == null ||
                                m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(152) == null)
                                m_pMsg.Start_Talk_Tuto(51, TalkEnd);
                            else
                                m_pMsg.Start_Talk_Tuto(52, TalkEnd);
                        }
                        else
                            m_pMsg.Start_Talk_Tuto(49, TalkEnd);
                        break;
                }
                break;
            case ETutoKind.TR_MANAGE:
                // Every TR_MANAGE step gets the same hints: text 56 outside the level-up screen,
                // text 60 while the Msg_Tr_LvUp popup is open, and text 58 otherwise.
                switch (m_eKind)
                {
                    case ETutoKind.TR_MANAGE:
                        if (m_pInter.m_eState == EInterState.Inter_Tr_LvUp)
                        {
                            if (m_pMsg.Get_Msg() == EMsgPopup.Msg_Tr_LvUp)
                                m_pMsg.Set_CenterMsg(Load_Talk(60));
                            else
                                m_pMsg.Set_CenterMsg(Load_Talk(58));
                        }
                        else
                            m_pMsg.Set_CenterMsg(Load_Talk(56));
                        break;
                }
                break;
        }
    }

    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 체크
    //-------------------------------------------------------------------------------------------------------
    public bool Click_Check(ETuto_Check eCheck, int nIdx = 0, bool bMsg = true)
    {
        // Gate for UI actions: a true result lets the action go ahead, and with no running
        // tutorial everything is allowed. The Action_Check_* calls also start talks, move the
        // camera and call EndTuto, so a call has effects beyond its returned value.
        if (m_bISTuto == false)
            return true;

        // Stays true for kinds without a case below.
        bool    bCheck = true;

        switch (m_eKind)
        {
            case ETutoKind.START:       bCheck = Action_Check_Start(eCheck, nIdx);          break;
            case ETutoKind.GEN_MANAGE:  bCheck = Action_Check_Gen_Manage(eCheck, nIdx);     break;
            case ETutoKind.GEN_TRADE:   bCheck = Action_Check_Gen_Trade(eCheck, nIdx);      break;
            case ETutoKind.TR_MANAGE:   bCheck = Action_Check_Tr_Manage(eCheck, nIdx);      break;
            case ETutoKind.EMBASSY:     bCheck = Action_Check_Embassy(eCheck, nIdx);        break;
        }

        // bMsg false, as Check_Time passes it, suppresses the hint.
        if (bCheck == false && bMsg)
            ErrorMsg();

        return bCheck;
    }

    //-------------------------------------------------------------------------------------------------------
    // 손가락 연출
    //-------------------------------------------------------------------------------------------------------
    public void StartTouchEFf(Transform tfTarget, Vector3 v3Gap = new Vector3())
    {
        // Only one finger effect exists at a time: the old one is deactivated and forgotten first,
        // so passing null simply removes it.
        if (m_tfEff != null)
        {
            m_tfEff.gameObject.SetActive(false);
            m_tfEff = null;
        }

        if (tfTarget == null)
            return;

        // The effect manager receives target and offset as an object array in this order; the
        // callers here pass (0, 10, 0) as the offset.
        object[] aobj = new object[2] { tfTarget, v3Gap };
        m_tfEff = m_pInter.m_pUpEffMgr.Start_Eff(EInter_EffType.TutoEff, aobj);
    }

    //------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 하드 코딩
    //-------------------------------------------------------------------------------------------------------
    // 튜토리얼 시작 체크
    //-------------------------------------------------------------------------------------------------------
    private bool Action_Check_Start(ETuto_Check eCheck, int nValue)
    {
        // Rules for START: for the current step, decides whether event eCheck with value nValue is
        // allowed, and carries out that step's follow-ups, such as the next talk or EndTuto. Cases
        // that break out of the switches fall to the last line, which allows only TALK.
        switch (m_ashTuto[0])
        {
            case 0:
                switch (eCheck)
                {
                    // Every TALK at step 0 is allowed; only the end of talk 0 moves on to talk 1
                    // and guides to tile 20.
                    case ETuto_Check.TALK: if (nValue == 0) { m_pMsg.Start_Talk_Tuto(1, TalkEnd); if (m_pInter.m_eState != EInterState.Inter_BaseInter) m_pInter.State_Change(EInterState.Inter_BaseInter); m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(20); StartTouchEFf(m_pPlay.m_atfTile[20], new Vector3(0f, 10f, 0f)); } return true;
                    // Only tile 20 is allowed, and only while it has no building.
                    case ETuto_Check.TILE: return (nValue == 20 && m_pPlay.m_atfTile[nValue].GetComponent<TileInfo>().m_pBuild == null);
                    case ETuto_Check.BUILD_DOMESTIC:
                        switch (nValue)
                        {
                            // Value 0 preselects PRODUCT_WOOD and value 5 is allowed. Value 1 ends
                            // the step once the building exists and is refused before that.
                            case 0: m_pInter.m_tfNowInter.GetComponent<Inter_Build_Domestic>().Select_Pos(EBuildName.PRODUCT_WOOD); return true;
                            case 1: if (m_pUser.Check_Build(EBuildName.PRODUCT_WOOD)) { EndTuto(); return true; } break;
                            case 5: return true;
                        }
                        break;
                }
                break;
            case 1:
                switch (eCheck)
                {
                    // Trace of step 1: BUILD_UPGRADE_END 20 arms a 2-second pause and removes the
                    // finger. Check_Time then sends TIME, which plays talk 3, and the end of talk
                    // 3 calls EndTuto here.
                    case ETuto_Check.TALK: if (nValue == 3) EndTuto(); return true;
                    // Automatic completion is refused for tile 20 and allowed for any other tile.
                    case ETuto_Check.BUILD_UPGRADE_AUTO_END: return !(nValue == 20);
                    case ETuto_Check.TILE: return (nValue == 20);
                    case ETuto_Check.BASE_INTER: return (nValue == 50);
                    // Arms the pause with a deadline of the synced current time plus 2. The event
                    // itself then falls through to the final line and is refused, because it is
                    // not TALK.
                    case ETuto_Check.BUILD_UPGRADE_END: if (nValue == 20) { m_bDelay = true; StartTouchEFf(null); m_pDelayTime.Set_Time((int)m_pUtil.GetCurTime_Sync() + 2); } break;
                    // TIME is refused as well, but Check_Time passes bMsg false, so no hint
                    // appears.
                    case ETuto_Check.TIME: m_bDelay = false; m_pMsg.Start_Talk_Tuto(3, TalkEnd); break;
                }
                break;
            case 2:
                switch (eCheck)
                {
                    case ETuto_Check.TILE: return (nValue == 10 && m_pPlay.m_atfTile[nValue].GetComponent<TileInfo>().m_pBuild == null);
                    case ETuto_Check.BUILD_DOMESTIC:
                        switch (nValue)
                        {
                            case 0: m_pInter.m_tfNowInter.GetComponent<Inter_Build_Domestic>().Select_Pos(EBuildName.BARRACKS); return true;
                            case 1: if (m_pUser.Check_Build(EBuildName.BARRACKS)) { EndTuto(); return true; } break;
                            case 5: return true;
                        }
                        break;
                }
                break;
            case 3:
                switch (eCheck)
                {
                    // Step 3 repeats step 1's pattern on tile 10, except that the pause ends the
                    // step directly with no talk.
                    case ETuto_Check.BUILD_UPGRADE_AUTO_END: return !(nValue == 10);
                    case ETuto_Check.TILE: return (nValue == 10);
                    case ETuto_Check.BASE_INTER: return (nValue == 50);
                    case ETuto_Check.BUILD_UPGRADE_END: if (nValue == 10) { m_bDelay = true; StartTouchEFf(null); m_pDelayTime.Set_Time((int)m_pUtil.GetCurTime_Sync() + 2); } break;
                    case ETuto_Check.TIME: m_bDelay = false; EndTuto(); break;
                }
                break;
            case 4:
                switch (eCheck)
                {
                    // The end of talk 6 starts talk 7.
                    case ETuto_Check.TALK: if (nValue == 6) m_pMsg.Start_Talk_Tuto(7, TalkEnd); return true;
                    case ETuto_Check.TILE: return (nValue == 10);
                    case ETuto_Check.BUILD_MENU: return (nValue == 8);
                    case ETuto_Check.BUILD_MAKE_ARMY_BTN: return (nValue == 6);
                    // Value 0 of BUILD_MAKE_ARMY_NET ends the step; other values are refused.
                    case ETuto_Check.BUILD_MAKE_ARMY_NET: if (nValue == 0) { EndTuto(); return true; } break;
                    // TIME is refused at this step.
                    case ETuto_Check.TIME: break;
                }
                break;
            case 5:
                switch (eCheck)
                {
                    case ETuto_Check.TILE: return (nValue == 10);
                    // Step 5 allows only tile 10 and ends on BUILD_MAKE_ARMY_NET 1.
                    case ETuto_Check.BUILD_MAKE_ARMY_NET: if (nValue == 1) { EndTuto(); return true; } break;
                }

                break;
            case 6:
                switch (eCheck)
                {
                    case ETuto_Check.TALK:
                        // The end of talk 9, started by Tuto_Play_Start step 6, guides to tile 21;
                        // the event then passes as TALK through the final line.
                        if (nValue == 9)
                        {
                            if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                                m_pInter.State_Change(EInterState.Inter_BaseInter);
                            m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(21, false);
                            StartTouchEFf(m_pPlay.m_atfTile[21], new Vector3(0f, 10f, 0f));
                        }
                        break;
                    case ETuto_Check.TILE: return (nValue == 21 && m_pPlay.m_atfTile[nValue].GetComponent<TileInfo>().m_pBuild == null);
                    case ETuto_Check.BUILD_DOMESTIC:
                        switch (nValue)
                        {
                            case 0: m_pInter.m_tfNowInter.GetComponent<Inter_Build_Domestic>().Select_Pos(EBuildName.PRODUCT_FOOD); return true;
                            case 1: if (m_pUser.Check_Build(EBuildName.PRODUCT_FOOD)) { EndTuto(); return true; } break;
                            case 5: return true;
                        }
                        break;
                }
                break;
            case 7:
                switch (eCheck)
                {
                    case ETuto_Check.BUILD_UPGRADE_AUTO_END: return !(nValue == 21);
                    case ETuto_Check.TILE: return (nValue == 21);
                    case ETuto_Check.BASE_INTER: return (nValue == 50);
                    case ETuto_Check.BUILD_UPGRADE_END: if (nValue == 21) { m_bDelay = true; StartTouchEFf(null); m_pDelayTime.Set_Time((int)m_pUtil.GetCurTime_Sync() + 2); } break;
                    case ETuto_Check.TIME: m_bDelay = false; EndTuto(); break;
                }
                break;
            case 8:
                switch (eCheck)
                {
                    case ETuto_Check.TALK:
                        switch (nValue)
                        {
                            // The end of talk 11 guides to tile 1. The end of talk 19, which
                            // TROOP_ARMY_SET 0 starts, leads to talk 20.
                            case 11: if (m_pInter.m_eState != EInterState.Inter_BaseInter) m_pInter.State_Change(EInterState.Inter_BaseInter); m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(1, false); StartTouchEFf(m_pPlay.m_atfTile[1], new Vector3(0f, 10f, 0f)); break;
                            case 19: m_pMsg.Start_Talk_Tuto(20, TalkEnd); break;
                        }
                        break;
                    case ETuto_Check.TILE: return (nValue == 1);
                    case ETuto_Check.BUILD_MENU: return (nValue == 7);
                    // Value 0 starts talk 12; value 4 is allowed only while corps 0 has no
                    // setting; value 5 ends the step once it has one; value 10 is allowed.
                    case ETuto_Check.CORPS_SET:
                        switch (nValue)
                        {
                            case 0: m_pMsg.Start_Talk_Tuto(12, TalkEnd); return true;
                            case 4: return !m_pUser.m_apCorps[0].IS_CorpSetting();
                            case 5: if (m_pUser.m_apCorps[0].IS_CorpSetting()) EndTuto(); return true;
                            case 10: return true;
                        }
                        break;
                    // Value 0 starts talk 13; apart from that only 10 and 1 pass.
                    case ETuto_Check.SELECT_FORMATION: if (nValue == 0) { m_pMsg.Start_Talk_Tuto(13, TalkEnd); return true; } return (nValue == 10 || nValue == 1);
                    case ETuto_Check.TROOP_SETTING:
                        // Allowed values depend on Check_Troop_Set(2). Once it holds, 1 and 5 pass
                        // and 6 starts talk 22; before that, 0 starts talk 15, 2 passes and 12
                        // starts talk 16.
                        if (m_pInter.m_tfNowInter.GetComponent<Inter_Troop_Setting>().Check_Troop_Set(2))
                        {
                            switch (nValue)
                            {
                                case 1:
                                case 5:
                                    return true;
                                case 6: m_pMsg.Start_Talk_Tuto(22, TalkEnd); return true;
                            }
                        }
                        else
                        {
                            switch (nValue)
                            {
                                case 0: m_pMsg.Start_Talk_Tuto(15, TalkEnd); return true;
                                case 2: return true;
                                case 12: m_pMsg.Start_Talk_Tuto(16, TalkEnd); return true;
                            }
                        }
                        break;
                    case ETuto_Check.TROOP_GEN_SET:
                        switch (nValue)
                        {
                            case 0:
                                m_pMsg.Start_Talk_Tuto(17, TalkEnd);
                                return true;
                            case 1:
                                // Value 1 passes only if Check_Close allows it; 6820 passes only
                                // while no selection is made.
                                return m_pInter.m_tfNowInter.GetComponent<Inter_Troop_GenSet>().Check_Close();
                            case 6820:
                                return m_pInter.m_tfNowInter.GetComponent<Inter_Troop_GenSet>().Get_SelectGen() == null;
                        }
                        break;
                    case ETuto_Check.TROOP_ARMY_SET:
                        switch (nValue)
                        {
                            case 0:
                                m_pMsg.Start_Talk_Tuto(19, TalkEnd);
                                return true;
                            case 1:
                            case 11:
                                return true;
                        }
                        break;
                    case ETuto_Check.TIME: break;
                }
                break;
            case 9:
                switch (eCheck)
                {
                    case ETuto_Check.TALK:
                        switch (nValue)
                        {
                            case 24:
                                // The end of talk 24 starts a world search with SearchCB as its
                                // callback, and SearchCB repeats the search until the callback
                                // reports code 0.
                                m_pWCObj.Search(0, 0, SearchCB);
                                break;
                            case 28:
                                m_pMsg.Start_Talk_Tuto(29, TalkEnd);
                                break;
                        }
                        break;
                    case ETuto_Check.TROOP_SETTING: return true;
                    case ETuto_Check.CORPS_SET: return (nValue == 1 || nValue == 10);
                    case ETuto_Check.BASE_INTER:
                        switch (nValue)
                        {
                            case 18: return true;
                            // Value 19 passes only once corps 0 is no longer IDLE. Value 28 always
                            // passes, and while corps 0 is still idle it replays talk 24.
                            case 19: return !(m_pUser.m_apCorps[0].m_eState == ECorpsState.IDLE);
                            case 28:
                                if (m_pUser.m_apCorps[0].m_eState == ECorpsState.IDLE)
                                    m_pMsg.Start_Talk_Tuto(24, TalkEnd);
                                return true;
                        }
                        break;
                    case ETuto_Check.BUILD_MENU: return (nValue == 1);
                    case ETuto_Check.BATTLE_CORPS:
                        switch (nValue)
                        {
                            // Value 0 starts talk 28, value 3 plays talk 31 and ends the step, and
                            // value 100 passes.
                            case 0:
                                m_pMsg.Start_Talk_Tuto(28, TalkEnd);
                                return true;
                            case 3:
                                m_pMsg.Start_Talk_Tuto(31, TalkEnd);
                                EndTuto();
                                return true;
                            case 100:
                                return true;
                        }
                        break;
                }
                break;
            case 10:
                switch (eCheck)
                {
                    case ETuto_Check.TALK:
                        if(nValue == 32)
                        {
                            // The end of talk 32 puts the finger back on tile 0.
                            StartTouchEFf(m_pPlay.m_atfTile[0], new Vector3(0f, 10f, 0f));
                        }
                        break;
                    case ETuto_Check.BASE_INTER:
                        // BASE_INTER 32 replays step 10's guidance when no loading is shown, the
                        // state is PLAY, and tile 0's building is in the NONE state below level 2.
                        // In every other case the result is whether the value is 19, so 32 itself
                        // is refused then.
                        if(nValue == 32)
                            if(m_pMsg.IS_Loading() == false)
                                if (m_pMgr.m_eMainState == EMainState.PLAY)
                                {
                                    Build_Info pBuild = m_pPlay.m_atfTile[0].GetComponent<TileInfo>().m_pBuild;
                                    if (pBuild.m_eState == EBuildState.NONE && pBuild.m_nLV < 2)
                                    {
                                        m_pMsg.Start_Talk_Tuto(32, TalkEnd);
                                        if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                                            m_pInter.State_Change(EInterState.Inter_BaseInter);
                                        m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(0, false);
                                        StartTouchEFf(m_pPlay.m_atfTile[0], new Vector3(0f, 10f, 0f));
                                        return true;
                                    }
                                }
                        return (nValue == 19);
                    case ETuto_Check.TILE: return (nValue == 0);
                    case ETuto_Check.BUILD_MENU: return (nValue == 1);
                    case ETuto_Check.BUILD_UPGRADE:
                        switch (nValue)
                        {
                            // BUILD_UPGRADE 1 ends the step once tile 0's building is upgrading
                            // and is refused before that.
                            case 1: if (m_pUser.Get_TileBuildInfo(0).m_eState == EBuildState.UPGRADE) { EndTuto(); return true; } break;
                            case 5: return true;
                        }
                        break;
                }
                break;
            case 11:
                switch (eCheck)
                {
                    // Step 11 repeats the pause pattern on tile 0.
                    case ETuto_Check.BUILD_UPGRADE_AUTO_END: return !(nValue == 0);
                    case ETuto_Check.TILE: return (nValue == 0);
                    case ETuto_Check.BASE_INTER: return (nValue == 50);
                    case ETuto_Check.BUILD_UPGRADE_END: if (nValue == 0) { m_bDelay = true; StartTouchEFf(null); m_pDelayTime.Set_Time((int)m_pUtil.GetCurTime_Sync() + 2); } break;
                    case ETuto_Check.TIME: m_bDelay = false; EndTuto(); break;
                }
                break;
            case 12:
                switch (eCheck)
                {
                    // Step 12 follows the build pattern of step 0 with STUDY_BUILD on tile 8.
                    case ETuto_Check.TILE: return (nValue == 8 && m_pPlay.m_atfTile[nValue].GetComponent<TileInfo>().m_pBuild == null);
                    case ETuto_Check.BUILD_DOMESTIC:
                        switch (nValue)
                        {
                            case 0: m_pInter.m_tfNowInter.GetComponent<Inter_Build_Domestic>().Select_Pos(EBuildName.STUDY_BUILD); return true;
                            case 1: if (m_pUser.Check_Build(EBuildName.STUDY_BUILD)) { EndTuto(); return true; } break;
                            case 5: return true;
                        }
                        break;
                }
                break;
            case 13:
                switch (eCheck)
                {
                    // Step 13 repeats the pause pattern on tile 8.
                    case ETuto_Check.BUILD_UPGRADE_AUTO_END: return !(nValue == 8);
                    case ETuto_Check.TILE: return (nValue == 8);
                    case ETuto_Check.BASE_INTER: return (nValue == 50);
                    case ETuto_Check.BUILD_UPGRADE_END: if (nValue == 8) { m_bDelay = true; StartTouchEFf(null); m_pDelayTime.Set_Time((int)m_pUtil.GetCurTime_Sync() + 2); } break;
                    case ETuto_Check.TIME: m_bDelay = false; EndTuto(); break;
                }
                break;
            case 14:
                switch (eCheck)
                {
                    case ETuto_Check.TILE: return (nValue == 8);
                    case ETuto_Check.BUILD_MENU: return (nValue == 9);
                    // STUDY values 2, 100 and 12000 pass; value 4 ends the step and returns to the
                    // base interface.
                    case ETuto_Check.STUDY:
                        switch (nValue)
                        {
                            case 2:
                            case 100:
                            case 12000:
                                return true;
                            case 4:
                                EndTuto();
                                m_pInter.State_Change(EInterState.Inter_BaseInter);
                                return true;
                        }
                        break;
                }
                break;
            case 15:
                switch (eCheck)
                {
                    // Step 15 follows the build pattern with HOSPITAL on tile 18.
                    case ETuto_Check.TILE: return (nValue == 18 && m_pPlay.m_atfTile[nValue].GetComponent<TileInfo>().m_pBuild == null);
                    case ETuto_Check.BUILD_DOMESTIC:
                        switch (nValue)
                        {
                            case 0: m_pInter.m_tfNowInter.GetComponent<Inter_Build_Domestic>().Select_Pos(EBuildName.HOSPITAL); return true;
                            case 1: if (m_pUser.Check_Build(EBuildName.HOSPITAL)) { EndTuto(); return true; } break;
                            case 5: return true;
                        }
                        break;
                }
                break;
            case 16:
                switch (eCheck)
                {
                    // Step 16 repeats the pause pattern on tile 18.
                    case ETuto_Check.BUILD_UPGRADE_AUTO_END: return !(nValue == 18);
                    case ETuto_Check.TILE: return (nValue == 18);
                    case ETuto_Check.BASE_INTER: return (nValue == 50);
                    case ETuto_Check.BUILD_UPGRADE_END: if (nValue == 18) { m_bDelay = true; StartTouchEFf(null); m_pDelayTime.Set_Time((int)m_pUtil.GetCurTime_Sync() + 2); } break;
                    case ETuto_Check.TIME: m_bDelay = false; EndTuto(); break;
                }
                break;
            case 17:
                switch (eCheck)
                {
                    case ETuto_Check.OPTION:
                        switch (nValue)
                        {
                            // Value 0 starts talk 25 and value 2 starts talk 63. Value 1 is
                            // refused. Value 3 arms the pause using the deadline already stored in
                            // m_pDelayTime.
                            case 0: m_pMsg.Start_Talk_Tuto(25, TalkEnd); return true;
                            case 1: break;
                            case 2: m_pMsg.Start_Talk_Tuto(63, TalkEnd); return true;
                            case 3: m_bDelay = true; return true;
                        }
                        break;
                    // The TIME that follows ends START's last step and plays talk 41.
                    case ETuto_Check.TIME: m_bDelay = false; EndTuto(); m_pMsg.Start_Talk_Tuto(41, TalkEnd); break;
                }
                break;
        }

        // Any event not handled above ends here: TALK passes and all others are refused.
        return eCheck == ETuto_Check.TALK;
    }
    //-------------------------------------------------------------------------------------------------------
    // 장교 관리
    //-------------------------------------------------------------------------------------------------------
    private bool Action_Check_Gen_Manage(ETuto_Check eCheck, int nValue)
    {
        //변수 초기화
        var tBuild = m_pUser.Get_TileBuildInfo(EBuildName.GEN_MANAGE);

        // Only steps 1 and 2 have rules, because step 0 ends in Tuto_Play_Gen_Manage before any
        // action.
        switch (m_ashTuto[1])
        {
            case 1: 
                switch (eCheck)
                {
                    // The end of talk 42 starts talk 43; every TALK passes.
                    case ETuto_Check.TALK: if (nValue == 42) m_pMsg.Start_Talk_Tuto(43, TalkEnd);   return true;
                    // Only the tile of the GEN_MANAGE building is allowed, wherever it stands.
                    case ETuto_Check.TILE: return (nValue == tBuild.m_nTileIdx);
                    case ETuto_Check.BUILD_MENU: return (nValue == 11);
                    case ETuto_Check.GEN_MANAGE:
                        switch (nValue)
                        {
                            case 0: m_pMsg.Start_Talk_Tuto(44, TalkEnd); return true;
                            // Value 1 passes if Check_Close allows it, value 5 only with a
                            // selection, and value 7690 only without one.
                            case 1: return m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Manage>().Check_Close();
                            case 5: return !(m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Manage>().Get_SelectGen() == null);
                            case 7690: return (m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Manage>().Get_SelectGen() == null);
                        }
                        break;
                    case ETuto_Check.GEN_LVUP:
                        switch (nValue)
                        {
                            case 0: m_pMsg.Start_Talk_Tuto(47, TalkEnd); return true;
                            case 1: return m_pInter.m_tfNowInter.GetComponent<Inter_Gen_LvUp>().Check_Close();
                            case 2: return !(m_pInter.m_tfNowInter.GetComponent<Inter_Gen_LvUp>().Get_SelectGen() == null);
                            // GEN_LVUP 3 ends step 1; 2 needs a selection and 7330 needs none.
                            case 3: EndTuto(); return true;
                            case 7330: return (m_pInter.m_tfNowInter.GetComponent<Inter_Gen_LvUp>().Get_SelectGen() == null);
                        }
                        break;
                }
                break;
            case 2:
                switch (eCheck)
                {
                    // At step 2 every GEN_MANAGE event is refused. Value 1 also returns to the
                    // base interface and guides back to the building's tile.
                    case ETuto_Check.GEN_MANAGE: if (nValue == 1) { if (m_pInter.m_eState != EInterState.Inter_BaseInter) m_pInter.State_Change(EInterState.Inter_BaseInter); m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(tBuild.m_nTileIdx); StartTouchEFf(m_pPlay.m_atfTile[tBuild.m_nTileIdx], new Vector3(0f, 10f, 0f)); } return false;
                    case ETuto_Check.GEN_LVUP: return (nValue == 1);
                    case ETuto_Check.TILE: return (nValue == tBuild.m_nTileIdx);
                    case ETuto_Check.BUILD_MENU: return (nValue == 12);
                    case ETuto_Check.GEN_COMPOSE:
                        switch (nValue)
                        {
                            case 0: m_pMsg.Start_Talk_Tuto(50, TalkEnd); return true;
                            case 1: return m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Check_Close();
                            case 2: return (m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(16) != null && m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(85) != null
                                            && m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(144) != null && m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(152) != null);
                            // Value 3 ends step 2 and plays talk 53.
                            case 3: EndTuto(); m_pMsg.Start_Talk_Tuto(53, TalkEnd); return true;
                            // The value is the index times ten, and integer division recovers it:
                            // 160 / 10 = 16, so event 160 passes only while Get_SelectGen(16) is
                            // null; the same holds for 85, 144 and 152.
                            case 160: case 850: case 1440: case 1520: return m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Compose>().Get_SelectGen(nValue / 10) == null;
                        }
                        break;
                }
            break;
        }

        return eCheck == ETuto_Check.TALK;
    }
    //-------------------------------------------------------------------------------------------------------
    // 장교 교체
    //-------------------------------------------------------------------------------------------------------
    private bool Action_Check_Gen_Trade(ETuto_Check eCheck, int nValue)
    {
        // GEN_TRADE has no action rules: while it is active, TALK passes and everything else is
        // refused.
        return eCheck == ETuto_Check.TALK;
    }
    //-------------------------------------------------------------------------------------------------------
    // 장교 전문성 강화
    //-------------------------------------------------------------------------------------------------------
    private bool Action_Check_Tr_Manage(ETuto_Check eCheck, int nValue)
    {
        var tBuild = m_pUser.Get_TileBuildInfo(EBuildName.TR_MANAGE);

        switch (m_ashTuto[3])
        {
            case 1:
                switch (eCheck)
                {
                    // At TR_MANAGE step 1 only the TR_MANAGE building's tile and BUILD_MENU 15
                    // pass.
                    case ETuto_Check.TILE: return (nValue == tBuild.m_nTileIdx);
                    case ETuto_Check.BUILD_MENU: return (nValue == 15);
                    case ETuto_Check.TR_LVUP:
                        switch (nValue)
                        {
                            case 0: m_pMsg.Start_Talk_Tuto(57, TalkEnd); return true;
                            // TR_LVUP 0 starts talk 57, 3 ends the step, 6 passes, and 10 starts
                            // talk 59; other values are refused.
                            case 3: EndTuto(); return true;                             
                            case 6: return true;
                            case 10: m_pMsg.Start_Talk_Tuto(59, TalkEnd); return true;
                        }
                        break;
                }
            
                break;
        }

        return eCheck == ETuto_Check.TALK;
    }
    //-------------------------------------------------------------------------------------------------------
    // 대사관
    //-------------------------------------------------------------------------------------------------------
    private bool Action_Check_Embassy(ETuto_Check eCheck, int nValue)
    {
        // Same as GEN_TRADE: only TALK passes.
        return eCheck == ETuto_Check.TALK;
    }

    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 대화 끝났다.
    private void TalkEnd(int nIdx)
    {
        // Callback for every Start_Talk_Tuto in this class: the finished talk's index returns as a
        // TALK event, which is how one talk chains to the next. Every Action_Check_* method
        // returns true for TALK, so this never shows an ErrorMsg hint.
        Click_Check(ETuto_Check.TALK, nIdx);
    }
    //-------------------------------------------------------------------------------------------------------
    // 튜토 대화 로딩
    //-------------------------------------------------------------------------------------------------------
    private string Load_Talk(int nIdx)
    {
        int     i;

        // Reads the language file again on each call; e.g. language 2 loads "dat/Trans/Tutotalk_2"
        // with the ".bytes" extension.
        byte[]  abyData  = m_pUtil.GetData(string.Format("dat/Trans/Tutotalk_{0}", m_pUser.m_nLanguage), ".bytes");

        if (abyData != null)
        {
            DataParser m_pData = new DataParser(abyData);

            // Layout: an Int32 count followed by the talks in order, so reaching a talk means
            // reading past every earlier one.
            int nTalkCnt = m_pData.ReadInt32();
            // Example: nIdx 2 with a count of 5 skips two strings and returns the third. An index
            // at or beyond the count, or a file that returns null, gives an empty string.
            if (nIdx < nTalkCnt)
            {
                //  대화 이동
                for (i = 0; i < nIdx; ++i)
                    m_pData.ReadInfoString();
                return m_pData.ReadInfoString_Check_Enter();
            }
        }

        return string.Empty;
    }
    //-------------------------------------------------------------------------------------------------------
    public void SearchCB(int nCode)
    {
        // Repeats the same world search as long as the callback reports a non-zero code; code 0
        // stops the repetition.
        if (nCode != 0)
            m_pWCObj.Search(0, 0, SearchCB);
    }
}
