/*
 * Replays a recorded battle between a defending and an attacking side from a binary stream held by
 * the manager, and drives the scene's lighting, interface, battle log and pooled visual effects.
 * Init clears the log, reads the stream header (version, both users' data, winner, record count)
 * and sets the sun from the battle time; State_Change then drives a state machine that Update
 * advances each frame. In DATA_READ the records of one turn are handed to the troops of the two
 * corps, and in PLAY_WAR both corps run until each reports the turn finished, repeating until
 * every record is consumed and a summary is logged. The stream offset and the read and turn
 * counters are shared between these steps, so the header must be read before any turn data.
 * Effects live in per-kind pools that Start_Eff reuses or grows, Load_ArmyEffect can fill ahead of
 * time and DestroyAll deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

public class War : Mgr
{
    /// <summary>
    /// Current phase; Update only acts on DATA_READ and PLAY_WAR, and it is changed through
    /// State_Change so the interface follows it.
    /// </summary>
    public EWarState m_eState;
    public int m_nSimulVer;
    public War_User[] m_apWarUser; // 0: 방어, 1: 공격
    public War_Corps[] m_apCorps;  // 0: 방어, 1: 공격
    public Light m_objSun;
    public EAtkPos m_eWinPos;
    /// <summary>
    /// Total number of turn records in the stream, read as the last header value; the war ends when
    /// m_nReadDataCnt reaches it.
    /// </summary>
    public int m_nTurnDataCnt;
    /// <summary>
    /// Turn records consumed so far across all turns.
    /// </summary>
    int m_nReadDataCnt;
    /// <summary>
    /// Turn number currently being read or played; records carry their own turn number and are
    /// matched against it.
    /// </summary>
    int m_nTurnCnt;
    public List<War_Log_Data> m_listLog = new List<War_Log_Data>();
    /// <summary>
    /// Pool parents, one per effect kind, indexed by (int)EWarEffKind, so the array must follow the
    /// enum order; inactive children are free for reuse.
    /// </summary>
    [SerializeField] Transform[] m_atfEffList;
    /// <summary>
    /// Prefab per effect kind, indexed the same way as m_atfEffList.
    /// </summary>
    [SerializeField] Transform[] m_atfEffPrefab;
    /// <summary>
    /// Paired with fArmyCirclePosZ by index, twelve X/Z offsets; for example index 2 gives (-5.5,
    /// 0) and index 4 gives (-2.1, 4.1).
    /// </summary>
    [System.NonSerialized] public float[] fArmyCirclePosX = {0f, 0f     , -5.5f, 5.5f , -2.1f, 2.1f , -2.1f, 2.1f, -4.1f, 4.1f, -4.1f, 4.1f};
    [System.NonSerialized] public float[] fArmyCirclePosZ = {5.5f, -5.5f, 0f   , 0f    , 4.1f , -4.1f, -4.1f, 4.1f, 2.1f , -2.1f, -2.1f, 2.1f};

    /// <summary>
    /// Interface group last shown, 0 for the battle interface and 1 for loading; -1 makes the first
    /// State_Change always switch groups.
    /// </summary>
    int m_nInterState = -1;

    void Awake()
    {
        // Registers this instance on the shared manager so other code can reach it.
        m_pMgr.m_pWarMgr = this;
        var term = $"Map/War/Terrain";
        // Loads the terrain prefab without caching and switches it on, so each war scene gets its
        // own terrain instance.
        var pre = m_pUtil.LoadPrefab_NoCaching(term, true, null);
        pre.SetActive(true);
    }

    void Start()
    {
        m_pSnd.PlayBgSound(2);
    }

    public void Init()
    {
        // The log is rebuilt from scratch on every replay, since the header and turns are read
        // again from offset 0.
        m_listLog.Clear();
        Set_SimulBaseData();
        Set_WarTime(m_pMgr.m_lSimulTime);
    }

    public void Set_WarTime(long lTime)
    {
        // m_lSyncTime is divided by 1000 with integer division before being added, so a sync value
        // of 3500 adds 3.
        lTime += m_pUtil.m_lSyncTime / 1000;
        int nYear, nMonth, nDay, nHour, nMin, nSec;
        m_pUtil.GetToDay(lTime, out nYear, out nMonth, out nDay, out nHour, out nMin, out nSec);

        // The bands cover every hour 0 to 23: 23 to 6 gives 0.2, 7 to 8 and 21 to 22 give 0.6, 9
        // to 10 and 19 to 20 give 1.2, and 11 to 18 gives 1.6; for example hour 19 falls in the
        // third band and sets 1.2.
        if (22 < nHour || nHour <= 6)
        {
            m_objSun.intensity = 0.2f;
        }
        else if ((20 < nHour && nHour <= 22) || (6 < nHour && nHour <= 8))
        {
            m_objSun.intensity = 0.6f;
        }
        else if ((8 < nHour && nHour <= 10) || (18 < nHour && nHour <= 20))
        {
            m_objSun.intensity = 1.2f;
        }
        else if (10 < nHour && nHour <= 18)
        {
            m_objSun.intensity = 1.6f;
        }
    }

    public void Set_SimulBaseData()
    {
        // Users are created once and reused on later replays; only their data is re-read below.
        if (m_apWarUser == null)
        {
            m_apWarUser = new War_User[2];
            m_apWarUser[(int)EAtkPos.DEF] = new War_User(EAtkPos.DEF);
            m_apWarUser[(int)EAtkPos.ATK] = new War_User(EAtkPos.ATK);
        }

        var dataStream = m_pMgr.m_pWarData;

        // Rewinding to 0 lets the same stream be replayed; the counters are reset with it so turn
        // matching starts at turn 0.
        dataStream.m_nOffset = 0;
        m_nTurnCnt = m_nReadDataCnt = 0;

        // Simul Version
        m_nSimulVer = dataStream.ReadInt32();

        if (Debug.isDebugBuild)
        {
            Debug.LogWarning("<----- m_nSimulVer:" + m_pMgr.m_pWar.m_nSimulVer);
        }

        // User
        for (int i = 0; i < 2; i++)
        {
            War_User warUser = m_apWarUser[i];
            // The stream is sequential, so each user reads its block in place, defender (0) first
            // and then attacker (1); m_apCorps must hold both corps before this call.
            warUser.Data_Init(m_pMgr.m_pWarData, m_apCorps[i]);
        }

        // Winner and record count follow the two user blocks in the stream, so they can only be
        // read after both Data_Init calls.
        m_eWinPos = (EAtkPos)dataStream.ReadInt8();
        m_nTurnDataCnt = dataStream.ReadInt32();
    }

    void Update()
    {
        // Checked before PLAY_WAR in the same frame, so when Set_TurnData switches to PLAY_WAR the
        // first step of that turn runs immediately.
        if (m_eState == EWarState.DATA_READ)
        {
            Set_TurnData();
        }

        if (m_eState == EWarState.PLAY_WAR)
        {
            // Both corps get Set_Way(true) before either gets Set_Way(false), then both are
            // processed and their survival state reset, so each step sees the other side's updates
            // from the previous step.
            m_apCorps[0].Set_Way(true);
            m_apCorps[1].Set_Way(true);

            m_apCorps[0].Set_Way(false);
            m_apCorps[1].Set_Way(false);

            m_apCorps[0].Process();
            m_apCorps[1].Process();

            m_apCorps[0].Init_SevivalState();
            m_apCorps[1].Init_SevivalState();

            // A turn ends only when both corps report it; until then this block repeats every
            // frame.
            if (m_apCorps[0].Check_TurnEnd() && m_apCorps[1].Check_TurnEnd())
            {
                // The turn counter advances before returning to DATA_READ, so the next read looks
                // for records tagged with the next turn.
                m_nTurnCnt++;

                m_apCorps[0].Die_Log();
                m_apCorps[1].Die_Log();

                State_Change(EWarState.DATA_READ);
            }
        }
    }

    void Set_TurnData()
    {
        ReadTurnData();

        void ReadTurnData()
        {
            // All records consumed: switch to WAR_END and write the summary, the side at nIndex 0
            // or 1 being chosen from m_eWinPos so the winner is logged first.
            if (m_nReadDataCnt == m_nTurnDataCnt)
            {
                State_Change(EWarState.WAR_END);

                int nIndex = 0;
                for (int i = 0; i < 2; ++i)
                {
                    if (i == 0)
                    {
                        // On the first pass nIndex is 0 when the defender won and 1 otherwise; the
                        // second pass flips it with 1 - nIndex, so both sides are logged exactly
                        // once.
                        nIndex = m_eWinPos == EAtkPos.DEF ? 0 : 1; // 승자 PrintLog
                    }
                    else if (i == 1)
                    {
                        nIndex = 1 - nIndex;
                    }

                    string strTag = string.Empty;

                    // The display name depends on the user type: players use name with an optional
                    // bracketed tag, while monster and HWANG sides look up a name by level and UID
                    // in their tables.
                    switch (m_pWar.m_apWarUser[nIndex].m_eUserType)
                    {
                        case EWarType.USER:
                            {
                                // An empty tag gives just the name; otherwise the form is
                                // "[tag]name".
                                if (0 < m_apWarUser[nIndex].m_strTag.Length)
                                    strTag = $"[{m_apWarUser[nIndex].m_strTag}]{m_apWarUser[nIndex].m_strName}";
                                else
                                    strTag = m_apWarUser[nIndex].m_strName;

                                // The first pass (i == 0) uses message 125 or 127 and the second
                                // pass 124 or 126, so the two sides get different wording by their
                                // order.
                                if (0 < i)
                                {
                                    m_pWar.Add_Log("\n");
                                    m_pWar.Add_Log(string.Format(m_pStr.Get_CenterMsg(124), strTag));
                                }
                                else
                                {
                                    m_pWar.Add_Log("\n");
                                    m_pWar.Add_Log(string.Format(m_pStr.Get_CenterMsg(125), strTag));
                                }
                            }
                            break;
                        case EWarType.MONSTER:
                            {
                                // m_lUID is cast to int and used as an index into the level's
                                // table for this side.
                                strTag = m_pTool.m_apAICorps[m_pWar.m_apWarUser[nIndex].m_nLV][(int)m_pWar.m_apWarUser[nIndex].m_lUID].strName;

                                if (0 < i)
                                {
                                    m_pWar.Add_Log("\n");
                                    m_pWar.Add_Log(string.Format(m_pStr.Get_CenterMsg(126), strTag));
                                }
                                else
                                {
                                    m_pWar.Add_Log("\n");
                                    m_pWar.Add_Log(string.Format(m_pStr.Get_CenterMsg(127), strTag));
                                }
                            }
                            break;
                        case EWarType.HWANG:
                            {
                                strTag = m_pTool.m_apAIHwangCorps[m_pWar.m_apWarUser[nIndex].m_nLV][(int)m_pWar.m_apWarUser[nIndex].m_lUID].strName;

                                if (0 < i)
                                {
                                    m_pWar.Add_Log("\n");
                                    m_pWar.Add_Log(string.Format(m_pStr.Get_CenterMsg(126), strTag));
                                }
                                else
                                {
                                    m_pWar.Add_Log("\n");
                                    m_pWar.Add_Log(string.Format(m_pStr.Get_CenterMsg(127), strTag));
                                }
                            }
                            break;
                        default:
                            {
                                Debug.Log("ERROR - strTagName");
                            }
                            break;
                    }

                    int g = 0;
                    int d = 0;
                    // Troops that started with no soldiers are skipped, so they get no damage line
                    // and cannot be chosen as the top troop.
                    for (int k = 0; k < m_apWarUser[nIndex].m_pCorps.m_apTroop.Length; ++k)
                    {
                        if (m_apWarUser[nIndex].m_pCorps.m_apTroop[k].m_nStartTroosCnt <= 0)
                            continue;
                        int nDamage = m_apWarUser[nIndex].m_pCorps.m_apTroop[k].m_nTotalDealing;
                        m_pWar.Add_Log(string.Format(m_pStr.Get_InterMsg(845),
                            m_apWarUser[nIndex].m_pCorps.m_apTroop[k].Get_LogName()
                            , m_pUtil.CommaValue(nDamage)));

                        // Strict comparison keeps the first troop on ties; if no troop dealt more
                        // than 0, g stays 0 and d stays 0.
                        if (d < nDamage)
                        {
                            d = nDamage;
                            g = k;
                        }
                    }

                    // 누적 데미지가 가장높은 부대.
                    if (0 < i)
                    {
                        // The top-troop line is only written on the second pass, for the side
                        // logged second.
                        m_pWar.Add_Log("\n");
                        m_pWar.Add_Log(string.Format(m_pStr.Get_InterMsg(846), "<Color=#FFFF00>" + m_apWarUser[nIndex].m_pCorps.m_apTroop[g].m_strToopName + "</Color>", m_pUtil.CommaValue(d)));
                    }
                }

                // Closing message after both sides; the return skips the turn reading below.
                m_pWar.Add_Log("\n");
                m_pWar.Add_Log(m_pStr.Get_InterMsg(844));

                return;
            }

            // Turn 0 gets its own header message; later turns use message 822 with the turn
            // number.
            if (m_nTurnCnt == 0)
            {
                m_pWar.Add_Log("\n");
                m_pWar.Add_Log(m_pStr.Get_InterMsg(821));
            }
            else
            {
                m_pWar.Add_Log("\n");
                m_pWar.Add_Log(string.Format(m_pStr.Get_InterMsg(822), m_nTurnCnt));
            }

            // Both corps clear their per-turn state before this turn's records are assigned to
            // their troops.
            m_apCorps[0].TurnData_Init();
            m_apCorps[1].TurnData_Init();

            int nCount = 0;
            while (m_nReadDataCnt < m_nTurnDataCnt)
            {
                // Peeks the 16-bit turn number and rewinds the offset by 2, so Simul_TurnData
                // reads the full record including that field; records must be stored in ascending
                // turn order because reading stops at the first record of another turn.
                int nTurn = m_pMgr.m_pWarData.ReadInt16();
                m_pMgr.m_pWarData.m_nOffset -= 2;
                if (m_nTurnCnt != nTurn)
                    break;

                var data = new Simul_TurnData(m_pMgr.m_pWarData);
                // Each record is routed by its side and troop index, both of which must be in
                // range for m_apCorps and m_apTroop.
                m_apCorps[(int)data.m_eAtkPos].m_apTroop[(int)data.m_byTroop].Set_TurnData(data);
                m_nReadDataCnt++;
                nCount++;
            }

            m_apCorps[0].Check_TurnData();
            m_apCorps[1].Check_TurnData();

            // A turn with no records advances the counter and stays in DATA_READ, so the next
            // frame tries the next turn; the turn header is still logged for it.
            if (nCount == 0)
            {
                m_nTurnCnt++;
            }
            else
            {
                State_Change(EWarState.PLAY_WAR);
            }
        }
    }

    public void State_Change(EWarState eState)
    {
        // The state is stored before InterChange so callbacks and Update see the new value.
        m_eState = eState;
        InterChange(eState);
    }

    void InterChange(EWarState eState)
    {
        // Every state except LOADING maps to interface group 0.
        int nInterState = 0;
        switch (eState)
        {
            case EWarState.LOADING:
                nInterState = 1;
                break;
            case EWarState.START:
                {
                    // The camera runs its action and its completion callback moves the war into
                    // DATA_READ, starting the turn reading.
                    Camera.main.transform.GetComponent<Camera_Move>().Cam_Action(1, Vector3.zero, ()=>{State_Change(EWarState.DATA_READ);} );
                }
                break;
            case EWarState.WAR_END:
                m_apCorps[0].PlayEnd();
                m_apCorps[1].PlayEnd();
                // Child 0 is the battle interface; its speed display is set to 0 at the end.
                transform.GetChild(0).GetComponent<War_BaseInter>().Set_PlaySpeedUI(0);
                break;
        }

        // Children are only toggled when the group changes, so staying within group 0 leaves the
        // interface as is.
        if (m_nInterState != nInterState)
        {
            for (int i = transform.childCount - 1; -1 < i; i--)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            if (eState == EWarState.LOADING)
            {
                // Game time is frozen while loading; child 1 holds the loading view.
                Time.timeScale = 0;
                War_Loading loading = transform.GetChild(1).GetComponent<War_Loading>();
                loading.Set_Active();
            }
            else
            {
                // Leaving loading restores the saved play speed, 1 if none was saved, and shows
                // the interface on child 0.
                Time.timeScale = PlayerPrefs.GetFloat("WarPlaySpeed", 1f);
                War_BaseInter inter = transform.GetChild(0).GetComponent<War_BaseInter>();
                inter.Set_Active();
            }
            m_nInterState = nInterState;
        }
    }

    public Transform Start_Eff(EWarEffKind eKind, Vector3 v3StartPos, Vector3 v3EndPos)
    {
        // Overloads fill unused arguments with defaults: zero positions or time, zero scale, a
        // null value and white.
        return Start_Eff(eKind, v3StartPos, v3EndPos, null, 0, 0, Color.white);
    }

    public Transform Start_Eff(EWarEffKind eKind, Vector3 v3WorldPos, object objValue, Color color)
    {
        return Start_Eff(eKind, v3WorldPos, Vector3.zero, objValue, 0, 0, color);
    }

    public Transform Start_Eff(EWarEffKind eKind, Vector3 v3WorldPos, object objValue, float fTime, float fScale)
    {
        return Start_Eff(eKind, v3WorldPos, Vector3.zero, objValue, fTime, fScale, Color.white);
    }

    public Transform Start_Eff(EWarEffKind eKind, Vector3 v3StartPos, object objValue)
    {
        return Start_Eff(eKind, v3StartPos, Vector3.zero, objValue, 0, 0, Color.white);
    }

    /// <summary>
    /// Returns an active effect instance of the given kind, or null for NONE; objValue is cast by
    /// kind, an int for DAMAGE, a string for TALK and a Transform for TARGETTING and ACE, and a
    /// value of another type makes the cast throw.
    /// </summary>
    public Transform Start_Eff(EWarEffKind eKind, Vector3 v3StartPos, Vector3 v3EndPos, object objValue, float fTime, float fScale, Color color)
    {
        if (eKind == EWarEffKind.NONE)
            return null;

        Transform parent = m_atfEffList[(int)eKind];

        // 이미만들어진거 쓰기.
        int nCount = parent.childCount;
        // Reuses the first inactive child of the kind's pool before creating a new one.
        for (int i = 0; i < nCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                switch (eKind)
                {
                    case EWarEffKind.FAR_ATK:
                    {
                        TailRange effect = child.GetComponent<TailRange>();
                        effect.Start_Eff(v3StartPos, v3EndPos);
                    }
                    break;
                    case EWarEffKind.DAMAGE:
                    {
                        Damage effect = child.GetComponent<Damage>();
                        effect.Start_Damage((int)objValue, v3StartPos, color);
                    }
                    break;
                    case EWarEffKind.TALK:
                    {
                        War_Talk effect = child.GetComponent<War_Talk>();
                        effect.Start_TalkBox(v3StartPos, (string)objValue, fTime, fScale);
                    }
                    break;
                    case EWarEffKind.TARGETTING:
                    {
                        Targetting effect = child.GetComponent<Targetting>();
                        effect.Start_Eff(v3StartPos, (Transform)objValue);
                    }
                    break;
                    case EWarEffKind.NEAR_ARMY_0_NEAR_ATK_0:
                    case EWarEffKind.NEAR_ARMY_0_NEAR_ATK_1:
                    {
                        child.position = v3StartPos;
                        child.LookAt(v3EndPos);
                    }
                    break;
                    case EWarEffKind.NEAR_ARMY_0_FAR_ATK:
                    case EWarEffKind.CAVALRY_0_FAR_ATK:
                    case EWarEffKind.CAVALRY_1_FAR_ATK:
                    case EWarEffKind.ARCHER_0_FAR_ATK:
                    {
                        Far_Atk effect = child.GetComponent<Far_Atk>();
                        effect.Start_Eff(v3StartPos, v3EndPos, fScale);

                        // Only this projectile kind chains a hit effect on arrival; the others are
                        // given NONE.
                        if (eKind == EWarEffKind.ARCHER_0_FAR_ATK)
                        {
                            effect.Set_HitEff(EWarEffKind.ARCHER_0_FAR_HIT);
                        }
                        else
                        {
                            effect.Set_HitEff(EWarEffKind.NONE);
                        }
                    }
                    break;
                    case EWarEffKind.NEAR_ARMY_1_NEAR_ATK:
                    case EWarEffKind.NEAR_ARMY_1_FAR_ATK_0:
                    case EWarEffKind.CAVALRY_0_NEAR_ATK:
                    case EWarEffKind.CAVALRY_0_NEAR_ATK_DUST:
                    case EWarEffKind.CAVALRY_1_NEAR_ATK_0:
                    case EWarEffKind.CAVALRY_1_NEAR_ATK_1:
                    case EWarEffKind.CAVALRY_1_NEAR_ATK_1_DUST:
                    case EWarEffKind.CAVALRY_1_FAR_ATK_IDLE:
                    case EWarEffKind.ARCHER_0_NEAR_ATK:
                    case EWarEffKind.ARCHER_0_FAR_HIT:
                    case EWarEffKind.ARCHER_1_NEAR_ATK:
                    case EWarEffKind.WIZARD_0_NEAR_ATK:
                    case EWarEffKind.WIZARD_0_FAR_ATK_IDLE_0:
                    case EWarEffKind.WIZARD_0_FAR_ATK_IDLE_1:
                    case EWarEffKind.WIZARD_0_FAR_HIT:
                    case EWarEffKind.WIZARD_1_NEAR_ATK:
                    case EWarEffKind.WIZARD_1_FAR_ATK_IDLE:
                    case EWarEffKind.WIZARD_1_FAR_HIT:
                    case EWarEffKind.GOMU:
                    case EWarEffKind.DEBUFF:
                    {
                        // These effects are positioned facing the end point and sized while
                        // inactive, then switched on at the end of the method, which restarts them
                        // through the inactive-to-active change.
                        child.gameObject.SetActive(false);
                        child.position = v3StartPos;
                        child.LookAt(v3EndPos);
                        var effect = child.GetComponent<DelayPlay>();
                        effect.Set_Size(fScale);
                    }
                    break;
                    case EWarEffKind.NEAR_ARMY_1_FAR_ATK_1:
                    case EWarEffKind.ARCHER_1_FAR_ATK:
                    case EWarEffKind.WIZARD_0_FAR_ATK:
                    case EWarEffKind.WIZARD_1_FAR_ATK:
                    {
                        Far_Straight_Atk effect = child.GetComponent<Far_Straight_Atk>();
                        effect.Start_Eff(v3StartPos, v3EndPos);
                        // The straight projectile is scaled uniformly by fScale.
                        child.localScale = new Vector3(fScale, fScale, fScale);

                        // The two wizard projectiles chain their own hit effects; other kinds in
                        // this group get NONE.
                        if (eKind == EWarEffKind.WIZARD_0_FAR_ATK)
                        {
                            effect.Set_HitEff(EWarEffKind.WIZARD_0_FAR_HIT);
                        }
                        else if (eKind == EWarEffKind.WIZARD_1_FAR_ATK)
                        {
                            effect.Set_HitEff(EWarEffKind.WIZARD_1_FAR_HIT);
                        }
                        else
                        {
                            effect.Set_HitEff(EWarEffKind.NONE);
                        }
                    }
                    break;
                    case EWarEffKind.ACE:
                    {
                        Ace effect = child.GetComponent<Ace>();
                        effect.Start_Eff((Transform)objValue);
                    }
                    break;
                }

                child.gameObject.SetActive(true);
                return child;
            }
        }

        // 새로만들기.
        Transform eff;
        // No free child exists, so a new instance from the kind's prefab is parented under the
        // pool and set up the same way as a reused one.
        eff = Instantiate(m_atfEffPrefab[(int)eKind]) as Transform;
        eff.SetParent(parent);
        switch (eKind)
        {
            case EWarEffKind.FAR_ATK:
            {
                TailRange effect = eff.GetComponent<TailRange>();
                effect.Start_Eff(v3StartPos, v3EndPos);
            }
            break;
            case EWarEffKind.DAMAGE:
            {
                Damage effect = eff.GetComponent<Damage>();
                effect.Start_Damage((int)objValue, v3StartPos, color);
            }
            break;
            case EWarEffKind.TALK:
            {
                War_Talk effect = eff.GetComponent<War_Talk>();
                effect.Start_TalkBox(v3StartPos, (string)objValue, fTime, fScale);
            }
            break;
            case EWarEffKind.TARGETTING:
            {
                Targetting effect = eff.GetComponent<Targetting>();
                effect.Start_Eff(v3StartPos, (Transform)objValue);
            }
            break;
            case EWarEffKind.NEAR_ARMY_0_NEAR_ATK_0:
            case EWarEffKind.NEAR_ARMY_0_NEAR_ATK_1:
            {
                eff.position = v3StartPos;
                eff.LookAt(v3EndPos);
            }
            break;
            case EWarEffKind.NEAR_ARMY_0_FAR_ATK:
            case EWarEffKind.CAVALRY_0_FAR_ATK:
            case EWarEffKind.CAVALRY_1_FAR_ATK:
            case EWarEffKind.ARCHER_0_FAR_ATK:
            {
                Far_Atk effect = eff.GetComponent<Far_Atk>();
                effect.Start_Eff(v3StartPos, v3EndPos, fScale);

                if (eKind == EWarEffKind.ARCHER_0_FAR_ATK)
                {
                    effect.Set_HitEff(EWarEffKind.ARCHER_0_FAR_HIT);
                }
                else
                {
                    effect.Set_HitEff(EWarEffKind.NONE);
                }
            }
            break;
            case EWarEffKind.NEAR_ARMY_1_NEAR_ATK:
            case EWarEffKind.NEAR_ARMY_1_FAR_ATK_0:
            case EWarEffKind.CAVALRY_0_NEAR_ATK:
            case EWarEffKind.CAVALRY_0_NEAR_ATK_DUST:
            case EWarEffKind.CAVALRY_1_NEAR_ATK_0:
            case EWarEffKind.CAVALRY_1_NEAR_ATK_1:
            case EWarEffKind.CAVALRY_1_NEAR_ATK_1_DUST:
            case EWarEffKind.CAVALRY_1_FAR_ATK_IDLE:
            case EWarEffKind.ARCHER_0_NEAR_ATK:
            case EWarEffKind.ARCHER_0_FAR_HIT:
            case EWarEffKind.ARCHER_1_NEAR_ATK:
            case EWarEffKind.WIZARD_0_NEAR_ATK:
            case EWarEffKind.WIZARD_0_FAR_ATK_IDLE_0:
            case EWarEffKind.WIZARD_0_FAR_ATK_IDLE_1:
            case EWarEffKind.WIZARD_0_FAR_HIT:
            case EWarEffKind.WIZARD_1_NEAR_ATK:
            case EWarEffKind.WIZARD_1_FAR_ATK_IDLE:
            case EWarEffKind.WIZARD_1_FAR_HIT:
            case EWarEffKind.GOMU:
            case EWarEffKind.DEBUFF:
            {
                // A new instance starts active, so it is switched off here so that enabling it at
                // the end restarts it like a reused one.
                eff.gameObject.SetActive(false);
                eff.position = v3StartPos;
                eff.LookAt(v3EndPos);
                var effect = eff.GetComponent<DelayPlay>();
                effect.Set_Size(fScale);
            }
            break;
            case EWarEffKind.NEAR_ARMY_1_FAR_ATK_1:
            case EWarEffKind.ARCHER_1_FAR_ATK:
            case EWarEffKind.WIZARD_0_FAR_ATK:
            case EWarEffKind.WIZARD_1_FAR_ATK:
            {
                Far_Straight_Atk effect = eff.GetComponent<Far_Straight_Atk>();
                effect.Start_Eff(v3StartPos, v3EndPos);
                eff.localScale = new Vector3(fScale, fScale, fScale);

                if (eKind == EWarEffKind.WIZARD_0_FAR_ATK)
                {
                    effect.Set_HitEff(EWarEffKind.WIZARD_0_FAR_HIT);
                }
                else if (eKind == EWarEffKind.WIZARD_1_FAR_ATK)
                {
                    effect.Set_HitEff(EWarEffKind.WIZARD_1_FAR_HIT);
                }
                else
                {
                    effect.Set_HitEff(EWarEffKind.NONE);
                }
            }
            break;
            case EWarEffKind.ACE:
            {
                Ace effect = eff.GetComponent<Ace>();
                effect.Start_Eff((Transform)objValue);
            }
            break;
        }

        // Every path ends here, so the returned instance is active and, once it deactivates, it
        // becomes free for reuse.
        eff.gameObject.SetActive(true);
        return eff;
    }

    public void DestroyAll()
    {
        // Effects are deactivated rather than destroyed, so the pools keep their instances for the
        // next replay.
        for (int i = m_atfEffList.Length - 1; -1 < i; i--)
        {
            Transform parent = m_atfEffList[i];
            int nCount = parent.childCount;
            for (int j = nCount - 1; -1 < j; j--)
            {
                parent.GetChild(j).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < 2; i++)
        {
            // Indexes troops 0 through 11 of each corps, so each m_apTroop must have at least 12
            // entries.
            for (int j = 0; j < 12; j++)
            {
                m_apCorps[i].m_apTroop[j].InitReplay();
            }
        }
    }

    public void Add_Log(string strLog)
    {
        // Log lines are appended in call order; Init clears the list.
        m_listLog.Add(new War_Log_Data(strLog));
    }

    /// <summary>
    /// Fills the pool for a kind ahead of time by creating one more inactive instance, so a later
    /// Start_Eff can reuse it instead of instantiating; each call adds another instance.
    /// </summary>
    public void Load_ArmyEffect(EWarEffKind eKind)
    {
        if (eKind == EWarEffKind.NONE)
            return;

        Transform parent = m_atfEffList[(int)eKind];
        int nCount = parent.childCount;
        // 새로만들기.
        Transform eff;
        // The prefab is instantiated and parented under the kind's pool exactly as in Start_Eff.
        eff = Instantiate(m_atfEffPrefab[(int)eKind]) as Transform;
        eff.SetParent(parent);
        switch (eKind)
        {
            case EWarEffKind.FAR_ATK:
                break;
            case EWarEffKind.DAMAGE:
                break;
            case EWarEffKind.TALK:
                break;
            case EWarEffKind.TARGETTING:
                break;
            case EWarEffKind.NEAR_ARMY_0_NEAR_ATK_0:
            case EWarEffKind.NEAR_ARMY_0_NEAR_ATK_1:
                break;
            case EWarEffKind.NEAR_ARMY_0_FAR_ATK:
            case EWarEffKind.CAVALRY_0_FAR_ATK:
            case EWarEffKind.CAVALRY_1_FAR_ATK:
            case EWarEffKind.ARCHER_0_FAR_ATK:
                {
                    // Projectile instances get their hit-effect chaining here, the same mapping
                    // Start_Eff applies.
                    Far_Atk effect = eff.GetComponent<Far_Atk>();
                    if (eKind == EWarEffKind.ARCHER_0_FAR_ATK)
                    {
                        effect.Set_HitEff(EWarEffKind.ARCHER_0_FAR_HIT);
                    }
                    else
                    {
                        effect.Set_HitEff(EWarEffKind.NONE);
                    }
                }
                break;
            case EWarEffKind.NEAR_ARMY_1_NEAR_ATK:
            case EWarEffKind.NEAR_ARMY_1_FAR_ATK_0:
            case EWarEffKind.CAVALRY_0_NEAR_ATK:
            case EWarEffKind.CAVALRY_0_NEAR_ATK_DUST:
            case EWarEffKind.CAVALRY_1_NEAR_ATK_0:
            case EWarEffKind.CAVALRY_1_NEAR_ATK_1:
            case EWarEffKind.CAVALRY_1_NEAR_ATK_1_DUST:
            case EWarEffKind.CAVALRY_1_FAR_ATK_IDLE:
            case EWarEffKind.ARCHER_0_NEAR_ATK:
            case EWarEffKind.ARCHER_0_FAR_HIT:
            case EWarEffKind.ARCHER_1_NEAR_ATK:
            case EWarEffKind.WIZARD_0_NEAR_ATK:
            case EWarEffKind.WIZARD_0_FAR_ATK_IDLE_0:
            case EWarEffKind.WIZARD_0_FAR_ATK_IDLE_1:
            case EWarEffKind.WIZARD_0_FAR_HIT:
            case EWarEffKind.WIZARD_1_NEAR_ATK:
            case EWarEffKind.WIZARD_1_FAR_ATK_IDLE:
            case EWarEffKind.WIZARD_1_FAR_HIT:
                {
                    eff.gameObject.SetActive(false);
                }
                break;
            case EWarEffKind.NEAR_ARMY_1_FAR_ATK_1:
            case EWarEffKind.ARCHER_1_FAR_ATK:
            case EWarEffKind.WIZARD_0_FAR_ATK:
            case EWarEffKind.WIZARD_1_FAR_ATK:
                {
                    Far_Straight_Atk effect = eff.GetComponent<Far_Straight_Atk>();
                    if (eKind == EWarEffKind.WIZARD_0_FAR_ATK)
                    {
                        effect.Set_HitEff(EWarEffKind.WIZARD_0_FAR_HIT);
                    }
                    else if (eKind == EWarEffKind.WIZARD_1_FAR_ATK)
                    {
                        effect.Set_HitEff(EWarEffKind.WIZARD_1_FAR_HIT);
                    }
                    else
                    {
                        effect.Set_HitEff(EWarEffKind.NONE);
                    }
                }
                break;
        }

        // The instance is always left inactive, which marks it as free for Start_Eff.
        eff.gameObject.SetActive(false);
    }
}
