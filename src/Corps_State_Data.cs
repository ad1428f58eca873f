/*
 * Holds one corps's state and travel timing on the world map. Data comes in from a WC_Corps
 * through Copy_WCData, or from a server packet through LoadTime. ResetTime then turns the raw leg
 * distances and durations into the values shown for each leg. Check_State_Time is polled: once the
 * end time has passed, it sends either a return command (Sync_Return) or an arrival check
 * (Sync_CheckState). m_bReset blocks further requests until the reply's callback clears it. Each
 * request stores its callback in a field and calls it after the reply has been parsed.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class Corps_State_Data : MgrClass
{
    /// <summary>
    /// Slot index of this corps; it is sent in the return and arrival requests and used by
    /// LoadRally and View_Corps to identify the corps.
    /// </summary>
    public int					        m_nPos;

    public ECorpsState			        m_eState;
    public ERallyState			        m_eRally;

    public Sync_Time			        m_pSTime    = new Sync_Time(true);
    public Sync_Time			        m_pETime    = new Sync_Time(false);

    /// <summary>
    /// Leg distances for display, derived by ResetTime from m_fDataDst1/m_fDataDst2, which hold the
    /// values as loaded.
    /// </summary>
    public float				        m_fDst1;
    public float				        m_fDst2;
    private float				        m_fDataDst1;
    private float				        m_fDataDst2;
    /// <summary>
    /// End time of each leg, recomputed by ResetTime from the start time and the leg durations.
    /// </summary>
    public Sync_Time			        m_pDst1_ETime = new Sync_Time(false);
    public Sync_Time			        m_pDst2_ETime = new Sync_Time(false);
    /// <summary>
    /// Leg durations, in the same units as the Sync_Time values they are added to.
    /// </summary>
    private int					        m_nDst1Time;
    private int					        m_nDst2Time;

    /// <summary>
    /// The distance between the M tile and the T tile is the full trip length ResetTime uses for
    /// returning corps.
    /// </summary>
    public int					        m_nMTileX;
    public int					        m_nMTileY;
    public int					        m_nTTileX;
    public int					        m_nTTileY;

    public sbyte				        m_bySize;

    /// <summary>
    /// True while a request started by Check_State_Time is waiting for its reply; every callback
    /// path sets it back to false.
    /// </summary>
    private bool				        m_bReset;
    public Guild_WarData		        m_pRally;

    //---------------------------------------------------------------------------------------
    public					Corps_State_Data() { }

    /// <summary>
    /// Copies the world-map corps values, then recomputes the leg values; clearing m_bReset lets
    /// the next poll start a new check.
    /// </summary>
    public void             Copy_WCData(WC_Corps pCorps) 
    {
        m_eState                        = pCorps.m_eState;

        m_pSTime.Set_Time               (pCorps.m_pSTime.m_nTime);
        m_pETime.Set_Time               (pCorps.m_pETime.m_nTime);

        m_fDataDst1                     = pCorps.m_fDataDst1;
        m_fDataDst2                     = pCorps.m_fDataDst2;
        m_nDst1Time                     = pCorps.m_nDst1Time;
        m_nDst2Time                     = pCorps.m_nDst2Time;

        m_nMTileX                       = pCorps.m_nMTileX;
        m_nMTileY                       = pCorps.m_nMTileY;
        m_nTTileX                       = pCorps.m_nTTileX;
        m_nTTileY                       = pCorps.m_nTTileY;

        m_bySize                        = pCorps.m_bySize;

        m_bReset                        = false;
        ResetTime                       ();
    }
    //-----------------------------------------------------------------------------------
    // 시간 체크
    public void				Check_State_Time()
    {
        // NONE and IDLE have no timer to expire.
        if (m_eState == ECorpsState.NONE)
            return;

        if (m_eState == ECorpsState.IDLE)
            return;

        // The end time has not passed yet.
        if (m_pETime.Get_Time(true) > 0)
            return;

        // A request is already waiting for its reply.
        if (m_bReset == true)
            return;

        // Captured before the request because the reply can change m_eState (Sync_Return sets
        // IDLE, Sync_CheckState reloads it through LoadTime), while the end message must name the
        // state that ended.
        var eBeforState             = m_eState;
        m_bReset                    = true;
        switch (m_eState)
        {
            case ECorpsState.COLLECT_RETURN:
            case ECorpsState.ATK_RETURN:
            case ECorpsState.RALLY_RETURN:
            case ECorpsState.TRANSPORT_RETURN:
            case ECorpsState.CONGRUENCE_DEF_RETURN:
            case ECorpsState.WORLD_GUILD_SAVE_RETURN:
                // Return states ask the server to finish the return. A nonzero code pushes the end
                // time forward by the recall time, so polling waits that long before retrying.
                Sync_Return(delegate (int nCode)
                {
                    if (nCode != 0)
                    {
                        m_pETime.Set_Time((int)m_pUtil.Get_ReCallTime());
                        m_bReset = false;
                        Analytics.CustomEvent("RECALL_RETURN", new System.Collections.Generic.Dictionary<string, object>() { { "estate", (int)m_eState } });
                        return;
                    }

                    m_pMsg.Set_CenterMsg(m_pStr.Get_Corps_State_EndMsg(eBeforState));
                    m_bReset = false;

                    if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                        m_pInter.Reset_UI();
                });
                break;

            case ECorpsState.COLLECT_MOVE:
            case ECorpsState.COLLECT:
            case ECorpsState.ATK_MOVE:
            case ECorpsState.ATK_IDLE:
            case ECorpsState.ATK:
            case ECorpsState.RALLY_MOVE:
            case ECorpsState.SCOUT_MOVE:
            case ECorpsState.TRANSPORT_MOVE:
            case ECorpsState.CONGRUENCE_DEF_MOVE:
            case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
                // Moving states ask the server for the arrival result. On code 0, a changed state
                // or a new future end time means the arrival was handled, so the end message is
                // shown. Otherwise the same expired state came back, and the end time is pushed
                // forward for a retry.
                Sync_CheckState(m_pUser.m_shServerNo, 0, m_pUser.m_lUID, delegate (int nCode)
                {
                    switch (nCode)
                    {
                        case 0:
                            if (eBeforState != m_eState || m_pETime.Get_Time(true) > 0)
                            {
                                m_pMsg.Set_CenterMsg(m_pStr.Get_Corps_State_EndMsg(eBeforState));
                                m_bReset = false;
                            }
                            else
                            {
                                m_pETime.Set_Time((int)m_pUtil.Get_ReCallTime());
                                m_bReset = false;
                            }
                            break;
                        // Code 1 resyncs the whole corps list, then applies the same retry test
                        // against the reloaded state and time.
                        case 1:
                            m_pUser.Sync_CorpsList(delegate (int nCode2)
                            {
                                if (nCode2 != 0 || (eBeforState == m_eState && m_pETime.Get_Time(true) <= 0))
                                {
                                    m_pETime.Set_Time((int)m_pUtil.Get_ReCallTime());
                                    m_bReset = false;
                                }
                                m_bReset = false;
                            });
                            break;

                        default:
                            m_pETime.Set_Time((int)m_pUtil.Get_ReCallTime());
                            m_bReset = false;
                            Analytics.CustomEvent("RECALL_MOVE", new System.Collections.Generic.Dictionary<string, object>() { { "estate", (int)m_eState } });
                            break;
                    }
                });
                break;

            // A scout return finishes locally with no server request.
            case ECorpsState.SCOUT_RETURN:
                m_eState                = ECorpsState.IDLE;
                m_pMsg.Set_CenterMsg    (m_pStr.Get_Corps_State_EndMsg(eBeforState));
                m_bReset                = false;

                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                    m_pInter.Reset_UI();
                break;

            default:
                m_bReset = false;
                break;
        }
    }

    //-----------------------------------------------------------------------------------
    // 소대 시간 받기
    public void				LoadTime(int nSX, int nSY, DataParser pData)
    {
        m_pSTime.Set_Time(pData.ReadInt32());
        m_pETime.Set_Time(pData.ReadInt32());

        short shDstTileX    = pData.ReadInt16();
        short shDstTileY    = pData.ReadInt16();

        // A (0,0) destination means there is no leg, so its distance is zero. Example: start
        // (10,10) and destination (13,14) give a distance of 5.
        if (shDstTileX == 0 && shDstTileY == 0)
            m_fDataDst1     = 0.0f;
        else
            m_fDataDst1     = Vector2.Distance(new Vector2(nSX, nSY), new Vector2(shDstTileX, shDstTileY));

        short shDstTileX2   = pData.ReadInt16();
        short shDstTileY2   = pData.ReadInt16();

        // The second leg's distance is zero whenever either destination is (0,0).
        if ((shDstTileX == 0 && shDstTileY == 0) || (shDstTileX2 == 0 && shDstTileY2 == 0))
            m_fDataDst2     = 0.0f;
        else
            m_fDataDst2     = Vector2.Distance(new Vector2(shDstTileX, shDstTileY), new Vector2(shDstTileX2, shDstTileY2));

        m_nDst1Time         = pData.ReadInt32();
        m_nDst2Time         = pData.ReadInt32();

        m_eState            = (ECorpsState)pData.ReadInt8();
        m_eRally            = (ERallyState)pData.ReadInt8();
        // Must run after the state is read, because IS_Back picks the branch ResetTime takes.
        ResetTime           ();

        // While an alliance event is active, the day-quest checks are skipped.
        if (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState != EAllianceEventState.NONE)
            return;

        switch (m_eState)
        {
            case ECorpsState.TRANSPORT_RETURN:
                m_pUser.m_pDayQuest.Load_Check_Data(null);
                break;

            case ECorpsState.CONGRUENCE_DEF:
                m_pUser.m_pDayQuest.Load_Check_Data(null);
                break;
        }
    }

    //---------------------------------------------------------------------------------------
    // 돌아가는 중 인지
    public bool				IS_Back()
    {
        // True for the seven return states; every other state gives false.
        switch (m_eState)
        {
            case ECorpsState.ATK_RETURN:
            case ECorpsState.RALLY_RETURN:
            case ECorpsState.SCOUT_RETURN:
            case ECorpsState.TRANSPORT_RETURN:
            case ECorpsState.CONGRUENCE_DEF_RETURN:
            case ECorpsState.WORLD_GUILD_SAVE_RETURN:
            case ECorpsState.COLLECT_RETURN:
                return true;
        }

        return false;
    }

    //---------------------------------------------------------------------------------------
    // 시간 재지정
    public void				ResetTime()
    {
        // Outward legs start at the start time. Returning legs are placed so that both legs end at
        // the end time. Example: start 100, end 160, durations 20 and 10 give leg ends 130 and 140
        // when returning, and 120 and 130 otherwise. When returning, the first distance is the
        // full M-to-T distance minus both loaded legs, e.g. 10 - 3 - 4 = 3.
        m_fDst2             = m_fDataDst2;
        if (IS_Back() == true)
        {
            float fMD               = Vector2.Distance(new Vector2(m_nMTileX, m_nMTileY), new Vector2(m_nTTileX, m_nTTileY));
            m_fDst1                 = fMD - m_fDataDst1 - m_fDataDst2;

            int nD                  = m_pETime.m_nTime - m_pSTime.m_nTime;
            m_pDst1_ETime.Set_Time  (m_pSTime.m_nTime + (nD - m_nDst1Time - m_nDst2Time));
            m_pDst2_ETime.Set_Time  (m_pDst1_ETime.m_nTime + m_nDst2Time);
        }
        else
        {
            m_fDst1                 = m_fDataDst1;
            m_pDst1_ETime.Set_Time  (m_pSTime.m_nTime + m_nDst1Time);
            m_pDst2_ETime.Set_Time  (m_pDst1_ETime.m_nTime + m_nDst2Time);
        }
    }

    // 귀환하라고 명령
    private NetDelegate         m_Sync_ReturnCB;
    /// <summary>
    /// Sends the return-home command for m_nPos. On success it reads the reply in a fixed order:
    /// resources, army counts, resource slot 4, then power. After that the corps becomes IDLE and
    /// its loaded troops and resources are cleared. The stored callback runs for every out code.
    /// </summary>
    private void				Sync_Return(NetDelegate pCB)
    {
        m_Sync_ReturnCB         = pCB;
        m_pNet.PushCmd          (EProtocol.REQ_WAR_TAR_RETURN_HOME, true, new object[] { m_nPos },
            delegate (NetData data, ushort ushOutCode)
            {
                switch (ushOutCode)
                {
                    case 0:
                        m_pUser.Load_Res        (data.m_pData);

                        m_pUser.Load_ArmyCnt    (data.m_pData);
                        m_pUser.m_alRes[4]      = data.m_pData.ReadInt32();
                        

                        long lPower             = 0;
                        // The power field is only present from server version 10006, so it is read
                        // only from then on to keep the offset aligned.
                        if (m_pNet.m_nServerVer >= 10006)
                            lPower              = data.m_pData.ReadInt64();

                        m_eState                = ECorpsState.IDLE;

                        // Clears the resource counts and all 12 troop slots this corps carried.
                        CorpsData pCorps        = (CorpsData)this;
                        if (pCorps != null)
                        {
                            UtilClass.Initialize(pCorps.m_alResCnt);
                            for (int i = 0; i < 12; i++)
						    {
                                pCorps.m_apTroop[i].m_nLV  = 0;
                                pCorps.m_apTroop[i].m_nCnt = 0;
						    }
                        }

                        // A zero power value means none was sent, so the user's power is
                        // recalculated locally.
                        if (lPower > 0)
                            m_pUser.m_lPower = lPower;
                        else
                            m_pUser.Calc_UserPower();

                        m_pMgr.m_bNoViewPower = true;
                        break;
                }

                m_Sync_ReturnCB(ushOutCode);
            });
    }
    // 상태값 받기
    private NetDelegate         m_Sync_CheckStateCB;
    /// <summary>
    /// Sends the arrival check for m_nPos. On success it reloads the timing through LoadTime, using
    /// the M tile as the start. It then parses one target object chosen by a type byte, followed by
    /// a counted list of corps. Parsed objects are added to the world map only while the main state
    /// is WORLDMAP.
    /// </summary>
    public void				Sync_CheckState(int nServerNo, int nKind, long lUID, NetDelegate pCB)
    {
        m_Sync_CheckStateCB     = pCB;
    	m_pNet.PushCmd(EProtocol.REQ_WAR_TAR_ARRIVE, true, new object[] { nServerNo, nKind, lUID, m_nPos },
    		delegate(NetData data, ushort ushOutCode)
    		{
    		    switch (ushOutCode)
    		    {
    			    case 0:
                        // Read to keep the reader aligned; the value overwrites the parameter and
                        // is not used afterwards.
                        nKind = data.m_pData.ReadInt8();
                        LoadTime(m_nMTileX, m_nMTileY, data.m_pData);

                        switch (data.m_pData.ReadInt8()) // 목표 데이터
                        {
                            case 0: // UserCastle
                                WC_UserCastle pCastle   = new WC_UserCastle();
                                pCastle.Data_Load       (data.m_pData);
                                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                                    m_pWCObj.Add_UserCastle (pCastle);
                                break;

                            case 1: // GuildBuild
                                WC_GuildBuild pBuild    = new WC_GuildBuild();
                                pBuild.Data_Load        (data.m_pData);
                                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                                    m_pWCObj.Add_GuildBuild(pBuild);
                                break;

                            // Explore and rebel targets are parsed only so the reader moves past
                            // their bytes.
                            case 2: // Explore
                                WC_Explore pExp   = new WC_Explore();
                                pExp.Data_Load          (data.m_pData);
                                break;

                            case 3: // Monster
                                WC_Monster pMon1 = new WC_Monster();
                                pMon1.Data_Load         (false, data.m_pData);
                                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                                    m_pWCObj.Reset_Monster(pMon1);
                                break;

                            case 4: // Quest Monster
                                WC_Monster pMon2 = new WC_Monster();
                                pMon2.Data_Load         (true, data.m_pData);
                                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                                    m_pWCObj.Reset_Monster(pMon2);
                                break;

                            case 5: // Resource
                                WC_Res   pRes   = new WC_Res();
                                pRes.Data_Load          (data.m_pData);
                                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                                    m_pWCObj.Reset_Res(pRes);
                                break;

                            case 6: // KingTower
                                WC_KingTower pKing = new WC_KingTower();
                                pKing.Data_Load(data.m_pData);
                                if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                                    m_pWCObj.Reset_KingTower(pKing);
                                break;

                            case 7: // Rebel
                                WC_Rebel pRebel = new WC_Rebel();
                                pRebel.Data_Load(data.m_pData);
                                break;
                        }

                        // The corps count is one signed byte.
                        int nLen                = data.m_pData.ReadInt8();

                        for (int i = 0; i < nLen; i++)
                        {
                            WC_Corps pCorps     = new WC_Corps();
                            pCorps.Data_Load             (data.m_pData);
                            if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
                                m_pWCObj.Add_Corps  (pCorps, false);
                        }
                        break;
    			}

                m_Sync_CheckStateCB(ushOutCode);
    		});
    }
	//-----------------------------------------------------------------------------------
	// 레디
	private bool				m_bRallyLoading;
	/// <summary>
	/// Looks up this corps's rally war data by user ID and position. If nothing is found and no
	/// guild war load is in progress, it loads the guild war data and searches again in the
	/// callback. If data is found and the first attacker's end time is below zero, the rally data
	/// is reset.
	/// </summary>
	public void					LoadRally()
	{
		if (m_pRally == null)
			m_pRally  = m_pUser.m_pGuild.Search_WarData(m_pUser.m_lUID, m_nPos);

		if (m_pRally == null)
		{
			if (m_pUser.m_pGuild.m_bLoadWarLoading == true)
				return;

			m_pUser.m_pGuild.Load_War_Data(0,
				delegate(int nCode)
				{
					m_pRally  = m_pUser.m_pGuild.Search_WarData(m_pUser.m_lUID, m_nPos);
				});
		}
		else
		{
			if (m_pRally.m_listAtkID[0].m_pData.m_pETime.Get_Time(true) < 0)
            {
				m_pRally.Reset_Data(-1,
					delegate(int nCode)
					{
					});
			}
		}
	}

    //---------------------------------------------------------------------------------------
    // 부대보기 요청
    public void				View_Corps(Corps_State_Data pCorps)
    {
        // Selects this corps on the world map by user ID and m_nPos.
        m_pMgr.m_pWorldAutoSelect.Set_Select_Corps(m_pUser.m_lUID, m_nPos);
    }
}
