/*
 * Lets the player pick one IDLE mercenary to sell in the market, showing its card, stats, skills
 * and linked item before handing it to the market screen. Set_Active and BackCall rebuild
 * m_plistGen from the user's roster. Load_List then creates one prefab per entry, and Set_List
 * sorts the list and binds each card with Select_Gen as its tap callback. The selection is kept
 * only as m_lSelectGenUID, which Set_UI resolves through m_pUser.Search_Gen on every redraw. Sort
 * mode and direction persist in PlayerPrefs and change through SortBtn, and Select_SellGenBtn
 * closes this view and passes the chosen General to Inter_Gen_Market.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 시장: 판매 용병 선택 뷰
/// </summary>
public class Inter_Market_GenSet : Mgr, IInterEvent
{
    #region Struct
    /// <summary>
    /// Inspector-assigned references for the whole view; sNone and sSelect are toggled against each
    /// other by Set_UI, so exactly one of them is visible after each redraw.
    /// </summary>
    [System.Serializable] private struct SUI
    {
        public UITItle pTitle;

        public SGenListUI sGen;
        public SNoneInfoUI sNone;
        public SSelectInfoUI sSelect;

        public Transform tfSortBtnList;

        public SBtnUI sSetBtn;
    }

    [System.Serializable] private struct SBtnUI
    {
        public Button imgBtn;
        public Text txtLabel;
    }

    [System.Serializable] private struct SGenListUI
    {
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    [System.Serializable] private struct SGenName
    {
        public Text txtName;
        public Transform tfStar; //5개
    }

    [System.Serializable] private struct SGenStat
    {
        public Image imgUseCheck;
        public Text txtStatLabel;
        public Text txtStatValue;

        public Text txtAddStat;

        public GageColor pGage;

        public Image imgCompareMark;
    }

    [System.Serializable] private struct SNoneInfoUI
    {
        public GameObject objActive;

        public Text txtInfo;
    }
    [System.Serializable] private struct SSelectInfoUI
    {
        public GameObject objActive;

        public GenCard pCard;
        public SGenName sName;
        /// <summary>
        /// Indexed by stat number 0 to 2 in Set_UI, which reads asStat[i] for i &lt; 3, so the
        /// array must hold at least three entries.
        /// </summary>
        public SGenStat[] asStat; //3ea
        /// <summary>
        /// Set_UI writes asSkill[0] and asSkill[1], and OnSkillDownEvent indexes it with the
        /// button's nPos.
        /// </summary>
        public SSkill[] asSkill; //2ea

        public TrList_Item pTrItem;
    }
    [System.Serializable] private struct SSkill
    {
        public Text txtLabel;
        public Text txtName;
    }
    #endregion

    #region Variable
    [SerializeField] private SUI m_sUI;

    /// <summary>
    /// Filtered copy of the roster; created once in Set_Active and cleared and refilled by
    /// Set_Gen_List, so its order after Set_List is the sort order, not roster order.
    /// </summary>
    private List<General> m_plistGen;
    /// <summary>
    /// Set to 0 when the selection is cleared; it survives between activations, so reopening the
    /// view still shows a previously chosen mercenary if Search_Gen still finds it.
    /// </summary>
    private long m_lSelectGenUID;

    private ESortMode m_eSort;
    /// <summary>
    /// Sort direction, toggled between 0 and 1 by SortBtn and passed to GenListSort.ListSort and
    /// Get_OrderString.
    /// </summary>
    private int m_nOrder;
    #endregion

    #region Public Method
    public void Set_Active()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(175));

        // The list is created lazily here, so Set_Gen_List must not run before Set_Active.
        if (m_plistGen == null)
        {
            m_plistGen = new List<General>();
        }
        Set_Gen_List();

        // Both sort values default to 0 when nothing was saved; they must be loaded before the
        // coroutine's Set_List sorts with them.
        m_nOrder = PlayerPrefs.GetInt($"GenListSort_Order", 0);
        m_eSort = (ESortMode)PlayerPrefs.GetInt($"GenListSort", 0);
        Set_SortBtnUI();

        // The coroutine first yields a frame, so Set_UI below runs before the cards exist; it only
        // touches the detail panel, not the list.
        StartCoroutine(Loading_GenList());

        Set_UI();

        gameObject.SetActive(true);
    }
    public void BackCall()
    {
        // Unlike Set_Active, the list is rebuilt synchronously here without the connection
        // indicator.
        Set_Gen_List();

        Load_List();
        Set_List();

        Set_UI();

        gameObject.SetActive(true);
    }
    public void UI_Reset() { Set_UI(); }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    #endregion

    #region Core Method
    /// <summary>
    /// 판매할 용병 리스트 설정
    /// </summary>
    private void Set_Gen_List()
    {
        m_plistGen.Clear();
        // The roster is walked from the end, so m_plistGen starts in reverse roster order until
        // Set_List sorts it.
        for (int i = m_pUser.m_listGen.Count - 1; i >= 0; i--)
        {
            if(m_pUser.m_listGen[i].m_eState != EGenState.IDLE) //상태가 NONE이 아니라면 스킵
            {
                continue;
            }
            // shAcquire == 2 marks a mercenary that may not be offered for sale, even when its
            // state is IDLE.
            if(m_pUser.m_listGen[i].m_pTGen.shAcquire == 2) //라바트는 스킵
            {
                continue;
            }
            m_plistGen.Add(m_pUser.m_listGen[i]);
        }
    }
    /// <summary>
    /// 선택된 용병 판매하기
    /// </summary>
    public void Select_SellGenBtn()
    {
        // The UID is resolved against the full roster, so a mercenary removed since selection
        // yields null and the center message instead of a sale.
        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);
        if(pGen == null)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(8));
            return;
        }

        // Back_StateChange runs first, and the next line then reads m_tfNowInter as it stands
        // after that state change.
        CloseBtn();
        m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Market>().SelectSellGen(pGen);
    }
    /// <summary>
    /// 용병 선택 시 호출
    /// </summary>
    /// <param name="objGen"></param>
    private void Select_Gen(object objGen)
    {
        // Cards call this through OneParamDelegate with their General boxed as object; a null
        // argument clears the selection.
        General pGen = (General)objGen;

        m_pSnd.PlayEffSound(1);
        if (pGen == null)
        {
            m_lSelectGenUID = 0;
        }
        else
        {
            m_lSelectGenUID = pGen.m_lUID;
        }

        // Every card re-evaluates its selection mark, so tapping a new card unmarks the previous
        // one without tracking it separately.
        for (int i = m_sUI.sGen.rtfList.childCount - 1; i >= 0; i--)
        {
            GenCard pCard = m_sUI.sGen.rtfList.GetChild(i).GetComponent<GenCard>();
            pCard.View_SelectMake(pCard.m_pGen.m_lUID == m_lSelectGenUID);
        }

        Set_UI();
    }
    /// <summary>
    /// 정렬 UI 설정
    /// </summary>
    private void Set_SortBtnUI()
    {
        // Child index i of tfSortBtnList is treated as ESortMode value i, so the button order in
        // the hierarchy must match the enum order.
        for (int i = m_sUI.tfSortBtnList.childCount - 1; i >= 0; i--)
        {
            Image imgBtn = m_sUI.tfSortBtnList.GetChild(i).GetComponent<Image>();
            CustomText txtLable = m_sUI.tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();

            // The active mode gets a null material, which restores the default look, plus the
            // direction text; e.g. mode 2 with order 1 shows the mode label followed by
            // Get_OrderString(1).
            if ((int)m_eSort == i)
            {
                imgBtn.material = null;
                txtLable.text = new StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_GenSortLabel((ESortMode)i), m_pStr.Get_OrderString(m_nOrder)).ToString();
            }
            else
            {
                imgBtn.material = m_pRes.m_matGray;
                
                txtLable.text = m_pStr.Get_GenSortLabel((ESortMode)i);
            }
        }
    }
    /// <summary>
    /// UI 설정 함수
    /// </summary>
    private void Set_UI()
    {
        // Every redraw re-resolves the selection, so a stale UID falls back to the empty panel and
        // hides the sell button.
        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);
        if (pGen == null) //선택된 용병이 없음
        {
            m_sUI.sNone.txtInfo.text = new StringBuilder().AppendFormat("<size=40>{0}</size>\n" +
                "<color=red><size=20>{1}</size></color>", m_pStr.Get_InterMsg(179), m_pStr.Get_InterMsg(180)).ToString();

            m_sUI.sNone.objActive.SetActive(true);
            m_sUI.sSelect.objActive.SetActive(false);

            m_sUI.sSetBtn.imgBtn.gameObject.SetActive(false);
        }
        else
        {
            m_sUI.sNone.objActive.SetActive(false);
            m_sUI.sSelect.objActive.SetActive(true);

            m_sUI.sSetBtn.imgBtn.gameObject.SetActive(true);
            m_sUI.sSetBtn.txtLabel.text = m_pStr.Get_InterMsg(175);

            #region Select Gen Info
            m_sUI.sSelect.pCard.Set_GanData(pGen, false, null);

            m_sUI.sSelect.sName.txtName.text = pGen.m_pTGen.strName;
            pGen.Set_StarUI(m_sUI.sSelect.sName.tfStar, true);

            //스탯 정보
            for (int i = 0; i < 3; ++i)
            {
                // Stat labels come from consecutive message ids 23, 24 and 25 for stats 0, 1 and
                // 2.
                m_sUI.sSelect.asStat[i].txtStatLabel.text = m_pStr.Get_InterMsg(23 + i);

                int nStat = pGen.Get_Stat(i);
                int nAddStat = pGen.Get_AddStat(i);
                // The value text shows the base part only; e.g. Get_Stat 120 with Get_AddStat 20
                // shows 100 here and "(+20)" beside it.
                m_sUI.sSelect.asStat[i].txtStatValue.text = new StringBuilder().Append(nStat - nAddStat).ToString();
                if(nAddStat == 0)
                {
                    m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(false);
                }
                else
                {
                    m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(true);
                    m_sUI.sSelect.asStat[i].txtAddStat.text = new StringBuilder().AppendFormat($"(+{nAddStat})").ToString();
                }
                
                // The gauge uses the full stat including the bonus, measured against
                // m_pRes.m_nGenGageMax.
                m_sUI.sSelect.asStat[i].pGage.Set_Gage(nStat, m_pRes.m_nGenGageMax);
            }

            //스킬 정보
            for (int i = 0; i < 2; ++i)
            {
                // Skill slot labels use message ids 138 and 139.
                m_sUI.sSelect.asSkill[i].txtLabel.text = m_pStr.Get_InterMsg(138 + i);
                m_sUI.sSelect.asSkill[i].txtName.text = pGen.Get_SkillName(i);
            }

            // A null item is still passed to Set_Data, after which the placeholder text is removed
            // when the mercenary has no linked item.
            m_sUI.sSelect.pTrItem.Set_Data(m_pUser.Search_Tr(pGen.m_lTrUID), null);
            if (m_pUser.Search_Tr(pGen.m_lTrUID) == null)
            {
                m_sUI.sSelect.pTrItem.Delete_TrNoneText();
            }
            #endregion
        }
    }
    /// <summary>
    /// 용병 리스트 프리팹 생성
    /// </summary>
    private void Load_List()
    {
        // Creates or reuses prefab children under rtfList to match the list count; Set_List later
        // reads children by index, so this must run first.
        m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab);
    }
    /// <summary>
    /// 용병 리스트 로딩
    /// </summary>
    /// <returns></returns>
    private IEnumerator Loading_GenList()
    {
        // The indicator stays on across one frame while the list is built, then is switched off.
        m_pMsg.Start_Connect(true);

        yield return null;

        Load_List();
        Set_List();

        m_pMsg.Start_Connect(false);
    }
    /// <summary>
    /// 용병 리스트 UI 설정
    /// </summary>
    private void Set_List()
    {
        int nPos;
        int nTotalCnt = m_plistGen.Count;

        // Sorting and button refresh happen on every call, so SortBtn can reuse this method
        // without reloading prefabs.
        GenListSort.ListSort(m_plistGen, m_eSort, m_nOrder);
        Set_SortBtnUI();

        // Returns the step vector added between consecutive cards after sizing the content for
        // nTotalCnt items.
        Vector3 pItemIntv = m_pUtil.Set_List_Size(m_sUI.sGen.pScroll, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab, nTotalCnt, 10, 10, true, true);
        // The first card's x aligns its left edge with the list's left edge plus 5; e.g. list
        // width 1000 and prefab width 200 give -(800) * 0.5 + 5 = -395.
        Vector3 pItemPos = new Vector3(-(m_sUI.sGen.rtfList.sizeDelta.x - m_sUI.sGen.rtfPrefab.sizeDelta.x) * .5f + 5f, 0, 0);
        for (nPos = 0; nPos < nTotalCnt; ++nPos)
        {
            RectTransform rtfObj = m_sUI.sGen.rtfList.GetChild(nPos).GetComponent<RectTransform>();
            rtfObj.name = new StringBuilder(string.Empty).AppendFormat($"Item_{nPos}").ToString();
            rtfObj.anchoredPosition = pItemPos;
            rtfObj.localScale = Vector3.one;

            // Every card shares Select_Gen as its tap callback and receives the General at the
            // same index after sorting.
            rtfObj.GetComponent<GenCard>().Set_GanData(m_plistGen[nPos], true, new OneParamDelegate(Select_Gen));

            pItemPos += pItemIntv;
        }
    }
    /// <summary>
    /// 정렬 버튼
    /// </summary>
    /// <param name="nPos"></param>
    public void SortBtn(int nPos)
    {
        // Tapping the active sort button flips the direction (0 becomes 1, 1 becomes 0); tapping
        // another button keeps the current direction for the new mode.
        if ((int)m_eSort == nPos)
        {
            m_nOrder = 1 - m_nOrder;
        }
        PlayerPrefs.SetInt($"GenListSort_Order", m_nOrder);
        m_eSort = (ESortMode)nPos;
        PlayerPrefs.SetInt($"GenListSort", nPos);

        // Only sorts and rebinds; the card count is unchanged, so no prefab load is needed.
        Set_List();
    }
    /// <summary>
    /// 스킬 정보 설명
    /// </summary>
    /// <param name="nPos"></param>
    public void OnSkillDownEvent(int nPos)
    {
        // Adds the rect's left offset to the name's position to get its left edge as the popup's
        // x.
        float fWidth = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.x + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.x;
        // Position plus the rect's bottom offset plus its height gives the top edge of the skill
        // name as the popup's y.
        float fHeiget = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.y + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.y + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.height;

        // Without a selected mercenary the press shows nothing.
        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);
        if (pGen != null)
        {
            m_pMsg.Set_OneLineInfo(pGen.Get_SkillInfo(nPos), new Vector3(fWidth, fHeiget, 0));
        }
    }
    #endregion
}
