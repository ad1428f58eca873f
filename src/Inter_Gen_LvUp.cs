/*
 * Runs the screen where one general is levelled up by using other idle generals as material.
 * Set_Gen fixes the target and builds the candidate list from the user's generals. Set_List sorts
 * the candidates and lays out their cards. Every selection change then goes through
 * AutoCheck_AddList and Set_SelectGenMark into Set_UI, which previews the result with VirtualLvUp.
 * AddExpBtn commits the selection through Set_Exp, and only a zero result code removes the used
 * generals and rebuilds the list.
 */
using System.Collections.Generic;
using System.Text;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using CUTE.Stg;
using System;

/// <summary>
/// Screen controller; m_pUser, m_pStr, m_pUtil, m_pRes, m_pSnd, m_pMsg and m_pInter are inherited
/// from Mgr and used as shared services throughout.
/// </summary>
public class Inter_Gen_LvUp : Mgr, IInterEvent
{
    [Serializable]
    private struct SGenInfoUI
    {
        public GenCard pCard;
        /// <summary>
        /// One entry per EBattleParam value, indexed by that value in Set_UI, so the array must
        /// hold at least EBattleParam.NULL elements.
        /// </summary>
        public SGenStat[] asStat;
        public Text txtLV;
        public Slider sliExp;
        public Text txtExpPer;
    }

    [Serializable]
    private struct SGenListUI
    {
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    [Serializable]
    private struct SGenStat
    {
        public Text txtStatLabel;
        public Text txtStatValue;
        public Text txtAddStat;
        public GageColor pGage;
        public Image imgCompareMark;
    }

    [Serializable]
    private struct SPriceUI
    {
        public GameObject objActive;
        public Image imgIcon;
        public Text txtValue;
        public GameObject[] aobjStateActive;
        /// <summary>
        /// Hidden from the inspector, so it is only ever set from code.
        /// </summary>
        [HideInInspector]
        public EResItem eItem;
    }

    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        [Header("============ 보유한 영웅 정보 ============")]
        public SGenInfoUI sGenInfo;

        [Header("============ 소지 카드 리스트 ============")]
        public SGenListUI sGenList;

        /// <summary>
        /// Set_UI always writes ten slots, matching the ten-material cap in AutoCheck_AddList, so
        /// at least ten entries are required.
        /// </summary>
        [Header("============ 선택한 강화 재료 영웅 ============")]
        public Select_Gen_List_Item[] paSelectInfo;

        [Header("============ 영웅 정렬 리스트")]
        public Transform tfSortBtnList;

        /// <summary>
        /// Set_UI and Set_List use indexes 0 to 2, so at least three objects are required.
        /// </summary>
        [Header("============ 튜토리얼 활성화 오브젝트 ============")]
        public GameObject[] aobjTutoEff;

        [Header("============ 레벨업 연출 ============")]
        public Gen_LvUp_Action pAction;

        public CustomText txtBatchBtn;
    }

    /// <summary>
    /// Index i matches child i under tfSortBtnList in Set_SortBtnUI, while SortBtn casts its button
    /// position straight to ESortMode, so button order has to match these enum values.
    /// </summary>
    private ESortMode[] m_aeSortList = new ESortMode[] { ESortMode.GRADE, ESortMode.LEVEL };

    [SerializeField] private SUI m_sUI;

    /// <summary>
    /// Tracks whether BatchListUP last filled the selection, which decides if its next press
    /// selects or deselects.
    /// </summary>
    private bool isAllSelected;

    /**
     * 재료 후보 영웅 리스트
     */
    private List<General> m_plistGen = null;

    /**
     * 선택한 재료 유닛 정보
     */
    private List<General> m_plistSelect = null;

    /// <summary>
    /// Per-stat gain from the target's current level to its previewed level, recomputed by Set_UI.
    /// </summary>
    private int[] m_nNextLvUPStat = new int[(int)EBattleParam.NULL];

    private General m_pGen;

    private ESortMode m_eSort;
    /// <summary>
    /// Sort direction, always 0 or 1 because SortBtn flips it with 1 - m_nOrder.
    /// </summary>
    private int m_nOrder = 0;

    
    /// <summary>
    /// Resets the level-up animation and puts the batch button back into its select state.
    /// </summary>
    public void Set_Active()
    {
        m_sUI.pAction.Init();
        isAllSelected = false;
        m_sUI.txtBatchBtn.text = m_pStr.Get_InterMsg(739);
    }

