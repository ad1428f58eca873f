/*
 * Keeps the stack of full-screen interface panels. State_Change either loads a panel prefab named
 * after the requested state or returns to one already on the stack, and records it in two parallel
 * lists of equal length: m_listInter for the objects and m_plistState for their states. Going back
 * pops entries through Search_BackStateChange, and returning to the base state clears the whole
 * stack. Each switch also hides the old panel, styles the title and background, turns camera blur
 * on or off and clears both effect managers. A small timer flag is armed by SetTimeCount and
 * cleared by Update or by any state change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class InterPopup : Mgr
{
    private static InterPopup m_pInterMgr = null;
    public static InterPopup Instance
    {
        get
        {
            // Found on first use and cached after that.
            if (m_pInterMgr == null)
            {
                m_pInterMgr = UtilClass.FindGameObject(typeof(InterPopup)) as InterPopup;
            }
            return m_pInterMgr;
        }
    }

    //fuc
    private void Awake()
    {
        // Starts with empty stacks and no leftover effects.
        RemoveAll_Inter();
    }

    //variable
    public Vector3        m_v3DInitCamPos = new Vector3(-39, 152, 95);
    private float         m_fCanvasW;
    private float         m_fCanvasH;
    public RectTransform  m_rtfInterList;
    [HideInInspector]
    public EInterState    m_eState;
    [HideInInspector]
    public Transform      m_tfNowInter;
    [SerializeField]
    private Transform     m_tfRemoveInter;
    public Inter_EffMgr   m_pEffMgr;
    public Inter_EffMgr   m_pUpEffMgr;
    public EArmyType      m_eArmyType;
    List<EInterState>     m_plistState = new List<EInterState>();
    List<GameObject>      m_listInter = new List<GameObject>();
    /// <summary>
    /// Countdown value; m_fOriTimeCount holds what it is refilled to when it runs out.
    /// </summary>
    private float         m_fTimeCount = 0.5f;
    private float         m_fOriTimeCount = 0.5f;
    private bool          m_bTimeCount = false;

    //func
    public void State_Change(EInterState eState, bool bBack = false)
    {
        // Any state change cancels a running countdown.
        m_bTimeCount = false;
        if (eState != EInterState.Inter_BaseInter) m_pMgr.m_isRebelAlarmOn = false;
        m_pMsg.Set_KeyEvent(false);
        if (m_rtfInterList.gameObject.activeSelf == false)
        {
            m_rtfInterList.gameObject.SetActive(true);
        }
        // Lets the outgoing panel finish before it is hidden: a build preview is destroyed, and
        // changed option or push-option settings are sent on.
        if (m_tfNowInter != null)
        {
            switch (m_eState)
            {
                case EInterState.Inter_Build_Domestic:
                    m_tfNowInter.GetComponent<Inter_Build_Domestic>().DestroyBuild();
                    break;

                case EInterState.Inter_Option:
                    if (m_tfNowInter.GetComponent<Inter_Option>().Is_Update_Option() == true)
                    {
                        m_pMgr.Set_Option(false);
                    }
                    break;

                case EInterState.Inter_PushOption:
                    if (m_tfNowInter.GetComponent<Inter_PushOption>().Is_Update_PushOption() == true)
                    {
                        m_pMgr.Set_PushOption();
                    }
                    break;
            }
        }

        m_eState = eState;

        if (m_tfNowInter != null)
        {
            m_tfNowInter.gameObject.SetActive(false);
        }
        // Going to the base state destroys the whole stack first, so the freshly loaded base panel
        // ends up alone at index 0.
        if (eState == EInterState.Inter_BaseInter)
        {
            RemoveAll_Inter();
        }
        else
        {
            m_pSnd.PlayEffSound(1);
        }

        if (bBack == true)
        {
            // Going back reuses the top object, which Search_BackStateChange has already exposed
            // by removing the panels above it, and calls BackCall instead of Set_Active.
            m_tfNowInter = m_listInter[m_listInter.Count - 1].transform;
            IInterEvent pInterEvent = m_tfNowInter.GetComponent<IInterEvent>();
            pInterEvent.BackCall();
        }
        else
        {

            // The prefab path is the enum name; for example, Inter_Bag loads
            // UI/Inter/Prefabs/Inter/Inter_Bag under m_rtfInterList.
            RectTransform rtfInter = m_pUtil.LoadPrefab(string.Format("UI/Inter/Prefabs/Inter/{0}", eState.ToString()), true, m_rtfInterList.transform, false).GetComponent<RectTransform>();
            rtfInter.position = m_rtfInterList.position;
            m_tfNowInter = rtfInter.transform;

            
            // Both lists grow together, so index i refers to the same panel in each.
            m_listInter.Add(m_tfNowInter.gameObject);


            IInterEvent pInterEvent = m_tfNowInter.GetComponent<IInterEvent>();
            m_plistState.Add(eState);
            pInterEvent.Set_Active();
        }


        if (m_tfNowInter != null)
        {
            // Panels with a Title/Label child get white text inset 7 units from the top.
            if(m_tfNowInter.transform.FindChild("Title") != null 
                && m_tfNowInter.transform.FindChild("Title").FindChild("Label") != null)
            {
                m_tfNowInter.transform.FindChild("Title").FindChild("Label").GetComponent<Text>().color = Color.white;
                m_tfNowInter.transform.FindChild("Title").FindChild("Label").GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                m_tfNowInter.transform.FindChild("Title").FindChild("Label").GetComponent<RectTransform>().offsetMax = new Vector2(0, -7);
            }

            // The panel's own Image becomes an opaque black backdrop unless the panel has a
            // Build/Background child that supplies its own.
            if (m_tfNowInter.GetComponent<Image>() != null)
            {
                if (m_tfNowInter.transform.FindChild("Build") == null)
                {
                    m_tfNowInter.GetComponent<Image>().color = Color.black;
                    m_tfNowInter.GetComponent<Image>().enabled = true;
                }
                else if (m_tfNowInter.transform.FindChild("Build").FindChild("Background") == null)
                {
                    m_tfNowInter.GetComponent<Image>().color = Color.black;
                    m_tfNowInter.GetComponent<Image>().enabled = true;
                }
            }
        }

        Camera_Move pMainCamera = Camera.main.GetComponent<Camera_Move>();
        if (pMainCamera != null)
        {
            // Town, build and world-map states keep the scene behind the panel sharp; every other
            // state blurs it.
            switch (eState)
            {
                case EInterState.Inter_BaseInter:
                case EInterState.Inter_Build_Domestic:
                case EInterState.Inter_Upgrade_Domestic:
                case EInterState.Inter_Build_Info_Domestic:
                case EInterState.Inter_Build_Move:
                case EInterState.Inter_World_Build:
                case EInterState.Inter_World_Build_Info_Guild:
                case EInterState.Inter_Atk_Castle_Info:
                case EInterState.Inter_Rebel_Info:
                case EInterState.Inter_Castle_Def_Info:
                case EInterState.Inter_World_Search:
                    pMainCamera.IsBlur(false);
                    break;

                default:
                    pMainCamera.IsBlur(true);
                    break;
            }
        }

        m_pEffMgr.Eff_Destroy_All();
        m_pUpEffMgr.Eff_Destroy_All();


        m_pQAction.NextCheck();
    }
    public void RemoveAll_Inter()
    {
        // Destroys every stacked panel; both lists are cleared only after the loop, so the indices
        // stay valid while it runs.
        for (int i = m_listInter.Count - 1; i > -1; i--)
        {
            Destroy(m_listInter[i], 0.0f);
        }
        m_listInter.Clear();
        m_plistState.Clear();
        m_tfNowInter       = null;
        m_eState          = EInterState.Inter_BaseInter;
        Destroy_All();
    }
    public void Destroy_All()
    {
        m_pEffMgr.Eff_Destroy_All();
        m_pUpEffMgr.Eff_Destroy_All();
    }
    public void AutoCheck_Inter()
    {
        // Shows the panel container only when m_pMgr.IS_Inter() allows it.
        m_rtfInterList.gameObject.SetActive(m_pMgr.IS_Inter());

        Destroy_All();


        if (m_rtfInterList.gameObject.activeSelf == true)
        {
            // A non-base panel that is already open is only refreshed; otherwise the base panel is
            // rebuilt.
            if (m_tfNowInter != null)
            {
                if (m_pInter.m_eState != EInterState.Inter_BaseInter)
                {
                    Reset_UI();
                    return;
                }
            }

            State_Change(EInterState.Inter_BaseInter);
        }
    }
    public void Search_BackStateChange(EInterState eState)
    {
        // Pops panels from the top down to index 1 and stops at the first one below the top whose
        // state matches; index 0, the base panel, is never popped here. Example: with the stack
        // Base, Guild, Guild_Manage, SearchGuild and eState Guild, SearchGuild and Guild_Manage
        // are removed, then Guild is reopened through State_Change with bBack.
        int nCount = m_plistState.Count - 1;
        for (int i = nCount; i > 0; i--)
        {
            // The top entry is always popped, even when it matches eState.
            if (i < nCount)
            {
                if (eState == m_plistState[i])
                {
                    State_Change(eState, true);
                    m_pSnd.PlayEffSound(1);
                    return;
                }
            }

            m_plistState.RemoveAt(i);

            // Removed panels are moved under m_tfRemoveInter and hidden at once, then destroyed a
            // second later.
            m_listInter[i].transform.SetParent(m_tfRemoveInter);
            m_listInter[i].gameObject.SetActive(false);
            Destroy(m_listInter[i], 1.0f);
            m_listInter.RemoveAt(i);
        }

        // When nothing matched, the stack returns to the base panel and m_pPlay rechecks its
        // blocks.
        State_Change(EInterState.Inter_BaseInter);
        if (m_pPlay != null)
        {
            m_pPlay.Block_OpenCheck();
        }

        m_pSnd.PlayEffSound(1);
    }
    public void Back_StateChange()
    {
        // Needs at least two states on the stack; the target is the one just under the top.
        Search_BackStateChange(m_plistState[m_plistState.Count - 2]);
    }
    public bool IS_GuildUI()
    {
        switch (m_pInter.m_eState)
        {
            case EInterState.Inter_Guild:
            case EInterState.Inter_Guild_War:
            case EInterState.Inter_Guild_War_DetatilInfo:
            case EInterState.Inter_Guild_StudyList:
            case EInterState.Inter_Guild_Help:
            case EInterState.Inter_Guild_Build:
            case EInterState.Inter_Guild_History:
            case EInterState.Inter_My_GuildMemberInfo:
            case EInterState.Inter_Guild_Manage:
            case EInterState.Inter_Guild_Option:
            case EInterState.Inter_Guild_Invite:
            case EInterState.Inter_Guild_Join_List:
            case EInterState.Inter_Guild_Flag_Change:
            case EInterState.Inter_Guild_WareHouse:
            case EInterState.Inter_Tax_History:
            case EInterState.Inter_Guild_Give_Rank:
            case EInterState.Inter_Guild_Friendship_State:
            case EInterState.Inter_Guild_Shop:
                return true;
            // Guild search counts as guild UI only when the state under it on the stack is
            // Guild_Manage.
            case EInterState.Inter_SearchGuild:
                {
                    int nCount = m_plistState.Count;
                    if (nCount <= 1) return false;
                    return m_plistState[nCount - 2] == EInterState.Inter_Guild_Manage;
                }
            default:
                return false;
        }
    }
    public bool Search_State(EInterState eState)
    {
        // Index 0 is skipped, so the base state is never reported as found.
        for (int i = m_plistState.Count - 1; i > 0; i--)
        {
            if (eState == m_plistState[i]) return true;
        }
        return false;
    }
    public void Reset_UI()
    {
        if (m_tfNowInter == null)
        {
            return;
        }
        m_tfNowInter.GetComponent<IInterEvent>().UI_Reset();
    }
    public void CloseBtn()
    {
        if (m_tfNowInter == null)
        {
            return;
        }
        m_tfNowInter.GetComponent<IInterEvent>().CloseBtn();
    }
    public bool AppEndCall()
    {
        // At the base state the app may close; otherwise the back action closes the current panel
        // and the app stays open.
        if (m_eState == EInterState.Inter_BaseInter)
        {
            return true;
        }
        m_pInter.m_tfNowInter.GetComponent<IInterEvent>().CloseBtn();
        return false;
    }

    //====================================시간 카운트===================================//
    public void SetTimeCount(float fTime)
    {
        m_fTimeCount = fTime;
        m_fOriTimeCount = fTime;
        m_bTimeCount = true;
    }
    public bool IsTimeCount_Counting()
    {
        return m_bTimeCount;
    }
    //=================================================================================

    void Update()
    {
        // Example: after SetTimeCount(0.5f), IsTimeCount_Counting stays true for about half a
        // second, then the counter is refilled to 0.5 for the next run.
        if(m_bTimeCount == true)
        {
            m_fTimeCount -= Time.deltaTime;
            if(m_fTimeCount <= 0.0f)
            {
                m_fTimeCount = m_fOriTimeCount;
                m_bTimeCount = false;
            }
        }
    }

}
