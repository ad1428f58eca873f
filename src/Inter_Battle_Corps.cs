/*
 * Runs the screen that picks one of the user's corps and sends it to a target tile. Set_TarGet
 * stores the target and a default corps, then builds the corps list; the list ends in
 * Select_Corps, which either auto-fills an IDLE corps (Set_AutoArmyBtn) or draws it directly, and
 * both paths end in Set_TroopUI. Set_TroopUI draws the twelve formation slots, the CP total and
 * the info panel, and hides the army editor. Tapping a slot opens that editor, where Set_LV and
 * Set_Cnt write the level and count straight into the shown corps' troop data. GotoWarBtn checks
 * the corps and hands off to Set_War, which branches by war type into popups, a network request or
 * Set_Play. Most button handlers first pass a tutorial Click_Check and do nothing when it returns
 * false.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// UI buttons call the public handlers here. BackCall and UI_Reset from IInterEvent both rebuild
/// the corps list, so the screen reflects corps data that other screens may have changed.
/// </summary>
public class Inter_Battle_Corps : Mgr, IInterEvent
{
    /// <summary>
    /// Index 0 is the plain slot background and index 1 the highlighted one; Set_ActiveTroopUI
    /// picks index 1 only for the slot equal to m_nSelectTroop, so the array needs at least two
    /// entries.
    /// </summary>
    [SerializeField] private Sprite[]         m_aspTroopBg;
    /// <summary>
    /// Inspector-wired tree of every widget this screen touches; see the SUI struct and its nested
    /// structs.
    /// </summary>
    [SerializeField] private SUI              m_sUI;
    /// <summary>
    /// Scroll view holding the corps list rows; Set_CorpsList sizes its content through
    /// Set_List_Size.
    /// </summary>
    [SerializeField] private ScrollRect       m_pScroll;    
    /// <summary>
    /// Parent of the list rows; Set_CorpsList reads its children by index, so row i always shows
    /// m_apCorps[i].
    /// </summary>
    [SerializeField] private RectTransform    m_rtfList;    
    /// <summary>
    /// Row template; its rect height also sets the first row's vertical offset.
    /// </summary>
    [SerializeField] private RectTransform    m_rtfPrefab;
    /// <summary>
    /// Corps currently shown and edited. Set_TarGet, Select_Corps and the emperor branch of Set_War
    /// assign it, and almost every handler dereferences it, so Set_TarGet must run before the
    /// screen takes input.
    /// </summary>
    private CorpsData   m_pCorps;
    /// <summary>
    /// Slot index 0 to 11 open in the army editor, or -1 when none is open. Set_LV and Set_Cnt
    /// index m_apTroop with it directly.
    /// </summary>
    private int         m_nSelectTroop;

    /// <summary>
    /// Type of the target object; per-troop speed depends on it, and Set_War uses it to choose how
    /// to read the target's guild id.
    /// </summary>
    private EWorldObj_Type  m_eObjType;
    /// <summary>
    /// Destination tile X; used for the travel-time estimate and passed to every Set_Play call.
    /// </summary>
    private int             m_nTileX = 0;
    /// <summary>
    /// Destination tile Y; used the same way as m_nTileX.
    /// </summary>
    private int             m_nTileY = 0;
    /// <summary>
    /// Passed as Set_Play's third argument only for RALLY_MOVE. The WorldObj overload of Set_TarGet
    /// always sets it to 0.
    /// </summary>
    private int             m_nCorpsNo = 0;
    /// <summary>
    /// Forwarded unchanged to Set_Play.
    /// </summary>
    private bool            m_bEndShild = false;
    /// <summary>
    /// Selects which info panel Set_InfoUI fills and which branch Set_War takes.
    /// </summary>
    private ETarToType      m_eWarType = 0;
    /// <summary>
    /// Assigned only by the WorldObj overload of Set_TarGet; the tile-only overload does not touch
    /// it. Set_War checks it for null before casting it for USER and GUILD targets.
    /// </summary>
    private WorldObj        m_pTarObj = null;
    /// <summary>
    /// Position (m_nPos) of the corps on screen. Set_TroopUI keeps it in sync, CloseBtn sets -1,
    /// and the emperor branch of Set_War reloads m_pCorps from it.
    /// </summary>
    public int              m_nSelectCorpsNo = 0;
    /// <summary>
    /// Event context that changes the title and OK labels, replaces the stat lines with a summary,
    /// and routes GUILD_BUILD_CONGRUENCE to the emperor request. Both Set_TarGet overloads default
    /// it to EEventIdx.MAX.
    /// </summary>
    private EEventIdx       m_eEventKind;

    //---------
    private List<TroopData>[]                           m_alistTroop    = new List<TroopData>[5];
    /// <summary>
    /// For each army type, the available (level, stock) groups, sorted highest level first.
    /// Set_AutoArmyBtn lowers their lCnt as it hands stock to troops.
    /// </summary>
    private List<Inter_Battle_Corps_ArmyCnt>[]          m_listArmyLV    = new List<Inter_Battle_Corps_ArmyCnt>[5];
    private Inter_Battle_Corps_ArmyCnt                  m_pSelectLV;

    // Intreface -------------------------------------
    public void Set_Active()
    {
    }
    public Inter_Battle_Corps()
    {
    }
    /// <summary>
    /// Rebuilds the list before showing the object again, so data edited on another screen is
    /// redrawn.
    /// </summary>
    public void BackCall()
    {
        Set_CorpsList();        
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Same rebuild as BackCall, without changing visibility.
    /// </summary>
    public void UI_Reset()
    {
        Set_CorpsList();
    }
    // ---- -------------------------------------
    public void CloseBtn()
    {
        // Tutorial gate for step 1: when Click_Check returns false the tap is ignored and the
        // screen stays open.
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 1))
            return;
        // -1 marks that no corps is shown any more before the interface returns to its previous
        // state.
        m_nSelectCorpsNo = -1;
        m_pInter.Back_StateChange();
    }
    /// <summary>
    /// Convenience overload: takes the type and tile from the object and keeps a reference to it.
    /// The corps number is always 0 here.
    /// </summary>
    public void Set_TarGet(ETarToType eWarType, WorldObj pTarObj ,bool bEndShild = false, EEventIdx eEvent = EEventIdx.MAX)
    {
        m_pTarObj = pTarObj;

        Set_TarGet(eWarType, pTarObj.m_eType, pTarObj.Get_TileX(), pTarObj.Get_TileY(), bEndShild, 0, eEvent);
    }
    /// <summary>
    /// Stores the target, then picks the default corps: the first IDLE one, otherwise the first
    /// NONE one, otherwise index 0. For example, states [DEF, NONE, IDLE] select index 2, and [DEF,
    /// NONE] select index 1. m_apCorps must hold at least one entry for the final fallback.
    /// </summary>
    public void Set_TarGet(ETarToType eWarType, EWorldObj_Type eObjType, int nTileX, int nTileY, bool bEndShild = false, int nCorpsNo = 0, EEventIdx eEvent = EEventIdx.MAX)
    {
        m_eWarType = eWarType;
        m_eObjType = eObjType;
        m_nCorpsNo = nCorpsNo;
        m_nTileX = nTileX;
        m_nTileY = nTileY;
        m_bEndShild = bEndShild;
        m_eEventKind = eEvent;
        // Cleared so the search below does not keep the corps from a previous target.
        m_pCorps = null;

        for (int i = 0, nCnt = m_pUser.m_apCorps.Length; i < nCnt; i++)
        {
            if (ECorpsState.IDLE == m_pUser.m_apCorps[i].m_eState)
            {
                m_pCorps = m_pUser.m_apCorps[i];
                break;
            }
        }

        if (null == m_pCorps)
        {
            for (int i = 0, nCnt = m_pUser.m_apCorps.Length; i < nCnt; i++)
            {
                if (ECorpsState.NONE == m_pUser.m_apCorps[i].m_eState)
                {
                    m_pCorps = m_pUser.m_apCorps[i];
                    break;
                }
            }
        }        

        if (null == m_pCorps)
            m_pCorps = m_pUser.m_apCorps[0];
        // No slot is highlighted or open in the editor when the screen opens.
        m_nSelectTroop = -1;
             
        // Set_CorpsList ends with Select_Corps(m_pCorps), which fills the troop panels for the
        // chosen corps.
        Set_CorpsList();        
        // Tutorial step 0; the return value is ignored here, so opening the screen is never
        // blocked.
        m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 0);
        
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Chooses between two panels. A corps that fails IS_CorpSetting gets only the empty panel.
    /// Otherwise the active panel is filled: the twelve slots, the summed CP, the info block, the
    /// hidden army editor and the tutorial effect.
    /// </summary>
    private void Set_TroopUI()
    {
        // Keeps the public corps number equal to the corps being drawn.
        m_nSelectCorpsNo = m_pCorps.m_nPos;

        if (m_eEventKind == EEventIdx.LORD_REBEL_EMPEROR)
        {
            m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(866));
        }
        else
        {
            m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(383));
        }
        m_sUI.sCancelBtn.txtLabel.text = m_pStr.Get_InterMsg(384);

        // Unset corps: hide the active panel, show the empty one and label its edit and auto-set
        // buttons.
        if (false == m_pCorps.IS_CorpSetting())
        {            
            m_sUI.sActive.objActive.SetActive(false);
            m_sUI.sNone.objActive.SetActive(true);
            m_sUI.sNone.txtLabel.text         = m_pStr.Get_CenterMsg(42);
            m_sUI.sNone.sEditBtn.txtLabel.text = m_pStr.Get_InterMsg(40);
            m_sUI.sNone.sAutoSetBtn.txtLabel.text = m_pStr.Get_InterMsg(458);
        }
        else
        {   
          
            m_sUI.sNone.objActive.SetActive(false);
            m_sUI.sActive.objActive.SetActive(true);
            m_sUI.sActive.sEditBtn.txtLabel.text = m_pStr.Get_InterMsg(40);
            m_sUI.sActive.sAutoSetBtn.txtLabel.text = m_pStr.Get_InterMsg(385);


            // The formation template decides which of the twelve slots exist; an attack type of
            // NONE marks an unusable slot.
            TFormationData pTFm = m_pCorps.m_pTFm;
            m_sUI.sActive.txtFormationName.text = pTFm.strName;
            int                 nCP = 0;                  
                                                          
            // Twelve slots are fixed, so aeAtkType, asTroop and m_apTroop all need at least twelve
            // entries.
            for (int i = 0; i < 12; i++)                  
            {                                             
                // Unusable slot: the button is disabled, the background is greyed through
                // m_matGray, and all texts and the icon are hidden.
                if (EAtkType.NONE == pTFm.aeAtkType[i]) 
                {
                    Image img = m_sUI.sActive.asTroop[i].btnSelect.GetComponent<Image>();
                    m_sUI.sActive.asTroop[i].btnSelect.enabled = false;
                    img.sprite = m_aspTroopBg[0];
                    img.material = m_pRes.m_matGray;
                    m_sUI.sActive.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(false);
                    m_sUI.sActive.asTroop[i].txtGenName.text = string.Empty;
                    m_sUI.sActive.asTroop[i].txtLV.text = string.Empty;
                    m_sUI.sActive.asTroop[i].txtCnt.text = string.Empty;
                    m_sUI.sActive.asTroop[i].imgArmyIcon.gameObject.SetActive(false);
                }
                else
                {
                    // Usable slot: drawn by Set_ActiveTroopUI, and its general's shCP is added
                    // when a general was found. Two generals with CP 3 and 5 give "8 / max".
                    General pGen = Set_ActiveTroopUI(i);
                    if(null != pGen)
                        nCP += pGen.m_pTGen.shCP;
                }
            }

         
            // Max CP comes from the formation through Get_MaxCP.
            m_sUI.sActive.txtCPValue.text = new StringBuilder().AppendFormat("{0} / {1}", nCP, m_pCorps.m_pTFm.Get_MaxCP()).ToString();
            Set_InfoUI();
            // Hides the army editor; the info block above was already filled by Set_InfoUI.
            Set_ArmyUI(false);
            // The tutorial effect follows the tutorial flag on every redraw.
            m_sUI.sActive.objTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto);
        }
    } 
    /// <summary>
    /// Draws one usable slot and returns its general, or null when Search_Gen finds none for the
    /// troop's general UID.
    /// </summary>
    private General Set_ActiveTroopUI(int nPos)
    {
        TroopData pTroop = m_pCorps.m_apTroop[nPos];
        TFormationData pTFm = m_pCorps.m_pTFm;

        General pGen     = m_pUser.Search_Gen(m_pCorps.m_apTroop[nPos].m_lGenUID);

        m_sUI.sActive.asTroop[nPos].btnSelect.enabled = true;
        Image img = m_sUI.sActive.asTroop[nPos].btnSelect.GetComponent<Image>();
        // Background index 1 only for the slot currently open in the editor.
        img.sprite = m_aspTroopBg[m_nSelectTroop == nPos ? 1 : 0];
        // Removes a grey material that this slot may have received while it was unusable.
        img.material = null;

        // Without a general, the name text's parent object is hidden as well as the text being
        // cleared.
        if (null == pGen)
        {
            m_sUI.sActive.asTroop[nPos].txtGenName.transform.parent.gameObject.SetActive(false);
            m_sUI.sActive.asTroop[nPos].txtGenName.text = string.Empty;
        }
        else
        {
            m_sUI.sActive.asTroop[nPos].txtGenName.transform.parent.gameObject.SetActive(true);
        
            m_sUI.sActive.asTroop[nPos].txtGenName.text = pGen.m_pTGen.strName;
        }

        // The icon shows only when the troop has an army type. The sprite index is 29 plus the
        // army type value, so type 2 loads icon 31.
        m_sUI.sActive.asTroop[nPos].imgArmyIcon.gameObject.SetActive(!(EArmyType.NONE == m_pCorps.m_apTroop[nPos].m_eArmyType));
        m_sUI.sActive.asTroop[nPos].imgArmyIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 29 + (int)m_pCorps.m_apTroop[nPos].m_eArmyType);
        m_sUI.sActive.asTroop[nPos].imgArmyIcon.SetNativeSize();
        m_sUI.sActive.asTroop[nPos].txtLV.text = m_pUtil.Get_RomaNum(pTroop.m_nLV);

        // The "current/max" count appears only when Get_MaxCnt is positive. For example, 1200 of
        // 2000 shows the two CommaValue strings joined by a slash.
        if (0 < pTroop.Get_MaxCnt())
        {
             m_sUI.sActive.asTroop[nPos].txtCnt.gameObject.SetActive(true);
            m_sUI.sActive.asTroop[nPos].txtCnt.text = new StringBuilder().AppendFormat("{0}/{1}",
                                                                                       m_pUtil.CommaValue(pTroop.m_nCnt), m_pUtil.CommaValue(pTroop.Get_MaxCnt())).ToString();
        }
        else
        {
            m_sUI.sActive.asTroop[nPos].txtCnt.gameObject.SetActive(false);
        }
        return pGen;
    }
    /// <summary>
    /// Totals the usable slots: capacity (Get_MaxCnt), current count, weight and the slowest speed.
    /// It then applies the weight bonus, fills one of two info panels, sets the travel time, the
    /// event marker and the OK label. Set_ArmyUI calls it again after every editor change.
    /// </summary>
    private void Set_InfoUI()
    {
        
        int         nCntSum  = 0;
        int         nMaxSum = 0;
        // 10000 is the starting value for the minimum search. Speeds 40 and 25 leave 25; if no
        // slot has army data it stays 10000 and is reset to 0 below.
        int         nSpeed = 10000;
        long        lWeightSum = 0L;

        TFormationData pTFm = m_pCorps.m_pTFm;
        for (int i = 0; i < 12; i++)
        {
            if (EAtkType.NONE == pTFm.aeAtkType[i])
                continue;

            // Capacity is added before the army-data check, so slots without an army still count
            // toward the maximum.
            nMaxSum += m_pCorps.m_apTroop[i].Get_MaxCnt();

            TArmyData pTArmy = m_pCorps.m_apTroop[i].m_pTArmy;
            // Slots without army data add nothing to count, weight or speed.
            if (null == pTArmy)
                continue;

            nCntSum += m_pCorps.m_apTroop[i].m_nCnt;
            lWeightSum += m_pCorps.m_apTroop[i].Get_Weight();
            int nSpeedT = m_pCorps.m_apTroop[i].Get_Speed(m_eObjType);

            if (nSpeed > nSpeedT)
                nSpeed = nSpeedT;
        }
        if (10000 == nSpeed)
            nSpeed = 0;

        // Bonus values are read only when there is weight. With a sum of 1000, alValue[3]=200 and
        // alValue[4]=50, the result is 1000 + 200 + 50 = 1250.
        if (0 < lWeightSum)
        {
            long[] alValue = new long[5];
            m_pMula.Get_UserInfoEffValue(EUserValue.WEIGHT_UP, alValue);
            // 최종 무게 = ((▲무게*기본무게+▲무게ex)/1000)+행군기본무게
            lWeightSum = lWeightSum + ((lWeightSum * alValue[3]) / 1000L) + alValue[4];
        }

        // Rally war types use asInfo[1], which has the rally-time toggle group; every other type
        // uses asInfo[0].
        switch (m_eWarType)
        {
            case ETarToType.USER_RALLY_ATK:
            case ETarToType.EXPLORE_RALLY_ATK:
            case ETarToType.GUILD_BUILD_RALLY_ATK:
            case ETarToType.ACASTLE_BUILD_RALLY_ATK:
            {
                m_sUI.sActive.asInfo[0].objActive.SetActive(false);
                m_sUI.sActive.asInfo[1].objActive.SetActive(true);


                m_sUI.sActive.asInfo[1].txtLabel.text = new StringBuilder().AppendFormat("{0}</T>", m_pStr.Get_InterMsg(404)).ToString();
                m_sUI.sActive.asInfo[1].txtTotalCnt.text = new StringBuilder().AppendFormat("{0}\n{1}/{2}",
                                                                                            m_pStr.Get_InterMsg(316),
                                                                                            m_pUtil.CommaValue(nCntSum), m_pUtil.CommaValue(nMaxSum)).ToString();
                m_sUI.sActive.asInfo[1].txtWeight.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_GenSortLabel(ESortMode.WEIGHT),
                                                                                               m_pUtil.CommaValue(lWeightSum)).ToString();
                m_sUI.sActive.asInfo[1].txtSpeed.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_GenSortLabel(ESortMode.MOVE_SPEED),
                                                                                               nSpeed).ToString();
                Transform push = m_sUI.sActive.asInfo[1].pGroup.transform;
                // Resets the toggles so only child 0 is on. Set_War later reads the index of the
                // first toggle it finds on as the rally time type, and each child must carry a
                // Toggle component.
                for (int i = push.transform.childCount - 1; -1 < i; i--)
                {                  
                    push.GetChild(i).GetComponent<Toggle>().isOn = i == 0;                     
                }
            }break;
            default:
            {               
                m_sUI.sActive.asInfo[0].objActive.SetActive(true);
                m_sUI.sActive.asInfo[1].objActive.SetActive(false);

                // Cleared first so the two rebel-event branches show only their summary text.
                m_sUI.sActive.asInfo[0].txtTotalCnt.text = string.Empty;
                m_sUI.sActive.asInfo[0].txtWeight.text = string.Empty;
                m_sUI.sActive.asInfo[0].txtSpeed.text = string.Empty;

                // The rebel event kinds replace the stat lines with a two-line summary; any other
                // kind shows count, weight and speed.
                if (m_eEventKind == EEventIdx.LORD_REBEL_EMPEROR)
                {
                    m_sUI.sActive.asInfo[0].txtSummary.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_InterMsg(871), m_pStr.Get_InterMsg(872)).ToString();
                }
                else if (m_eEventKind == EEventIdx.LORD_REBEL)
                {
                    m_sUI.sActive.asInfo[0].txtSummary.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_InterMsg(869), m_pStr.Get_InterMsg(870)).ToString();
                }
                else
                {                   
                    m_sUI.sActive.asInfo[0].txtTotalCnt.text = new StringBuilder().AppendFormat("{0}\n{1}/{2}",
                                                                                                m_pStr.Get_InterMsg(316),
                                                                                                m_pUtil.CommaValue(nCntSum), m_pUtil.CommaValue(nMaxSum)).ToString();
                    m_sUI.sActive.asInfo[0].txtWeight.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_GenSortLabel(ESortMode.WEIGHT),
                                                                                                   m_pUtil.CommaValue(lWeightSum)).ToString();
                    m_sUI.sActive.asInfo[0].txtSpeed.text = new StringBuilder().AppendFormat("{0}\n{1}", m_pStr.Get_GenSortLabel(ESortMode.MOVE_SPEED),
                                                                                                  nSpeed).ToString();       
                }
            } break;
        }


        // Travel time runs from the user's position to the target tile at the slowest troop speed;
        // speed 0 is passed when no troop has army data.
        m_sUI.sActive.txtTimeLabel.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, m_pMula.Get_CorpsMoveTime(m_pUser.m_nPosX, m_pUser.m_nPosY,
                                                                                                                                      m_nTileX, m_nTileY, nSpeed))).ToString();

        // The event marker is hidden by default. It appears only for GUILD_BUILD_CONGRUENCE with a
        // known target whose m_nToolIdx matches the value checked for the active alliance event
        // state.
        m_sUI.objEventActive.SetActive(false);
        if (ETarToType.GUILD_BUILD_CONGRUENCE == m_eWarType && null != m_pTarObj)
        {
            switch (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState)
            {
                case EAllianceEventState.HWANG_REBEL:
                {
                    if (36 == m_pTarObj.m_nToolIdx)
                        m_sUI.objEventActive.SetActive(true);
                } break;
                case EAllianceEventState.LORD_REBEL:
                {
                    if (30 == m_pTarObj.m_nToolIdx)
                        m_sUI.objEventActive.SetActive(true);
                } break;
            }
        }

        // A DEF corps gets its own OK label, matching GotoWarBtn, which routes DEF to DefSet
        // instead of Set_War.
        if (ECorpsState.DEF == m_pCorps.m_eState)
            m_sUI.sActive.sOKBtn.txtLabel.text = m_pStr.Get_InterMsg(143);
        else
        {
            if (m_eEventKind == EEventIdx.LORD_REBEL_EMPEROR)
            {
                m_sUI.sActive.sOKBtn.txtLabel.text = m_pStr.Get_InterMsg(866);
            }
            else
            {
                m_sUI.sActive.sOKBtn.txtLabel.text = m_pStr.Get_InterMsg(383);
            }
        }
    }

    /// <summary>
    /// True redraws the selected slot and the info totals before showing the editor; false only
    /// hides the editor. Set_Cnt calls it with true after each change, so the slot text and totals
    /// follow the editor values.
    /// </summary>
    private void Set_ArmyUI(bool bActive)
    {
        if (bActive == true)
        {
            Set_ActiveTroopUI(m_nSelectTroop);
            Set_InfoUI();

            m_sUI.sActive.sSetArmy.txtLV_Label.text = m_pStr.Get_InterMsg(386);
            m_sUI.sActive.sSetArmy.txtCnt_Label.text = m_pStr.Get_InterMsg(387);

        }
        m_sUI.sActive.sSetArmy.objActive.SetActive(bActive);
    }

    /// <summary>
    /// The row count comes from the IDLE_CORPS_CNT_MAX setting, and m_apCorps must hold at least
    /// that many entries. Rows are loaded or reused under m_rtfList, placed top to bottom, bound to
    /// their corps, and then the current corps is reselected.
    /// </summary>
    private void Set_CorpsList()
    {        
        int nCnt = (int)m_pTool.m_alEtcValue[EEtcValue.IDLE_CORPS_CNT_MAX];
        m_pUtil.Load_Prefab_List(nCnt, m_rtfList, m_rtfPrefab);
        Vector3 vInterval = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nCnt, 6, 5, false, true);
        // The first row's centre sits half a row plus 5 units below the top; each later row moves
        // down by the vInterval that Set_List_Size returns.
        Vector3 vPos = new Vector3(0.0f, -(5.0f + (m_rtfPrefab.rect.height * 0.5f)), 0.0f);
        for (int i = 0; i < nCnt; ++i)
        {
            RectTransform rtfItem = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name              = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.anchoredPosition  = vPos;
            rtfItem.localScale        = Vector3.one;
            // Each row receives its corps and Select_Corps as the click callback, which is why
            // Select_Corps takes an object.
            rtfItem.GetComponent<CorpsList_Item>().Set_Data(m_pUser.m_apCorps[i], Select_Corps);
            vPos -= vInterval;
        }
        // Reapplies the row highlight and redraws the panels for m_pCorps.
        Select_Corps(m_pCorps);
    }
    /// <summary>
    /// m_pCorps is assigned before the tutorial check, so a blocked tap still changes the current
    /// corps but skips the sound and the redraw. The tutorial step is 100 plus the corps position,
    /// for example 102 for position 2.
    /// </summary>
    public void Select_Corps(object pCorps)
    {
        m_pCorps = (CorpsData)pCorps;
        
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 100 + m_pCorps.m_nPos))
            return;
        
        m_pSnd.PlayEffSound(1);
        // Highlights only the row whose corps is the same object as m_pCorps.
        for (int i = m_rtfList.childCount - 1; -1 < i; i--)
        {
            CorpsList_Item cli = m_rtfList.GetChild(i).GetComponent<CorpsList_Item>();
            cli.View_SelectMake(cli.m_pCorps == m_pCorps);
        }
        
        // An IDLE corps is auto-filled again on every selection, overwriting its troop levels and
        // counts; corps in other states are only drawn.
        if (ECorpsState.IDLE == m_pCorps.m_eState)
        {
            Set_AutoArmyBtn();
        } 
        else
        { 
            Set_TroopUI(); 
        }
    }
    /// <summary>
    /// Computes the left edge and top edge of the formation name's rect in world space and shows
    /// the formation info line there, but only for a set-up corps.
    /// </summary>
    public void OnFormationDownEvent()
    {
        float fPosX = m_sUI.sActive.txtFormationName.rectTransform.position.x + m_sUI.sActive.txtFormationName.rectTransform.rect.x;
        float fPosY = m_sUI.sActive.txtFormationName.rectTransform.position.y + m_sUI.sActive.txtFormationName.rectTransform.rect.y + m_sUI.sActive.txtFormationName.rectTransform.rect.height;
       
        if (m_pCorps.IS_CorpSetting())
        {
            m_pMsg.Set_OneLineInfo(m_pCorps.m_pTFm.GetInfo(), new Vector3(fPosX, fPosY, 0.0f));
        }
    }    
    /// <summary>
    /// Tutorial step 10 plus the slot index. An unusable slot, or one without an army type, becomes
    /// -1 and closes the editor. Tapping the open slot again also closes it. Any other slot becomes
    /// the selection, and Set_LV with its current level opens the editor through Set_Cnt and
    /// Set_ArmyUI.
    /// </summary>
    public void Select_Troop(int nPos)
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 10 + nPos))
            return;

        TFormationData pTFm = m_pCorps.m_pTFm;
        if (EAtkType.NONE == pTFm.aeAtkType[nPos])
            nPos = -1;
        else if (EArmyType.NONE == m_pCorps.m_apTroop[nPos].m_eArmyType)
            nPos = -1;
        
        m_sUI.sActive.txtFormationName.text = pTFm.strName;
        m_pSnd.PlayEffSound(1);
        
        // Resets every usable slot background; the highlight for the new selection is redrawn by
        // Set_ActiveTroopUI when Set_ArmyUI(true) runs.
        for (int i = 0; i < 12; i++)
        {
            if (EAtkType.NONE == pTFm.aeAtkType[i])
                continue;
            Image img = m_sUI.sActive.asTroop[i].btnSelect.GetComponent<Image>();
            img.sprite = m_aspTroopBg[0];
            img.material = null;
        }
            
        if (nPos == -1 || m_nSelectTroop == nPos)
        {
            m_nSelectTroop = -1;
            Set_ArmyUI(false);
        }
        else
        {
            m_nSelectTroop = nPos;
            Set_LV(m_pCorps.m_apTroop[nPos].m_nLV);
        }


    }
    /// <summary>
    /// Tutorial step 2. A NONE corps shows a message. An IDLE corps is cancelled, and the list is
    /// rebuilt when the callback reports code 0. Any other state shows a different message.
    /// </summary>
    public void Cancel_CorpsBtn()
    {        
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 2))
            return;
        m_pSnd.PlayEffSound(1);
        switch (m_pCorps.m_eState)
        {
            case ECorpsState.NONE:
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(42));
                } break;
            case ECorpsState.IDLE:
                {
                    // The list is refreshed only on code 0; on other codes the screen stays as it
                    // was.
                    m_pCorps.Cancel((int nCode) =>
                    {
                        if (0 == nCode)
                            Set_CorpsList();
                    });
                } break;
            default:
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(15));
                } break;
        }   
    }
    /// <summary>
    /// Tutorial step 4. For NONE and IDLE corps, a new CorpsData is created at the same position
    /// and CopyTo is called with the current corps. After State_Change, the new object goes to the
    /// component found on m_tfNowInter: formation selection for NONE, troop setting for IDLE. Other
    /// states only show a message.
    /// </summary>
    public void Edit_CorpsBtn()
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 4))
            return;

        switch (m_pCorps.m_eState)
        {
            case ECorpsState.NONE:
                {
                    CorpsData pCorps = new CorpsData(m_pCorps.m_nPos);
                    pCorps.CopyTo(m_pCorps);
            
                    m_pInter.State_Change(EInterState.Inter_Select_Formation);
                    m_pInter.m_tfNowInter.GetComponent<Inter_Select_Formation>().Set_Data(pCorps);
                } break;
            case ECorpsState.IDLE:
                {
                    CorpsData pCorps = new CorpsData(m_pCorps.m_nPos);
                    pCorps.CopyTo(m_pCorps);

                    m_pInter.State_Change(EInterState.Inter_Troop_Setting);
                    m_pInter.m_tfNowInter.GetComponent<Inter_Troop_Setting>().Set_Data(pCorps);
                } break;
            default:
                {
                    m_pSnd.PlayEffSound(1);
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(15));
                } break;
        }
    }
    /// <summary>
    /// Auto-fill for an IDLE corps. Stock per army type and level is grouped, troops of each type
    /// are ordered by sort point, and each troop in turn takes the group whose Gat_Power is highest
    /// for its capacity, consuming that stock. With stock LV5 x30 (power 10) and LV3 x100 (power 4)
    /// and capacity 50, the first troop takes LV5 x30 (300 beats 200) and the next takes LV3 x50.
    /// </summary>
    public void Set_AutoArmyBtn()
    {
        switch (m_pCorps.m_eState)
        {
            case ECorpsState.IDLE:
            {
                // Army types 1 to 4 and levels 1 to 10 are scanned, so each m_apArmyCnt[i] needs
                // at least 11 entries.
                for (int i = 1; i < 5; i++)
                {
                    if (null == m_alistTroop[i])
                        m_alistTroop[i] = new List<TroopData>();
                    if (null == m_listArmyLV[i])
                        m_listArmyLV[i] = new List<Inter_Battle_Corps_ArmyCnt>();

                    m_alistTroop[i].Clear();
                    m_listArmyLV[i].Clear();

                    for (int j = 1; j < 11; j++)
                    {
                        long lCntGrp = m_pUser.m_apArmyCnt[i][j].m_lTotalCnt;
                        // Levels with no stock get no group and can never be picked.
                        if (0L >= lCntGrp)
                            continue;

                        Inter_Battle_Corps_ArmyCnt pGrp = new Inter_Battle_Corps_ArmyCnt();
                        pGrp.eType      = (EArmyType)i;
                        pGrp.nLV        = j;
                        pGrp.lCnt       = lCntGrp;
                        m_listArmyLV[i].Add(pGrp);
                    }
                    // 높은 레벨 부터 나열
                    m_listArmyLV[i].Sort(CompareTo_ArmyLV);
                }                
                
                 // All twelve slots are zeroed first, so a slot that receives no stock ends at
                 // level 0 with count 0.
                 for (int i = 0; i < 12; i++)                
                {                                           
                    m_pCorps.m_apTroop[i].m_nCnt = 0;
                    m_pCorps.m_apTroop[i].m_nLV  = 0;

                    if (EAtkType.NONE == m_pCorps.m_pTFm.aeAtkType[i])
                        continue;
                    else if (EArmyType.NONE == m_pCorps.m_apTroop[i].m_eArmyType)
                        continue;
                    // Bucketed by army type. Set_SortPoint computes the m_nSortPoint that
                    // CompareTo_Troop orders by.
                    m_alistTroop[(int)m_pCorps.m_apTroop[i].m_eArmyType].Add(m_pCorps.m_apTroop[i]);
                    m_pCorps.m_apTroop[i].Set_SortPoint();
                }

                for (int i = 1; i < 5; i++)
                {
                    // Higher sort points get first choice of stock; equal points go by slot
                    // position.
                    m_alistTroop[i].Sort(CompareTo_Troop);
                    for (int j = 0, nLen = m_alistTroop[i].Count; j < nLen; j++)
                    {
                        TroopData pTroop    = m_alistTroop[i][j];

                        int nMaxPower       = 0;
                        int nPowerIdx       = -1;
                        int nPropMaxCnt     = pTroop.Get_MaxCnt();
                                                
                        // Walks from the end of the list, which is the lowest level. Because only
                        // a strictly larger power replaces the choice, a tie goes to the lower
                        // level.
                        for (int k = m_listArmyLV[i].Count - 1; -1 < k; --k)
                        {
                            int nTotalPower = m_listArmyLV[i][k].Gat_Power(nPropMaxCnt);
                            if (nMaxPower < nTotalPower)
                            {
                                nMaxPower = nTotalPower;
                                nPowerIdx = k;
                            }
                        }

                        // When every group yields 0 power, stock for this type is used up, so the
                        // remaining troops of the type stay empty.
                        if (0 > nPowerIdx)
                            break;

                        Inter_Battle_Corps_ArmyCnt pSelect  = m_listArmyLV[i][nPowerIdx];
                        
                        pTroop.m_nLV = pSelect.nLV;
                        long lCnt = pSelect.lCnt;
                        // The troop takes the smaller of the group's stock and its capacity, and
                        // the group is reduced so later troops see what is left.
                        if (lCnt > nPropMaxCnt)
                            lCnt = nPropMaxCnt;
                        pTroop.m_nCnt = (int)lCnt;
                        pSelect.lCnt -= lCnt;
                    }
                }
                Set_TroopUI();
            } break;
            default:
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(15));
            } break;
        }

    }
    /// <summary>
    /// Sorts by sort point from high to low; ties go by m_byPos from low to high.
    /// </summary>
    private int CompareTo_Troop(TroopData pBefor, TroopData pNext)
    {
        if(pNext.m_nSortPoint == pBefor.m_nSortPoint)        
            return pBefor.m_byPos.CompareTo(pNext.m_byPos);
        return pNext.m_nSortPoint.CompareTo(pBefor.m_nSortPoint);
    }
    /// <summary>
    /// Sorts by level from high to low, so index 0 holds the highest level.
    /// </summary>
    private int CompareTo_ArmyLV(Inter_Battle_Corps_ArmyCnt pBefor, Inter_Battle_Corps_ArmyCnt pNext)
    {        
        return pNext.nLV.CompareTo(pBefor.nLV);
    }
    /// <summary>
    /// Sorts in descending order at each of the three checks below.
    /// </summary>
    private int CompareTo_Gen(General pBefor, General pNext)
    {
        // 장수부터 확인.     
        if(pBefor.m_pTGen.eGrade != pNext.m_pTGen.eGrade)
            return pNext.m_pTGen.eGrade.CompareTo(pBefor.m_pTGen.eGrade);
        // 부대 검사
        else if (pBefor.m_nLV != pNext.m_nLV)
            return pNext.m_nLV.CompareTo(pBefor.m_nLV);
        // 전투력 검사.
        else
            return pNext.m_pTGen.shCP.CompareTo(pBefor.m_pTGen.shCP);
    }
    /// <summary>
    /// SetTimeCount(1.5f) starts a lock; any tap while it is counting returns at once. A corps that
    /// is not set up shows a message. An IDLE corps needs at least one usable slot with a positive
    /// count before Set_War runs. A DEF corps goes to DefSet, and other states show a message.
    /// </summary>
    public void GotoWarBtn()
    {
        if (!m_pInter.IsTimeCount_Counting())
        {
            m_pInter.SetTimeCount(1.5f);
        }
        else
        {
            return;
        }
        m_pSnd.PlayEffSound(1);

        if (false == m_pCorps.IS_CorpSetting())
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(42));
            return;
        }
     
        switch (m_pCorps.m_eState)
        {
            case ECorpsState.NONE:
                {                    
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(42));
                } break;
            case ECorpsState.IDLE:
                {
                    // For example, two usable slots holding 0 and 15 troops pass the check; all
                    // zeros show the message and stop.
                    bool bUnit = false;
                    for (int i = 0; i < 12; i++)
                    {
                        if (EAtkType.NONE == m_pCorps.m_pTFm.aeAtkType[i])
                            continue;
                        if (0 < m_pCorps.m_apTroop[i].m_nCnt)
                        {
                            bUnit = true;
                            break;
                        }
                    }
                    if (false == bUnit)
                    {
                        m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(44));
                        break;
                    }


                    Set_War();
                } break;
            case ECorpsState.DEF:
                {
                    // Rebuilds the list only when the callback reports code 0.
                    m_pCorps.DefSet((int nCode) =>
                    {
                        if (0 == nCode)
                            Set_CorpsList();
                    });
                } break;
            default:
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(43));             
                } break;
        }
    }
    /// <summary>
    /// Finds the guild friendship grade for USER or GUILD targets, then branches by war type.
    /// Rally, transport, RALLY_MOVE and emperor congruence each return from their own branch. Every
    /// other type, including non-emperor congruence, uses the common Set_Play path at the end.
    /// </summary>
    private void Set_War()
    {
        int nGuildID = 0;
        EFriendshipGrade eFshipGrade = EFriendshipGrade.NORMAL;
        switch (m_eObjType)
        {
            case EWorldObj_Type.USER:
            {
                if (null == m_pTarObj)
                    break;
                WorldObj_User pTar = (WorldObj_User)m_pTarObj;
                nGuildID = pTar.m_pData.nGID;
                eFshipGrade = m_pUser.m_pGuild.Get_FriendShipNo(nGuildID);
            } break;
            case EWorldObj_Type.GUILD:
            {
                if (null == m_pTarObj)
                    break;
                WorldObj_Guild pTar = (WorldObj_Guild)m_pTarObj;
                nGuildID = pTar.m_pData.nGID;
                eFshipGrade = m_pUser.m_pGuild.Get_FriendShipNo(nGuildID);
            } break;
        }

        switch (m_eWarType)
        {
        case ETarToType.USER_RALLY_ATK:
        case ETarToType.EXPLORE_RALLY_ATK:
        case ETarToType.GUILD_BUILD_RALLY_ATK:
        case ETarToType.ACASTLE_BUILD_RALLY_ATK:
            {
                // The rally time type is the index of the first toggle found on, scanning from the
                // last child; Set_InfoUI turns on child 0 each time it draws the rally panel.
                int nRallyTimeType = 0;
                Transform push = m_sUI.sActive.asInfo[1].pGroup.transform;
                for (int i = push.transform.childCount - 1; -1 < i; i--)
                {
                    if (push.GetChild(i).GetComponent<Toggle>().isOn)
                    {
                        nRallyTimeType = i;
                        break;
                    }
                }
                // A target with FRIENDSHIP grade first gets a Yes/No popup; No returns to the base
                // interface without dispatching.
                if (EFriendshipGrade.FRIENDSHIP == eFshipGrade)                               
                    m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 92, null, (EMsgBtn eBtn, object objMsg) =>
                    {
                        if (EMsgBtn.YES == eBtn)
                        {
                            m_pCorps.Set_Play(m_nTileX, m_nTileY, nRallyTimeType, m_eWarType, m_bEndShild, (int nCode) =>
                            {
                                if (0 == nCode)
                                {
                                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                                    m_pSnd.PlayEffSound(7);
                                }
                            });
                        }
                        else
                            m_pInter.State_Change(EInterState.Inter_BaseInter);
                    });                
                else
                    m_pCorps.Set_Play(m_nTileX, m_nTileY, nRallyTimeType, m_eWarType, m_bEndShild, (int nCode) =>
                    {
                        if (0 == nCode)
                        {
                            m_pInter.State_Change(EInterState.Inter_BaseInter);
                            m_pSnd.PlayEffSound(7);
                        }
                    });
            } return;
        case ETarToType.USER_TRANSPORT:
        {
            // The transport popup receives the corps, the tile, the object type and the target
            // cast to WorldObj_User, in this order.
            object[] objT = new object[5];
            objT[0] = m_pCorps;
            objT[1] = m_nTileX;
            objT[2] = m_nTileY;
            objT[3] = m_eObjType;
            objT[4] = (WorldObj_User)m_pTarObj;

            m_pMsg.Set_Msg(EMsgPopup.Msg_Res_Transport, 0, objT, (EMsgBtn eBtn, object objMsg) =>
            {
                if (EMsgBtn.YES == eBtn)
                {                
                    Msg_Res_Transport pTransport = ((GameObject)objMsg).GetComponent<Msg_Res_Transport>();
                    // The four resource amounts chosen in the popup are copied into the corps
                    // before Set_Play sends it.
                    for (int i = 0; i < 4; ++i)
                        m_pCorps.m_alResCnt[i] = pTransport.Get_ResCnt(i);

                    m_pCorps.Set_Play(m_nTileX, m_nTileY, 0, m_eWarType, m_bEndShild, (int nCode) =>
                    {
                        if (0 == nCode)
                        {
                            m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 3);
                            m_pInter.State_Change(EInterState.Inter_BaseInter);
                            m_pSnd.PlayEffSound(7);
                        }
                    });
                }
            });
        } return;
        case ETarToType.RALLY_MOVE:
            {
                // The third argument here is m_nCorpsNo, while the rally branch passes the toggle
                // index and the other paths pass 0.
                m_pCorps.Set_Play(m_nTileX, m_nTileY, m_nCorpsNo, m_eWarType, m_bEndShild, (int nCode) =>
                {
                    if (0 == nCode)
                    {
                        m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 3);
                        m_pInter.State_Change(EInterState.Inter_BaseInter);
                        m_pSnd.PlayEffSound(7);
                    }
                });
            } return;
        case ETarToType.GUILD_BUILD_CONGRUENCE:
            {
                if (m_eEventKind == EEventIdx.LORD_REBEL_EMPEROR)
                {
                    // The corps is reloaded by the stored position, and the request is sent with
                    // it. A nonzero out code shows the base error message; success goes back and
                    // shows a message with the 1-based position, so position 0 shows 1.
                    m_pCorps = m_pUser.m_apCorps[m_nSelectCorpsNo];
                    m_pNet.PushCmd(EProtocol.REQ_EVENT_EMPEROR_CORPS_SET, true, new object[1] { m_pCorps }, (NetData data, ushort ushOutCode) =>
                    {
                        if (0 != ushOutCode)
                        {
                            m_pNet.Start_ErrorMsg_Base(null);
                            return;
                        }
                        m_pInter.Back_StateChange();
                        int nPosIdx = m_pCorps.m_nPos + 1;
                        m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(137), nPosIdx).ToString());
                    });
                    return;
                }
            } break;
        }
        // Common dispatch for the remaining war types, with the same friendship confirmation as
        // the rally branch.
        if (EFriendshipGrade.FRIENDSHIP == eFshipGrade)
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 92, null, (EMsgBtn eBtn, object objMsg) =>
            {
                if (EMsgBtn.YES == eBtn)
                {
                    m_pCorps.Set_Play(m_nTileX, m_nTileY, 0, m_eWarType, m_bEndShild, (int nCode) =>
                    {
                        if (0 == nCode)
                        {
                            m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 3);
                            m_pInter.State_Change(EInterState.Inter_BaseInter);
                            m_pSnd.PlayEffSound(7);
                        }
                    });
                }
                else
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
            });
        else
            m_pCorps.Set_Play(m_nTileX, m_nTileY, 0, m_eWarType, m_bEndShild, (int nCode) =>
            {
                if (0 == nCode)
                {
                    m_pUser.m_pTuto.Click_Check(ETuto_Check.BATTLE_CORPS, 3);
                    m_pInter.State_Change(EInterState.Inter_BaseInter);
                    m_pSnd.PlayEffSound(7);
                }
            });
    }

    /// <summary>
    /// Set_LV clamps the parsed level, so out-of-range typing is pulled back into range.
    /// </summary>
    public void OnValueChanged_LVInputField()
    {
        Set_LV(int.Parse(m_sUI.sActive.sSetArmy.pLV_Input.text));
    }
    public void LVUpBtn()
    {
        m_pSnd.PlayEffSound(1);
        // Steps from the field's current text; Set_LV clamps the result.
        Set_LV(int.Parse(m_sUI.sActive.sSetArmy.pLV_Input.text) + 1);
    }
    public void LVDownBtn()
    {
        m_pSnd.PlayEffSound(1);
        Set_LV(int.Parse(m_sUI.sActive.sSetArmy.pLV_Input.text) - 1);
    }

    public void SliderChange()
    {
        // The slider value is truncated to an int.
        Set_Cnt((int)m_sUI.sActive.sSetArmy.sliCnt_Gage.value);
    }
    public void OnValueChanged_CntInputField()
    {
        // Thousands separators are accepted, matching the CommaValue text that Set_Cnt writes into
        // this field.
        Set_Cnt(int.Parse(m_sUI.sActive.sSetArmy.pCnt_Input.text, NumberStyles.Integer | NumberStyles.AllowThousands));
    }
    public void CntUpBtn()
    {
        m_pSnd.PlayEffSound(1);
        // Steps from the slider value; Set_Cnt clamps the result to the slider range.
        Set_Cnt((int)m_sUI.sActive.sSetArmy.sliCnt_Gage.value + 1);
    }
    public void CntDownBtn()
    {
        m_pSnd.PlayEffSound(1);
        Set_Cnt((int)m_sUI.sActive.sSetArmy.sliCnt_Gage.value - 1);
    }

    /// <summary>
    /// Clamps the level to 1 through m_apArmyCnt[0].Length - 1, so a length of 11 gives at most 10.
    /// The slider maximum is the smaller of the troop's capacity and the stock at that level not
    /// already held by other slots of the same type and level. Stock 500 with 300 in another slot
    /// and capacity 400 gives 200.
    /// </summary>
    private void Set_LV(int nValue)
    {
        if (1 > nValue)
            nValue = 1;
        if (m_pUser.m_apArmyCnt[0].Length - 1 < nValue)
            nValue = m_pUser.m_apArmyCnt[0].Length - 1;


        m_sUI.sActive.sSetArmy.pLV_Input.text               = nValue.ToString();
        m_sUI.sActive.sSetArmy.sliCnt_Gage.minValue         = 0.0f;
        long    lMax    = 0L;
        long    lCntSum = 0L;        
        for (int i = 0; i < 12; i++)
        {
            if (i == m_nSelectTroop)
                continue;
            TroopData pTroopT     = m_pCorps.m_apTroop[i];
            if (pTroopT.m_eArmyType == m_pCorps.m_apTroop[m_nSelectTroop].m_eArmyType &&
                pTroopT.m_nLV == nValue)
            {
                lCntSum += pTroopT.m_nCnt;
            }
        }
        // Stock for the chosen type and level minus the amount held by the other slots.
        TroopData pTroop    = m_pCorps.m_apTroop[m_nSelectTroop];        
        lCntSum = m_pUser.m_apArmyCnt[(int)pTroop.m_eArmyType][nValue].m_lTotalCnt - lCntSum;
 
        lMax = pTroop.Get_MaxCnt();
        if (lMax > lCntSum)
            lMax = lCntSum;

        m_sUI.sActive.sSetArmy.sliCnt_Gage.maxValue         = lMax;
        int nCntT = 0;
        // The count is read before m_nLV is overwritten. The same level keeps the current count,
        // and a new level starts at 0.
        if (nValue == pTroop.m_nLV)
            nCntT = pTroop.m_nCnt;
        pTroop.m_nLV                                        = nValue;

        m_sUI.sActive.sSetArmy.txtCntMax.text               = new StringBuilder().AppendFormat("/{0}", m_pUtil.CommaValue(lMax)).ToString();
        // Set_Cnt clamps this start value to the new slider bounds and refreshes the slot and
        // totals.
        Set_Cnt(nCntT);
    }
    /// <summary>
    /// Clamps to the slider bounds set by Set_LV, then writes the slider, the formatted field, the
    /// troop count and the redraw. Below 0 gives 0, and above the maximum gives the maximum.
    /// </summary>
    private void Set_Cnt(int nValue)
    {
        if (nValue < m_sUI.sActive.sSetArmy.sliCnt_Gage.minValue)
            nValue = (int)m_sUI.sActive.sSetArmy.sliCnt_Gage.minValue;
        if (nValue > m_sUI.sActive.sSetArmy.sliCnt_Gage.maxValue)
            nValue = (int)m_sUI.sActive.sSetArmy.sliCnt_Gage.maxValue;

        m_sUI.sActive.sSetArmy.sliCnt_Gage.value             = nValue;
        m_sUI.sActive.sSetArmy.pCnt_Input.text               = m_pUtil.CommaValue(nValue);
        m_pCorps.m_apTroop[m_nSelectTroop].m_nCnt            = nValue;
        Set_ArmyUI(true);
    }

    /// <summary>
    /// Blocked with the tutorial error while the tutorial runs; otherwise it buys item 214.
    /// </summary>
    public void Buy_AddCorpsCP()
    {
        if (true == m_pUser.m_pTuto.m_bISTuto)
        {
            m_pUser.m_pTuto.ErrorMsg();
            return;
        }
        m_pSnd.PlayEffSound(1);
        m_pUser.BuyItem(214);
    }

    /// <summary>
    /// Blocked during the tutorial; otherwise it opens the help popup with WAR_CP_INFO as its
    /// single argument.
    /// </summary>
    public void View_CorpsCPInfo()
    {
        if (true == m_pUser.m_pTuto.m_bISTuto)
        {
            m_pUser.m_pTuto.ErrorMsg();
            return;
        }
        object[] objT = new object[1];
        objT[0] = EHelpInfo.WAR_CP_INFO;
        m_pMsg.Set_Msg(EMsgPopup.Msg_Help, 0, objT, null);
    }


    // Inner
    public class Inter_Battle_Corps_ArmyCnt : MgrClass
    {
        /// <summary>
        /// Army type of this stock group.
        /// </summary>
        public EArmyType    eType;
        /// <summary>
        /// Level of the group, from 1 to 10 as built in Set_AutoArmyBtn.
        /// </summary>
        public int          nLV;
        /// <summary>
        /// Remaining stock; Set_AutoArmyBtn lowers it as troops take units.
        /// </summary>
        public long         lCnt;

        public Inter_Battle_Corps_ArmyCnt()
        {
           
        }
        /// <summary>
        /// Returns 0 for a NONE type or level 0. Otherwise it returns the smaller of lCnt and nMax
        /// times the table's shPower for this type and level: 30 left, capacity 50 and power 10
        /// give 300.
        /// </summary>
        public int Gat_Power(int nMax)
        {
            if (EArmyType.NONE == eType || 0 == nLV)
                return 0;
     

            long lLimitMax = lCnt;
            if (lLimitMax > nMax)
                lLimitMax = nMax;


            return (int)lLimitMax * m_pTool.m_apArmy[(int)eType][nLV].shPower;
        }
    }
    

    #region struct
    /// <summary>
    /// Serialized so the inspector can assign every nested widget.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public UITItle           pTitle;
        public SBtn              sCancelBtn;
        public SNone             sNone;
        public SActive           sActive;
        /// <summary>
        /// Shown by Set_InfoUI only when the congruence target matches the active alliance event.
        /// </summary>
        public GameObject        objEventActive;
    }
    /// <summary>
    /// Panel shown when the corps fails IS_CorpSetting.
    /// </summary>
    [System.Serializable]
    private struct SNone
    {
        public GameObject       objActive;
        public Text             txtLabel;
        public SBtn             sEditBtn;
        public SBtn             sAutoSetBtn;
    }
    /// <summary>
    /// Panel shown for a set-up corps.
    /// </summary>
    [System.Serializable]
    private struct SActive
    {
        public GameObject     objActive;
        public Text             txtFormationName;
        public Text             txtCPValue;
        /// <summary>
        /// One entry per formation slot, indexed 0 to 11 like m_apTroop.
        /// </summary>
        public STroop[]         asTroop;
        public SSet_Army        sSetArmy;
        /// <summary>
        /// Entry 0 is the normal info block and entry 1 the rally block with its toggle group.
        /// </summary>
        public SInfo[]          asInfo;

        public SBtn             sEditBtn;
        public SBtn             sAutoSetBtn;
        public Text             txtTimeLabel;
        public SBtn             sOKBtn;
        public GameObject       objTutoEff;
    }

    /// <summary>
    /// Widgets of one slot; the parent of txtGenName is shown or hidden as the name plate.
    /// </summary>
    [System.Serializable]
    private struct STroop
    {
        public Button           btnSelect;
        public Image            imgArmyIcon;
        public Text             txtCnt;
        public Text             txtLV;
        public Text             txtGenName;
    }

    /// <summary>
    /// Level and count editor; the slider's min and max, set by Set_LV, are the bounds Set_Cnt
    /// clamps to.
    /// </summary>
    [System.Serializable]
    private struct SSet_Army
    {
        public GameObject       objActive;        
        public Text             txtLV_Label;
        public InputField       pLV_Input;        
        public Text             txtCnt_Label;
        public Text             txtCntMax;
        public InputField       pCnt_Input;
        public Slider           sliCnt_Gage;
    }

    /// <summary>
    /// Info block; pGroup is used only in entry 1, where the child index becomes the rally time
    /// type.
    /// </summary>
    [System.Serializable]
    private struct SInfo
    {
        public GameObject           objActive;
        public ToggleGroup          pGroup;
        public Text                 txtLabel;
        public Text                 txtTotalCnt;
        public Text                 txtWeight;
        public Text                 txtSpeed;
        public Text                 txtSummary;
    }

    /// <summary>
    /// Button pair whose label text is set from the message tables.
    /// </summary>
    [System.Serializable]
    private struct SBtn
    {      
        public Image            imgBG;
        public Text             txtLabel;
    }
    #endregion
}
