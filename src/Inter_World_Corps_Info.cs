/*
 * Shows one of the player's corps in a popup: its title and state, the player's profile, guild and
 * castle position, a travel-time countdown with slider, a 12-slot formation grid with army, power
 * and CP totals, and a detail panel for one selected slot. Either Set_Data overload stores the
 * corps in pCorps, fills everything through Set_UI, then calls Select_Troop(-1) to clear the
 * selection before activating the object. BackCall and UI_Reset only rerun Set_UI, and Update
 * keeps the timer moving once pCorps is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public class Inter_World_Corps_Info : Mgr, IInterEvent
{
    #region ### UI 구성 정보 ### 
    [Serializable]
    struct SUser
    {
        public Text txtState;
        public Image imgProfile;
        public Text txtName;
        public SInfo sGuild;
        public SInfo sCastlePos;
        public STime sTime;
    }
    [Serializable]
    struct SInfo
    {
        public Text txtLabel;
        public Text txtInfo;
    }
    [Serializable]
    struct STime
    {
        public Text txtLabel;
        public Text txtValue;
        public Slider psliTime;
    }

    [Serializable]
    struct SCorpsInfo
    {
        public Text txtFormation;
        public STroop[] asTroop;
        public Text txtCP;
        public CustomText ptxtPower;
        public CustomText ptxtCnt;
    }
    [Serializable]
    struct STroop
    {
        public Button btnSelect;
        public Image imgArmyIcon;
    }

    [Serializable]
    struct SSelectTroop
    {
        public Text txtLabel;
        public GameObject objNone;
        public GenCard pGen;
        public Image imgIcon;
        public Text txtArmyCnt;
    }

    [Serializable]
    struct SUI
    {
        public UITItle pTitle;
        public SUser sUser;
        public SCorpsInfo sCorps;
        public SSelectTroop sTroop;
    }
    [SerializeField]
    SUI m_sUI;
    #endregion

    /// <summary>
    /// Index 0 is the normal slot background and index 1 marks the selected slot; Set_UI and
    /// Select_Troop reset slots to 0, and Set_SelectUI applies 1.
    /// </summary>
    [SerializeField]
    Sprite[] m_aspTroopBg; // 선택 상태 배경

    CorpsData pCorps; // 선택한 부대의 부대 테이블 정보
    /// <summary>
    /// -1 means no slot is selected, otherwise 0 to 11; the field starts at 0 until Set_Data's
    /// Select_Troop(-1) sets it to -1.
    /// </summary>
    int m_nSelectTroop; // 선택한 부대 아이템이 몇번 슬롯 인가

    public void Set_Active() { }

    public void BackCall()
    {
        Set_UI();

        gameObject.SetActive(true);
    }

    // UI를 강제로 리셋
    public void UI_Reset()
    {
        Set_UI();
    }

    // 뒤로가기 버튼
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    // 부대 데이터로 바로 UI 구성
    public void Set_Data( CorpsData pCorps )
    {
        this.pCorps = pCorps;

        Set_UI();

        Select_Troop(-1); // 선택 없는 상태로 UI 구성

        gameObject.SetActive(true);
    }

    // 부대 인터페이스 팝업 최초 UI 구성
    public void Set_Data(WorldObj_Corps pCorps)
    {
        // Uses the world object's m_nPos as an index into the user's own corps array, so the popup
        // shows the local corps data rather than the world object's copy.
        this.pCorps = m_pUser.m_apCorps[pCorps.m_pData.m_nPos]; // 로컬의 부대를 얻어오도록 설정

        Set_UI();

        Select_Troop(-1); // 선택 없는 상태로 UI 구성
      
        gameObject.SetActive(true);
    }

    // 부대 정보 창 관련 UI 셋팅 _ 타이틀 유저 및 부대 정보 UI
    void Set_UI()
    {
        m_sUI.pTitle.Set_Title(pCorps.Get_Name());

        m_sUI.sUser.txtState.text = m_pStr.Get_Corps_State_Info(pCorps.m_eState);

        m_pRes.Set_ProFileImg(m_pUser.m_lImgIdx, false, m_sUI.sUser.imgProfile, null, null, null);
        m_sUI.sUser.txtName.text = m_pUser.m_strName;

        if (m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.NONE)
        {
            m_sUI.sUser.sGuild.txtLabel.text = string.Empty;
            m_sUI.sUser.sGuild.txtInfo.text = string.Empty;
        }
        else
        {
            m_sUI.sUser.sGuild.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pUser.m_pGuild.m_strTag).ToString();
            m_sUI.sUser.sGuild.txtInfo.text = m_pUser.m_pGuild.m_strName;
        }

        m_sUI.sUser.sCastlePos.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(196)).ToString();
        m_sUI.sUser.sCastlePos.txtInfo.text = new StringBuilder().AppendFormat("X:{0},Y:{1}", m_pUser.m_nPosX, m_pUser.m_nPosY).ToString();

        m_sUI.sUser.sTime.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(197)).ToString();
        // The range is end time minus start time, multiplied by 1000; Set_TimeUI then sets the
        // value from the start timer's Get_Time(false), truncated to int.
        m_sUI.sUser.sTime.psliTime.maxValue = (float)((pCorps.m_pETime.m_nTime - pCorps.m_pSTime.m_nTime) * 1000);
        m_sUI.sUser.sTime.psliTime.minValue = 0.0f;
        Set_TimeUI();

        // 부대 정보 UI 갱신
        int nTotalArmy = 0; // 부대 전체 병력 합
        long lPower = 0;
        int nArmyPower;
        int nTotalGenPower = 0;
        int nTotalCP = 0;
        // Always walks 12 slots, so asTroop, aeAtkType and m_apTroop each need at least 12
        // entries.
        for (int i = 0; i < 12; i++)
        {
            Image img = m_sUI.sCorps.asTroop[i].btnSelect.GetComponent<Image>();

            // A slot the formation doesn't use (attack type NONE) is locked: its button is
            // disabled, it is drawn gray and it has no army icon.
            if(pCorps.m_pTFm.aeAtkType[i] == EAtkType.NONE)
            {
                m_sUI.sCorps.asTroop[i].btnSelect.enabled = false;

                img.sprite = m_aspTroopBg[0];
                img.material = m_pRes.m_matGray;

                m_sUI.sCorps.asTroop[i].imgArmyIcon.gameObject.SetActive(false);
            }
            else
            {
                m_sUI.sCorps.asTroop[i].btnSelect.enabled = true;

                img.sprite = m_aspTroopBg[0];
                img.material = null;

                // 슬롯 Army 아이콘 및 병력수 출력
                m_sUI.sCorps.asTroop[i].imgArmyIcon.gameObject.SetActive(pCorps.m_apTroop[i].m_eArmyType != EArmyType.NONE);
                // The icon index is 29 plus the army type's enum value; for example, a type value
                // of 2 gives icon 31.
                m_sUI.sCorps.asTroop[i].imgArmyIcon.sprite = m_pRes.Get_Icon( EIcon.NORMAL, 29 + (int)pCorps.m_apTroop[i].m_eArmyType );
                m_sUI.sCorps.asTroop[i].imgArmyIcon.SetNativeSize();

                // A slot with a zero count adds nothing to the army, power or CP totals, even if
                // it has an army type.
                if (pCorps.m_apTroop[i].m_nCnt > 0)
                {
                    nTotalArmy += pCorps.m_apTroop[i].m_nCnt;

                    General pGen = m_pUser.Search_Gen(pCorps.m_apTroop[i].m_lGenUID);

                    // 병과 정보의 무력 * 병력수, 장수가 있으면 장수 전투력 추가
                    nArmyPower = pCorps.m_apTroop[i].m_pTArmy.shPower * pCorps.m_apTroop[i].m_nCnt;
                    // Slot power is the unit's shPower times its count; for example, 50 × 200 =
                    // 10000.
                    lPower += nArmyPower;

                    if (pGen != null)
                    {
                        nTotalCP += pGen.m_pTGen.shCP;
                        // A general adds its CP to the CP total and a power value computed from a
                        // tenth of the slot power (1000 in the example). After the loop the summed
                        // army power is also divided by 10 and the generals' power is added to it.
                        nTotalGenPower += pGen.Get_Power_CorpsView(nArmyPower / 10);
                    }
                }
            }
        }

        // 보여지는 부대의 주둔지 병력, 전투력은 10배
        lPower = lPower / 10 + nTotalGenPower;

        // Shown as the summed CP of the generals in the slots over the formation's maximum CP.
        m_sUI.sCorps.txtCP.text = new StringBuilder().AppendFormat("{0} / {1}", nTotalCP, pCorps.m_pTFm.Get_MaxCP()).ToString();
        // 부대 정보
        m_sUI.sCorps.txtFormation.text = pCorps.m_pTFm.strName;
        m_sUI.sCorps.ptxtPower.text = new StringBuilder().AppendFormat("</POW> {0}", m_pUtil.CommaValue(lPower)).ToString();
        m_sUI.sCorps.ptxtCnt.text = new StringBuilder().AppendFormat("</POP> {0}", m_pUtil.CommaValue(nTotalArmy)).ToString();

        Set_TimeUI();

        // 부대 선택 타이틀
        m_sUI.sTroop.txtLabel.text = m_pStr.Get_InterMsg(351); // 상세정보   
    }

    void Update()
    {
        // pCorps is null until a Set_Data call, so the timer isn't refreshed before data arrives.
        if (pCorps != null)
        {
            Set_TimeUI();
        }
    }

    // 월드 이동 시간 UI 갱신
    void Set_TimeUI()
    {
        // The text counts down from the end timer, while the slider follows the start timer.
        m_sUI.sUser.sTime.txtValue.text = m_pStr.Get_Time(0, pCorps.m_pETime.Get_Time(true));
        m_sUI.sUser.sTime.psliTime.value = (int)pCorps.m_pSTime.Get_Time(false);
    }

    // 슬롯 선택
    public void Select_Troop(int nPos)
    {
        TFormationData pTForm = pCorps.m_pTFm;

        // Choosing a locked slot is treated the same as choosing no slot.
        if ( nPos > -1 && pTForm.aeAtkType[nPos] == EAtkType.NONE ) { nPos = -1; }

        // Sprite, Material 원본으로 바꿔주고
        for (int i = 0; i < 12; i++)
        {
            // Locked slots are skipped so they keep the gray look that Set_UI gave them.
            if (pTForm.aeAtkType[i] == EAtkType.NONE) { continue; }

            Image img = m_sUI.sCorps.asTroop[i].btnSelect.GetComponent<Image>();
            img.sprite = m_aspTroopBg[0];
            img.material = null;
        }

        // 선택 없음이거나 같은 슬롯을 다시 누르면 선택 해제
        if (nPos == -1 || m_nSelectTroop == nPos)
        {
            // Passing -1, or choosing the slot that is already selected, clears the selection, so
            // a second tap on a slot toggles it off.
            m_nSelectTroop = -1;
        }
        else
        {
            m_nSelectTroop = nPos;
        }

        Set_SelectUI();
    }

    void Set_SelectUI()
    {
        // With no selection the placeholder shows and the general card and icon are hidden; the
        // army count text keeps its last value.
        if(m_nSelectTroop == -1)
        {
            m_sUI.sTroop.objNone.SetActive(true);
            m_sUI.sTroop.pGen.gameObject.SetActive(false);
            m_sUI.sTroop.imgIcon.gameObject.SetActive(false);
        }
        else
        {
            // 선택된 부대 표시
            m_sUI.sCorps.asTroop[m_nSelectTroop].btnSelect.GetComponent<Image>().sprite = m_aspTroopBg[1];

            // 장수 주는 UI
            if (pCorps.m_apTroop[m_nSelectTroop].m_lGenUID > 0)
            {
                // The general card is shown only when the slot's general UID is positive; the
                // result of Search_Gen is passed to the card without a null check.
                m_sUI.sTroop.objNone.SetActive(false);
                m_sUI.sTroop.pGen.gameObject.SetActive(true);
                m_sUI.sTroop.pGen.Set_GanData(m_pUser.Search_Gen(pCorps.m_apTroop[m_nSelectTroop].m_lGenUID), false, null);
            }
            else
            {
                m_sUI.sTroop.objNone.SetActive(true);
                m_sUI.sTroop.pGen.gameObject.SetActive(false);
            }

            // 병종 Icon
            m_sUI.sTroop.imgIcon.gameObject.SetActive(true);
            // Uses the same rule as the grid: icon index 29 plus the army type value.
            m_sUI.sTroop.imgIcon.sprite = m_pRes.Get_Icon( EIcon.NORMAL, 29 + (int)pCorps.m_apTroop[m_nSelectTroop].m_eArmyType );
            m_sUI.sTroop.imgIcon.SetNativeSize();

            // 병력수
            m_sUI.sTroop.txtArmyCnt.text = m_pUtil.CommaValue(pCorps.m_apTroop[m_nSelectTroop].m_nCnt);
        }
    }
}
