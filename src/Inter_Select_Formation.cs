/*
 * Lets the player pick a formation for a corps. Set_Data stores the corps, keeps only the
 * formations marked bView, preselects the one matching the corps' current formation and builds one
 * FormationList_Item row per formation. Clicking a row calls back into Select_Corps, which marks
 * that row and redraws the 12-cell troop grid. Set_Formation resets the corps, writes the chosen
 * formation's nIdx and opens, or goes back to, the troop setting screen with that corps. Tutorial
 * checks gate closing, selecting and confirming, and can block each of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Inter_Select_Formation : Mgr, IInterEvent
{
    [System.Serializable]
    private struct STroop
    {
        public Image imgTroopPos;
    }
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public Text txtFormationName;
        public Text txtFormationInfo;
        public Text txtCPValue;
        public STroop[] asTroop;

        public GameObject objTutoEff;
    }

    [SerializeField] private Sprite m_aspTroopBg = default;

    [SerializeField] private SUI m_sUI = default;

    [SerializeField] private ScrollRect m_pScroll = default;
    [SerializeField] private RectTransform m_rtfList = default;
    [SerializeField] private RectTransform m_rtfPrefab = default;

    private CorpsData m_pCorps;
    private int m_nSelectIdx;
    /// <summary>
    /// Visible formations in table order; m_nSelectIdx is a position in this list, not in the
    /// table.
    /// </summary>
    private List<TFormationData> m_plistFm = new List<TFormationData>();

    public void Set_Active() { }

    public void BackCall()
    {
        Set_CorpsList();
        gameObject.SetActive(true);
    }
    public void UI_Reset() => Set_CorpsList();
    public void CloseBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.SELECT_FORMATION, 2)) return;
        m_pInter.Back_StateChange();
    }
    public void Set_Data(CorpsData pVirtual)
    {
        m_pCorps = pVirtual;
        // The corps' formation value is matched against nIdx to find its position in the filtered
        // m_plistFm; the first entry is selected when none matches.
        m_nSelectIdx = 0;

        m_plistFm.Clear();
        for (int i = 0, cnt = m_pTool.m_apFormation.Length; i < cnt; ++i)
        {
            if (m_pTool.m_apFormation[i].bView)
            {
                if (m_pTool.m_apFormation[i].nIdx == m_pCorps.m_nFormation)
                    m_nSelectIdx = m_plistFm.Count;
                m_plistFm.Add(m_pTool.m_apFormation[i]);
            }
        }

        // The tutorial highlight is shown only while a tutorial is running.
        m_sUI.objTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto);

        Set_CorpsList();

        // Tutorial steps used on this screen: 0 on opening, 1 on confirm, 2 on close, and 10 plus
        // the row index on a row click, e.g. row 3 checks step 13.
        m_pUser.m_pTuto.Click_Check(ETuto_Check.SELECT_FORMATION, 0);
        gameObject.SetActive(true);
    }

    private void Set_TroopUI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(40));
        TFormationData pData = m_plistFm[m_nSelectIdx];

        m_sUI.txtFormationName.text = pData.strName;
        m_sUI.txtFormationInfo.text = pData.GetInfo();
        m_sUI.txtCPValue.text = new StringBuilder().Append(pData.Get_MaxCP()).ToString();

        // The grid has 12 cells. A cell whose attack type is 0 is grayed out and its four icon
        // children are hidden; otherwise Set_ArmyIcon fills in its icons. asTroop and aeAtkType
        // must each hold at least 12 entries.
        for (int i = 0; i < 12; ++i)
        {
            m_sUI.asTroop[i].imgTroopPos.sprite = m_aspTroopBg;
            if (pData.aeAtkType[i] == 0)
            {
                m_sUI.asTroop[i].imgTroopPos.material = m_pRes.m_matGray;
                for (int j = 0; j < 4; ++j)
                    m_sUI.asTroop[i].imgTroopPos.transform.GetChild(j).gameObject.SetActive(false);
            }
            else
            {
                m_sUI.asTroop[i].imgTroopPos.material = null;
                Set_ArmyIcon(m_sUI.asTroop[i].imgTroopPos.transform, pData.aeAtkType[i]);
            }
        }
    }

    /// <summary>
    /// Shows one icon for each army type 1 to 4 whose troop stat at this front is above zero. The
    /// icons are packed into the first children and then laid out in rows of two, 36 units apart.
    /// </summary>
    private void Set_ArmyIcon(Transform tfList, EAtkType eAtkType)
    {

        // Front value 1 for the NEAR attack type and 3 for any other type.
        int CorpsFront = eAtkType == EAtkType.NEAR ? 1 : 3;
        int nCnt = 0;

        for (int i = 0; i < 4; ++i)
        {
            tfList.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < 4; ++i)
        {
            if (m_pMula.Get_TroopStat(CorpsFront, (EArmyType)(i + 1), 1) > 0)
            {
                Transform tfChild = tfList.GetChild(nCnt);
                tfChild.gameObject.SetActive(true);
                Image imgIcon = tfChild.GetComponent<Image>();
                imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 30 + i);
                imgIcon.rectTransform.sizeDelta = new Vector2(35f, 35f);
                nCnt++;
            }
        }

        // Layout worked through: 1 icon sits at (0,0); 2 icons at (-18,0) and (18,0); 3 icons at
        // (-18,18), (18,18) and (0,-18); 4 icons form a 2x2 grid from (-18,18) to (18,-18).
        float fStartY = nCnt > 2 ? 18 : 0;
        float fStartX = nCnt > 1 ? -18 : 0;

        for (int j = 0; j < nCnt; ++j)
        {
            if (j == 2)
            {
                fStartY -= 36;
                fStartX = nCnt - 2 > 1 ? -18 : 0;
            }
            tfList.GetChild(j).GetComponent<RectTransform>().anchoredPosition = new Vector2(fStartX, fStartY);
            fStartX += 36f;
        }
    }

    private void Set_CorpsList()
    {
        int nListCnt = m_plistFm.Count;
        m_pUtil.Load_Prefab_List(nListCnt, m_rtfList, m_rtfPrefab);
        Vector3 vecDefHeight = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nListCnt, 5, 6);
        // The first row is moved down by the part of the prefab's height above its pivot, plus a
        // 5-unit gap, and each later row moves down by the returned step; e.g. height 100 with
        // pivot 0.5 gives y = -55.
        Vector3 vecListPos = new Vector3(0, -m_rtfPrefab.rect.height * m_rtfPrefab.pivot.y - 5f, 0);

        for (int i = 0; i < nListCnt; i++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.anchoredPosition = vecListPos;
            rtfTemp.localScale = Vector3.one;

            rtfTemp.GetComponent<FormationList_Item>().Set_Data(i, m_plistFm[i], Select_Corps);
            vecListPos -= vecDefHeight;
        }
        // Reapplies the stored selection after the rebuild, which also redraws the troop grid,
        // unless the tutorial check stops it.
        Select_Corps(m_nSelectIdx);
    }

    private void Select_Corps(object nIdx)
    {
        // The row callback passes the index boxed as an object, so it is cast back to int.
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.SELECT_FORMATION, 10 + (int)nIdx)) return;

        m_nSelectIdx = (int)nIdx;

        for (int i = m_rtfList.childCount - 1; i > -1; i--)
        {
            FormationList_Item pList = m_rtfList.GetChild(i).GetComponent<FormationList_Item>();
            pList.View_SelectMake(pList.m_nPos == m_nSelectIdx);
        }
        Set_TroopUI();
    }

    public void Set_Formation()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.SELECT_FORMATION, 1)) return;

        // The corps is reset with Init before its formation is set, and the troop setting screen
        // then receives it.
        m_pCorps.Init();

        m_pCorps.m_nFormation = m_plistFm[m_nSelectIdx].nIdx;
        // If the troop setting screen is already on the stack, the screen goes back to it;
        // otherwise it opens a new one. Either way, m_tfNowInter is expected to be that screen
        // afterwards.
        if (m_pInter.Search_State(EInterState.Inter_Troop_Setting))
        {
            m_pInter.Search_BackStateChange(EInterState.Inter_Troop_Setting);
        }
        else
        {
            m_pInter.State_Change(EInterState.Inter_Troop_Setting);
        }


        m_pInter.m_tfNowInter.GetComponent<Inter_Troop_Setting>().Set_Data(m_pCorps);
    }
}
