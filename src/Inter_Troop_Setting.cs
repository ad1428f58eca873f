/*
 * Edits one corps: twelve troop slots, each with an optional general and an army type, laid out by
 * the corps' formation, whose per-slot attack type marks which slots can be used. Set_Data
 * receives the corps and draws it. Slot clicks and the delete, army, general, formation and
 * auto-set buttons change the corps' troops and then go through Set_UI, which redraws the
 * formation header, the slot grid and the general and army panels for the selected slot. Most
 * buttons first pass a tutorial click check and stop when it returns false. A per-frame check
 * shows hint markers after half a second of selection. Set_OKBtn and CloseBtn hand the corps to
 * the user's corps at the same position and, on result code 0, return to an earlier screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Troop_Setting : Mgr, IInterEvent {

    /// <summary>
    /// Army panel widgets. Set_ArmyInfo_UI uses aobjActive[0] for the no-selection message and [2]
    /// for the army icon and name, and always hides [1]; objCheckTime is the hint marker.
    /// </summary>
    [Serializable]
    private struct SArmyInfo {
        public GameObject[] aobjActive;
        public GameObject objCheckTime;
        public Text txtNonInfo;
        public Image imgArmyIcon;
        public Text txtName;
    }

    /// <summary>
    /// Corps name input, plus the formation's name, description and the used/max CP text.
    /// </summary>
    [Serializable]
    private struct SFormationInfo {
        public InputField pInput;
        public Text txtName;
        public Text txtInfo;
        public Text txtCP;
    }

    /// <summary>
    /// General panel widgets. aobjActive holds three states: [0] nothing selected, [1] a slot
    /// without a general, [2] the general's details. Set_GenInfo_UI fills three entries of asStat,
    /// two skill names and the first four children of tfArmyList, so the prefab needs at least that
    /// many.
    /// </summary>
    [Serializable]
    private struct SGenInfo {
        public GameObject[] aobjActive;
        public GameObject objCheckTime;
        public Text txtNonInfo;
        public GenCard pCard;
        public SGenName sName;
        public SGenStat[] asStat;
        public Text[] atxtSkillName;
        public Text txtLV;
        public Text txtCP;
        public Transform tfArmyList;
    }

    /// <summary>
    /// Name text and the transform that Set_StarUI fills with stars.
    /// </summary>
    [Serializable]
    private struct SGenName {
        public Text txtName;
        public Transform tfStar;
    }

    /// <summary>
    /// One stat row: base value, bonus text and a gauge drawn from the total.
    /// </summary>
    [Serializable]
    private struct SGenStat {
        public Text txtStatLabel;
        public Text txtStatValue;
        public Text txtAddStat;
        public GageColor pGage;
    }

    /// <summary>
    /// Widgets of one slot in the grid; Set_Troop_UI touches twelve of these, one per corps troop
    /// index.
    /// </summary>
    [Serializable]
    private struct STroop {
        public Image imgTroopPos;
        public Text txtGenName;
        public Transform tfArmyList;
        public Image imgSetArmy;
        public GameObject objCheckTime;
        public Image imgDelete;
    }

    /// <summary>
    /// Root of the serialized references. aobjTutoEff holds three tutorial highlights, all tied to
    /// slot 2 (see Set_Troop_UI and Set_UI); txtGenSetBtn is the label of the button whose text
    /// changes with the selected slot.
    /// </summary>
    [Serializable]
    private struct SUI {
        public UITItle pTitle;
        public SFormationInfo sFormation;
        public SGenInfo sGen;
        public SArmyInfo sArmy;
        public STroop[] asTroop;
        public GameObject[] aobjTutoEff;
        public Text txtGenSetBtn;
    }

    /// <summary>
    /// Slot background sprites: index 0 for unselected or unusable slots, index 1 for the selected
    /// slot.
    /// </summary>
    [SerializeField]
    private Sprite[] m_aspTroopBg;

    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// Corps being edited; everything on screen is read from it, and edits go into it until OK or
    /// Close passes it on.
    /// </summary>
    private CorpsData m_pCorps;

    /// <summary>
    /// Selected slot, 0 to 11, or -1 for none. Set_Data resets it to -1; Select_Troop sets -1 when
    /// the clicked slot is unusable in the formation.
    /// </summary>
    private int m_nSelectIdx;

    /// <summary>
    /// Seconds of selection before Auto_SelectCheck decides the hint markers; m_fTimeCheck
    /// accumulates toward it, and m_bCheckTime is set once the markers are decided, so the check
    /// runs once until Init_SelectArrow resets it.
    /// </summary>
    private float m_fTimeCheckMax = 0.5f;
    private float m_fTimeCheck;
    private bool m_bCheckTime;

    /// <summary>
    /// Best candidate so far while SearchGenSuitable scans the generals; SortGenLess updates it and
    /// SearchGenSuitable clears it after each slot.
    /// </summary>
    private General m_pGenLess;
    /// <summary>
    /// Names of generals AutoSet must not place: those in other corps, those in BUILD state, and
    /// those already placed during the current run. It is cleared on close, on formation change, on
    /// delete and at the end of AutoSet.
    /// </summary>
    private List<String> m_listGenName = new List<string>();

    public void Set_Active() {
    }

    /// <summary>
    /// Refreshes the screen when control comes back to it; if tutorial step 6 is refused, the
    /// object is not reactivated.
    /// </summary>
    public void BackCall() {
        Set_UI();
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 6)) {
            return;
        }

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Redraws without changing the selection.
    /// </summary>
    public void UI_Reset() {
        Set_UI();
    }

    /// <summary>
    /// If no usable slot has an army type, the corps is not sent, and the screen goes back to the
    /// corps list if it is on the state stack, or one step back otherwise. Otherwise, after
    /// tutorial step 5, the corps is sent as in Set_OKBtn but without its CP check.
    /// </summary>
    public void CloseBtn() {

        m_listGenName.Clear();
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 1)) {
            return;
        }

        //보병이 있는지 체크
        bool bAllSoldier = false;
        // bAllSoldier becomes true at the first slot that is usable in the formation and has an
        // army type; one such slot is enough.
        for (int i = 0; i < 12; ++i) {
            if (m_pCorps.m_pTFm.aeAtkType[i] == EAtkType.NONE) {
                continue;
            }

            if (m_pCorps.m_apTroop[i].m_eArmyType != EArmyType.NONE) {
                bAllSoldier = true;
                break;
            }
        }

        if (!bAllSoldier) {
            if (m_pInter.Search_State(EInterState.Inter_Corps_List)) {
                m_pInter.Search_BackStateChange(EInterState.Inter_Corps_List);
            }
            else {
                m_pInter.Back_StateChange();
            }
            return;
        }

        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 5)) {
            return;
        }

        // Passes the edited corps to the user's corps at the same position; the callback navigates
        // only on code 0, so any other code leaves this screen open.
        m_pUser.m_apCorps[m_pCorps.m_nPos].Set_Corps(m_pCorps, delegate (int nCode) {
            if (nCode == 0) {
                if (m_pInter.Search_State(EInterState.Inter_Corps_List)) {
                    m_pInter.Search_BackStateChange(EInterState.Inter_Corps_List);
                }
                else if (m_pInter.Search_State(EInterState.Inter_Battle_Corps)) {
                    m_pInter.Search_BackStateChange(EInterState.Inter_Battle_Corps);
                }
                else {
                    // With neither list screen on the state stack, the screen returns to the
                    // previous state.
                    m_pInter.Back_StateChange();
                }
            }
        });
    }

    /// <summary>
    /// Entry point: stores the corps, clears the selection, reports tutorial step 0 (its result is
    /// ignored here), then draws and shows the screen.
    /// </summary>
    public void Set_Data(CorpsData pVirtual) {
        m_pCorps = pVirtual;
        m_nSelectIdx = -1;

        m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 0);

        Set_UI();

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// True when the slot at nPos has an army type; a general alone does not count.
    /// </summary>
    public bool Check_Troop_Set(int nPos) {

        return m_pCorps.m_apTroop[nPos].m_eArmyType != EArmyType.NONE;
    }

    /// <summary>
    /// Runs the hint-marker check each frame.
    /// </summary>
    void Update() {
        Auto_SelectCheck();
    }

    /// <summary>
    /// Once per selection, outside the tutorial, it decides the hint markers after m_fTimeCheckMax
    /// seconds of accumulated Time.smoothDeltaTime. If the selected slot has no army type, the slot
    /// loop stops at once and only the general and army panel markers are shown. If the slot has an
    /// army type, those two are hidden and a marker appears on each usable slot that is still
    /// empty. Example: slot 3 is selected and filled, and slots 4 and 7 are usable and empty, so
    /// markers appear on 4 and 7.
    /// </summary>
    private void Auto_SelectCheck() {
        if (m_pUser == null) {
            return;
        }

        if (m_bCheckTime) {
            return;
        }

        if(m_pUser.m_pTuto.m_bISTuto) {
            return;
        }

        if (m_pCorps == null) {
            return;
        }

        if (m_nSelectIdx < 0) {
            return;
        }

        m_fTimeCheck += Time.smoothDeltaTime;
        if (m_fTimeCheck > m_fTimeCheckMax) {

            for (int i = m_sUI.asTroop.Length - 1; i > -1; --i) {
                // A null selected troop returns before m_bCheckTime is set, so the check repeats
                // on the next frame.
                if (m_pCorps.m_apTroop[m_nSelectIdx] == null) {
                    return;
                }

                if (m_pCorps.m_apTroop[m_nSelectIdx].m_eArmyType == EArmyType.NONE) {
                    break;
                }

                if (m_pCorps.m_pTFm.aeAtkType[i] == EAtkType.NONE) {
                    continue;
                }

                m_sUI.asTroop[i].objCheckTime.SetActive(m_pCorps.m_apTroop[i].m_eArmyType == EArmyType.NONE);
            }

            if (m_nSelectIdx != -1) {
                m_sUI.sGen.objCheckTime.SetActive(m_pCorps.m_apTroop[m_nSelectIdx].m_eArmyType == EArmyType.NONE);
                m_sUI.sArmy.objCheckTime.SetActive(m_pCorps.m_apTroop[m_nSelectIdx].m_eArmyType == EArmyType.NONE);
            }

            m_bCheckTime = true;
        }
    }

    /// <summary>
    /// Hides all hint markers and restarts the timer so Auto_SelectCheck can run again.
    /// </summary>
    private void Init_SelectArrow() {
        for (int i = m_sUI.asTroop.Length - 1; i > -1; --i) {
            m_sUI.asTroop[i].objCheckTime.SetActive(false);
        }
        m_sUI.sGen.objCheckTime.SetActive(false);
        m_sUI.sArmy.objCheckTime.SetActive(false);

        m_fTimeCheck = 0f;
        m_bCheckTime = false;
    }


    /// <summary>
    /// Redraws everything from m_pCorps and keeps the current selection; the title uses message 40.
    /// The third tutorial highlight shows only during the tutorial once slot 2 has a general.
    /// </summary>
    private void Set_UI() {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(40));

        Set_FormationInfo_UI();

        Set_Troop_UI(m_nSelectIdx);

        m_sUI.aobjTutoEff[2].SetActive(m_pUser.m_pTuto.m_bISTuto && m_pCorps.m_apTroop[2].m_lGenUID != 0);
    }

    /// <summary>
    /// The input shows the corps name, capped at 15 characters. When the input is empty, the
    /// placeholder formats message 42 with the 1-based corps position, so position 0 shows as 1. CP
    /// reads as used over the formation maximum, e.g. "12 / 20".
    /// </summary>
    private void Set_FormationInfo_UI() {
        m_sUI.sFormation.pInput.text = m_pCorps.m_strName;
        m_sUI.sFormation.pInput.characterLimit = 15;
        m_sUI.sFormation.pInput.placeholder.GetComponent<Text>().text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(42), (m_pCorps.m_nPos + 1)).ToString();

        m_sUI.sFormation.txtCP.text = new StringBuilder().AppendFormat("{0} / {1}", m_pCorps.Get_UseCP(), m_pCorps.m_pTFm.Get_MaxCP()).ToString();
        m_sUI.sFormation.txtName.text = m_pCorps.m_pTFm.strName;
        m_sUI.sFormation.txtInfo.text = m_pCorps.m_pTFm.GetInfo();
    }

    /// <summary>
    /// Fills the general panel for the selected slot. It shows state 0 with message 144 when
    /// nothing is selected, and state 1 when the slot's general UID finds no general. Otherwise it
    /// shows state 2 with the card, name, stars, stats, skills, level, CP and the army types the
    /// general can lead.
    /// </summary>
    private void Set_GenInfo_UI() {
        if (m_nSelectIdx == -1) {
            m_sUI.sGen.txtNonInfo.text = m_pStr.Get_InterMsg(144);
            m_sUI.sGen.aobjActive[0].SetActive(true);
            m_sUI.sGen.aobjActive[1].SetActive(false);
            m_sUI.sGen.aobjActive[2].SetActive(false);
        }
        else {

            General pGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[m_nSelectIdx].m_lGenUID);
            if (pGen == null) {
                m_sUI.sGen.aobjActive[0].SetActive(false);
                m_sUI.sGen.aobjActive[1].SetActive(true);
                m_sUI.sGen.aobjActive[2].SetActive(false);
            }
            else {
                m_sUI.sGen.aobjActive[0].SetActive(false);
                m_sUI.sGen.aobjActive[1].SetActive(false);
                m_sUI.sGen.aobjActive[2].SetActive(true);

                m_sUI.sGen.pCard.Set_GanData(m_pUser.Search_Gen(m_pCorps.m_apTroop[m_nSelectIdx].m_lGenUID), false);

                m_sUI.sGen.sName.txtName.text = pGen.m_pTGen.strName;
                pGen.Set_StarUI(m_sUI.sGen.sName.tfStar);

                for (int i = 0; i < 3; ++i) {
                    // Stat labels come from consecutive messages 23, 24 and 25 for stat indexes 0
                    // to 2.
                    m_sUI.sGen.asStat[i].txtStatLabel.text = m_pStr.Get_InterMsg(23 + i);
                    int nStat = pGen.Get_Stat(i);
                    int nAdd = pGen.Get_AddStat(i);
                    // The value text shows the base without the bonus, the bonus appears
                    // separately only when non-zero, and the gauge uses the total. Example:
                    // Get_Stat 80 and Get_AddStat 5 give "75", "(+5)" and a gauge of 80 against
                    // m_nGenGageMax.
                    m_sUI.sGen.asStat[i].txtStatValue.text = new StringBuilder().Append(nStat - nAdd).ToString();
                    if (nAdd == 0) {
                        m_sUI.sGen.asStat[i].txtAddStat.gameObject.SetActive(false);
                    }
                    else {
                        m_sUI.sGen.asStat[i].txtAddStat.gameObject.SetActive(true);
                        m_sUI.sGen.asStat[i].txtAddStat.text = new StringBuilder().AppendFormat("(+{0})", nAdd).ToString();
                    }
                    m_sUI.sGen.asStat[i].pGage.Set_Gage(nStat, m_pRes.m_nGenGageMax);
                }

                for (int i = 0; i < 2; ++i) {
                    m_sUI.sGen.atxtSkillName[i].text = pGen.Get_SkillName(i);
                }

                m_sUI.sGen.txtLV.text = new StringBuilder().Append(pGen.m_nLV).ToString();
                m_sUI.sGen.txtCP.text = new StringBuilder().Append(pGen.m_pTGen.shCP).ToString();

                // Child i stands for army type i+1, so the four children map to the army types
                // with values 1 to 4.
                for (int i = 0; i < 4; ++i) {
                    m_sUI.sGen.tfArmyList.GetChild(i).gameObject.SetActive(pGen.m_pTGen.Check_Army((EArmyType)(i + 1)));
                }
            }
        }
    }

    /// <summary>
    /// Army panel: message 145 when nothing is selected, nothing shown for an empty slot, otherwise
    /// icon 29 plus the army type value and name message 18 plus that value.
    /// </summary>
    private void Set_ArmyInfo_UI() {
        if (m_nSelectIdx == -1) {
            m_sUI.sArmy.txtNonInfo.text = m_pStr.Get_InterMsg(145);
            m_sUI.sArmy.aobjActive[0].SetActive(true);
            m_sUI.sArmy.aobjActive[2].SetActive(false);
        }
        else if (m_pCorps.m_apTroop[m_nSelectIdx].m_eArmyType == EArmyType.NONE) {
            m_sUI.sArmy.aobjActive[0].SetActive(false);
            m_sUI.sArmy.aobjActive[2].SetActive(false);
        }
        else {
            m_sUI.sArmy.aobjActive[0].SetActive(false);
            m_sUI.sArmy.aobjActive[2].SetActive(true);

            m_sUI.sArmy.imgArmyIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 29+((int)m_pCorps.m_apTroop[m_nSelectIdx].m_eArmyType));
            m_sUI.sArmy.imgArmyIcon.SetNativeSize();

            m_sUI.sArmy.txtName.text = m_pStr.Get_InterMsg(18 + (int)m_pCorps.m_apTroop[m_nSelectIdx].m_eArmyType);
        }

        // State 1 is hidden in every branch.
        m_sUI.sArmy.aobjActive[1].SetActive(false);
    }

    /// <summary>
    /// Makes nSelect the selection and redraws the slot grid and both panels. Each slot shows its
    /// delete icon whenever it has an army type, and unusable slots get the plain background in
    /// gray with nothing else. Usable slots get the selected background when chosen, then show
    /// either the army icon and the general's name, or, when empty, the army types allowed for
    /// their attack type.
    /// </summary>
    private void Set_Troop_UI(int nSelect) {
        m_nSelectIdx = nSelect;

        // Tutorial highlights: [0] while slot 2 is not selected, [1] when slot 2 is selected and
        // still has no general.
        m_sUI.aobjTutoEff[0].SetActive(m_pUser.m_pTuto.m_bISTuto && m_nSelectIdx != 2);
        m_sUI.aobjTutoEff[1].SetActive(m_pUser.m_pTuto.m_bISTuto && m_nSelectIdx == 2 && m_pCorps.m_apTroop[2].m_lGenUID == 0);

        // If the newly selected slot already shows a hint marker, the panel markers are turned on
        // and m_bCheckTime is set, so Auto_SelectCheck does not redo them; otherwise the timer
        // starts over. With no selection, bData is false.
        bool bData = m_nSelectIdx == -1 ? false : m_sUI.asTroop[m_nSelectIdx].objCheckTime.activeSelf;
        Init_SelectArrow();
        m_sUI.sGen.objCheckTime.SetActive(bData);
        m_sUI.sArmy.objCheckTime.SetActive(bData);
        m_bCheckTime = bData;

        Set_GenInfo_UI();
        Set_ArmyInfo_UI();

        for (int i = 0; i < 12; ++i) {
            if (m_pCorps.m_apTroop[i].m_eArmyType != EArmyType.NONE) {
                m_sUI.asTroop[i].imgDelete.gameObject.SetActive(true);
            }
            else {
                m_sUI.asTroop[i].imgDelete.gameObject.SetActive(false);
            }

            if (m_pCorps.m_pTFm.aeAtkType[i] == EAtkType.NONE) {
                m_sUI.asTroop[i].imgTroopPos.sprite = m_aspTroopBg[0];
                m_sUI.asTroop[i].imgTroopPos.material = m_pRes.m_matGray;
                m_sUI.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(false);
                m_sUI.asTroop[i].imgSetArmy.gameObject.SetActive(false);
                m_sUI.asTroop[i].tfArmyList.gameObject.SetActive(false);
            }
            else {
                m_sUI.asTroop[i].imgTroopPos.sprite = m_aspTroopBg[i == nSelect ? 1 : 0];
                m_sUI.asTroop[i].imgTroopPos.material = null;
                if (m_pCorps.m_apTroop[i].m_eArmyType != EArmyType.NONE) {
                    m_sUI.asTroop[i].tfArmyList.gameObject.SetActive(false);

                    General pGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID);
                    m_sUI.asTroop[i].imgSetArmy.gameObject.SetActive(true);
                    // Army icons are 29 plus the army type value, the same scheme as the army
                    // panel.
                    m_sUI.asTroop[i].imgSetArmy.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 29 + ((int)m_pCorps.m_apTroop[i].m_eArmyType));
                    m_sUI.asTroop[i].imgSetArmy.SetNativeSize();

                    if (pGen != null) {                   
                        m_sUI.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(true);
                        m_sUI.asTroop[i].txtGenName.text = pGen.m_pTGen.strName;
                    }
                    else {
                        m_sUI.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(false);
                    }                 
                }
                else {
                    m_sUI.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(false);
                    m_sUI.asTroop[i].imgSetArmy.gameObject.SetActive(false);
                    m_sUI.asTroop[i].tfArmyList.gameObject.SetActive(true);

                    Set_ArmyIcon(m_sUI.asTroop[i].tfArmyList, m_pCorps.m_pTFm.aeAtkType[i]);
                }
            }
        }
    }

    /// <summary>
    /// Shows the army types usable at this attack type. The line is 3 for FAR and 1 otherwise, and
    /// army type i+1 counts when m_pMula.Get_TroopStat for that line returns more than 0. Matching
    /// icons (30 + i, i.e. 29 plus the type value) fill the children from the first, at 30 by 30
    /// pixels.
    /// </summary>
    private void Set_ArmyIcon(Transform tfList, EAtkType eAtkType) {
        int nLine = eAtkType == EAtkType.FAR ? 3 : 1;
        int nCount = 0;

        for (int i = 0; i < 4; ++i) {
            tfList.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < 4; ++i) {
            if (m_pMula.Get_TroopStat(nLine, (EArmyType)i + 1, 1) > 0) {
                Transform tfChild = tfList.GetChild(nCount);
                tfChild.gameObject.SetActive(true);
                Image imgChild = tfChild.GetComponent<Image>();
                imgChild.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 30 + i);
                imgChild.rectTransform.sizeDelta = new Vector2(30f, 30f);
                nCount++;
            }
        }

        // Lays the icons out on a 36-pixel grid centred on the list; fY is passed as x and fX as
        // y. Four icons land at (-18,18), (18,18), (-18,-18) and (18,-18). Three land at (-18,18),
        // (18,18), then (0,-18) centred below. Two land at (-18,0) and (18,0). One lands at (0,0).
        float fX = nCount > 2 ? 18 : 0;
        float fY = nCount > 1 ? -18 : 0;

        for (int i = 0; i < nCount; ++i) {
            // The third icon starts a second row 36 lower, centred when it is the only one in that
            // row.
            if (i == 2) {
                fX -= 36f;
                fY = nCount - 2 > 1 ? -18 : 0;
            }
            tfList.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(fY, fX);
            fY += 36;
        }
    }

    /// <summary>
    /// Selected slot index, or -1.
    /// </summary>
    public int Get_SelectPos() {
        return m_nSelectIdx;
    }

    /// <summary>
    /// Handles a slot click. The general button label is set before the tutorial check: for an
    /// empty slot it is message 146 formatted with an empty argument, then a space and message 237;
    /// otherwise it is message 29. The tutorial step is 10 plus the slot index. Clicking a slot
    /// that is unusable in the formation clears the selection.
    /// </summary>
    public void Select_Troop(int nPos) {
        if (m_pCorps.m_apTroop[nPos].m_eArmyType == EArmyType.NONE) {
            m_sUI.txtGenSetBtn.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(146), string.Empty).ToString();
            m_sUI.txtGenSetBtn.text = new StringBuilder().AppendFormat("{0} {1}", m_sUI.txtGenSetBtn.text, m_pStr.Get_InterMsg(237)).ToString();
        }
        else {
            m_sUI.txtGenSetBtn.text = m_pStr.Get_InterMsg(29);
        }

        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 10+nPos)) {
            return;
        }

        if (m_pCorps.m_pTFm.aeAtkType[nPos] == EAtkType.NONE) {
            nPos = -1;
        }

        Set_Troop_UI(nPos);
    }

    /// <summary>
    /// Opens the general setting screen; State_Change must come first because m_tfNowInter then
    /// points at that screen, which receives the corps and the selected slot.
    /// </summary>
    public void Set_GenBtn() {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 2)) {
            return;
        }

        m_pInter.State_Change(EInterState.Inter_Troop_GenSet, false);

        m_pInter.m_tfNowInter.GetComponent<Inter_Troop_GenSet>().Set_Info(m_pCorps, m_nSelectIdx);
    }

    /// <summary>
    /// Opens the army type popup with a new TroopData for the selected slot, carrying its general
    /// UID, plus the slot's attack type. Only YES applies: the popup's chosen army type is put on
    /// that TroopData, which is passed to CopyTo of the slot's troop, and the screen is redrawn.
    /// Call it only with a slot selected, since the selection indexes the troop array.
    /// </summary>
    public void Set_ArmyBtn() {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 3)) {
            return;
        }

        long lGenUID = m_pCorps.m_apTroop[m_nSelectIdx].m_lGenUID;
        EGeneralTroop eType = EGeneralTroop.END;
        if (lGenUID != 0) {
            eType = m_pUser.Search_Gen(lGenUID).m_pTGen.eGenTroop;
        }

        TroopData pTroop = new TroopData((sbyte)m_nSelectIdx);
        pTroop.m_lGenUID = lGenUID;

        object[] aParam = new object[2];
        aParam[0] = pTroop;
        aParam[1] = m_pCorps.m_pTFm.aeAtkType[m_nSelectIdx];

        m_pMsg.Set_Msg(EMsgPopup.Msg_Select_Troop_Type, 0, aParam, delegate (EMsgBtn eBtn, object objMsg) {
            Msg_Select_Troop_Type pScript = ((GameObject)objMsg).GetComponent<Msg_Select_Troop_Type>();
            if (eBtn == EMsgBtn.YES) {
                pTroop.m_eArmyType = pScript.m_eSelectArmy;
                m_pCorps.m_apTroop[m_nSelectIdx].CopyTo(pTroop);
                Set_UI();
            }
        });
    }

    /// <summary>
    /// Commits the typed name to the corps; Set_FormationInfo_UI writes the corps name back into
    /// the input on every redraw.
    /// </summary>
    public void InputEnd() {
        m_pCorps.m_strName = m_sUI.sFormation.pInput.text;
    }

    /// <summary>
    /// Opens formation selection for this corps, then empties all twelve slots. Each placed general
    /// is set back to IDLE and each troop is re-initialized with its own index, so the corps
    /// returns with no assignments.
    /// </summary>
    public void Set_FormationBtn() {

        m_listGenName.Clear();
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 4)) {
            return;
        }

        m_pInter.State_Change(EInterState.Inter_Select_Formation, false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Select_Formation>().Set_Data(m_pCorps);

        General pGen = new General();

        for(int i = 0; i < 12; ++i) {
            pGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID);
            if (pGen != null) {
                pGen.m_eState = EGenState.IDLE;
            }

            m_pCorps.m_apTroop[i].Init((sbyte)i);
        }
    }

    /// <summary>
    /// Saves the corps after two checks. At least one usable slot must have an army type (else
    /// center message 14), and the summed CP of the placed generals must not exceed the formation
    /// maximum (else center message 12). Example: generals of CP 5, 6 and 4 sum to 15, which passes
    /// with a maximum of 15 and is refused with 14.
    /// </summary>
    public void Set_OKBtn() {
        //보병이 있는지 체크
        bool bAllSoldier = false;
        for (int i = 0; i < 12; ++i) {
            if (m_pCorps.m_pTFm.aeAtkType[i] == EAtkType.NONE) {
                continue;
            }

            if (m_pCorps.m_apTroop[i].m_eArmyType != EArmyType.NONE) {
                bAllSoldier = true;
                break;
            }
        }

        if (!bAllSoldier) {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(14));
            return;
        }

        // Slots whose general UID finds no general add nothing.
        short shCP = 0;
        for (int i = 0; i < 12; ++i) {
            if (m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID) != null) {
                shCP += m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID).m_pTGen.shCP;
            }
        }
        if (shCP > m_pCorps.m_pTFm.Get_MaxCP()) {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(12));
            return;
        }

        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 5)) {
            return;
        }

        // Hands the corps to the user's corps at its position. On code 0, the screen goes to the
        // corps list if it is on the state stack, otherwise to the battle corps screen if that is,
        // otherwise one step back. Other codes keep this screen.
        m_pUser.m_apCorps[m_pCorps.m_nPos].Set_Corps(m_pCorps, delegate (int nCode) {
            if (nCode == 0) {
                if (m_pInter.Search_State(EInterState.Inter_Corps_List)) {
                    m_pInter.Search_BackStateChange(EInterState.Inter_Corps_List);
                }
                else if (m_pInter.Search_State(EInterState.Inter_Battle_Corps)) {
                    m_pInter.Search_BackStateChange(EInterState.Inter_Battle_Corps);
                }
                else {
                    m_pInter.Back_StateChange();
                }
            }
        });
    }

    /// <summary>
    /// Shows the selected general's description of skill nPos, anchored at the label's rect: x is
    /// the position plus rect.x, and y is the position plus rect.y plus the height. Nothing shows
    /// when the slot has no general.
    /// </summary>
    public void OnSkillDownEvent(int nPos) {
        float fX = m_sUI.sGen.atxtSkillName[nPos].rectTransform.position.x + m_sUI.sGen.atxtSkillName[nPos].rectTransform.rect.x;
        float fY = m_sUI.sGen.atxtSkillName[nPos].rectTransform.position.y + m_sUI.sGen.atxtSkillName[nPos].rectTransform.rect.y + m_sUI.sGen.atxtSkillName[nPos].rectTransform.rect.height;

        General pGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[m_nSelectIdx].m_lGenUID);
        if (pGen != null) {
            m_pMsg.Set_OneLineInfo(pGen.Get_SkillInfo(nPos), new Vector3(fX, fY, 0f));
        }
    }

    /// <summary>
    /// Blocked during the tutorial; otherwise starts the purchase of item 214.
    /// </summary>
    public void Buy_AddCorpsCP() {
        if (m_pUser.m_pTuto.m_bISTuto) {
            return;
        }

        m_pUser.BuyItem(214);
    }

    /// <summary>
    /// Opens the help popup on the corps CP topic, except during the tutorial.
    /// </summary>
    public void View_CorpsCPInfo() {
        if (m_pUser.m_pTuto.m_bISTuto) {
            return;
        }

        object[] aParam = new object[1];
        aParam[0] = EHelpInfo.WAR_CP_INFO;
        m_pMsg.Set_Msg(EMsgPopup.Msg_Help, 0, aParam, null);
    }
    
    /// <summary>
    /// 주어진 위치의 부대내 병종데이터 삭제
    /// </summary>
    public void ClickDeleteBtn(int nTroopPos) {
        
        // Uses the same tutorial step, 4, as the formation button. The slot is re-initialized with
        // its index and becomes the selection. After the redraw, the general button label is set
        // to the empty-slot text, as Select_Troop does for an empty slot.
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 4)) {
            return;
        }
        
        m_pCorps.m_apTroop[nTroopPos].Init((sbyte)nTroopPos);
        m_nSelectIdx = nTroopPos ;
        m_listGenName.Clear();
        
        Set_UI();
        
        m_sUI.txtGenSetBtn.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(146), string.Empty).ToString();
        m_sUI.txtGenSetBtn.text = new StringBuilder().AppendFormat("{0} {1}", m_sUI.txtGenSetBtn.text, m_pStr.Get_InterMsg(237)).ToString();
    }
    
    /// <summary>
    /// 진형에 맞게 부대에 장수와 병종 자동 배치
    /// </summary>
    public void AutoSet() {

        // Both tutorial steps, 5 and then 4, must pass before anything changes.
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 5)) {
            return;
        }
        
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_SETTING, 4)) {
            return;
        }
        
        General pGen = new General();
        m_listGenName.Clear();
        
        //다른 부대에 속한 장수 리스트
        for (int i = 0; i < 6; ++i) {
            // Covers six corps of twelve troops. A corps counts as another corps when Get_Name
            // differs from this corps' name, so generals in a corps with the same name are not
            // added.
            for (int j = 0; j < 12; ++j) {
                pGen = m_pUser.Search_Gen(m_pUser.m_apCorps[i].m_apTroop[j].m_lGenUID);
                if (m_pUser.m_apCorps[i].Get_Name() != m_pCorps.Get_Name() && pGen != null) {
                    m_listGenName.Add(pGen.m_pTGen.strName);
                }
            }
        }
        
        //건설부대로 배치된 장수 리스트
        for(int i = m_pUser.m_listGen.Count-1; i > -1; --i) {
            if (m_pUser.m_listGen[i].m_eState == EGenState.BUILD) {
                m_listGenName.Add(m_pUser.m_listGen[i].m_pTGen.strName);
            }
        }
        
        //진형에 맞게 장수 배치
        int nFormationID = m_pCorps.m_nFormation;
        pGen = null;
        // Clearing the corps first, with its generals set back to IDLE, makes its current generals
        // candidates again.
        for (int i = 0; i < 12; ++i) {
            pGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID);
            if (pGen != null) {
                pGen.m_eState = EGenState.IDLE;
            }
            
            m_pCorps.m_apTroop[i].Init((sbyte)i);
        }
        
        // Each formation id 0 to 5 fills eight fixed slots in the listed order; earlier calls pick
        // first, since every placed general is added to m_listGenName. Any other id leaves the
        // corps empty.
        switch (nFormationID) {
            case 0: {
                    SearchGenSuitable(EArmyType.CAVALRY, 2);
                    SearchGenSuitable(EArmyType.ARCHER, 3);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 4);
                    SearchGenSuitable(EArmyType.WIZARD, 5);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 6);
                    SearchGenSuitable(EArmyType.WIZARD, 7);
                    SearchGenSuitable(EArmyType.CAVALRY, 8);
                    SearchGenSuitable(EArmyType.ARCHER, 9);
                }
                break;
            case 1: {
                    SearchGenSuitable(EArmyType.CAVALRY, 0);
                    SearchGenSuitable(EArmyType.CAVALRY, 2);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 4);
                    SearchGenSuitable(EArmyType.WIZARD, 5);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 6);
                    SearchGenSuitable(EArmyType.ARCHER, 7);
                    SearchGenSuitable(EArmyType.CAVALRY, 8);
                    SearchGenSuitable(EArmyType.CAVALRY, 10);
                }
                break;
            case 2: {
                    SearchGenSuitable(EArmyType.ARCHER, 1);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 2);
                    SearchGenSuitable(EArmyType.WIZARD, 3);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 4);
                    SearchGenSuitable(EArmyType.CAVALRY, 8);
                    SearchGenSuitable(EArmyType.WIZARD, 9);
                    SearchGenSuitable(EArmyType.CAVALRY, 10);
                    SearchGenSuitable(EArmyType.WIZARD, 11);

                }
                break;
            case 3: {
                    SearchGenSuitable(EArmyType.CAVALRY, 0);
                    SearchGenSuitable(EArmyType.ARCHER, 1);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 2);
                    SearchGenSuitable(EArmyType.WIZARD, 3);
                    SearchGenSuitable(EArmyType.CAVALRY, 4);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 6);
                    SearchGenSuitable(EArmyType.WIZARD, 7);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 8);
                }
                break;
            case 4: {
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 2);
                    SearchGenSuitable(EArmyType.WIZARD, 3);
                    SearchGenSuitable(EArmyType.CAVALRY, 4);
                    SearchGenSuitable(EArmyType.WIZARD, 5);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 6);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 8);
                    SearchGenSuitable(EArmyType.ARCHER, 9);
                    SearchGenSuitable(EArmyType.CAVALRY, 10);
                }
                break;
            case 5: {
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 2);
                    SearchGenSuitable(EArmyType.WIZARD, 3);
                    SearchGenSuitable(EArmyType.CAVALRY, 4);
                    SearchGenSuitable(EArmyType.WIZARD, 5);
                    SearchGenSuitable(EArmyType.ARCHER, 7);
                    SearchGenSuitable(EArmyType.NEAR_ARMY, 8);
                    SearchGenSuitable(EArmyType.WIZARD, 9);
                    SearchGenSuitable(EArmyType.ARCHER, 11);
                }
                break;
        }
        
        // The exclusion list is only needed during this run.
        m_listGenName.Clear();
    }
    
    /// <summary>
    /// 주어진 진형에 배치할 장수 찾기
    /// </summary>
    private void SearchGenSuitable(EArmyType eArmyType, int nIndex) {      
        // Scans the user's generals from the end of the list toward the start and lets SortGenLess
        // keep the best one that can lead eArmyType. Infantry and cavalry compare by stat 0,
        // archer and wizard by stat 2. A general whose troop class is ALL ends the scan, so
        // generals before it in the list are not considered.
        EGeneralTroop eType = EGeneralTroop.ALL;
        TroopData pTroop = new TroopData(0);
        
        for (int i = m_pUser.m_listGen.Count - 1; i > -1; --i) {
            eType = m_pUser.m_listGen[i].m_pTGen.eGenTroop;
            //모두 가능한 병종군(더이상 찾지 않는다.)
            if (eType == EGeneralTroop.ALL) {
                break;
            }
            
            //휴식중인 장수가 아니면 패스
            if (m_pUser.m_listGen[i].m_eState != EGenState.IDLE) {
                continue;
            }
            
            //이미 사용하고 있는 장수라면
            if(m_listGenName.Contains(m_pUser.m_listGen[i].m_pTGen.strName)) {
                continue;
            }
            
            switch (eArmyType) {
                case EArmyType.NEAR_ARMY://보병포함 장수만
                    if (eType == EGeneralTroop.NEAR_ARMY || eType == EGeneralTroop.NEAR_CAVALRY || eType == EGeneralTroop.NEAR_ARCHER || eType == EGeneralTroop.NEAR_WIZARD) {
                        SortGenLess(m_pUser.m_listGen[i], EAtkType.NEAR);                      
                    }
                    break;
                case EArmyType.CAVALRY://기마포함 장수만
                    if (eType == EGeneralTroop.CAVALRY || eType == EGeneralTroop.NEAR_CAVALRY || eType == EGeneralTroop.CAVALRY_ARCHER || eType == EGeneralTroop.CAVALRY_WIZARD) {
                        SortGenLess(m_pUser.m_listGen[i], EAtkType.NEAR);                        
                    }
                    break;
                case EArmyType.ARCHER://궁병포함 장수만
                    if (eType == EGeneralTroop.ARCHER || eType == EGeneralTroop.NEAR_ARCHER || eType == EGeneralTroop.CAVALRY_ARCHER || eType == EGeneralTroop.ARCHER_WIZARD) {
                        SortGenLess(m_pUser.m_listGen[i], EAtkType.FAR);                        
                    }
                    break;
                case EArmyType.WIZARD://책사포함 장수만
                    if (eType == EGeneralTroop.WIZARD || eType == EGeneralTroop.NEAR_WIZARD || eType == EGeneralTroop.CAVALRY_WIZARD || eType == EGeneralTroop.ARCHER_WIZARD) {
                        SortGenLess(m_pUser.m_listGen[i], EAtkType.FAR); 
                    }
                    break;
            }
        }
        
        // The slot gets eArmyType even when no general qualifies, leaving it with an army and no
        // general. A chosen general's name joins m_listGenName, so later slots in the same AutoSet
        // skip it.
        if (m_pGenLess != null) {
            pTroop.m_lGenUID = m_pGenLess.m_lUID;
            m_listGenName.Add(m_pGenLess.m_pTGen.strName);
        }
        pTroop.m_eArmyType = eArmyType;
        // Written into the corps slot through CopyTo; m_pGenLess is then cleared for the next slot
        // and the screen redrawn.
        m_pCorps.m_apTroop[nIndex].CopyTo(pTroop);
        m_pGenLess = null;
        Set_UI();
    }
    
    /// <summary>
    /// 비용이 가장 적은 장수 찾기(스탯 비교)
    /// </summary>
    private void SortGenLess(General pGenCur, EAtkType eAtkType) {
        //비교 대상이 없다면 추가
        if (m_pGenLess == null) {
            // The first candidate becomes the pick at once, before the placement and CP checks
            // below run.
            m_pGenLess = pGenCur;
        }
        
        // A general already in a corps slot, by UID or through a general with the same name, ends
        // the comparison early.
        for(int i = 0; i < 12; ++i) {
            if (pGenCur.m_lUID == m_pCorps.m_apTroop[i].m_lGenUID) {//이미 다른위치에 배치된 장수라면
                return;
            }
            else if (m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID) != null && (pGenCur.m_pTGen.strName == m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID).m_pTGen.strName)) {//이름이 같은 장수가 이미 배치된 상태라면
                return;
            }
        }

        // A candidate whose CP would push the corps over the formation maximum is not chosen. Any
        // earlier pick is kept.
        if (m_pCorps.Get_UseCP() + pGenCur.m_pTGen.shCP <= m_pCorps.m_pTFm.Get_MaxCP()) {
            // Within the budget, lower CP wins; on equal CP, the higher sum of base and level stat
            // wins, using stat 0 for NEAR and stat 2 for FAR. Example: with 10 used and a maximum
            // of 15, a candidate of CP 4 against a pick of CP 5 gives 14 <= 15, and the candidate
            // replaces the pick. With both at CP 4, a candidate at 50+10 beats a pick at 55+0.
            if (pGenCur.m_pTGen.shCP < m_pGenLess.m_pTGen.shCP) {//사용할 CP의량이 적은장수를 찾는다
                m_pGenLess = pGenCur;
            }
            else if (pGenCur.m_pTGen.shCP == m_pGenLess.m_pTGen.shCP) {//CP량이 같은 경우 스탯을 비교한다
                switch (eAtkType) {
                    case EAtkType.NEAR://통을 비교
                        if (pGenCur.m_pTGen.ashStat[0] + pGenCur.m_pTGen.ashLvStat[0] > m_pGenLess.m_pTGen.ashStat[0] + m_pGenLess.m_pTGen.ashLvStat[0])
                            m_pGenLess = pGenCur;
                        break;
                    case EAtkType.FAR://책략을 비교
                        if (pGenCur.m_pTGen.ashStat[2] + pGenCur.m_pTGen.ashLvStat[2] > m_pGenLess.m_pTGen.ashStat[2] + m_pGenLess.m_pTGen.ashLvStat[2])
                            m_pGenLess = pGenCur;
                        break;
                }
            }
        }
        else {//사용할 수 있는 장수가 없을 경우
            // Over budget, the candidate is dropped only if it is the current pick, which happens
            // when it was taken as the first candidate above.
            if (m_pGenLess == pGenCur) {
                m_pGenLess = null;
            }
        }
    }
}
