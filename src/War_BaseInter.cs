/*
 * Drives the battle overlay. It names both sides, shows an icon for each formation slot and keeps
 * a shared strength gauge. It also shows an info popup for a selected troop and for that troop's
 * current target. Set_Active builds the UI through Set_UI. Update then runs every frame: it eases
 * the main camera toward the position and rotation targets stored by Set_View, Set_Turn and
 * Cam_Action_Fly, calls Check_UI to grey out fallen troops, refresh the gauge and resync the
 * popups, and hands touch releases to TouchReleased for picking troops. The camera view is a pitch
 * mode and a turn mode, which index the angle, height and pan-area tables, while the buttons
 * change Time.timeScale for pause and speed and restart a finished battle as a replay.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class War_BaseInter : Mgr
{
    /// <summary>
    /// Portrait popup for one side; the selection code moves objActive to the troop's screen point
    /// and shows it only for a troop led by a general whose m_nIdx is 1 or more.
    /// </summary>
    [System.Serializable]
    private struct SGenIcon
    {
        public GameObject objActive;
        public Image imgGenIcon;
    }
    /// <summary>
    /// Label and value text pair; Set_UI writes the labels from interface messages, and the
    /// selection code writes the values.
    /// </summary>
    [System.Serializable]
    private struct SInfo
    {
        // text
        public Text txtLabel;
        public Text txtValue;
    }
    /// <summary>
    /// Info popup for one side, filled either for the selected troop or for its target, whichever
    /// belongs to that side.
    /// </summary>
    [System.Serializable]
    private struct SSelectInfo
    {
        //팝업 오브젝트
        public GameObject objActive;

        //장수 이름 - [0] Value 에 장수 명 / 없을 시 사기 유닛 몇번째 유닛임
        public SInfo sGenName;

        //보병 기병  - 아이콘으로 표시 / 유니코드 x
        public Text txtGenGradeLabel;
        /// <summary>
        /// Each child is one star; child i is shown when i is at most the general's grade, so grade
        /// 2 lights three stars, and all stars are hidden for a troop without a general.
        /// </summary>
        public Transform tfStar;

        //병종 - [0] Value 에 보병 기관 등 출력
        public SInfo sArmyType;

        //병종 레벨
        public SInfo sArmyLv;

        //병종 수량
        public SInfo sArmyCnt;

        //공격사항
        public SInfo sArmyEffect;
    }
    /// <summary>
    /// Icon for one formation slot; rtfActive also supplies the anchored position the focus marker
    /// copies, and objDie plus a grey material mark a slot whose troop is gone.
    /// </summary>
    [System.Serializable]
    private struct STroop
    {
        //사기 아이콘
        public RectTransform rtfActive;
        public Image imgIcon;
        public GameObject objDie;
    }
    /// <summary>
    /// Per-side UI, indexed by the side's EAtkPos value; asTroop is indexed by a troop's
    /// m_nPosition.
    /// </summary>
    [System.Serializable]
    private struct SUser
    {
        //소속 이름
        public Text txtName;

        //사기
        public STroop[] asTroop;

        //사기 선택 포커스
        public RectTransform rtfFocus;

        //사기 선택 팝업
        public SSelectInfo sInfo;

        //잔여 병력 Gage UI
        public Slider sliGage;

        /// <summary>
        /// Shows the side's remaining soldier count with thousands separators, rewritten only when
        /// that total changes.
        /// </summary>
        public Text txtGageValue;
    }
    /// <summary>
    /// View mode icons; Set_ViewUI treats the one at index 1 as the sky camera icon.
    /// </summary>
    [System.Serializable]
    private struct SViewIcon
    {
        public GameObject objActive;
        public Image imgGenIcon;
    }
    [System.Serializable]
    private struct SUI
    {
        // 사기별 UI
        public SUser[] asUser;

        // 우측버튼 안에 팝업되는 UI
        public SGenIcon[] asGenIcon;

        /// <summary>
        /// Shows View1, View2 and so on from the saved CamNo preference.
        /// </summary>
        public Text txtCam;
        public Image imgPlaySpeed;

        public SViewIcon[] asViewIcon;
    }

    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// Log panel, activated together with this view in Set_Active.
    /// </summary>
    [SerializeField]
    private War_Log m_pLog;

    // 선택한 사기 클래스
    private War_Troop m_pSelectTroop;
    /// <summary>
    /// Target shown in the other side's popup; Check_Select_Troop resyncs it whenever the selected
    /// troop's own m_pTarTroop changes.
    /// </summary>
    private War_Troop m_pTarTroop;

    /// <summary>
    /// Indexed by the integer part of Time.timeScale, so it needs entries 0 to 2; entry 0 is also
    /// used once the war has ended.
    /// </summary>
    [SerializeField]
    private Sprite[] m_asprPlaySpeed;

    // 처음 카메라 Rotate 값
    private Quaternion m_ViewStart;
    /// <summary>
    /// Rotation tween endpoints: Update eases the camera from m_ViewStart toward m_ViewEnd and
    /// stores each frame's result back into m_ViewStart.
    /// </summary>
    private Quaternion m_ViewEnd;

    /// <summary>
    /// Position tween endpoints, used the same way while isTurnMove is set.
    /// </summary>
    private Vector3 m_TurnStart;
    private Vector3 m_TurnEnd;

    /// <summary>
    /// Pitch mode, 0 or 1; indexes m_nAngleX and m_v2DistanceY and picks the row pair within a
    /// group of m_v4LimitArea.
    /// </summary>
    private int m_nViewModeX;
    /// <summary>
    /// Turn mode, 0 to 3; indexes m_nAngleY and m_v2ViewCheckPoint and picks the group of four rows
    /// in m_v4LimitArea.
    /// </summary>
    private int m_nViewModeY;

    /// <summary>
    /// True while the top-down sky view from Cam_Action_Fly is active; Set_Turn clears it, and
    /// TurnChange refuses to turn while it is set.
    /// </summary>
    public bool m_bSkyCam;

    // 0: 아래 1 : 위에
    private int[] m_anCorpsTotalCnt = new int[2];
    /// <summary>
    /// Camera pitch in degrees for pitch modes 0 and 1.
    /// </summary>
    private int[] m_nAngleX = new int[] { 25, 45 };
    /// <summary>
    /// Camera yaw in degrees for turn modes 0 to 3, a quarter turn apart.
    /// </summary>
    private int[] m_nAngleY = new int[] { 0, -90, -180, -270 };

    /// <summary>
    /// Per pitch mode, x is the minimum and y the maximum camera height given to Camera_Move; y is
    /// also the height Set_Turn moves the camera to.
    /// </summary>
    private Vector2[] m_v2DistanceY = new Vector2[] { new Vector2(10, 30), new Vector2(20, 40) };

    // 기존 y 값을 바꿈
    private Vector2[] m_v2ViewCheckPoint = new Vector2[]
    {
        new Vector2(0,-60),
        new Vector2(60,0),
        new Vector2(0,60),
        new Vector2(-60,0),
    };

    // map 의 가운데 기준 100X100 반경 +-
    private Vector4[] m_v4LimitArea = new Vector4[]
    {
        // V      |    동쪽을 정면으로 바라보고 있다.	      home x,home z	-        home x,home z	    -
        // H
        new Vector4(-25,      -10,    25,      -50 ),    //   북쪽 b1/ 일반형
        new Vector4(-15,      -30,    15,      -70 ),    //  북쪽 b2 / 일반형
        new Vector4(-15,      -5,     15,      -45 ),    //  북쪽 b3
        new Vector4(-15,      -20,    15,      -60 ),    //   북쪽 b4

        new Vector4(5,      20 ,    55,      -20  ),   //   동쪽 b1
        new Vector4(25,      15,    65,      -15  ),   //   동쪽 b2
        new Vector4(10,      15 ,    50,      -15  ),   //   동쪽 b3
        new Vector4(20,      15 ,    60,      -15  ),   //   동쪽 b4

        new Vector4(-25,      45,    25,       5  ),   //   남쪽 b1
        new Vector4(-15,      65 ,   15,       25 ),   //   남쪽 b2
        new Vector4(-15,      45 ,   15,       5  ),   //   남쪽 b3
        new Vector4(-15,      60,    15,       20 ),   //   남쪽 b4

        new Vector4(-55,      20,    -5,      -20 ),   //   서쪽 b1
        new Vector4(-75,      15,   -35,      -15 ),  //   서쪽 b2
        new Vector4(-50,      15,   -10,      -15 ),  //   서쪽 b3
        new Vector4(-75,      15,   -35,      -15 )  //    서쪽 b4
    };

    //위치 카메라 버튼을 눌렀을 때, 활성화
    public void Set_Active()
    {
        // Set_UI resets the view modes and snaps the camera rotation. m_ViewEnd then takes that
        // rotation, and isTurnMove lets Update carry the camera to the position Set_Turn chose.
        Set_UI();

        m_pLog.Set_Active();

        m_ViewEnd = Camera.main.transform.rotation;
        isTurnMove = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the whole overlay for the current war. It resets the view to pitch mode 0 and turn
    /// mode 1 and fills each side's name and slot icons. It then clears any selection and refreshes
    /// the gauge and camera.
    /// </summary>
    private void Set_UI()
    {
        m_nViewModeX = 0;
        m_nViewModeY = 1;
        m_bSkyCam = false;

        // The cast truncates the time scale, so paused shows sprite 0, normal speed sprite 1 and
        // double speed sprite 2.
        Set_PlaySpeedUI((int)Time.timeScale);
        Set_CamUI();
        Set_ViewUI();

        UtilClass.Initialize(m_anCorpsTotalCnt);

        for (int i = 0; i < (int)EAtkPos.END; ++i)
        {
            // Only the minimum is set here; Check_UI sets the maximum to both sides' combined
            // count.
            m_sUI.asUser[i].sliGage.minValue = 0;

            // The name source depends on the side's type: a player shows an optional bracketed tag
            // before the name, and both AI types look the name up by level and UID in their own
            // tables.
            switch (m_pWar.m_apWarUser[i].m_eUserType)
            {
                case EWarType.USER:
                    if (m_pWar.m_apWarUser[i].m_strTag.Length > 0)
                    {
                        // With tag T and name N this produces [T]N.
                        m_sUI.asUser[i].txtName.text = new StringBuilder().AppendFormat("[{0}]{1}", m_pWar.m_apWarUser[i].m_strTag, m_pWar.m_apWarUser[i].m_strName).ToString();
                    }
                    else
                    {
                        m_sUI.asUser[i].txtName.text = new StringBuilder().AppendFormat("{0}", m_pWar.m_apWarUser[i].m_strName).ToString();
                    }
                    break;
                case EWarType.MONSTER:
                    m_sUI.asUser[i].txtName.text = new StringBuilder().AppendFormat("{0}", m_pTool.m_apAICorps[m_pWar.m_apWarUser[i].m_nLV][m_pWar.m_apWarUser[i].m_lUID].strName).ToString();
                    break;
                case EWarType.HWANG:
                    m_sUI.asUser[i].txtName.text = new StringBuilder().AppendFormat("{0}", m_pTool.m_apAIHwangCorps[m_pWar.m_apWarUser[i].m_nLV][m_pWar.m_apWarUser[i].m_lUID].strName).ToString();
                    break;
                default:
                    Debug.Log("ERROR - m_sUI.asUser[i].txtName.text");
                    break;
            }

            // 사기들 이미지 표시 : 하단에 사기들 작다.
            for (int j = 0; j < (int)EAtkPos.HOME; ++j)
            {
                // A formation slot of type NONE has no troop, so its icon is hidden. Check_UI only
                // greys out slots that are visible.
                if (m_pWar.m_apCorps[i].m_pTFm.aeAtkType[j] == EAtkType.NONE)
                {
                    //안보이곘끔
                    m_sUI.asUser[i].asTroop[j].rtfActive.gameObject.SetActive(false);
                }
                else
                {
                    m_sUI.asUser[i].asTroop[j].rtfActive.gameObject.SetActive(true);
                    m_sUI.asUser[i].asTroop[j].objDie.SetActive(false);

                    if (m_pWar.m_apCorps[i].m_apTroop[j].m_pGen == null || m_pWar.m_apCorps[i].m_apTroop[j].m_pGen.m_nIdx < 1)
                    {
                        // A slot without a general (null, or m_nIdx below 1) shows the army-type
                        // icon, found by offsetting TroopMy_Infantry by the army type value.
                        m_sUI.asUser[i].asTroop[j].imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (int)WarIcon.TroopMy_Infantry + (int)m_pWar.m_apCorps[i].m_apTroop[j].m_eArmyType);
                    }
                    else
                    {
                        m_sUI.asUser[i].asTroop[j].imgIcon.sprite = m_pRes.Get_GenIcon(m_pWar.m_apCorps[i].m_apTroop[j].m_pGen.m_pTGen.shImgIdx);
                    }

                    // Native size comes first, then a uniform scale fits the icon's width to the
                    // slot: a 160-wide sprite in an 80-wide slot gets scale 0.5.
                    m_sUI.asUser[i].asTroop[j].imgIcon.SetNativeSize();
                    // Clearing the material removes any grey left by Check_UI from an earlier
                    // battle.
                    m_sUI.asUser[i].asTroop[j].imgIcon.material = null;

                    float fScale = m_sUI.asUser[i].asTroop[j].rtfActive.sizeDelta.x / m_sUI.asUser[i].asTroop[j].imgIcon.rectTransform.sizeDelta.x;

                    m_sUI.asUser[i].asTroop[j].imgIcon.rectTransform.localScale = new Vector3(fScale, fScale, fScale);

                    // Popup labels are fixed interface messages; only the value texts change when
                    // a troop is selected.
                    m_sUI.asUser[i].sInfo.sGenName.txtLabel.text = m_pStr.Get_InterMsg(372);
                    m_sUI.asUser[i].sInfo.txtGenGradeLabel.text = m_pStr.Get_InterMsg(373);
                    m_sUI.asUser[i].sInfo.sArmyType.txtLabel.text = m_pStr.Get_InterMsg(374);
                    m_sUI.asUser[i].sInfo.sArmyLv.txtLabel.text = m_pStr.Get_InterMsg(375);
                    m_sUI.asUser[i].sInfo.sArmyCnt.txtLabel.text = m_pStr.Get_InterMsg(376);
                    m_sUI.asUser[i].sInfo.sArmyEffect.txtLabel.text = m_pStr.Get_InterMsg(833);
                }
            }
        }

        // Clears any earlier selection, which also plays the click sound.
        Set_Select_Troop(null);

        // Fills the gauges and greys out slots whose troops are already gone.
        Check_UI();
        // Both modes equal their just-reset values, so Set_View and Set_Turn snap the rotation
        // instead of easing it; Set_Turn still sets a position target for Update to ease to.
        Set_View(m_nViewModeX);
        Set_Turn(m_nViewModeY);
    }

    /// <summary>
    /// Runs every frame from Update. It greys out slots whose troop is inactive or has no soldiers
    /// left and sums the living soldiers per side. It touches the gauges only when a side's sum
    /// differs from the cached value.
    /// </summary>
    private void Check_UI()
    {
        bool bRefresh = false;

        //사기 이미지 표시 부분에서
        for (int i = 0; i < (int)EAtkPos.END; ++i)
        {
            int nCorpsTotalCnt = 0;

            for (int j = 0; j < (int)EAtkPos.HOME; ++j)
            {
                if (m_pWar.m_apCorps[i].m_apTroop[j].gameObject.activeSelf == false || m_pWar.m_apCorps[i].m_apTroop[j].m_nNowTroopCnt < 1)
                {
                    // The die overlay is applied only once per slot, and never to slots hidden
                    // because their type is NONE.
                    if (m_sUI.asUser[i].asTroop[j].rtfActive.gameObject.activeSelf == true && m_sUI.asUser[i].asTroop[j].objDie.activeSelf == false)
                    {
                        m_sUI.asUser[i].asTroop[j].objDie.SetActive(true);
                        m_sUI.asUser[i].asTroop[j].imgIcon.material = m_pRes.m_matGray;
                    }
                }
                else
                {
                    nCorpsTotalCnt += m_pWar.m_apCorps[i].m_apTroop[j].m_nNowTroopCnt;
                }
            }

            if (m_anCorpsTotalCnt[i] != nCorpsTotalCnt)
            {
                bRefresh = true;
                m_anCorpsTotalCnt[i] = nCorpsTotalCnt;
            }
        }

        if (bRefresh)
        {
            // Both gauges share the combined total as their maximum, so each shows its side's
            // share: with 300 attackers and 100 defenders left, both maxima are 400 and the values
            // are 300 and 100.
            int nTotal = m_anCorpsTotalCnt[(int)EAtkPos.ATK] + m_anCorpsTotalCnt[(int)EAtkPos.DEF];

            for (int i = 0; i < (int)EAtkPos.END; ++i)
            {
                m_sUI.asUser[i].sliGage.maxValue = nTotal;
                m_sUI.asUser[i].sliGage.value = m_anCorpsTotalCnt[i];
                m_sUI.asUser[i].txtGageValue.text = m_pUtil.CommaValue(m_anCorpsTotalCnt[i]); 
            }
        }
        //선택된 사기가 있으면----
        Check_Select_Troop();
    }

    /// <summary>
    /// Selects the attackers' troop in slot nPos; a negative nPos, or a slot whose troop is
    /// inactive or out of soldiers, clears the selection instead.
    /// </summary>
    public void Select_Atk_Troop(int nPos)
    {
        War_Troop pTroop = null;

        if (nPos > -1)
        {
            pTroop = m_pWar.m_apCorps[(int)EAtkPos.ATK].m_apTroop[nPos];

            if (pTroop.m_nNowTroopCnt < 1 || pTroop.gameObject.activeSelf == false)
            {
                pTroop = null;
            }
        }

        Set_Select_Troop(pTroop);
    }

    /// <summary>
    /// Same as Select_Atk_Troop, for the defending side.
    /// </summary>
    public void Select_Def_Troop(int nPos)
    {
        War_Troop pTroop = null;

        if (nPos > -1)
        {
            pTroop = m_pWar.m_apCorps[(int)EAtkPos.DEF].m_apTroop[nPos];

            if (pTroop.m_nNowTroopCnt < 1 || pTroop.gameObject.activeSelf == false)
            {
                pTroop = null;
            }
        }

        Set_Select_Troop(pTroop);
    }

    //사기 클릭 했을 시! 사기들의 정보가 보임
    public void Set_Select_Troop(War_Troop pTroop)
    {
        // The click sound plays on every call, including the clear from Check_Select_Troop when
        // the selected troop dies. Both old highlights are dropped and every popup, focus marker
        // and portrait hidden before the new troop is shown, so null leaves nothing selected.
        m_pSnd.PlayEffSound(SND_INDEX.EFF_0004);

        if (m_pSelectTroop != null)
        {
            m_pSelectTroop.Set_Select(false);
        }

        if (m_pTarTroop != null)
        {
            m_pTarTroop.Set_Select(false);
        }
        m_pTarTroop = null;

        for (int i = 0; i < (int)EAtkPos.END; ++i)
        {
            m_sUI.asUser[i].sInfo.objActive.SetActive(false);
            m_sUI.asUser[i].rtfFocus.gameObject.SetActive(false);
            m_sUI.asGenIcon[i].objActive.SetActive(false);
        }

        m_pSelectTroop = pTroop;

        if (m_pSelectTroop == null)
        {
            return;
        }

        // nSpot picks the side's UI row, and nSorPos the slot whose icon position the focus marker
        // copies.
        int nSpot = (int)m_pSelectTroop.m_pMyUser.m_eAtkPos;              // 공격 수비
        int nSorPos = m_pSelectTroop.m_nPosition;
        m_sUI.asUser[nSpot].sInfo.objActive.SetActive(true);
        m_sUI.asUser[nSpot].rtfFocus.gameObject.SetActive(true);
        m_sUI.asUser[nSpot].rtfFocus.anchoredPosition = m_sUI.asUser[nSpot].asTroop[nSorPos].rtfActive.anchoredPosition;

        if (m_pSelectTroop.m_pGen == null || m_pSelectTroop.m_pGen.m_nIdx < 1)
        {
            // Without a general, the name reads as message 136 followed by the slot in brackets,
            // numbered from 1, so slot 0 shows as the first unit.
            string pStr = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(146), nSorPos + 1).ToString();
            m_sUI.asUser[nSpot].sInfo.sGenName.txtValue.text = new StringBuilder().AppendFormat("{0}({1})", m_pStr.Get_InterMsg(136), pStr).ToString(); //장수 명 n사기
            for (int i = 0, j = m_sUI.asUser[nSpot].sInfo.tfStar.childCount; i < j; ++i)
            {
                m_sUI.asUser[nSpot].sInfo.tfStar.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            m_sUI.asUser[nSpot].sInfo.sGenName.txtValue.text = m_pSelectTroop.m_pGen.m_pTGen.strName;  // 장수 명 AI사기 이런거 다르게 나옴                                                                                  //star 표시
            for (int i = 0, j = m_sUI.asUser[nSpot].sInfo.tfStar.childCount; i < j; ++i)
            {
                m_sUI.asUser[nSpot].sInfo.tfStar.GetChild(i).gameObject.SetActive((i <= (int)m_pSelectTroop.m_pGen.m_pTGen.eGrade));
            }
        }

        // Army type names are interface messages starting at id 18, one per army type value.
        m_sUI.asUser[nSpot].sInfo.sArmyType.txtValue.text = m_pStr.Get_InterMsg(18 + (int)m_pSelectTroop.m_eArmyType);             // 보병 기병                                       // output : 병종 기마                                         
        m_sUI.asUser[nSpot].sInfo.sArmyLv.txtValue.text = new StringBuilder().AppendFormat("{0}{1}", m_pSelectTroop.m_nLV, m_pStr.Get_InterMsg(377)).ToString();          // 보병 0레벨                                              //보병
        // Shows current over starting soldiers, for example 7/10; Check_Select_Troop rewrites it
        // every frame.
        m_sUI.asUser[nSpot].sInfo.sArmyCnt.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pSelectTroop.m_nNowTroopCnt, m_pSelectTroop.m_nStartTroosCnt).ToString();           // 10/10       
        m_pSelectTroop.Set_Select(true);

        //마우스 포지션이 아닌 사기에 달겨 있게 (윗 줄 사기나 박스가 움직일 때 달려다닌다)
        m_sUI.asGenIcon[nSpot].objActive.transform.position = Camera.main.WorldToScreenPoint(m_pSelectTroop.transform.position);

        // The portrait appears only for a general and is loaded by the general's image index from
        // the GenIllust/Illust path.
        if (m_pSelectTroop.m_pGen == null || m_pSelectTroop.m_pGen.m_nIdx < 1)
        {
            m_sUI.asGenIcon[nSpot].objActive.SetActive(false);
        }
        else
        {
            m_sUI.asGenIcon[nSpot].objActive.SetActive(true);
            m_sUI.asGenIcon[nSpot].imgGenIcon.sprite = m_pUtil.LoadSprite(string.Format("GenIllust/Illust/{0}", m_pSelectTroop.m_pGen.m_pTGen.shImgIdx));
            //이미지 위치
            m_sUI.asGenIcon[nSpot].imgGenIcon.gameObject.transform.localScale = new Vector3(0.8f, 0.57f, 1);
        }

        //선택된 사기의 공격 대상 사기를 자동으로 골라준다.
        Set_Tar_Troop(m_pSelectTroop.m_pTarTroop);
    }

    /// <summary>
    /// Shows the target's popup on the target's own side. When the target is missing it reads
    /// m_pSelectTroop, so a troop must already be selected; the calls in Set_Select_Troop and
    /// Check_Select_Troop meet this.
    /// </summary>
    public void Set_Tar_Troop(War_Troop pTroop)
    {
        if (m_pTarTroop != null)
        {
            m_pTarTroop.Set_Select(false);
        }

        if (pTroop != null)
        {
            // A target that is inactive or has no soldiers is treated as no target.
            if (pTroop.m_nNowTroopCnt < 1 || pTroop.gameObject.activeSelf == false)
            {
                pTroop = null;
            }
        }

        m_pTarTroop = pTroop;

        if (pTroop == null)
        {
            //이전 팝업 지워준다.
            int nSpot = 1 - (int)m_pSelectTroop.m_pMyUser.m_eAtkPos;              // 공격 or 수비
            // With no target, the other side's popup is hidden; 1 minus the selected side's index
            // gives the other of the two sides 0 and 1.
            m_sUI.asUser[nSpot].sInfo.objActive.SetActive(false);
            m_sUI.asUser[nSpot].rtfFocus.gameObject.SetActive(false);
            m_sUI.asGenIcon[nSpot].objActive.SetActive(false);
            return;
        }

        // From here the steps match Set_Select_Troop's display code, applied to the target's side.
        int nSpot2 = (int)pTroop.m_pMyUser.m_eAtkPos;              // 공격 or 수비
        int nSorPos = pTroop.m_nPosition;
        m_sUI.asUser[nSpot2].sInfo.objActive.SetActive(true);
        m_sUI.asUser[nSpot2].rtfFocus.gameObject.SetActive(true);
        m_sUI.asUser[nSpot2].rtfFocus.anchoredPosition = m_sUI.asUser[nSpot2].asTroop[nSorPos].rtfActive.anchoredPosition;

        if (pTroop.m_pGen == null || pTroop.m_pGen.m_nIdx < 1)
        {
            string pStr = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(146), nSorPos + 1).ToString();
            m_sUI.asUser[nSpot2].sInfo.sGenName.txtValue.text = new StringBuilder().AppendFormat("{0}({1})", m_pStr.Get_InterMsg(136), pStr).ToString(); //장수 명 n사기
                                                                                                                                                          //star 표시 안보임.
            for (int i = 0, j = m_sUI.asUser[nSpot2].sInfo.tfStar.childCount; i < j; ++i)
            {
                m_sUI.asUser[nSpot2].sInfo.tfStar.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            m_sUI.asUser[nSpot2].sInfo.sGenName.txtValue.text = pTroop.m_pGen.m_pTGen.strName;  // 장수 명 AI사기 이런거 다르게 나옴
                                                                                                //star 표시
            for (int i = 0, j = m_sUI.asUser[nSpot2].sInfo.tfStar.childCount; i < j; ++i)
            {
                m_sUI.asUser[nSpot2].sInfo.tfStar.GetChild(i).gameObject.SetActive((i <= (int)pTroop.m_pGen.m_pTGen.eGrade));
            }
        }

        m_sUI.asUser[nSpot2].sInfo.sArmyType.txtValue.text = m_pStr.Get_InterMsg(18 + (int)pTroop.m_eArmyType); // 보병 기병                                       // output : 병종 기마                                         
        m_sUI.asUser[nSpot2].sInfo.sArmyLv.txtValue.text = new StringBuilder().AppendFormat("{0}{1}", pTroop.m_nLV, m_pStr.Get_InterMsg(377)).ToString();          // 보병 0레벨                                              //보병
        m_sUI.asUser[nSpot2].sInfo.sArmyCnt.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", pTroop.m_nNowTroopCnt, pTroop.m_nStartTroosCnt).ToString();           // 10/10       
        // The target is highlighted as well, so both troops stay marked until the next selection
        // change.
        pTroop.Set_Select(true);

        //마우스 포지션이 아닌 사기에 달겨 있게 (윗 줄 사기나 박스가 움직일 때 달려다닌다)
        m_sUI.asGenIcon[nSpot2].objActive.transform.position = Camera.main.WorldToScreenPoint(m_pTarTroop.transform.position);

        if (pTroop.m_pGen == null || pTroop.m_pGen.m_nIdx < 1)
        {
            m_sUI.asGenIcon[nSpot2].objActive.SetActive(false);
        }
        else
        {
            m_sUI.asGenIcon[nSpot2].objActive.SetActive(true);
            m_sUI.asGenIcon[nSpot2].imgGenIcon.sprite = m_pUtil.LoadSprite(string.Format("GenIllust/Illust/{0}", pTroop.m_pGen.m_pTGen.shImgIdx));
            //이미지 위치
            m_sUI.asGenIcon[nSpot2].imgGenIcon.gameObject.transform.localScale = new Vector3(0.8f, 0.57f, 1);
        }
    }

    //데이터 업뎃해준다.
    public void Check_Select_Troop()
    {
        // Called every frame through Check_UI; with nothing selected it does nothing.
        if (m_pSelectTroop == null)
        {
            return;
        }

        // A selected troop that has died or been deactivated is dropped, which also hides its
        // target's popup.
        if (m_pSelectTroop.m_nNowTroopCnt < 1 || m_pSelectTroop.gameObject.activeSelf == false)
        {
            Set_Select_Troop(null);
            return;
        }

        int nSpot = (int)m_pSelectTroop.m_pMyUser.m_eAtkPos;          // 공격 수비

        m_sUI.asUser[nSpot].sInfo.sArmyCnt.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pSelectTroop.m_nNowTroopCnt, m_pSelectTroop.m_nStartTroosCnt).ToString();

        // Buffs and debuffs go into one comma-separated string, buffs first, listing the name of
        // each index whose value is above 0; with buff 1 and debuff 0 active it reads the name of
        // buff 1, a comma, then the name of debuff 0.
        int nBuffLen = m_pSelectTroop.m_anBuff.Length;
        int nDBuffLen = m_pSelectTroop.m_anDBuff.Length;
        StringBuilder strBuff = new StringBuilder();
        StringBuilder strTarBuff = new StringBuilder();

        //팝업
        m_sUI.asGenIcon[nSpot].objActive.transform.position = Camera.main.WorldToScreenPoint(m_pSelectTroop.transform.position);

        for (int i = 0; i < nBuffLen; ++i)
        {
            if (m_pSelectTroop.m_anBuff[i] > 0)
            {
                StringBuilder strInfo = new StringBuilder(m_pStr.Troop_BuffName(i));
                if (strBuff.Length > 0)
                {
                    strBuff.Append(",");
                }
                strBuff.Append(strInfo);
            }
        }

        for (int i = 0; i < nDBuffLen; ++i)
        {
            if (m_pSelectTroop.m_anDBuff[i] > 0)
            {
                StringBuilder strInfo = new StringBuilder(m_pStr.Troop_DBuffName(i));
                if (strBuff.Length > 0)
                {
                    strBuff.Append(",");
                }
                strBuff.Append(strInfo);
            }
        }


        m_sUI.asUser[nSpot].sInfo.sArmyEffect.txtValue.text = strBuff.ToString();

        // If the selected troop has switched targets since the last frame, the target popup is
        // rebuilt for the new one.
        if (m_pTarTroop != m_pSelectTroop.m_pTarTroop)
        {
            Set_Tar_Troop(m_pSelectTroop.m_pTarTroop);
        }

        // The target's count, portrait position and effect text are refreshed the same way as the
        // selection's, using the same buff and debuff lengths.
        if (m_pTarTroop != null)
        {
            nSpot = (int)m_pTarTroop.m_pMyUser.m_eAtkPos;
            m_sUI.asUser[nSpot].sInfo.sArmyCnt.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pTarTroop.m_nNowTroopCnt, m_pTarTroop.m_nStartTroosCnt).ToString();

            m_sUI.asGenIcon[nSpot].objActive.transform.position = Camera.main.WorldToScreenPoint(m_pTarTroop.transform.position);

            for (int i = 0; i < nBuffLen; ++i)
            {
                if (m_pTarTroop.m_anBuff[i] > 0)
                {
                    StringBuilder strInfo = new StringBuilder(m_pStr.Troop_BuffName(i));
                    if (strTarBuff.Length > 0)
                    {
                        strTarBuff.Append(",");
                    }
                    strTarBuff.Append(strInfo);
                }
            }

            for (int i = 0; i < nDBuffLen; ++i)
            {
                if (m_pTarTroop.m_anDBuff[i] > 0)
                {
                    StringBuilder strInfo = new StringBuilder(m_pStr.Troop_DBuffName(i));
                    if (strTarBuff.Length > 0)
                    {
                        strTarBuff.Append(",");
                    }
                    strTarBuff.Append(strInfo);
                }
            }

            m_sUI.asUser[nSpot].sInfo.sArmyEffect.txtValue.text = strTarBuff.ToString();
        }
    }

    //리플레이 버튼을 누른다면.
    private void RePlay()
    {
        // Restarts a finished battle. It first clears the die overlays and grey materials. It then
        // ends, destroys and reinitialises the war, enters RPLAY_INIT and loads both corps again,
        // defenders first. Playback waits until PlayBtn moves the state to DATA_READ.
        for (int i = 0; i < (int)EAtkPos.END; ++i)
        {
            for (int j = 0; j < (int)EAtkPos.HOME; ++j)
            {
                m_sUI.asUser[i].asTroop[j].objDie.SetActive(false);
                m_sUI.asUser[i].asTroop[j].imgIcon.material = null;
            }
        }
        m_pWar.State_Change(EWarState.END);
        m_pWar.DestroyAll();

        m_pWar.Init();

        m_pWar.State_Change(EWarState.RPLAY_INIT);

        m_pWar.m_apCorps[(int)EAtkPos.DEF].Load_Troop();            // 불러온다
        m_pWar.m_apCorps[(int)EAtkPos.ATK].Load_Troop();

        Set_PlaySpeedUI((int)Time.timeScale);

        // Troops are turned back to their starting rotations after loading.
        m_pWar.m_apCorps[(int)EAtkPos.DEF].Set_Troop_Ori_Rotation();
        m_pWar.m_apCorps[(int)EAtkPos.ATK].Set_Troop_Ori_Rotation();
    }

    /// <summary>
    /// Only refreshes the camera label from the saved preference.
    /// </summary>
    public void CamBtn()
    {
        Set_CamUI();
    }

    public void Set_CamUI()
    {
        // CamNo reads as 0 when unset, which shows as View1.
        int nCamNo = PlayerPrefs.GetInt("CamNo");
        m_sUI.txtCam.text = new StringBuilder().AppendFormat("View{0}", nCamNo + 1).ToString();
    }

    public void Set_PlaySpeedUI(int nMode)
    {
        // After the war ends, the play button shows sprite 0 whatever the speed.
        if (m_pWar.m_eState == EWarState.WAR_END)
            nMode = 0;

        m_sUI.imgPlaySpeed.sprite = m_asprPlaySpeed[nMode];
    }

    public void Set_ViewUI()
    {
        for (int i = 0; i < m_sUI.asViewIcon.Length; ++i)
        {
            // Icon 1 is fully opaque in sky view and half transparent otherwise; every other icon
            // is the reverse.
            if (i == 1)
            {
                m_sUI.asViewIcon[i].imgGenIcon.color = m_bSkyCam == true ? Color.white : new Color(1, 1, 1, 0.5f);
            }
            else
            {
                m_sUI.asViewIcon[i].imgGenIcon.color = m_bSkyCam == true ? new Color(1, 1, 1, 0.5f) : Color.white;
            }
        }
    }

    /// <summary>
    /// One button with several roles, checked in this order: replay after the war ends, resume when
    /// paused, start playback once a replay is loaded, and otherwise toggle between normal and
    /// double speed.
    /// </summary>
    public void PlayBtn()
    {
        m_pSnd.PlayEffSound(SND_INDEX.EFF_0004);

        if (m_pWar.m_eState == EWarState.WAR_END)
        {
            RePlay(); //끝나면 리플레이 ,  그리고 나서는 
            return;
        }

        if (Time.timeScale == 0)  //멈추고 있을 때
        {
            // Resumes at the last saved speed, or 1 if none was saved; in RPLAY_INIT this press
            // only unpauses, and the next press starts playback.
            Time.timeScale = PlayerPrefs.GetFloat("WarPlaySpeed", 1);
            Set_PlaySpeedUI((int)Time.timeScale);
            return;
        }

        if (m_pWar.m_eState == EWarState.RPLAY_INIT) // 정지 1 or 2배속
        {
            m_pWar.State_Change(EWarState.DATA_READ);
            return;
        }

        // Any speed other than 1, such as 2, goes back to 1; the choice is saved so a later resume
        // uses it.
        if (Time.timeScale == 1)
        {
            Time.timeScale = 2;
        }
        else
        {
            Time.timeScale = 1;
        }

        PlayerPrefs.SetFloat("WarPlaySpeed", Time.timeScale);
        Set_PlaySpeedUI((int)Time.timeScale);
    }

    //정지버튼
    public void StopBtn()
    {
        // Pausing sets the global time scale to 0; PlayBtn resumes from the saved speed.
        m_pSnd.PlayEffSound(SND_INDEX.EFF_0004);
        Time.timeScale = 0;
    }

    //뒤로가기 버튼
    public void BackBtn()
    {
        // The time scale is global, so it is reset to 1 before leaving; otherwise a pause or
        // double speed would carry into the next state.
        Time.timeScale = 1f;

        m_pMgr.Back_MainState();
        m_pSnd.PlayEffSound(SND_INDEX.EFF_0004);
    }

    /// <summary>
    /// Toggles the top-down sky view.
    /// </summary>
    private void Cam_Action_Fly()
    {
        if (m_bSkyCam == true)
        {
            // Leaving sky view: the stored modes are first flipped (1 minus pitch, 3 minus turn)
            // so Set_View and Set_Turn see a change and ease back instead of snapping. Turn 1
            // becomes 2, then Set_Turn(1) eases to yaw -90. Neither flip can equal its input in
            // these ranges.
            int nX = m_nViewModeX;
            int nY = m_nViewModeY;
            m_nViewModeX = 1 - m_nViewModeX;
            m_nViewModeY = 3 - m_nViewModeY;
            Set_View(nX);
            Set_Turn(nY);
            Camera.main.GetComponent<Camera_Move>().m_nActionMode = -1;
            m_bSkyCam = false;
            return;
        }

        // Entering sky view is refused while Camera_Move reports an action mode above 0.
        if (Camera.main.GetComponent<Camera_Move>().m_nActionMode > 0)
            return;

        m_TurnStart = Camera.main.transform.position;           //카메라 회전이 멈춘 상태만 하늘 시점으로 간다.
        // The camera rises above the map centre, to height 120 in turn modes 1 and 3 and 100 in
        // modes 0 and 2, then looks straight down with the current yaw.
        int ny = (m_nViewModeY % 2 == 1) ? 120 : 100;
        m_TurnEnd = new Vector3(0, ny, 0);                      // y축 올리기
        m_ViewStart = Camera.main.transform.rotation;
        m_ViewEnd = Quaternion.Euler(new Vector2(90, m_nAngleY[m_nViewModeY]));         //시점   90, 0
        isTurnMove = true;
        m_bSkyCam = true;

        // With action mode 2 set, ViewChange, TurnChange and this method's entry check all refuse
        // to act while in sky view.
        Camera.main.GetComponent<Camera_Move>().m_nActionMode = 2;

        //Fly에 따른 하이라이트
        Set_ViewUI();
    }

    /// <summary>
    /// Set while Update is easing the camera position; ViewChange refuses to run while it is set.
    /// </summary>
    private bool isTurnMove; // 돌고 있는 상태

    private void Update()
    {
        if (isTurnMove)
        {
            // Each frame the camera covers about 2 times deltaTime of the remaining distance,
            // because the start point is replaced by the new position. At 60 frames per second
            // that is about 3.3 percent, so the motion slows near the target and stops once within
            // 1 unit rather than landing exactly on it.
            if (Vector3.Distance(Camera.main.transform.position, m_TurnEnd) > 1)
            {
                Camera.main.transform.position = Vector3.Lerp(m_TurnStart, m_TurnEnd, Time.deltaTime * 2);
                m_TurnStart = Camera.main.transform.position;
            }
            else
            {
                isTurnMove = false;
            }
        }

        // Rotation eases the same way from m_ViewStart; a target whose Euler angles are all zero
        // is never eased toward.
        if (Camera.main.transform.rotation.eulerAngles.Equals(m_ViewEnd) == false)
        {
            if (m_ViewEnd.eulerAngles != Vector3.zero)
            {
                Camera.main.transform.rotation = Quaternion.Lerp(m_ViewStart, m_ViewEnd, Time.deltaTime * 2);
            }
            m_ViewStart = Camera.main.transform.rotation;
        }

        //사기 클릭하면 나오는 정보 ui가 업데이트 시킨다.
        Check_UI();

        // TouchReleased is handed to Camera_Move as a callback, so troop picking runs when that
        // component reports a touch state.
        Camera.main.GetComponent<Camera_Move>().MouseMoveCheck(null, null, TouchReleased, true);    // 움직임 제한&x X축 / Touch -> Engine으로 터치했을 때 제어되게 한다.
    }

    /// <summary>
    /// Picks a troop when a touch or click is released.
    /// </summary>
    private void TouchReleased(int nTouchState)
    {
        if (nTouchState == (int)EMouse.UP)
        {
            //중앙을 바라본 상태에서! 어떤 사기인지 판정한다.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // RaycastAll returns every collider along the ray up to the far clip plane, in an
            // order not sorted by distance, so the first qualifying hit in the array wins.
            RaycastHit[] hits = Physics.RaycastAll(ray, Camera.main.farClipPlane);

            if (hits != null && hits.Length > 0)
            {
                War_Troop Troop = null;

                // Inactive objects, objects without War_Troop and troops with no soldiers are
                // skipped. The currently selected troop is skipped too, so tapping it selects
                // another live troop on the same ray or, if there is none, clears the selection.
                for (int i = 0; i < hits.Length; ++i)
                {
                    GameObject obj = hits[i].transform.gameObject;
                    if (obj.activeSelf == false)
                    {
                        continue;
                    }

                    Troop = obj.GetComponent<War_Troop>();

                    if (Troop == null)
                    {
                        continue;
                    }

                    if (Troop.m_nNowTroopCnt < 1 || Troop.gameObject.activeSelf == false)
                    {
                        Troop = null;
                    }
                    else if (m_pSelectTroop == null)
                    {
                        break;
                    }
                    else if (m_pSelectTroop == Troop)
                    {
                        Troop = null;
                    }
                    else
                    {
                        break;
                    }
                }

                // Troop is null here when no hit qualified, which clears the selection.
                Set_Select_Troop(Troop);
            }
            else
            {
                Set_Select_Troop(null);
            }
        }
    }

    // 시야각 벽 카메라
    public void ViewChange()
    {
        // Refused while Camera_Move is in an action mode or the camera is still moving, so a pitch
        // change never starts mid-tween.
        if (Camera.main.GetComponent<Camera_Move>().m_nActionMode > 0 || isTurnMove)
        {
            return;
        }

        //방향 전환시 효과음
        m_pSnd.PlayEffSound(SND_INDEX.EFF_0004);
        // Toggles pitch mode between 0 and 1, that is between 25 and 45 degrees; since the mode
        // differs, Set_View eases instead of snapping.
        Set_View(1 - m_nViewModeX);
    }

    /// <summary>
    /// nDirection is an EDirection value; only LEFT and RIGHT change the mode.
    /// </summary>
    public void TurnChange(int nDirection)
    {
        if (Camera.main.GetComponent<Camera_Move>().m_nActionMode > 0 || m_bSkyCam == true)
        {
            return;
        }

        int nTurnMode = m_nViewModeY;

        switch ((EDirection)nDirection)
        {
            case EDirection.LEFT:
                nTurnMode--;
                break;
            case EDirection.RIGHT:
                nTurnMode++;
                break;
        }

        // Turn modes wrap: LEFT from 0 goes to 3 and RIGHT from 3 goes to 0. Any other direction
        // keeps the current mode, and Set_Turn then snaps the rotation and re-targets the
        // position.
        if (nTurnMode < 0)
        {
            nTurnMode = 3;
        }
        else if (nTurnMode > 3)
        {
            nTurnMode = 0;
        }

        m_pSnd.PlayEffSound(SND_INDEX.EFF_0004);
        Set_Turn(nTurnMode);
    }

    /// <summary>
    /// Sets the pitch mode. Passing the current mode snaps the rotation at once and makes start and
    /// end equal, so Update has nothing to ease; a new mode stores the tween endpoints instead. It
    /// never sets a position target.
    /// </summary>
    private void Set_View(int nMode)
    {
        if (m_nViewModeX == nMode)
        {
            Camera.main.transform.rotation = Quaternion.Euler(new Vector2(m_nAngleX[nMode], m_nAngleY[m_nViewModeY]));
            m_ViewEnd = m_ViewStart = Camera.main.transform.rotation;
        }
        else
        {
            m_ViewStart = Camera.main.transform.rotation;
            m_ViewEnd = Quaternion.Euler(new Vector2(m_nAngleX[nMode], m_nAngleY[m_nViewModeY]));
        }

        m_nViewModeX = nMode;
        // The height limits and pan area depend on the pitch mode, so they are refreshed with it.
        Set_CamDistanceArea();

        Set_ViewUI();
    }

    /// <summary>
    /// Sets the turn mode, snapping or easing the rotation like Set_View, and on every call gives
    /// the camera a new position target.
    /// </summary>
    public void Set_Turn(int nMode)
    {
        m_bSkyCam = false;
        if (m_nViewModeY == nMode)
        {
            Camera.main.transform.rotation = Quaternion.Euler(new Vector2(m_nAngleX[m_nViewModeX], m_nAngleY[nMode]));
            m_ViewEnd = m_ViewStart = Camera.main.transform.rotation;
        }
        else
        {
            m_ViewStart = Camera.main.transform.rotation;
            m_ViewEnd = Quaternion.Euler(new Vector2(m_nAngleX[m_nViewModeX], m_nAngleY[nMode]));
        }
        m_TurnStart = Camera.main.transform.position;
        // The view point's x and y become world x and z, and the height is the current pitch
        // mode's maximum; turn mode 1 at pitch mode 0 gives (60, 30, 0).
        m_TurnEnd = new Vector3(m_v2ViewCheckPoint[nMode].x, m_v2DistanceY[m_nViewModeX].y, m_v2ViewCheckPoint[nMode].y);     // xy -> xz

        m_nViewModeY = nMode;
        // Runs after m_nViewModeY is updated so the pan area matches the new facing.
        Set_CamDistanceArea();

        isTurnMove = true;

        Set_ViewUI();
    }

    private void Set_CamDistanceArea()
    {
        // Passes the pitch mode's height range, 10 to 30 or 20 to 40.
        Camera.main.GetComponent<Camera_Move>().Set_MinYMaxY(m_v2DistanceY[m_nViewModeX].x, m_v2DistanceY[m_nViewModeX].y);
        Vector4[] v4 = new Vector4[2];
        // The pan-limit table holds four rows per turn mode, and the pitch mode picks a pair
        // within that group. Pitch 1 and turn 2 select rows 10 and 11, and the largest index, from
        // pitch 1 and turn 3, is 15, the last row.
        v4[0] = m_v4LimitArea[m_nViewModeX * 2 + m_nViewModeY * 4];
        v4[1] = m_v4LimitArea[m_nViewModeX * 2 + m_nViewModeY * 4 + 1];
        Camera.main.GetComponent<Camera_Move>().Set_LimitArea(v4);
    }
}
