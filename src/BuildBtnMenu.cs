/*
 * Drives one button in a building's action menu. Set_Menu stores the tile, the menu kind and a
 * selection callback, then lays out the icon, label and count; Update keeps the cash speed-up
 * count current. A press passes the tutorial click check, runs the callback, then opens the
 * matching interface screen or acts on the tile's building directly. SpeedUP picks the
 * acceleration call from the building's state and role. A highlight effect marks the button during
 * tutorials or quest actions, and Set_PopUpEff lets other code switch it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class BuildBtnMenu : Mgr
{
    [System.Serializable]
    private struct SUI
    {
        public Image imgIcon;
        public Text txtName;
        public Text txtCnt;
        public GameObject objTutoEff;
    }
    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// Menu kind chosen by Set_Menu; it selects the icon, label, count text, the Update refresh and
    /// the action in SelectBtn.
    /// </summary>
    private EBuildBtnMenu	m_eMenu;
    /// <summary>
    /// Tile whose building supplies the state, role, cash cost and timers read by the cost,
    /// speed-up and screen setup branches.
    /// </summary>
    private TileInfo		m_pTile;
    /// <summary>
    /// Invoked by SelectBtn after the tutorial check passes and before any menu action runs.
    /// </summary>
    private NoParamDelegate	m_pSelectCB;

    /// <summary>
    /// The fields are assigned before Set_UI because the layout reads m_eMenu and m_pTile.
    /// </summary>
    public void Set_Menu(TileInfo pTile, EBuildBtnMenu eMenu, NoParamDelegate pSelectCB)
    {
        m_pSelectCB	= pSelectCB;
        m_pTile		= pTile;
        m_eMenu		= eMenu;
        Set_UI();
    }

    /// <summary>
    /// Sets the highlight effect, clears the count text, loads the icon, picks the label for the
    /// menu kind and fits the icon to a fixed width. A menu kind missing from the label switch
    /// keeps whatever text the label already had.
    /// </summary>
    private void Set_UI()
    {
        // Buttons without a highlight object skip all tutorial and quest handling.
        if (m_sUI.objTutoEff != null)
        {
            if (m_pUser.m_pTuto.m_bISTuto)
            {	// 튜토리얼 중일 때
                // Click_Check is called here with false, unlike the true passed in SelectBtn, and
                // its result decides whether this button's effect shows.
                m_sUI.objTutoEff.SetActive(m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MENU, (int)m_eMenu, false));
            }
            else if (m_pQAction.IS_Action())
            {
                switch (m_pQAction.m_nMode)
                {
                    // Mode 1: a building already upgrading highlights both speed-up buttons,
                    // otherwise only the upgrade button is highlighted.
                    case 1:
                        if (m_pTile.m_pBuild.m_eState == EBuildState.UPGRADE)
                        {
                            m_sUI.objTutoEff.SetActive(m_eMenu == EBuildBtnMenu.SPEED_UP_CASH || m_eMenu == EBuildBtnMenu.SPEED_UP);
                        }
                        else
                        {
                            m_sUI.objTutoEff.SetActive(m_eMenu == EBuildBtnMenu.UPGRADE);
                        }
                    break;

                    // Mode 3: a building in PLAY highlights the speed-up buttons, otherwise the
                    // make-army button. Mode 4 does the same with the study button.
                    case 3:
                        if (m_pTile.m_pBuild.m_eState == EBuildState.PLAY)
                        {
                            m_sUI.objTutoEff.SetActive(m_eMenu == EBuildBtnMenu.SPEED_UP_CASH || m_eMenu == EBuildBtnMenu.SPEED_UP);
                        }
                        else
                        {
                            m_sUI.objTutoEff.SetActive(m_eMenu == EBuildBtnMenu.MAKE_ARMY);
                        }
                    break;

                    case 4:
                        if (m_pTile.m_pBuild.m_eState == EBuildState.PLAY)
                        {
                            m_sUI.objTutoEff.SetActive(m_eMenu == EBuildBtnMenu.SPEED_UP_CASH || m_eMenu == EBuildBtnMenu.SPEED_UP);
                        }
                        else
                        {
                            m_sUI.objTutoEff.SetActive(m_eMenu == EBuildBtnMenu.STUDY);
                        }
                    break;
                }
            }
            else
            {
                m_sUI.objTutoEff.SetActive(false);
            }
        }

        // The count is cleared first, so only SPEED_UP_CASH ever shows a number.
        m_sUI.txtCnt.text = string.Empty;

        // The icon index is the menu's enum value plus 361, so reordering EBuildBtnMenu changes
        // which icon each button gets.
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, (int)m_eMenu + 361);

        switch (m_eMenu)
        {
            case EBuildBtnMenu.INFO:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(125);
                break;

            case EBuildBtnMenu.UPGRADE:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(126);
                break;

            case EBuildBtnMenu.SPEED_UP_CASH:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(127);
                // While upgrading or removing, the shown cost is the cash cost minus the cash
                // value of the free build time. For example, 10 − 4 shows 6, and any difference of
                // 1 or less, such as 5 − 5, shows 1.
                if (m_pTile.m_pBuild.m_eState == EBuildState.UPGRADE || m_pTile.m_pBuild.m_eState == EBuildState.REMOVE)
                {
                    if (m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(m_pMula.Get_Free_Build_Time()) > 1)
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(
                            m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(m_pMula.Get_Free_Build_Time())).ToString();
                    }
                    else
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(1).ToString();
                    }
                }
                else if(m_pTile.m_pBuild.m_pTData.eRole == EBuildRole.STUDY && m_pTile.m_pBuild.m_eState == EBuildState.PLAY)
                {
                    if (m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(300) > 1)
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(
                            m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(300)).ToString();
                    }
                    else
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(1).ToString();
                    }
                }
                else
                {
                    m_sUI.txtCnt.text = new StringBuilder().Append(m_pTile.m_pBuild.Get_Cash()).ToString();
                }
                break;

            case EBuildBtnMenu.SPEED_UP:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(128);
                break;

            case EBuildBtnMenu.CITY_INFO:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(129);
                break;

            case EBuildBtnMenu.BUFF_LIST:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(130);
                break;

            case EBuildBtnMenu.GEN_SET:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(29);
                break;

            case EBuildBtnMenu.CORPS_SET:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(40);
                break;

            case EBuildBtnMenu.MAKE_ARMY:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(148);
                break;

            case EBuildBtnMenu.STUDY:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(151);
                break;

            case EBuildBtnMenu.CURE_INJURY:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(159);
                break;

            case EBuildBtnMenu.GEN_MANAGE:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(162);
                break;

            case EBuildBtnMenu.GEN_COMPOSE:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(163);
                break;

            case EBuildBtnMenu.GEN_MARKET:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(174);
                break;

            case EBuildBtnMenu.TR_MANAGE:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(176);
                break;

            case EBuildBtnMenu.TR_LVUP:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(182);
                break;

            case EBuildBtnMenu.CASTLE_DEF:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(230);
                break;

            case EBuildBtnMenu.DEF_CORPS:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(186);
                break;

            case EBuildBtnMenu.SCOUT_INFO:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(193);
                break;

            case EBuildBtnMenu.PRODUCT_END:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(200);
                break;

            case EBuildBtnMenu.DAY_REWARD:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(365);
                break;

            case EBuildBtnMenu.ITEMPACK_DAY_30:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(367);
                break;

            case EBuildBtnMenu.PORT_SHOP:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(368);
                break;

            case EBuildBtnMenu.DAY_QUEST:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(424);
                break;

            case EBuildBtnMenu.EVENT:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(430);
                break;

            case EBuildBtnMenu.GEN_COLLECTION:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(442);
                break;

            case EBuildBtnMenu.INVITE:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(445);
                break;

            case EBuildBtnMenu.DEF_CORPS_LIST:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(402);
                break;
            case EBuildBtnMenu.ARMY_STATE:
                m_sUI.txtName.text = m_pStr.Get_InterMsg(698);
                break;
        }

        // SetNativeSize, then scaling sizeDelta by 80 / width, makes the icon 80 wide with its
        // aspect kept; a 160×120 sprite becomes 80×60.
        m_sUI.imgIcon.SetNativeSize();
        float fScale = 80 / m_sUI.imgIcon.rectTransform.rect.width;
        m_sUI.imgIcon.rectTransform.sizeDelta *= fScale;
    }

    /// <summary>
    /// Repeats the SPEED_UP_CASH cost rule of Set_UI every frame, so the count follows changes in
    /// the building's cost and the free-time discount while the menu is shown. Other menu kinds do
    /// nothing here.
    /// </summary>
    private void Update()
    {
        switch (m_eMenu)
        {
            case EBuildBtnMenu.SPEED_UP_CASH:
                if (m_pTile.m_pBuild.m_eState == EBuildState.UPGRADE || m_pTile.m_pBuild.m_eState == EBuildState.REMOVE)
                {
                    // Same rule as in Set_UI: cost minus discount, shown as 1 when the result is 1
                    // or less.
                    if (m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(m_pMula.Get_Free_Build_Time()) > 1)
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(
                            m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(m_pMula.Get_Free_Build_Time())).ToString();
                    }
                    else
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(1).ToString();
                    }
                }
                else if(m_pTile.m_pBuild.m_pTData.eRole == EBuildRole.STUDY && m_pTile.m_pBuild.m_eState == EBuildState.PLAY)
                {
                    if (m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(300) > 1)
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(
                            m_pTile.m_pBuild.Get_Cash() - m_pMula.Get_TimeToCash(300)).ToString();
                    }
                    else
                    {
                        m_sUI.txtCnt.text = new StringBuilder().Append(1).ToString();
                    }
                }
                else
                {
                    m_sUI.txtCnt.text = new StringBuilder().Append(m_pTile.m_pBuild.Get_Cash()).ToString();
                }
            break;
        }
    }

    /// <summary>
    /// A failed tutorial check returns before the callback, so the button does nothing while the
    /// tutorial points at another button.
    /// </summary>
    public void SelectBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MENU, (int)m_eMenu, true))
            return;

        // The callback runs before the switch, so it has already run even when the upgrade branch
        // later stops with a message.
        m_pSelectCB();
        switch (m_eMenu)
        {
            case EBuildBtnMenu.INFO:
                // Screens that need data are opened with State_Change, then set up through the
                // component read from m_tfNowInter after that call, i.e. the screen State_Change
                // left there.
                m_pInter.State_Change(EInterState.Inter_Build_Info_Domestic, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_Build_Info_Domestic>().Init(m_pTile);
            break;

            case EBuildBtnMenu.UPGRADE:
                // A building without upgrade value data shows center message 98 instead of opening
                // the upgrade screen.
                if (m_pTile.m_pBuild.m_pTUValue == null)
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(98));
                    return;
                }
                m_pInter.State_Change(EInterState.Inter_Upgrade_Domestic, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_Upgrade_Domestic>().Init(m_pTile);
            break;

            case EBuildBtnMenu.SPEED_UP_CASH:
                // Both speed-up buttons share SpeedUP; the cash button passes mode 1 and the other
                // passes mode 2.
                SpeedUP(1);
            break;

            case EBuildBtnMenu.SPEED_UP:
                SpeedUP(2);
            break;

            case EBuildBtnMenu.CITY_INFO:
                m_pInter.State_Change(EInterState.Inter_City_Info, false);
            break;

            case EBuildBtnMenu.BUFF_LIST:
                m_pInter.State_Change(EInterState.Inter_BuffList, false);
            break;

            case EBuildBtnMenu.GEN_SET:
                m_pInter.State_Change(EInterState.Inter_Build_GenSet, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_Build_GenSet>().Set_Info(m_pTile);
            break;

            case EBuildBtnMenu.CORPS_SET:
                m_pInter.State_Change(EInterState.Inter_Corps_List, false);
            break;

            case EBuildBtnMenu.MAKE_ARMY:
                m_pInter.State_Change(EInterState.Inter_Make_Army, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_Make_Army>().Set_Tile(m_pTile);
            break;

            case EBuildBtnMenu.STUDY:
                m_pInter.State_Change(EInterState.Inter_BuildStudyList, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_BuildStudyList>().Set_Build(m_pTile.m_pBuild);
            break;

            case EBuildBtnMenu.CURE_INJURY:
                m_pInter.State_Change(EInterState.Inter_Cure_Injury, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_Cure_Injury>().Set_Tile(m_pTile);
            break;

            case EBuildBtnMenu.GEN_MANAGE:
                m_pInter.State_Change(EInterState.Inter_Gen_Manage, false);
            break;

            case EBuildBtnMenu.GEN_COMPOSE:
                m_pInter.State_Change(EInterState.Inter_Gen_Compose, false);
            break;

            case EBuildBtnMenu.GEN_MARKET:
                m_pInter.State_Change(EInterState.Inter_Gen_Market, false);
            break;

            case EBuildBtnMenu.TR_MANAGE:
                m_pInter.State_Change(EInterState.Inter_Tr_Manage, false);
            break;

            case EBuildBtnMenu.TR_LVUP:
                m_pInter.State_Change(EInterState.Inter_Tr_LvUp, false);
            break;

            case EBuildBtnMenu.CASTLE_DEF:
                m_pInter.State_Change(EInterState.Inter_Castle_Def_Info, false);
                m_pInter.m_tfNowInter.GetComponent<Inter_Castle_Def_Info>().Init(m_pTile);
            break;

            case EBuildBtnMenu.DEF_CORPS:
                m_pInter.State_Change(EInterState.Inter_Corps_List, false);
                // Selects the corps in DEF state with the highest index; if no corps is in DEF,
                // the list stays open with nothing selected.
                for (int i = m_pUser.m_apCorps.Length - 1; i > -1; i--)
                {
                    if (m_pUser.m_apCorps[i].m_eState == ECorpsState.DEF)
                    {
                        m_pInter.m_tfNowInter.GetComponent<Inter_Corps_List>().Select_Corps(m_pUser.m_apCorps[i]);
                        break;
                    }
                }
            break;

            case EBuildBtnMenu.SCOUT_INFO:
                m_pInter.State_Change(EInterState.Inter_Scout_Info, false);
            break;

            case EBuildBtnMenu.PRODUCT_END:
                m_pSnd.PlayEffSound(1);
                // The value from m_pSTime.Get_Time(false) is compared with entry 16 of
                // m_alEtcValue times 1000. At or above it, the tile's play state ends; below it,
                // center message 20 shows. The sound plays in both cases.
                if (m_pTile.m_pBuild.m_pSTime.Get_Time(false) >= m_pTool.m_alEtcValue[16] * 1000)
                {
                    m_pTile.PlayStateEnd();
                }
                else
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(20));
                }
            break;

            case EBuildBtnMenu.DAY_REWARD:
                m_pUser.m_pDayReward.View_Pop(false);
            break;

            case EBuildBtnMenu.ITEMPACK_DAY_30:
                m_pUser.Reward_30DayItem_Check(true);
            break;

            case EBuildBtnMenu.PORT_SHOP:
                m_pInter.State_Change(EInterState.Inter_Port_Shop, false);
            break;

            case EBuildBtnMenu.DAY_QUEST:
                m_pInter.State_Change(EInterState.Inter_Day_Quest, false);
            break;

            case EBuildBtnMenu.EVENT:
                m_pInter.State_Change(EInterState.Inter_Event_List, false);
            break;

            case EBuildBtnMenu.GEN_COLLECTION:
                m_pInter.State_Change(EInterState.Inter_Gen_Collection, false);
            break;

            case EBuildBtnMenu.INVITE:
                m_pInter.State_Change(EInterState.Inter_Invite_Friend, false);
            break;

            case EBuildBtnMenu.DEF_CORPS_LIST:
                m_pInter.State_Change(EInterState.Inter_World_Build_Def_Corps_List, false);
                // The defense corps list is set up with ID 0.
                m_pInter.m_tfNowInter.GetComponent<Inter_World_Build_Def_Corps_List>().Set_ID(0);
            break;
            case EBuildBtnMenu.ARMY_STATE:
                m_pInter.State_Change(EInterState.Inter_Army_State, false);
            break;
        }
    }

    /// <summary>
    /// Picks the accelerate call from the building's state: UPGRADE and REMOVE have their own
    /// calls, and PLAY dispatches on the building role. Other states or roles do nothing. nMode is
    /// passed through unchanged, with null as the second argument.
    /// </summary>
    public void SpeedUP(int nMode)
    {
        switch (m_pTile.m_pBuild.m_eState)
        {
            case EBuildState.UPGRADE:
                m_pTile.m_pBuild.Build_Accelerate(nMode, null);
            break;

            case EBuildState.REMOVE:
                m_pTile.m_pBuild.Build_Accelerate_Remove(nMode, null);
            break;

            case EBuildState.PLAY:
                switch (m_pTile.m_pBuild.m_pTData.eRole)
                {
                    case EBuildRole.MAKE_ARMY:
                        m_pTile.m_pBuild.Build_MakeArmy_Accelerate(nMode, null);
                    break;

                    case EBuildRole.CURE_INJURY:
                        m_pTile.m_pBuild.Build_Cure_Accelerate(nMode, null);
                    break;

                    case EBuildRole.STUDY:
                        m_pTile.m_pBuild.Build_Study_Accelerate(nMode, null);
                    break;
                }
            break;
        }
    }

    /// <summary>
    /// Switches the highlight directly, on by default; buttons without a highlight object ignore
    /// the call.
    /// </summary>
    public void Set_PopUpEff(bool bOn = true)
    {
        if (m_sUI.objTutoEff != null)
        {
            m_sUI.objTutoEff.SetActive(bOn);
        }
    }
}
