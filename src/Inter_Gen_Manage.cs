/*
 * Drives the general management screen. It copies the user's generals, leaving out those on the
 * market, into a working list, sorts that list by a mode and order stored in PlayerPrefs, and lays
 * out one GenCard per entry. It also shows the stats, skills and action buttons for the selected
 * general. The selection is kept only as a UID and is looked up through Search_Gen on each use, so
 * a general that no longer exists counts as no selection. Set_Active creates m_plistGen, which
 * BackCall and UI_Reset then depend on. Most action buttons must pass a tutorial click check
 * before they switch interface state and pass on the selected general.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Gen_Manage : Mgr, IInterEvent
{
    [System.Serializable]
    private struct SGenListUI
    {
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    [System.Serializable]
    private struct SBtnUI
    {
        public Button btn;
        public Image imgBG;
        public Text txtLabel;
    }

    [System.Serializable]
    private struct SGenName
    {
        public Text txtName;
        public Transform tfStar;
    }

    [System.Serializable]
    private struct SSkill
    {
        public Text txtLabel;
        public Text txtName;
    }

    [System.Serializable]
    private struct SGenStat
    {
        public Text txtStatLabel;
        public Text txtStatValue;
        public Text txtAddStat;
        public GageColor pGage;
    }

    [System.Serializable]
    private struct SNoneInfoUI
    {
        public GameObject objActive;
        public Text txtInfo;
    }

    [System.Serializable]
    private struct SSelectInfoUI
    {
        public GameObject objActive;
        public GenCard pCard;
        public SGenName sName;
        public SGenStat[] asStat;
        public SSkill[] asSkill;
        public TrList_Item pTrItem;
    }

    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SGenListUI sGen;
        public SNoneInfoUI sNone;
        public SSelectInfoUI sSelect;
        public SBtnUI[] asBtn;
        public Transform tfSortBtnList;
        public GameObject[] aobjTutoEff;
    }

    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// Working copy that holds references to the user's General objects. GenListSort reorders it in
    /// place, and card child i is filled from entry i.
    /// </summary>
    private List<General> m_plistGen;
    /// <summary>
    /// 0 means nothing is selected; Select_Gen stores 0 when it gets null.
    /// </summary>
    private long m_lSelectGenUID;

    //Sort
    private ESortMode m_eSort;
    /// <summary>
    /// Flipped between 0 and 1 by SortBtn through 1 - m_nOrder, and stored under
    /// "GenListSort_Order".
    /// </summary>
    private int m_nOrder;

    public void Set_Active()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(162));

        if (m_plistGen == null)
            m_plistGen = new List<General>();

        Set_Gen_List();

        // Both settings default to 0 when they have never been saved.
        m_nOrder = PlayerPrefs.GetInt("GenListSort_Order", 0);
        m_eSort = (ESortMode)PlayerPrefs.GetInt("GenListSort", 0);
        Set_SortBtnUI();

        StartCoroutine(Loading_GenList());
        // Runs before the coroutine has built any cards, so it only clears the selection and
        // highlights on whatever children the list already has.
        Select_Gen(null);

        m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, 0, true);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the list in the same frame, with no connect indicator, and keeps the current
    /// selection UID.
    /// </summary>
    public void BackCall()
    {
        Set_Gen_List();

        Load_List();
        Set_List();
        Set_UI();

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Refreshes the details and repositions the cards without filtering again or changing the
    /// number of prefab children, so the general count must not have changed.
    /// </summary>
    public void UI_Reset()
    {
        Set_UI();
        Set_List();
    }

    public void CloseBtn()
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, 1, true))
            return;

        m_pInter.Back_StateChange();
    }

    private void Set_Gen_List()
    {
        m_plistGen.Clear();

        // Walking backwards puts the working list in the reverse of the user's order before
        // sorting. Generals in the MARKET state are left out.
        for (int i = m_pUser.m_listGen.Count - 1; i > -1; i--)
        {
            if (m_pUser.m_listGen[i].m_eState == EGenState.MARKET)
                continue;
            
            m_plistGen.Add(m_pUser.m_listGen[i]);
        }
    }

    /// <summary>
    /// True only when a selected general has progressed; for example LV 1 with Exp 0 gives false,
    /// and LV 2 or any Exp gives true.
    /// </summary>
    public bool Check_Close()
    {
        General pGen = Get_SelectGen();
        return ((null != pGen) && ((pGen.m_nLV > 1) || (pGen.m_nExp > 0)));
    }

    public General Get_SelectGen()
    {
        return m_pUser.Search_Gen(m_lSelectGenUID);
    }

    /// <summary>
    /// Receives the general as an object from the GenCard callback. The tutorial key is m_nIdx *
    /// 10, so index 3 checks step 30, and null skips the check.
    /// </summary>
    void Select_Gen(object objGen)
    {
        General pGen = (General)objGen;

        if (pGen != null &&
            false == m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, pGen.m_nIdx * 10, true))
            return;

        m_pSnd.PlayEffSound(1);

        if (null == pGen)
            m_lSelectGenUID = 0;
        else
            m_lSelectGenUID = pGen.m_lUID;

        // Expects every list child to carry a GenCard with a general set, and marks only the card
        // whose UID matches.
        for (int i = m_sUI.sGen.rtfList.childCount - 1; i > -1; i--)
        {
            GenCard pCard = m_sUI.sGen.rtfList.GetChild(i).GetComponent<GenCard>();
            pCard.View_SelectMake(pCard.m_pGen.m_lUID == m_lSelectGenUID);
        }

        Set_UI();
    }

    /// <summary>
    /// Child i of the sort button list stands for ESortMode value i. The active button loses its
    /// gray material and shows its label followed by the order string; the others show only their
    /// label and turn gray.
    /// </summary>
    void Set_SortBtnUI()
    {
        for (int i = 0; i < m_sUI.tfSortBtnList.childCount; i++)
        {
            Image pImgBtn = m_sUI.tfSortBtnList.GetChild(i).GetComponent<Image>();
            CustomText pLabel = m_sUI.tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();

            if ((int)m_eSort == i)
            {
                pImgBtn.material = null;
                pLabel.text = new StringBuilder().AppendFormat("{0} {1}",
                                    m_pStr.Get_GenSortLabel(m_eSort), m_pStr.Get_OrderString(m_nOrder)).ToString();
            }
            else
            {
                pImgBtn.material = m_pRes.m_matGray;
                pLabel.text = m_pStr.Get_GenSortLabel((ESortMode)i);
            }
        }
    }

    void Set_UI()
    {
        //Setup Select Gen UI
        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);

        // Labels for buttons 0 to 2 come from messages 164 to 166, and button 3 uses 236.
        for (int i = 0; i < 3; i++)
            m_sUI.asBtn[i].txtLabel.text = m_pStr.Get_InterMsg(164 + i);

        m_sUI.asBtn[3].txtLabel.text = m_pStr.Get_InterMsg(236);

        // With no selection all four buttons are disabled and grayed, and the placeholder panel is
        // shown.
        if (null == pGen)
        {
            m_sUI.sNone.txtInfo.text = m_pStr.Get_InterMsg(167);
            m_sUI.sNone.objActive.SetActive(true);
            m_sUI.sSelect.objActive.SetActive(false);

            for (int i = 0; i < 4; i++)
            {
                m_sUI.asBtn[i].btn.enabled = false;
                m_sUI.asBtn[i].imgBG.material = m_pRes.m_matGray;
            }
        }
        else
        {
            m_sUI.sNone.objActive.SetActive(false);
            m_sUI.sSelect.objActive.SetActive(true);

            m_sUI.sSelect.pCard.Set_GanData(pGen, false);

            m_sUI.sSelect.sName.txtName.text = pGen.m_pTGen.strName;
            pGen.Set_StarUI(m_sUI.sSelect.sName.tfStar, true);

            for (int i = 0; i < 3; i++)
            {
                m_sUI.sSelect.asStat[i].txtStatLabel.text = m_pStr.Get_InterMsg(23 + i);

                int nStat = pGen.Get_Stat(i);
                int nAdd = pGen.Get_AddStat(i);

                // Shows the base value apart from the bonus. For a stat of 50 with an add of 8 it
                // shows "42" and "(+8)", while the gauge is filled with the full 50.
                m_sUI.sSelect.asStat[i].txtStatValue.text = new StringBuilder().Append(nStat - nAdd).ToString();

                if (0 == nAdd)
                    m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(false);
                else
                {
                    m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(true);
                    m_sUI.sSelect.asStat[i].txtAddStat.text = new StringBuilder().AppendFormat("(+{0})", nAdd).ToString();
                }

                m_sUI.sSelect.asStat[i].pGage.Set_Gage(nStat, m_pRes.m_nGenGageMax);
            }

            for (int i = 0; i < 2; i++)
            {
                m_sUI.sSelect.asSkill[i].txtLabel.text = m_pStr.Get_InterMsg(138 + i);
                m_sUI.sSelect.asSkill[i].txtName.text = pGen.Get_SkillName(i);
            }

            m_sUI.sSelect.pTrItem.Set_Data(m_pUser.Search_Tr(pGen.m_lTrUID));

            //Button
            m_sUI.asBtn[3].btn.enabled = (pGen.m_eState != EGenState.IDLE);
            m_sUI.asBtn[0].btn.enabled = false == pGen.IS_Max();
            m_sUI.asBtn[1].btn.enabled = pGen.IS_OverLimt();
            m_sUI.asBtn[2].btn.enabled = true;

            for (int i = 0; i < 4; i++)
                m_sUI.asBtn[i].imgBG.material = (m_sUI.asBtn[i].btn.enabled)? null : m_pRes.m_matGray;
        }

        //Tuto Effect Set;
        TutoData pTuto = m_pUser.m_pTuto;
        // During tutorial step 1, effect 0 marks the list when nothing is selected and effect 1
        // shows once a general is selected. Effect 2 belongs to step 2.
        m_sUI.aobjTutoEff[0].SetActive(pTuto.m_bISTuto && pTuto.m_ashTuto[1] == 1 && pGen == null);
        m_sUI.aobjTutoEff[1].SetActive(pTuto.m_bISTuto && pTuto.m_ashTuto[1] == 1 && pGen != null);
        m_sUI.aobjTutoEff[2].SetActive(pTuto.m_bISTuto && pTuto.m_ashTuto[1] == 2);
    }

    /// <summary>
    /// Shows the connect indicator, then yields one frame so it is drawn before the list is built
    /// in the same frame that follows.
    /// </summary>
    IEnumerator Loading_GenList()
    {
        m_pMsg.Start_Connect(true);
        yield return null;

        Load_List();
        Set_List();

        m_pMsg.Start_Connect(false);
    }

    void Load_List()
    {
        // Sized from the working list, because Set_List fetches children by position for each
        // entry and needs at least that many.
        m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab);
    }

    void Set_List()
    {
        // Taken before sorting; sorting only reorders entries.
        int nCount = m_plistGen.Count;

        //Sort
        GenListSort.ListSort(m_plistGen, m_eSort, m_nOrder);
        Set_SortBtnUI();

        // Spacing arguments of 10 and 10; the returned vector is the offset from one card to the
        // next.
        Vector3 vStep = m_pUtil.Set_List_Size(m_sUI.sGen.pScroll, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab, nCount,
                                10, 10, true, true);

        // Starts the first card at the list's left edge plus half a card plus 5. For a list 800
        // wide and cards 200 wide: (-800 + 200) * 0.5 + 5 = -295.
        Vector3 vInitPos = new Vector3((-m_sUI.sGen.rtfList.sizeDelta.x + m_sUI.sGen.rtfPrefab.sizeDelta.x) * 0.5f + 5.0f, 0.0f, 0.0f);

        //Tuto Check
        if (m_pUser.m_pTuto.m_bISTuto)
        {
            int nChildID = 0;
            for (int i = 0; i < nCount; i++)
            {
                if (m_plistGen[i].m_nIdx == 769)
                {
                    RectTransform rtf = m_sUI.sGen.rtfList.GetChild(nChildID).GetComponent<RectTransform>();
                    rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                    rtf.anchoredPosition = vInitPos;
                    m_sUI.aobjTutoEff[0].transform.position = rtf.position;
                    rtf.localScale = Vector3.one;

                    GenCard card = rtf.GetComponent<GenCard>();
                    card.Set_GanData(m_plistGen[i], true, Select_Gen);
                    card.View_SelectMake(m_plistGen[i].m_lUID == m_lSelectGenUID);

                    nChildID++;
                    vInitPos += vStep;
                    break;
                }
            }

            // Fills the following slots in sorted order, skipping index 769. nChildID tracks the
            // slot, while the name keeps the sorted index i.
            for (int i = 0; i < nCount; i++)
            {
                if(m_plistGen[i].m_nIdx == 769)
                    continue;

                RectTransform rtf = m_sUI.sGen.rtfList.GetChild(nChildID).GetComponent<RectTransform>();
                rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                rtf.anchoredPosition = vInitPos;
                rtf.localScale = Vector3.one;
                rtf.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);

                nChildID++;
                vInitPos += vStep;
            }
        }
        else
        {
            for (int i = 0; i < nCount; i++)
            {
                RectTransform rtf = m_sUI.sGen.rtfList.GetChild(i).GetComponent<RectTransform>();
                rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                rtf.anchoredPosition = vInitPos;
                rtf.localScale = Vector3.one;
                rtf.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);

                vInitPos += vStep;
            }
        }
    }

    /// <summary>
    /// Builds the anchor from the skill name's world position plus its rect offset and height,
    /// which gives the rect's top-left in world units. It shows the skill info there only if a
    /// general is selected.
    /// </summary>
    public void OnSkillDownEvent(int nPos)
    {
        float ax = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.x + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.x;
        float ay = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.y +
                    m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.y + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.height;

        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);

        if (null != pGen)
            m_pMsg.Set_OneLineInfo(pGen.Get_SkillInfo(nPos), new Vector3(ax, ay, 0.0f));
    }

    /// <summary>
    /// Tapping the mode that is already active reverses the order; switching to another mode keeps
    /// the current order. Both values are saved before Set_List sorts and repositions the cards.
    /// </summary>
    public void SortBtn(int nPos)
    {
        if ((int)m_eSort == nPos)
            m_nOrder = 1 - m_nOrder;

        m_pSnd.PlayEffSound(1);
        PlayerPrefs.SetInt("GenListSort_Order", m_nOrder);

        m_eSort = (ESortMode)nPos;
        PlayerPrefs.SetInt("GenListSort", nPos);

        Set_List();
        // Puts the highlight back after reordering. This goes through Select_Gen again, so it
        // repeats the sound and the tutorial check for the current selection.
        Select_Gen(m_pUser.Search_Gen(m_lSelectGenUID));
    }

    public void LvUpBtn()
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, 5, true))
            return;

        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);
        if (null == pGen)
            return;

        m_pInter.State_Change(EInterState.Inter_Gen_LvUp);
        // State_Change must have set m_tfNowInter to the level-up interface before this
        // GetComponent call.
        m_pInter.m_tfNowInter.GetComponent<Inter_Gen_LvUp>().Set_Gen(pGen);
    }

    /// <summary>
    /// The action depends on where the general is engaged: a building, the market or a corps. An
    /// IDLE general does nothing here, which matches button 3 being disabled for IDLE.
    /// </summary>
    public void CancelBtn()
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, 4, true))
            return;

        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);

        if (null == pGen)
            return;

        switch (pGen.m_eState)
        {
            case EGenState.BUILD:
                m_pSnd.PlayEffSound(1);

                // Cancels the first building, searching from the end, that holds this general, and
                // refreshes the screen only when the callback returns code 0.
                for (int i = m_pUser.m_listBuild.Count - 1; i > -1; i--)
                {
                    if (m_pUser.m_listBuild[i].m_lGenUID == m_lSelectGenUID)
                    {
                        m_pUser.m_listBuild[i].Gen_Cancel((nCode) => {
                            
                            if(nCode == 0)
                                UI_Reset();
                        });

                        break;
                    }
                }

                break;
            case EGenState.MARKET:
                m_pInter.State_Change(EInterState.Inter_Gen_Market);
                // Opens the market interface and switches it to tab 1.
                m_pInter.m_tfNowInter.GetComponent<Inter_Gen_Market>().TabBtn(1);
                break;
            case EGenState.CORPS0:
            case EGenState.CORPS1:
            case EGenState.CORPS2:
            case EGenState.CORPS3:
            case EGenState.CORPS4:
            case EGenState.CORPS5:
            case EGenState.CORPS6:
            case EGenState.CORPS7:
                // Corps states are taken to be numbered from 10, so CORPS0 maps to m_apCorps[0].
                int nPos = (int)pGen.m_eState - 10;

                m_pInter.State_Change(EInterState.Inter_Corps_List);
                m_pInter.m_tfNowInter.GetComponent<Inter_Corps_List>().Select_Corps(m_pUser.m_apCorps[nPos]);
                break;
        }
    }

    public void LimitUpBtn()
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, 6, true))
            return;

        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);

        if (null == pGen)
            return;

        m_pInter.State_Change(EInterState.Inter_Gen_OverLimit);
        m_pInter.m_tfNowInter.GetComponent<Inter_Gen_OverLimit>().Set_Gen(pGen);
    }

    public void AddStatBtn() 
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, 7, true))
            return;

        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);

        if (null == pGen)
            return;

        // Blocks with center message 97 only when no upgrades remain and the level is below the
        // maximum. For example, UpCnt 0 at LV 10 of 30 is blocked, while UpCnt 0 at the maximum
        // level goes on.
        if (pGen.m_byUpCnt == 0 && pGen.m_nLV < pGen.GetMaxLV())
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(97));
            return;
        }

        m_pInter.State_Change(EInterState.Inter_Gen_AddStat);
        m_pInter.m_tfNowInter.GetComponent<Inter_Gen_AddStat>().Set_Gen(pGen);
    }

    public void TrChangeBtn()
    {
        if (false == m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_MANAGE, 3, true))
            return;

        // Requires building type 12 to be at level 1 or higher. Otherwise it shows center message
        // 56, formatted with that building's name.
        if(m_pUser.Get_PossessBuildLV(12) < 1)
        {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(
                m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[12].strName).ToString());

            return;
        }

        m_pInter.State_Change(EInterState.Inter_Tr_Set);
        // Passes whatever Search_Gen returns for the current UID. This method does not check it
        // for null.
        m_pInter.m_tfNowInter.GetComponent<Inter_Tr_Set>().Set_GenData(m_pUser.Search_Gen(m_lSelectGenUID));
    }
}
