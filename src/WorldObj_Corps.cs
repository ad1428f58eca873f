/*
 * Drives a marching corps on the world map. Set_Data binds a WC_Corps record, and Load decides
 * from its state whether the corps is drawn, then builds the move line and soldier figures between
 * start and end. While loaded, Update moves the figures along the line each frame in proportion to
 * elapsed time over up to three timed legs. When the end time passes, TimeEndCheck asks the server
 * for the corps state and then reloads, extends the wait or removes the corps. m_bReset lets only
 * one such request start until Load or an extended wait clears it.
 */
using System.Text;
using UnityEngine;

public class WorldObj_Corps : WorldObj
{
    public WC_Corps m_pData;

    [SerializeField] private Transform m_tfCorps;
    [SerializeField] private WorldMap_MoveLine m_pMoveLine;

    /// <summary>
    /// Start and end world positions and their distance, cached by Load and read by SetCharObjPos
    /// every frame.
    /// </summary>
    private Vector3 m_v3Start;
    private Vector3 m_v3End;
    private float m_fDis;
    /// <summary>
    /// Set once Load has placed the corps; until then Update does nothing.
    /// </summary>
    private bool bLoad;

    private bool m_bReset;

    private void Awake()
    {
        bLoad       = false;
        m_eType     = EWorldObj_Type.CORPS;
        m_bReset    = false;
    }

    public void Set_Data(WC_Corps pCorps)
    {
        m_pData = pCorps;
        // Links the record back to this object before Load, which may drop the record from the
        // load list straight away.
        m_pData.objLoad = gameObject;
        Load();
    }

