/*
 * Drives a building's Animator and its effect objects. Each frame, Update fires Move or Idle from
 * the global interaction state unless the Select animation is playing, and Start_Ani skips a
 * trigger whose tagged animation is already running. Check_Eff toggles the effect slots from the
 * given Build_Info: slot 0 while upgrading, slot 1 on a level change, slot 2 for building-specific
 * activity, and slot 3 for a hospital in play. During a building move, all effects are switched
 * off once.
 */
using UnityEngine;
using UnityEngine.UI;

//===============================================
public class Build_Controller : Mgr
//===============================================
{
    [SerializeField]
	private GameObject[] m_aobjEff;
    [SerializeField]
    private EBuildName m_eBuild;

    private Animator   m_pAni;
    /// <summary>
    /// Last requested animation; Update checks it for MoveSelect so that a building in MoveSelect
    /// is not switched to Move while buildings are being moved.
    /// </summary>
    private EBuild_Ani m_eAniState;
    /// <summary>
    /// True after All_Eff_Off until Check_Eff refreshes the slots, so repeated calls during a move
    /// skip switching everything off again.
    /// </summary>
    private bool       bEffOff;
    private int m_nLV;
    //--------------------------------------
    void Start()
    {
        m_pAni = GetComponent<Animator>();
        All_Eff_Off();
    }
    //--------------------------------------
    public void Start_Ani(EBuild_Ani eAni)
    {
        if (m_pAni == null) // 사용 전에 찾자
        {
            m_pAni = GetComponent<Animator>();
        }
        m_eAniState = eAni;

        string strAni;
        strAni = eAni.ToString();
        // Setting the trigger again while its animation already plays would restart or queue the
        // transition, so the call returns early.
        if (m_pUtil.IS_AniPlay_Tag(m_pAni, strAni))
            return;

        m_pAni.SetTrigger(strAni);
    }
    //--------------------------------------
    void Update()
    {
        if (m_pAni == null)
            m_pAni = GetComponent<Animator>();

        if (m_pAni == null)
            return;

        // ST - 선택중 먼저푼다
        if (m_pUtil.IS_AniPlay_Tag(m_pAni, EBuild_Ani.Select.ToString()))
            return;

        // Every state other than building move falls to the default branch and returns the
        // building to Idle.
        EInterState eState = m_pInter.m_eState;
        switch (eState)
        {
            case EInterState.Inter_Build_Move:
                {
                    if (m_eAniState != EBuild_Ani.MoveSelect)
                    {
                        Start_Ani(EBuild_Ani.Move);
                    }
                }
                break;
            default:
                {
                    Start_Ani(EBuild_Ani.Idle);
                }
                break;
        }
    }
    //--------------------------------------
    private void All_Eff_Off()
    {
        for (int i = m_aobjEff.Length - 1; i > -1; --i)
        {
            m_aobjEff[i].SetActive(false);
        }

        bEffOff = true;
    }
    public void UpgradeEnd()
    {
        // Slot 1 is only switched on here; All_Eff_Off is what switches it off.
        m_aobjEff[1].SetActive(true);
    }

    public void Set_LVCheck(int nLV)
    {
        m_nLV = nLV;
    }
    //--------------------------------------
    public void Check_Eff(Build_Info pBuild)
    {
        // With fewer than two effect slots, nothing is toggled at all.
        if (m_aobjEff == null || m_aobjEff.Length < 2)
            return;

        if (m_pInter.m_eState == EInterState.Inter_Build_Move)
        {
            if (!bEffOff)
                All_Eff_Off();
            return;
        }
                
        // Set_LVCheck seeds m_nLV; otherwise it starts at 0, and the first check of a building
        // above level 0 counts as a level change.
        if (m_nLV != pBuild.m_nLV)
        {
            UpgradeEnd();
            m_nLV = pBuild.m_nLV;
        }
        EBuildState eBState = pBuild.m_eState;
        bool bState = false;

        switch ((EBuildName)pBuild.m_lImgIdx)
        {
            case EBuildName.SCOUT_TOWER:
                bState = m_pUser.m_pAlarm.m_bAlarm;
                break;

            case EBuildName.PRODUCT_FOOD:
            case EBuildName.PRODUCT_WOOD:
            case EBuildName.PRODUCT_STONE:
            case EBuildName.PRODUCT_IRON:
                // Resource buildings show slot 2 when they are not upgrading and their time
                // exceeds m_alEtcValue[17].
                bState = (eBState != EBuildState.UPGRADE && pBuild.m_pSTime.Get_Time(true) > m_pTool.m_alEtcValue[17]);
                break;
            case EBuildName.HOSPITAL:
                bState = m_pUser.m_bInjury;
                break;

            case EBuildName.BARRACKS:
            case EBuildName.STUDY_BUILD:
                bState = (eBState == EBuildState.PLAY);
                break;
            case EBuildName.FIRSTAID_FIEF:
                bState = true;
                break;
        }

        // 이펙트 갱신
        // 활성 체크
        if (m_aobjEff.Length > 2 && m_aobjEff[2].activeSelf != bState)
            m_aobjEff[2].SetActive(bState);
        if (m_aobjEff.Length > 0)
        {
            bState = (eBState == EBuildState.UPGRADE);
            if (m_aobjEff[0].activeSelf != bState)
                m_aobjEff[0].SetActive(bState);
        }

        if (m_aobjEff.Length > 3)
        {
            bState = false;
            switch ((EBuildName)pBuild.m_lImgIdx)
            {
                case EBuildName.HOSPITAL:
                    bState = (eBState == EBuildState.PLAY);
                    break;
            }

            if (m_aobjEff[3].activeSelf != bState)
                m_aobjEff[3].SetActive(bState);
        }

        // Cleared so that the next building move switches the effects off again.
        bEffOff = false;
    }
}
