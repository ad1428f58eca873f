/*
 * Lets the player pick one of their generals for the building on a tile, then assign it, cancel
 * the current one, or open the Inter_Tr_Set interface for it. Set_Info must run first: it stores
 * the tile that the m_pBuild and m_pTBuild properties read, copies the user's generals into
 * m_plistGen, restores the saved sort from PlayerPrefs and starts the coroutine that builds the
 * card list. Card clicks, sort buttons and button callbacks all pass through Select_Gen, which
 * records m_lSelectGenUID, marks the matching card and calls Set_UI. Set_UI redraws the detail
 * panel against the building's current general.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class Inter_Build_GenSet : Mgr, IInterEvent
{
    #region Serialize

    #region UI

    [Serializable]
    private struct SBtnUI
    {
        public Image imgBtn;

        public Text txtLabel;
    }

    [Serializable]
    private struct SGenListUI
    {
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    [Serializable]
    private struct SGenName
    {
        public Text txtName;
        public Transform tfStar;
    }

    [Serializable]
    private struct SGenStat
    {
        public Image imgUseCheck;

        public Text txtStatLabel;

        public Text txtStatValue;
        public Text txtAddStat;
        public GageColor pGage;

        public Image imgCompareMark;
    }

    [Serializable]
    private struct SNoneInfoUI
    {
        public GameObject objActive;
        public Text txtInfo;
    }

    /// <summary>
    /// Detail panel for the selected general; Set_UI indexes asStat 0 to 2, asSkill 0 and 1, and
    /// acolUse 0 and 1, so each array needs at least that many entries.
    /// </summary>
    [Serializable]
    private struct SSelectInfoUI
    {
        public GameObject objActive;
        
        public GenCard pCard;

        public SGenName sName;
        public SGenStat[] asStat;

        public SSkill[] asSkill;

        public TrList_Item pTrItem;

        public Color[] acolUse;
    }

    [Serializable]
    private struct SSkill
    {
        public Text txtLabel;
        public Text txtName;
    }

    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public SGenListUI sGen;
        public SNoneInfoUI sNone;
        public SSelectInfoUI sSelect;

        /// <summary>
        /// Child i of this transform is the button for ESortMode value i, and Set_SortBtnUI relies
        /// on that order.
        /// </summary>
        public Transform tfSortBtnList;

        public SBtnUI[] asSetBtn;
    }

    #endregion

    #endregion


    #region Field

    [SerializeField] private SUI m_sUI;



    private TileInfo m_pTile;

    /// <summary>
    /// Working copy of the user's generals, created once and cleared on each Set_Info; sorting
    /// reorders only this copy, and card i shows entry i.
    /// </summary>
    private List<General> m_plistGen = null;
    /// <summary>
    /// UID of the selected general; 0 means none, which GenSettingBtn rejects through its below-1
    /// check.
    /// </summary>
    private long m_lSelectGenUID = 0;

    private ESortMode m_eSort = ESortMode.GRADE;
    /// <summary>
    /// Sort direction, held at 0 or 1 because SortBtn flips it with 1 - m_nOrder.
    /// </summary>
    private int m_nOrder = 0;

    #endregion


    #region IInterEvent implementation

    public void Set_Active()
    {
    }

    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    #endregion


    #region Property

    /// <summary>
    /// Both properties read through m_pTile, so they throw until Set_Info has stored a tile.
    /// </summary>
    private Build_Info m_pBuild
    {
        get { return m_pTile.m_pBuild; }
    }

    private TBuildData m_pTBuild
    {
        get { return m_pBuild.m_pTData; }
    }

    #endregion


    #region Event

    public void Set_Info(TileInfo pTile)
    {
        m_pTile = pTile;

        m_sUI.pTitle.Set_Title(m_pBuild.m_pTData.strName);

        if (m_plistGen == null)
            m_plistGen = new List<General>();
        // Entries are copied in reverse, so before sorting index 0 holds the user's last general.
        m_plistGen.Clear();

        for (int i = m_pUser.m_listGen.Count - 1; i > -1; i--)
            m_plistGen.Add(m_pUser.m_listGen[i]);

        // A missing key yields 0 for both the order and the ESortMode value.
        m_nOrder = PlayerPrefs.GetInt("GenListSort_Order", 0);
        m_eSort = (ESortMode)PlayerPrefs.GetInt("GenListSort", 0);
        Set_SortBtnUI();
        // The coroutine builds the list a frame later, so the Select_Gen call below runs first
        // against the cards already present; the coroutine marks the selection again once the new
        // cards exist.
        StartCoroutine(Loading_GenList());
        
        // Starts with the building's assigned general selected; if none is found, Select_Gen
        // receives null and the selection becomes 0.
        Select_Gen(m_pUser.Search_Gen(m_pBuild.m_lGenUID));

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Takes object so it can be handed to GenCard.Set_GanData as the click callback in Set_List.
    /// </summary>
    void Select_Gen(object objGen)
    {
        General pGen = (General)objGen;

        m_pSnd.PlayEffSound(1);

        if (pGen == null)
            m_lSelectGenUID = 0;
        else
            m_lSelectGenUID = pGen.m_lUID;

        // Every card is toggled, so only cards whose general UID equals the selection show the
        // mark.
        for (int i = m_sUI.sGen.rtfList.childCount - 1; i > -1; i--)
        {
            GenCard pCard = m_sUI.sGen.rtfList.GetChild(i).GetComponent<GenCard>();
            pCard.View_SelectMake(pCard.m_pGen.m_lUID == m_lSelectGenUID);
        }

        Set_UI();
    }

    private void Set_SortBtnUI()
    {
        for (int i = m_sUI.tfSortBtnList.childCount - 1; i > -1; i--)
        {
            Image pImg = m_sUI.tfSortBtnList.GetChild(i).GetComponent<Image>();
            CustomText pTxt = m_sUI.tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();
            // The active sort gets normal material and the order text appended to its label; the
            // others get the gray material.
            if ((int)m_eSort == i)
            {
                pImg.material = null;
                pTxt.text = new StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_GenSortLabel((ESortMode)i), m_pStr.Get_OrderString(m_nOrder)).ToString();
            }
            else
            {
                pImg.material = m_pRes.m_matGray;
                pTxt.text = m_pStr.Get_GenSortLabel((ESortMode)i);
            }
        }
    }

    private void Set_UI()
    {
        // Both generals are looked up again by UID, so a selected general that can no longer be
        // found shows the empty panel.
        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);
        General pNowGen = m_pUser.Search_Gen(m_pBuild.m_lGenUID);

        if (pGen == null)
        {
            m_sUI.sNone.txtInfo.text = m_pStr.Get_InterMsg(134);
            m_sUI.sNone.objActive.SetActive(true);
            m_sUI.sSelect.objActive.SetActive(false);
        }
        else
        {
            m_sUI.sNone.objActive.SetActive(false);
            m_sUI.sSelect.objActive.SetActive(true);
            
            m_sUI.sSelect.pCard.Set_GanData(pGen);

            //Gen_Name
            m_sUI.sSelect.sName.txtName.text = pGen.m_pTGen.strName;
            pGen.Set_StarUI(m_sUI.sSelect.sName.tfStar, true);

            //Gen_Stat
            for (int i = 0; i < 3; i++)
            {
                // acolUse[1] marks stats that the building type uses, acolUse[0] the others.
                m_sUI.sSelect.asStat[i].imgUseCheck.color = m_sUI.sSelect.acolUse[m_pTBuild.Check_UseGenStat(i) ? 1 : 0];

                m_sUI.sSelect.asStat[i].txtStatLabel.text = m_pStr.Get_InterMsg(23 + i);

                int nStat = pGen.Get_Stat(i);
                int nAddStat = pGen.Get_AddStat(i);
                // The base value and the bonus are shown apart: a stat of 50 with a bonus of 8
                // shows 42 and (+8); with no bonus the bonus text is hidden.
                m_sUI.sSelect.asStat[i].txtStatValue.text = new StringBuilder().Append(nStat - nAddStat).ToString();
                if (nAddStat == 0)
                    m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(false);
                else
                {
                    m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(true);
                    m_sUI.sSelect.asStat[i].txtAddStat.text = new StringBuilder().AppendFormat("(+{0})", nAddStat).ToString();
                    
                }

                // The mark appears only when a current general exists and the totals differ: icon
                // 23 when the current general's stat is higher, icon 22 when the selected one's is
                // higher.
                if (pNowGen != null)
                {
                    int nNowStat = pNowGen.Get_Stat(i);
                    if (nNowStat == nStat)
                        m_sUI.sSelect.asStat[i].imgCompareMark.gameObject.SetActive(false);
                    else
                    {
                        m_sUI.sSelect.asStat[i].imgCompareMark.gameObject.SetActive(true);
                        m_sUI.sSelect.asStat[i].imgCompareMark.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 22 + (nNowStat > nStat ? 1 : 0));
                    }
                }
                else
                    m_sUI.sSelect.asStat[i].imgCompareMark.gameObject.SetActive(false);

                // The gauge uses the total, bonus included, scaled against the shared maximum.
                m_sUI.sSelect.asStat[i].pGage.Set_Gage(nStat, m_pRes.m_nGenGageMax);
            }

            //Gen_Skill
            for (int i = 0; i < 2; i++)
            {
                m_sUI.sSelect.asSkill[i].txtLabel.text = m_pStr.Get_InterMsg(138 + i);
                m_sUI.sSelect.asSkill[i].txtName.text = pGen.Get_SkillName(i);
            }

            //Gen_EquipTr
            m_sUI.sSelect.pTrItem.Set_Data(m_pUser.Search_Tr(pGen.m_lTrUID));
        }

        //Set_Btn
        m_sUI.asSetBtn[0].imgBtn.material = pNowGen == null ? m_pRes.m_matGray : null;
        // The first button was grayed just above when the building has no current general; both
        // labels are fixed text.
        m_sUI.asSetBtn[0].txtLabel.text = m_pStr.Get_InterMsg(236);
        m_sUI.asSetBtn[1].txtLabel.text = m_pStr.Get_InterMsg(237);
    }

    #region List

    /// <summary>
    /// Builds rtfList's children from rtfPrefab for m_plistGen.Count entries; Set_List then reads
    /// that many children by index.
    /// </summary>
    void Load_List()
    {
        m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab);
    }

    IEnumerator Loading_GenList()
    {
        // Start_Connect(true) and Start_Connect(false) bracket the rebuild, and the yield puts it
        // off by one frame.
        m_pMsg.Start_Connect(true);
        yield return null;

        Load_List();
        Set_List();
        for (int i = m_sUI.sGen.rtfList.childCount - 1; i > -1; i--)
        {
            GenCard pCard = m_sUI.sGen.rtfList.GetChild(i).GetComponent<GenCard>();
            pCard.View_SelectMake(pCard.m_pGen.m_lUID == m_lSelectGenUID);
        }
        m_pMsg.Start_Connect(false);
    }

    private void Set_List()
    {
        int nLen = m_plistGen.Count;

        // Sorting happens in place on m_plistGen, and the sort buttons are redrawn to match.
        GenListSort.ListSort(m_plistGen, m_eSort, m_nOrder);
        Set_SortBtnUI();

        Vector3 v3Distance = m_pUtil.Set_List_Size(m_sUI.sGen.pScroll, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab, nLen, 10, 10, true, true);

        // The first item sits at the list's left edge plus 5: a list 800 wide with a prefab 200
        // wide gives -(600) * 0.5 + 5 = -295.
        Vector3 v3Pos = new Vector3(((-(m_sUI.sGen.rtfList.sizeDelta.x - m_sUI.sGen.rtfPrefab.sizeDelta.x) * 0.5f) + 5f), 0f, 0f);

        for (int i = 0; i < nLen; i++)
        {
            RectTransform rtfIcon = m_sUI.sGen.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfIcon.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfIcon.anchoredPosition = v3Pos;
            rtfIcon.localScale = Vector3.one;

            // Each card is bound to its sorted entry, with Select_Gen as its click callback.
            rtfIcon.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);

            v3Pos += v3Distance;
        }
    }
    #endregion

    public void OnSkillDownEvent(int nPos)
    {
        // The rect's local left and top offsets are added to the world position, giving the
        // top-left corner of the skill name as the tooltip anchor.
        float x = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.x + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.x;
        float y = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.y + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.y + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.height;

        General pGen = m_pUser.Search_Gen(m_lSelectGenUID);
        
        // Nothing is shown when no general is selected.
        if (pGen != null)
            m_pMsg.Set_OneLineInfo(pGen.Get_SkillInfo(nPos), new Vector3(x, y));
    }
    
    public void SortBtn(int nPos)
    {
        // Pressing the active sort again flips the order; choosing another sort keeps the current
        // order.
        if ((int)m_eSort == nPos)
            m_nOrder = 1 - m_nOrder;

        m_pSnd.PlayEffSound(1);

        PlayerPrefs.SetInt("GenListSort_Order", m_nOrder);

        m_eSort = (ESortMode)nPos;
        PlayerPrefs.SetInt("GenListSort", nPos);
        Set_List();

        // Selecting again by the stored UID marks the right card after the reorder and redraws the
        // panel.
        Select_Gen(m_pUser.Search_Gen(m_lSelectGenUID));
    }

    #region Btn
    public void CancelBtn()
    {
        // A UID below 1 means the building has no general, so there is nothing to cancel.
        if (m_pBuild.m_lGenUID < 1)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(10));
            return;
        }

        // On code 0 the list is sorted again and the selection moves to whatever UID the building
        // now holds.
        m_pBuild.Gen_Cancel(delegate(int nCode)
        {
            if (nCode == 0)
            {
                Set_List();
                Select_Gen(m_pUser.Search_Gen(m_pBuild.m_lGenUID));
            }
        });
    }

    public void GenSettingBtn()
    {
        // Checks run in order: nothing selected, already assigned here, assigned elsewhere, then
        // Check_Build_Set_GenCP. The first that fails shows its message and stops.
        if (m_lSelectGenUID < 1)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(8));
            return;
        }

        if (m_lSelectGenUID == m_pBuild.m_lGenUID)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(13));
            return;
        }

        // 0 means the general is free. A negative result is a corps number, one-based and negated:
        // -1 reads m_apCorps[0] and -3 reads m_apCorps[2]. A positive result is a one-based tile
        // index: 5 reads tile 4. This building's own tile is passed in the same one-based form.
        int nIdx = m_pUser.Check_Use_Gen_Twins(m_lSelectGenUID, m_pBuild.m_nTileIdx+1);

        if(nIdx != 0)
        {
            StringBuilder sb = new StringBuilder();
            if (nIdx < 0)
            {
                nIdx *= -1;
                nIdx--;
                sb.AppendFormat(m_pStr.Get_CenterMsg(11), m_pUser.m_apCorps[nIdx].Get_Name());
            }
            else
            {
                nIdx -= 1;
                Build_Info pBuild = m_pUser.Get_TileBuildInfo(nIdx);
                sb.AppendFormat(m_pStr.Get_CenterMsg(11), pBuild.m_pTData.strName);
            }

            m_pMsg.Set_CenterMsg(sb.ToString());
            return;
        }

        if (!m_pUser.Check_Build_Set_GenCP(m_pBuild.m_lGenUID, m_lSelectGenUID))
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(12));
            return;
        }

        // The panel closes back only when the callback reports code 0.
        m_pBuild.Gen_Set(m_lSelectGenUID, delegate(int nCode) 
            {
                if(nCode == 0)
                    CloseBtn();
            });
    }

    public void TrChangeBtn()
    {
        // Requires building type 12 owned at level 1 or higher; the message names that building's
        // data entry.
        if (m_pUser.Get_PossessBuildLV(12) < 1)
        {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[12].strName).ToString());
            return;
        }

        // State_Change must come first, because m_tfNowInter is read afterwards to reach the new
        // Inter_Tr_Set; the general is looked up from m_lSelectGenUID, which may be 0.
        m_pInter.State_Change(EInterState.Inter_Tr_Set);
        m_pInter.m_tfNowInter.GetComponent<Inter_Tr_Set>().Set_GenData(m_pUser.Search_Gen(m_lSelectGenUID));
    }
    #endregion
    #endregion
}