    private void Load()
    {
        if(this == null)
        {
            return;
        }

        // Clearing the guard lets a fresh TimeEndCheck request run after each reload.
        m_bReset = false;

        switch (m_pData.m_eState)
        {
            // Stationary states are not drawn here: the record leaves the load list and no line or
            // figures are built.
            case ECorpsState.IDLE:
            case ECorpsState.COLLECT:
            case ECorpsState.CONGRUENCE_DEF:
            case ECorpsState.WORLD_GUILD_SAVE_ARMY:
            {
                if(m_pWCObj != null)
                {
                    m_pWCObj.RemoveLoadCorps(m_pData);
                }
            }
            return;

            case ECorpsState.RALLY_PLAY:
                // A rally in play is dropped when its rally state is 0, ATK_IDLE or ATK; other
                // rally states go on to be drawn like a move.
                if ((int)m_pData.m_eRally == 0 || 
                    m_pData.m_eRally == ERallyState.ATK_IDLE ||
                    m_pData.m_eRally == ERallyState.ATK)
                {
                    m_pWCObj.RemoveLoadCorps(m_pData);
                    return;
                }
                break;
        }

        m_v3Start = m_pData.Get_StartPos();
        m_v3End = m_pData.Get_EndPos();

        // Parent and figures both start at the start point; SetCharObjPos later moves only
        // m_tfCorps.
        transform.parent.position = m_v3Start;
        m_tfCorps.position = m_v3Start;

        m_fDis = Vector3.Distance(m_v3Start, m_v3End);
        
        m_pMoveLine.Create(m_v3Start, m_v3End, m_pData.Get_ArrowColor());
        Char_Obj();

        bLoad = true;

        switch (m_pData.m_eState)
        {
            case ECorpsState.ATK:
            case ECorpsState.ATK_IDLE:
                //지속형뉴클리어 "공격 명령 완료" or "공격대기 완료"라는 의미
                if (m_pData.nKind == 1) 
                {
                    // For this kind, clicks are disabled and figures hidden. The first eight troop
                    // counts are summed, so listTroop needs at least eight entries, and a total
                    // below 1 hides the corps through Destroy.
                    GetComponent<BoxCollider>().enabled = false;

                    for (int i = m_tfCorps.childCount - 1; i > -1; i--)
                    {
                        m_tfCorps.GetChild(i).gameObject.SetActive(false);
                    }

                    long lSum = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        lSum += m_pData.listTroop[i].m_lCnt;
                    }

                    if (lSum < 1)
                        Destroy();
                }
                else
                {
                    // Other attack kinds hide the line and figures but stay loaded.
                    SetActive_Arrow(false);
                    for (int i = m_tfCorps.childCount - 1; i > -1; i--)
                    {
                        m_tfCorps.GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;

            default:
                // Moving states show the line and every figure, undoing any hide from an earlier
                // load.
                SetActive_Arrow(true);
                for (int i = m_tfCorps.childCount - 1; i > -1; i--)
                {
                    m_tfCorps.GetChild(i).gameObject.SetActive(true);
                }
                break;
        }
    }

    public void Set_ColorSync()
    {
        m_pMoveLine.Change_Color(m_pData.Get_ArrowColor());
    }

    private void Char_Obj()
    {
        // Object.Destroy is deferred to the end of the frame, so the old figures still count as
        // children when Set_ArmyAni runs below.
        for (int i = m_tfCorps.childCount - 1; i > -1; i--)
        {
            Destroy(m_tfCorps.GetChild(i).gameObject, 0.0f);
        }

        int[] arrCnt = new int[8];
        // Order in which image indices are laid out as rows, starting with the highest z.
        int[] arr = new int[8] {2, 3, 0, 1, 4, 5, 6, 7};

        switch (m_pData.m_eState)
        {
            case ECorpsState.SCOUT_MOVE:
            case ECorpsState.SCOUT_RETURN:
                // Scouts show one figure of image index 3 whatever the troops are.
                arrCnt[3] = 1;
                break;

            default:
                for (int i = m_pData.listTroop.Length - 1; i > -1; i--)
                {
                    // Army type 0 marks an empty slot. For each image index the largest count
                    // among the slots sharing it is kept, so byImgIdx must be 0 to 7.
                    if ((int)m_pData.listTroop[i].m_eArmy == 0)
                    {
                        continue;
                    }

                    int nImgIdx = m_pData.listTroop[i].m_pTArmy.byImgIdx;

                    if (arrCnt[nImgIdx] < m_pData.listTroop[i].m_lCnt)
                    {
                        arrCnt[nImgIdx] = (int) m_pData.listTroop[i].m_lCnt;
                    }
                }
            break;
        }

        // 병종이 차지하는 크기 계산
        int nKind = 0;
        for (int i = 0; i < 8; i++)
        {
            if (arrCnt[i] > 0)
            {
                ++nKind;

                // Counts become figures per row in thousands, clamped to 1..4; e.g. 500 gives 1,
                // 2500 gives 2 and 9000 gives 4.
                arrCnt[i] /= 1000;

                if (arrCnt[i] < 1)
                {
                    arrCnt[i] = 1;
                }
                else if (arrCnt[i] > 4)
                {
                    arrCnt[i] = 4;
                }
            }
        }

        // 군대 간격
        float fRZ = ((nKind - 1) * 6);
        float fZ = fRZ * 0.5f;
        // 병종 간격
        float fX = 0.0f;

        // Each row is padded to at least min(nKind, 3) figures; e.g. two kinds make every row at
        // least two wide.
        int nLen = (int)((nKind > 3) ? 3 : nKind);

        // 출력
        for (int i = 0; i < 8; i++)
        {
            int nImgIdx = arr[i];
            if (arrCnt[nImgIdx] > 0)
            {
                if (arrCnt[nImgIdx] < nLen)
                {
                    arrCnt[nImgIdx] = nLen;
                }

                // Columns are 3 apart and centred on x 0; e.g. three figures sit at 3, 0 and -3.
                fX = ((arrCnt[nImgIdx] - 1) * 3 * 0.5f);

                string sPath = new StringBuilder().AppendFormat("2D/char/Army_{0}", nImgIdx).ToString();

                for (int j = arrCnt[nImgIdx] - 1; j > -1; j--)
                {
                    GameObject obj = m_pUtil.LoadPrefab(sPath, true, null, true);
                    obj.transform.SetParent(m_tfCorps);
                    obj.transform.localPosition = new Vector3(fX, 0.0f, fZ);

                    fX -= 3f;
                }

                fZ -= 6f;
            }
        }

        // Faces the end point at the corps' own height so the figures do not tilt.
        m_tfCorps.LookAt(new Vector3(m_v3End.x, m_tfCorps.position.y, m_v3End.z));
        
        Set_ArmyAni(EWorldObj_Corps_ArmyAni.Move);
    }

    private void Set_ArmyAni(EWorldObj_Corps_ArmyAni eAni)
    {
        // Picks one of four facings from the move line's local yaw in 90-degree sectors centred on
        // 0, 90, 180 and 270; e.g. 180 gives 2 and trigger Move_2.
        float fAngle = m_pMoveLine.transform.localEulerAngles.y;

        // offset 0
        if (fAngle < 0.0f)
        {
            fAngle = 360.0f - fAngle;
        }

        // 0 정면, 1 뒤, 2 우측, 3 좌측
        int nAni = 0;

        if(fAngle > 45.0f && fAngle <= 135.0f)
        {
            nAni = 1;
        }
        else if(fAngle > 135.0f && fAngle <= 225.0f)
        {
            nAni = 2;
        }
        else if(fAngle > 225.0f && fAngle <= 315.0f)
        {
            nAni = 3;
        }
            
        string sAni = new StringBuilder().AppendFormat("{0}_{1}", eAni, nAni).ToString();

        for (int i = m_tfCorps.childCount - 1; i > -1; i--)
        {
            Animator pAni = m_tfCorps.GetChild(i).GetComponent<Animator>();

            if (m_pUtil.IS_AniPlay_Tag(pAni, sAni))
            {
                continue;
            }

            pAni.SetTrigger(sAni);
        }
    }

    /// <summary>
    /// Hides rather than destroys the object and drops the record from the load list. Inside this
    /// class the two-argument call in Char_Obj still resolves to Object.Destroy.
    /// </summary>
    public void Destroy()
    {
        gameObject.SetActive(false);
        SetActive_Arrow(false);
        m_pWCObj.RemoveLoadCorps(m_pData);
    }

    private void Update()
    {
        if (bLoad)
        {
            SetCharObjPos();
        }
    }

    private void SetCharObjPos()
    {
        float fDis = 0.0f;
        float fPer = 0.0f;

        // 일정시간 경과시 로딩 재시도
        long lTime = 1;
        // Stationary and attack-waiting states hold their position.
        switch (m_pData.m_eState)
        {
            case ECorpsState.IDLE:
            case ECorpsState.COLLECT:
            case ECorpsState.CONGRUENCE_DEF:
            case ECorpsState.WORLD_GUILD_SAVE_ARMY:
            case ECorpsState.ATK_IDLE:
            return;

            default:
	            // Once Get_Time(true) drops below 1, the corps stops moving and the record is
	            // rechecked with the server.
	            if(m_pData.m_pETime.Get_Time(true) < 1)
	            {
                    if(transform != null)
                    {
	                    TimeEndCheck();
                    }

                    return;
                }

                // An attacking corps stays where the last load or frame left it.
                if(m_pData.m_eState == ECorpsState.ATK)
                {
                    return;
                }

                // Legs run to Dst1, then to Dst2, then to the end, and m_nTime differences are
                // scaled by 1000 to compare with Get_Time(false). E.g. start 100, Dst1 end 110 and
                // 2500 remaining give lTime 10000 and fPer 0.75, so a 4-tile leg with tile width
                // 10 covers 30.
                long lDst1_Time = m_pData.m_pDst1_ETime.Get_Time(false);

                if (lDst1_Time > 0)
                {
                    lTime = (m_pData.m_pDst1_ETime.m_nTime - m_pData.m_pSTime.m_nTime) * 1000;
                    fPer = 1 - ((float)lDst1_Time / lTime);
                    fDis += (m_pData.m_fDst1 * m_pMgr.m_nTileW) * fPer;
                }
                else
                {
                    fDis += (m_pData.m_fDst1 * m_pMgr.m_nTileW);
                    long lDst2_Time = m_pData.m_pDst2_ETime.Get_Time(false);

                    if (lDst2_Time > 0)
                    {
                        lTime = (m_pData.m_pDst2_ETime.m_nTime - m_pData.m_pDst1_ETime.m_nTime) * 1000;
                        fPer = 1 - ((float)lDst2_Time / lTime);
                        fDis += (m_pData.m_fDst2 * m_pMgr.m_nTileW) * fPer;
                    }
                    else
                    {
                        float fTemp = (m_pData.m_fDst2 * m_pMgr.m_nTileW);
                        fDis += fTemp;
                        lTime = (m_pData.m_pETime.m_nTime - m_pData.m_pDst2_ETime.m_nTime) * 1000;
                        fPer = 1 - (float)(m_pData.m_pETime.Get_Time(false) / (float)lTime);
                        // The last leg covers whatever part of m_fDis the first two legs left.
                        fDis += ((m_fDis - fDis) * fPer);
                    }
                }

                // A zero-length time span divides by zero and can give NaN or negative infinity;
                // both fall back to the start point. MoveTowards stops at m_v3End, so overshoot
                // ends at the end point.
                if (float.IsNaN(fDis) || fDis < 0.0f)
                {
                    fDis = 0.0f;
                }

                m_tfCorps.position = Vector3.MoveTowards(m_v3Start, m_v3End, fDis);
                break;
        }
    }

    private void TimeEndCheck()
    {
        // Only one server check starts per load; Load or an extended wait clears the guard.
        if(m_bReset)
        {
            return;
        }

        m_bReset = true;

        // State before the request, compared with the refreshed state inside the callback.
        ECorpsState eState = m_pData.m_eState;

        switch (m_pData.m_eState)
        {
            case ECorpsState.COLLECT_MOVE:
            case ECorpsState.COLLECT:
            case ECorpsState.ATK_MOVE:
            case ECorpsState.ATK_IDLE:
            case ECorpsState.ATK:
            case ECorpsState.RALLY_MOVE:
            case ECorpsState.RALLY_PLAY:
            case ECorpsState.SCOUT_MOVE:
            case ECorpsState.TRANSPORT_MOVE:
            case ECorpsState.CONGRUENCE_DEF_MOVE:
            case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
                // Code 0: a rally that went from moving to playing is dropped. An unchanged state
                // that is still past its end gets a new end time from Get_ReCallTime and allows
                // another check, and any other change reloads. Code 1 drops the record. Other
                // codes leave m_bReset set, so no further check starts until the next Load.
                m_pData.Sync_CheckState(m_pMgr.m_nServerNo, m_pData.nKind, m_pData.lUID, (nCode) =>
                {
                    switch (nCode)
                    {
                        case 0:
                            if(m_pData.m_eState == ECorpsState.RALLY_PLAY && eState == ECorpsState.RALLY_MOVE)
                            {
                                m_pWCObj.RemoveLoadCorps(m_pData);
                            }
                            else
                            {
	                            if (eState == m_pData.m_eState && m_pData.m_pETime.Get_Time(true) < 1)
	                            {
	                                m_pData.m_pETime.Set_Time((int)m_pUtil.Get_ReCallTime());
	                                m_bReset = false;
	                            }
	                            else
	                            {
	                                Load();
	                            }
	                        }
                            break;
                        case 1:
                            m_pWCObj.RemoveLoadCorps(m_pData);
                            break;
                    }
                });
                break;
            // States not listed, such as IDLE, just leave the load list.
            default: m_pWCObj.RemoveLoadCorps(m_pData); break;
        }
    }

    public void SetActive_Arrow(bool bOn)
    {
        m_pMoveLine.gameObject.SetActive(bOn);
    }
}