    /// <summary>
    /// Used on returning to this screen: it refreshes card marks and the preview, then re-enables
    /// the object.
    /// </summary>
    public void BackCall()
    {
        Set_SelectGenMark();
        m_sUI.pAction.Init();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_SelectGenMark();
    }

    /// <summary>
    /// 닫기 버튼 클릭
    /// </summary>
    public void CloseBtn()
    {
        if (m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_LVUP, 1, true) == false)
            return;

        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// 영웅 레벨업 UI 셋팅
    /// </summary>
    /// <param name="pGen"></param>
    public void Set_Gen(General pGen)
    {
        m_pGen = pGen;

        if (m_plistGen == null)
            m_plistGen = new List<General>();

        if (m_plistSelect == null)
            m_plistSelect = new List<General>();

        // Any selection from a previous target is dropped, so the preview starts at the target's
        // real level.
        m_plistSelect.Clear();

        Set_Gen_List();
        Load_List();
        // Sort mode and direction come back from PlayerPrefs, where SortBtn saves them.
        m_nOrder = PlayerPrefs.GetInt("GenLvUpListSort_Order", 0);
        m_eSort = (ESortMode)PlayerPrefs.GetInt("GenLvUpListSort", 0);
        Set_List();

        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(114));

        m_sUI.sGenInfo.pCard.Set_GanData(m_pGen, false, null);
        m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_LVUP, 0, true);
        gameObject.SetActive(true);

        // 레벨 스탯 초기화
        for (int i = 0; i < m_nNextLvUPStat.Length; ++i)
            m_nNextLvUPStat[i] = 0;
    }

    /// <summary>
    /// True once the target has gained any progress, meaning its level is above 1 or its exp is
    /// above 0.
    /// </summary>
    public bool Check_Close()
    {
        return m_pGen.m_nLV > 1 || m_pGen.m_nExp > 0;
    }

    public General Get_SelectGen()
    {
        if (m_plistSelect.Count > 0)
            return m_plistSelect[0];

        return null;
    }

    /// <summary>
    /// 전체 리스트에서 자신을 제외한 영웅 리스트
    /// </summary>
    private void Set_Gen_List()
    {
        m_plistGen.Clear();

        for (int i = m_pUser.m_listGen.Count - 1; i > -1; --i)
        {
            General gen = m_pUser.m_listGen[i];

            if (gen.m_eState != EGenState.IDLE)
                continue;

            if (gen == m_pGen)
                continue;

            m_plistGen.Add(gen);
        }
    }

    /// <summary>
    /// 영웅 리스트 로드
    /// </summary>
    private void Load_List()
    {
        m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sGenList.rtfList, m_sUI.sGenList.rtfPrefab);
    }

    /// <summary>
    /// 영웅 리스트 정렬 및 셋팅
    /// </summary>
    private void Set_List()
    {
        int i = 0;
        int nLen = m_plistGen.Count;

        GenListSort.ListSort(m_plistGen, m_eSort, m_nOrder);

        Set_SortBtnUI();

        Vector3 v3Size = m_pUtil.Set_List_Size(m_sUI.sGenList.pScroll, m_sUI.sGenList.rtfList, m_sUI.sGenList.rtfPrefab, nLen, 10, 10);
        Vector3 v3Post = new Vector3(-(m_sUI.sGenList.rtfList.sizeDelta.x - m_sUI.sGenList.rtfPrefab.sizeDelta.x) * 0.5f + 5, 0, 0);

        // During the tutorial, the card for the general whose m_nIdx is 733 is placed first and
        // the tutorial effect is moved onto it. The other cards follow, so the child index runs
        // separately from the list index i used in names.
        if (m_pUser.m_pTuto.m_bISTuto)
        {
            int index = 0;
            for (i = 0; i < nLen; ++i)
            {
                if (m_plistGen[i].m_nIdx == 733)
                {
                    RectTransform rtfTmp = m_sUI.sGenList.rtfList.GetChild(index).GetComponent<RectTransform>();
                    rtfTmp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                    rtfTmp.anchoredPosition = v3Post;
                    rtfTmp.localScale = Vector3.one;
                    m_sUI.aobjTutoEff[0].transform.position = rtfTmp.position;
                    rtfTmp.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
                    ++index;
                    v3Post += v3Size;
                    break;
                }
            }

            for (i = 0; i < nLen; ++i)
            {
                if (m_plistGen[i].m_nIdx == 733)
                    continue;

                RectTransform rtfTmp = m_sUI.sGenList.rtfList.GetChild(index).GetComponent<RectTransform>();
                rtfTmp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                rtfTmp.anchoredPosition = v3Post;
                rtfTmp.localScale = Vector3.one;

                rtfTmp.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
                ++index;
                v3Post += v3Size;
            }
        }
        else
        {
            for (i = 0; i < nLen; ++i)
            {
                RectTransform rtfTmp = m_sUI.sGenList.rtfList.GetChild(i).GetComponent<RectTransform>();
                rtfTmp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                rtfTmp.anchoredPosition = v3Post;
                rtfTmp.localScale = Vector3.one;

                rtfTmp.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
                v3Post += v3Size;
            }
        }

        // Scrolls the list back to its start after every rebuild.
        m_sUI.sGenList.rtfList.anchoredPosition = Vector2.zero;

        // Reapplies selection marks to the new layout, which also refreshes the preview.
        Set_SelectGenMark();
    }

    /// <summary>
    /// 강화 재료 영웅을 선택 리스트에 추가하거나 이미 있으면 제외
    /// </summary>
    /// <param name="pGen">추가 or 제외 대상 영웅</param>
    /// 
    /// <returns>
    /// true - 리스트에 추가 또는 제외
    /// false - 리스트 추가 실패
    /// </returns>
    private bool AutoCheck_AddList(General pGen)
    {
        for (int i = m_plistSelect.Count - 1; i > -1; --i)
        {
            if (m_plistSelect[i].m_lUID == pGen.m_lUID)
            {
                m_plistSelect.Remove(m_plistSelect[i]);
                return true;
            }
        }

        if (m_plistSelect.Count > 9)
            return false;

        int[] anExp = new int[(int)EContent.NULL + 1];

        // The preview uses the selection before pGen is added, so one more material is still
        // accepted while the level is just below max.
        m_pGen.VirtualLvUp(m_plistSelect, anExp);

        if (anExp[(int)EContent.LV] == m_pGen.GetMaxLV())
            return false;

        m_plistSelect.Add(pGen);
        return true;
    }

    /// <summary>
    /// 카드 클릭 시 재료 리스트에 추가, 제거하는 콜백함수
    /// </summary>
    /// <param name="objGen"></param>
    private void Select_Gen(object objGen)
    {
        if (objGen == null)
            return;

        General pGen = (General)objGen;

        // The tutorial check value is the general's m_nIdx times ten.
        if (m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_LVUP, pGen.m_nIdx * 10, true) == false)
            return;

        if (AutoCheck_AddList(pGen) == false)
            return;

        Set_SelectGenMark();
    }

    /// <summary>
    /// 자기 자신을 제외하고, 재료로 선택된 Gen을 체크
    /// </summary>
    private void Set_SelectGenMark()
    {
        for (int i = m_sUI.sGenList.rtfList.childCount - 1; i > -1; --i)
        {
            GenCard pCard = m_sUI.sGenList.rtfList.GetChild(i).GetComponent<GenCard>();

            pCard.View_SelectMake(false);

            for (int j = m_plistSelect.Count - 1; j > -1; --j)
            {
                if (pCard.m_pGen.m_lUID == m_plistSelect[j].m_lUID)
                {
                    pCard.View_SelectMake(true);
                    break;
                }
            }
        }
        Set_UI();
    }

    /// <summary>
    /// 전체적인 정보를 세팅합니다.
    /// </summary>
    private void Set_UI()
    {
        int[] anData = new int[(int)EContent.NULL + 1];

        m_pGen.VirtualLvUp(m_plistSelect, anData);

        m_sUI.sGenInfo.txtLV.text = new StringBuilder().AppendFormat("Lv.{0}", anData[(int)EContent.LV]).ToString();

        m_sUI.sGenInfo.sliExp.minValue = 0;

        for (int i = 0; i < (int)EBattleParam.NULL; ++i)
        {
            // Each gain compares the stat at the real level with the stat at the previewed level;
            // only positive gains show the (+n) text and the up mark.
            int nStatVal = m_pGen.m_pMula.Get_GenStat(i, m_pGen.m_nIdx, m_pGen.m_nLV);
            int nNextStatVal = m_pGen.m_pMula.Get_GenStat(i, m_pGen.m_nIdx, anData[(int)EContent.LV]);
            m_nNextLvUPStat[i] = nNextStatVal - nStatVal;

            if (m_nNextLvUPStat[i] > 0)
            {
                m_sUI.sGenInfo.asStat[i].txtAddStat.gameObject.SetActive(true);
                m_sUI.sGenInfo.asStat[i].txtAddStat.text = new StringBuilder().AppendFormat("(+{0})", m_nNextLvUPStat[i]).ToString();
                m_sUI.sGenInfo.asStat[i].imgCompareMark.gameObject.SetActive(true);
            }
            else
            {
                m_sUI.sGenInfo.asStat[i].txtAddStat.gameObject.SetActive(false);
                m_sUI.sGenInfo.asStat[i].imgCompareMark.gameObject.SetActive(false);
            }
        }

        // At or above max level the bar is pinned full. Otherwise it shows CUR_EXP against
        // NEXT_EXP: for example, 30 of 120 gives 30 / 120 * 100 = 25, which is passed to
        // CommaValue with 1.
        if (m_pGen.GetMaxLV() <= anData[(int)EContent.LV])
        {
            m_sUI.sGenInfo.sliExp.maxValue = 1;
            m_sUI.sGenInfo.sliExp.value = 1;
            m_sUI.sGenInfo.txtExpPer.text = "100.0%";
        }
        else
        {
            m_sUI.sGenInfo.sliExp.maxValue = anData[(int)EContent.NEXT_EXP];
            m_sUI.sGenInfo.sliExp.value = anData[(int)EContent.CUR_EXP];
            m_sUI.sGenInfo.txtExpPer.text = new StringBuilder().AppendFormat("{0}%",
                m_pUtil.CommaValue((decimal)(((float)anData[(int)EContent.CUR_EXP] / (float)anData[(int)EContent.NEXT_EXP]) * 100f), 1)).ToString();
        }

        for (int i = 0; i < (int)EBattleParam.NULL; ++i)
        {
            m_sUI.sGenInfo.asStat[i].txtStatLabel.text = m_pStr.Get_InterMsg(23 + i);
            // Stat values are read from anData starting at EContent.ATK, one entry per
            // EBattleParam index, and message 23 + i is used as each label.
            int nStatVal = anData[(int)EContent.ATK + i];
            m_sUI.sGenInfo.asStat[i].txtStatValue.text = new StringBuilder().Append(nStatVal).ToString();
            m_sUI.sGenInfo.asStat[i].imgCompareMark.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (int)EIconNormal.UP);
            m_sUI.sGenInfo.asStat[i].pGage.Set_Gage(nStatVal, m_pRes.m_nGenGageMax);
        }

        int nLen = m_plistSelect.Count;

        for (int i = 0; i < 10; ++i)
        {
            if (i < nLen)
            {
                m_sUI.paSelectInfo[i].Set_Gen(m_plistSelect[i], Select_Gen);
            }
            else
            {
                m_sUI.paSelectInfo[i].Set_Gen(null, Select_Gen);
            }
        }

        TutoData sTuto = m_pUser.m_pTuto;
        // Tutorial step 1 shows effect 0 while nothing is selected and effect 1 once something is,
        // and step 2 shows effect 2.
        m_sUI.aobjTutoEff[0].SetActive(sTuto.m_bISTuto && sTuto.m_ashTuto[1] == 1 && m_plistSelect.Count < 1);
        m_sUI.aobjTutoEff[1].SetActive(sTuto.m_bISTuto && sTuto.m_ashTuto[1] == 1 && m_plistSelect.Count > 0);
        m_sUI.aobjTutoEff[2].SetActive(sTuto.m_bISTuto && sTuto.m_ashTuto[1] == 2);
    }

    /// <summary>
    /// The active sort button is shown without the gray material and adds the direction text; the
    /// other buttons are grayed out and show only their label.
    /// </summary>
    private void Set_SortBtnUI()
    {
        for (int i = m_sUI.tfSortBtnList.childCount - 1; i > -1; --i)
        {
            Image img = m_sUI.tfSortBtnList.GetChild(i).GetComponent<Image>();
            CustomText txt = m_sUI.tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();

            if (m_eSort == m_aeSortList[i])
            {
                img.material = null;
                txt.text = new StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_GenSortLabel(m_aeSortList[i]), m_pStr.Get_OrderString(m_nOrder)).ToString();
            }
            else
            {
                img.material = m_pRes.m_matGray;
                txt.text = m_pStr.Get_GenSortLabel(m_aeSortList[i]);
            }
        }
    }

    /// <summary>
    /// Pressing the active sort button flips the direction, and pressing another keeps the current
    /// direction. Both choices are saved to PlayerPrefs before the list is rebuilt.
    /// </summary>
    public void SortBtn(int nPos)
    {
        if ((int)m_eSort == nPos)
        {
            m_nOrder = 1 - m_nOrder;
        }

        m_pSnd.PlayEffSound(1);

        PlayerPrefs.SetInt("GenLvUpListSort_Order", m_nOrder);
        m_eSort = (ESortMode)nPos;
        PlayerPrefs.SetInt("GenLvUpListSort", nPos);
        Set_List();
    }

    /// <summary>
    /// 경험치 추가 버튼 클릭
    /// </summary>
    public void AddExpBtn()
    {
        if (!m_pInter.IsTimeCount_Counting())
        {
            m_pInter.SetTimeCount(1.5f);
        }
        else
        {
            return;
        }

        if (m_plistSelect.Count < 1)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(8));
            return;
        }

        if (m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_LVUP, 2, true) == false)
            return;

        m_pSnd.PlayEffSound(1);

        int[] anData = new int[(int)EContent.NULL + 1];

        m_pGen.VirtualLvUp(m_plistSelect, anData);

        // Both branches commit the exp through AddExp; when Check_OverExp returns false, the
        // stored stat gains are zeroed first.
        if (m_pGen.Check_OverExp(anData[(int)EContent.OVER_EXP]))
        {
            AddExp();
        }
        else
        {
            for (int i = 0; i < m_nNextLvUPStat.Length; ++i)
                m_nNextLvUPStat[i] = 0;

            AddExp();
        }
    }

    /// <summary>
    /// Level and exp are captured before Set_Exp changes them, so the animation can start from the
    /// old values.
    /// </summary>
    private void AddExp()
    {
        int nPrevLv = m_pGen.m_nLV;
        int nPrevExp = m_pGen.m_nExp;
        m_pGen.Set_Exp(m_plistSelect, delegate (int nCode)
        {
            // Only result code 0 removes the used generals from the user and clears the selection;
            // any other code leaves everything in place.
            if (nCode == 0)
            {
                int nCnt = m_plistSelect.Count;
                for (int i = nCnt - 1; i > -1; --i)
                {
                    m_pUser.Remove_Gen(m_plistSelect[i]);
                }
                m_plistSelect.Clear();
                
                // A target that is now at max level closes the screen with a message. Otherwise
                // the list is rebuilt without the used generals, which also resets the slots, and
                // the animation then plays using the count taken before clearing.
                if (m_pGen.IS_Max())
                {
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(660), m_pGen.m_pTGen.strName).ToString());
                    CloseBtn();
                }
                else
                {
                    m_sUI.sGenInfo.pCard.Set_GanData(m_pGen, false, null);

                    Set_Gen_List();
                    Load_List();
                    Set_List();

                    m_sUI.pAction.Action(m_sUI.paSelectInfo, nCnt, nPrevLv, nPrevExp, m_pGen);
                }
                m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_LVUP, 3, true);

                isAllSelected = false;
                m_sUI.txtBatchBtn.text = m_pStr.Get_InterMsg(739);
            }
        });
    }

    /// <summary>
    /// Toggles between filling and emptying the selection, gated by the same tutorial step as
    /// AddExpBtn.
    /// </summary>
    public void BatchListUP()
    {
        if (m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_LVUP, 2, true) == false)
            return;

        if (isAllSelected)
        {
            var len = m_plistSelect.Count;
            // Each call passes the current first element, which AutoCheck_AddList removes, so len
            // calls empty the list from the front.
            for (var i = 0; i < len; i++)
            {
                Select_Gen(m_plistSelect[0]);
            }
            isAllSelected = false;
            m_sUI.txtBatchBtn.text = m_pStr.Get_InterMsg(739);
        }
        else
        {
            // Starting from an empty selection, this offers up to the first ten candidates in the
            // current sort order; AutoCheck_AddList stops accepting them once the preview reaches
            // max level.
            m_plistSelect.Clear();
            for (var i = 0; i < 10; i++)
            {
                if (i > m_plistGen.Count - 1)
                {
                    break;
                }
                Select_Gen(m_plistGen[i]);
            }

            // The batch state only switches when at least one general was actually accepted.
            if (m_plistSelect.Count > 0)
            {
                isAllSelected = true;
                m_sUI.txtBatchBtn.text = m_pStr.Get_InterMsg(278);
            }
            
        }
        
    }
}
