/*
 * Builds a popup for one research entry. Set_Active unpacks the caller's arguments and stores the
 * build, research kind, variant index and multiple flag. Set_UI then reads the current and next
 * level rows from the shared study table and fills the name, the level texts and three buttons.
 * When a next level exists, Set_Limit_List collects requirement entries and lays out one prefab
 * row per entry in a scroll list. YesBtn and EtcBtn must pass a tutorial click check before they
 * forward to the message manager, and Update shows the scroll arrow until the list nears its
 * bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;


public class Msg_Study_Info : Mgr, IMsgEvent
{
    [SerializeField] private SUI m_sUI;
    #region UI Child
    [System.Serializable]
    struct SNoneUI
    {
        public GameObject objActive;
        public Text txtInfo;
    }
    [System.Serializable]
    struct SActiveUI
    {
        public GameObject objActive;
        public Text txtNowInfo;
        public Text txtNextInfo;
        public GameObject objArrowActive;
        public Animator animArrow;
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
    [System.Serializable]
    struct SBtnUI
    {
        public Image imgBtn;
        public CustomText txtName;
        public CustomText txtLabel;
    }
    [System.Serializable]
    struct SUI
    {
        public Text txtStudyName;
        public Text txtStudyInfo;
        public SNoneUI sNone;
        public SActiveUI sActive;
        /// <summary>
        /// Set_UI addresses entries 0, 1 and 2 directly, so at least three buttons must be
        /// assigned.
        /// </summary>
        public SBtnUI[] asBtn;
    }
    #endregion
    private Build_Info m_pBuild;
    private EStudyKind m_eStudyKind;
    /// <summary>
    /// Second index into the study table and the user level arrays.
    /// </summary>
    private int m_byTwins;
    /// <summary>
    /// Read on every access, so it always reflects the user's stored level; every table lookup
    /// below is indexed by it.
    /// </summary>
    private int m_nLV { get { return m_pUser.m_abyUserStudyLv[(int)m_eStudyKind][m_byTwins]; } }
    /// <summary>
    /// Set from Set_Active's fourth argument; when false, skill-point research keeps button 1 gray
    /// and disabled.
    /// </summary>
    private bool m_bMuitipleON = true;

    /// <summary>
    /// Argument layout is [0] Build_Info, [1] EStudyKind, [2] boxed sbyte, [3] bool. Element 2 is
    /// unboxed as sbyte, so a boxed int there throws InvalidCastException. A null build skips the
    /// building entries in Set_Limit_List.
    /// </summary>
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pBuild = (Build_Info)aobjValue[0];
        m_eStudyKind = (EStudyKind)aobjValue[1];
        m_byTwins = (sbyte)aobjValue[2];
        m_bMuitipleON = (bool)aobjValue[3];
        m_sUI.sActive.animArrow.Play("Tip_Arrow");
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        TStudyDataValue pnowData = null;
        TStudyDataValue pnextData = null;
        // Row for the current level; the per-variant array is indexed by level, so level n reads
        // element n.
        pnowData = m_pTool.m_apStudy[(int)m_eStudyKind].m_apData[m_byTwins][m_nLV];
        // A next row exists only below the last index. With 5 rows, level 3 reads row 4 as next,
        // while level 4 leaves pnextData null and the max-level layout is used.
        if (m_nLV < m_pTool.m_apStudy[(int)m_eStudyKind].m_apData[m_byTwins].Length - 1)
        {
            pnextData = m_pTool.m_apStudy[(int)m_eStudyKind].m_apData[m_byTwins][m_nLV + 1];
        }

        // Name and description come from the current row, falling back to the next row.
        if (pnowData != null)
        {
            m_sUI.txtStudyName.text = pnowData.strName;
            m_sUI.txtStudyInfo.text = pnowData.strInfo;
        }
        else if (pnextData != null)
        {
            m_sUI.txtStudyName.text = pnextData.strName;
            m_sUI.txtStudyInfo.text = pnextData.strInfo;
        }

        StringBuilder strBuilder = new StringBuilder();
        // These stay zero unless the cash branch fills them, so the max-level case shows zero cost
        // and time on the shared labels at the end.
        int nCash = 0;
        int nTime = 0;
        // USER_DOMESTIC and USER_WAR research is paid with skill points; every other kind uses cash and
        // time.
        bool bSkillPointStudy = ((m_eStudyKind == EStudyKind.USER_DOMESTIC || m_eStudyKind == EStudyKind.USER_WAR)) ? true : false;

        // Max level: only the summary panel is shown and the action buttons are grayed out.
        if (pnextData == null)
        {
            m_sUI.sNone.objActive.SetActive(true);
            m_sUI.sActive.objActive.SetActive(false);

            strBuilder.AppendFormat("Lv. {0}\n", m_nLV);
            strBuilder.Append(m_pStr.Get_InterMsg(155));
            strBuilder.Append("\n");
            strBuilder.Append(pnowData.Get_ValueString());
            strBuilder.Append("\n");
            strBuilder.Append(m_pStr.Get_InterMsg(154));
            m_sUI.sNone.txtInfo.text = strBuilder.ToString();

            // Skill-point research shows only button 2, grayed. Cash research shows buttons 0 and
            // 1 grayed, with their Button components disabled so clicks do nothing.
            if (bSkillPointStudy == true)
            {
                m_sUI.asBtn[0].imgBtn.gameObject.SetActive(false);
                m_sUI.asBtn[1].imgBtn.gameObject.SetActive(false);
                m_sUI.asBtn[2].imgBtn.gameObject.SetActive(true);
                m_sUI.asBtn[2].imgBtn.material = m_pRes.m_matGray;
            }
            else
            {
                m_sUI.asBtn[0].imgBtn.gameObject.SetActive(true);
                m_sUI.asBtn[1].imgBtn.gameObject.SetActive(true);
                m_sUI.asBtn[2].imgBtn.gameObject.SetActive(false);
                m_sUI.asBtn[0].imgBtn.material = m_pRes.m_matGray;
                m_sUI.asBtn[0].imgBtn.GetComponent<Button>().enabled = false;
                m_sUI.asBtn[1].imgBtn.material = m_pRes.m_matGray;
                m_sUI.asBtn[1].imgBtn.GetComponent<Button>().enabled = false;
            }
        }
        else
        {
            // A next level exists: the active panel gets the current and next level texts and the
            // requirement list.
            m_sUI.sNone.objActive.SetActive(false);
            m_sUI.sActive.objActive.SetActive(true);

            strBuilder.AppendFormat("Lv. {0}\n", m_nLV);
            strBuilder.Append(m_pStr.Get_InterMsg(155));
            strBuilder.Append("\n");
            // With no current row, the current value is shown as 0.
            if (pnowData == null)
            {
                strBuilder.Append(0);
            }
            else
            {
                strBuilder.Append(pnowData.Get_ValueString());
            }
            m_sUI.sActive.txtNowInfo.text = strBuilder.ToString();

            // Empties the builder for the next-level text while reusing its buffer.
            strBuilder.Length = 0;
            strBuilder.AppendFormat("Lv. {0}\n", m_nLV + 1);
            strBuilder.Append(m_pStr.Get_InterMsg(101));
            strBuilder.Append("\n");
            strBuilder.Append(pnextData.Get_ValueString());
            m_sUI.sActive.txtNextInfo.text = strBuilder.ToString();

            Set_Limit_List();

            // Skill-point research: buttons 0 and 1 are shown and button 1 is re-enabled. Both
            // gray out when the user has no skill points. The branch returns early, so the cash
            // and time labels at the end are not applied.
            if (bSkillPointStudy)
            {
                m_sUI.asBtn[0].imgBtn.gameObject.SetActive(true);
                m_sUI.asBtn[1].imgBtn.gameObject.SetActive(true);
                m_sUI.asBtn[1].imgBtn.material = null;
                m_sUI.asBtn[1].imgBtn.GetComponent<Button>().enabled = true;
                m_sUI.asBtn[0].txtName.text = new StringBuilder().AppendFormat("{0} x{1}",
                    m_pStr.Get_InterMsg(459), m_pUser.m_nSkillPoint).ToString();
                m_sUI.asBtn[0].txtName.enabled = false;

                if (m_pUser.m_nSkillPoint < 1)
                {
                    m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(412);
                    m_sUI.asBtn[0].imgBtn.material = m_pRes.m_matGray;
                    m_sUI.asBtn[1].imgBtn.material = m_pRes.m_matGray;
                }
                else
                {
                    m_sUI.asBtn[0].txtLabel.text = string.Empty;
                    m_sUI.asBtn[0].imgBtn.material = null;
                }
                m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(158);
                m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(746);

                // Button 2's image and label are hidden while its name text stays enabled, leaving
                // only the skill point count visible.
                m_sUI.asBtn[2].txtName.enabled = true;
                m_sUI.asBtn[2].txtName.text = new StringBuilder().AppendFormat("{0} x{1}",
                    m_pStr.Get_InterMsg(459), m_pUser.m_nSkillPoint).ToString();
                m_sUI.asBtn[1].txtName.enabled = false;
                m_sUI.asBtn[2].imgBtn.enabled = false;
                m_sUI.asBtn[2].txtLabel.enabled = false;

                // With the multiple option off, button 1 stays gray and unclickable even when
                // points are available.
                if (m_bMuitipleON == false)
                {
                    m_sUI.asBtn[1].imgBtn.material = m_pRes.m_matGray;
                    m_sUI.asBtn[1].imgBtn.GetComponent<Button>().enabled = false;
                }
                return;
            }
            else
            {
                // Cash research: buttons 0 and 1 get normal material and become clickable. Cost
                // comes from the current row, and time comes from m_pMula.
                m_sUI.asBtn[0].imgBtn.gameObject.SetActive(true);
                m_sUI.asBtn[1].imgBtn.gameObject.SetActive(true);
                m_sUI.asBtn[2].imgBtn.gameObject.SetActive(false);
                m_sUI.asBtn[0].imgBtn.material = null;
                m_sUI.asBtn[0].imgBtn.GetComponent<Button>().enabled = true;
                m_sUI.asBtn[1].imgBtn.material = null;
                m_sUI.asBtn[1].imgBtn.GetComponent<Button>().enabled = true;

                nCash = pnowData.Get_Cash();
                nTime = m_pMula.Get_StudyTime(pnowData);
            }

        }

        // Reached by cash research and by the max-level case; button 0 shows the cost and button 1
        // shows the formatted study time.
        m_sUI.asBtn[0].txtName.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_InterMsg(96)).ToString();
        m_sUI.asBtn[0].txtLabel.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(nCash)).ToString();
        // Cost text turns red when total cash is below the cost, e.g. 900 cash against a cost of
        // 1,000.
        m_sUI.asBtn[0].txtLabel.color = (m_pUser.Get_TotalCash() < nCash ? Color.red : Color.white);

        m_sUI.asBtn[1].txtName.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, nTime)).ToString();
        m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(158);

        m_sUI.asBtn[2].txtLabel.text = m_pStr.Get_InterMsg(158);
    }

    /// <summary>
    /// Collects requirement entries in a fixed order: building state, building level, prerequisite
    /// research, then prices. It then fills one prefab row per entry and sizes the list to fit.
    /// </summary>
    private void Set_Limit_List()
    {
        // Reads the row at the current level m_nLV, the same row Set_UI uses as current.
        TStudyDataValue pNextData = m_pTool.m_apStudy[(int)m_eStudyKind].m_apData[m_byTwins][m_nLV];
        List<Build_Study_Limit_Info> listInfo = new List<Build_Study_Limit_Info>();
        Build_Study_Limit_Info pInfo;

        #region Process List

        if(m_pBuild != null)
        {
            // Only the UPGRADE and PLAY states add an entry.
            switch (m_pBuild.m_eState)
            {

                case EBuildState.UPGRADE:
                    pInfo = new Build_Study_Limit_Info();
                    pInfo.m_eType = EBuild_Study_Limit_Info.BUILD_UPGRADE;
                    pInfo.m_pBuild = m_pBuild;
                    pInfo.m_pStudy = pNextData;
                    listInfo.Add(pInfo);

                    break;

                case EBuildState.PLAY:
                    pInfo = new Build_Study_Limit_Info();
                    pInfo.m_eType = EBuild_Study_Limit_Info.STUDY;
                    pInfo.m_pBuild = m_pBuild;
                    // The build's value fields index the table in the same order as elsewhere:
                    // m_nValue1 as kind, m_nValue3 as variant and m_nValue2 as level.
                    pInfo.m_pStudy = m_pTool.m_apStudy[m_pBuild.m_nValue1].m_apData[m_pBuild.m_nValue3][m_pBuild.m_nValue2];
                    listInfo.Add(pInfo);
                    break;
            }
        }

        // A positive building level requirement adds one BUILD_LIMIT entry.
        if (pNextData.byBuildLV > 0)
        {
            pInfo = new Build_Study_Limit_Info();
            pInfo.m_eType = EBuild_Study_Limit_Info.BUILD_LIMIT;
            pInfo.m_pBuild = m_pBuild;
            pInfo.m_pStudy = pNextData;
            listInfo.Add(pInfo);
        }

        int i;
        bool bStudy = true;
        // bStudy becomes false only if at least one of the four prerequisite slots requires level
        // 1 or more.
        for (i = 0; i < 4; i++)
        {
            if (pNextData.abyPrecedeStudyLV[i] < 1) continue;
            bStudy = false;
            break;
        }
        if (bStudy == false)
        {
            // Finds the first slot whose prerequisite the user already meets, checking that study
            // number within the same kind. It adds one STUDY_LIMIT entry for that slot and stops.
            for (i = 0; i < 4; i++)
            {
                int skStudyNo = pNextData.ashPrecedeStudy[i];
                int byStudyLv = pNextData.abyPrecedeStudyLV[i];
                if(byStudyLv < 1 || m_pUser.m_abyUserStudyLv[(int)m_eStudyKind][skStudyNo] < byStudyLv) continue;
                bStudy = true;
                pInfo = new Build_Study_Limit_Info();
                pInfo.m_eType = EBuild_Study_Limit_Info.STUDY_LIMIT;
                pInfo.m_pBuild = m_pBuild;
                pInfo.m_pStudy = pNextData;
                pInfo.m_nNo = i;
                listInfo.Add(pInfo);
                break;
            }
        }

        // If no prerequisite is met, each slot with a required level adds its own entry, e.g.
        // slots 0 and 2 give two entries.
        if (bStudy == false)
        {
            for (i = 0; i < 4; i++)
            {
                if (pNextData.abyPrecedeStudyLV[i] > 0)
                {
                    pInfo = new Build_Study_Limit_Info();
                    pInfo.m_eType = EBuild_Study_Limit_Info.STUDY_LIMIT;
                    pInfo.m_pBuild = m_pBuild;
                    pInfo.m_pStudy = pNextData;
                    pInfo.m_nNo = i;
                    listInfo.Add(pInfo);
                }
            }
        }
        // Each of the four price slots with a positive amount adds a PRICE entry that carries its
        // slot index.
        for (i = 0; i < 4; i++)
        {
            if (pNextData.alPrice[i] > 0)
            {
                pInfo = new Build_Study_Limit_Info();
                pInfo.m_eType = EBuild_Study_Limit_Info.PRICE;
                pInfo.m_pBuild = m_pBuild;
                pInfo.m_pStudy = pNextData;
                pInfo.m_nNo = i;
                listInfo.Add(pInfo);
            }
        }

        #endregion

        #region List Data Setting

        int nCnt = listInfo.Count;
        // The loop below reads children 0 to nCnt-1 of rtfList, so at least that many must exist
        // after this call.
        m_pUtil.Load_Prefab_List(nCnt, m_sUI.sActive.rtfList, m_sUI.sActive.rtfPrefab);

        int nMaxRow = nCnt;
        float fStartX = -m_sUI.sActive.rtfPrefab.sizeDelta.x * 0.5f;
        // Rows start 5% of a prefab height below the top and step down one prefab height each. The
        // list height is the prefab height times the row count, e.g. 4 rows of 80 give 320.
        float fStartY = -m_sUI.sActive.rtfPrefab.sizeDelta.y * 0.05f;
        float fPrefabX = m_sUI.sActive.rtfPrefab.sizeDelta.x;
        float fPrefabY = m_sUI.sActive.rtfPrefab.sizeDelta.y;
        m_sUI.sActive.rtfList.sizeDelta = new Vector2(m_sUI.sActive.rtfList.sizeDelta.x, m_sUI.sActive.rtfPrefab.sizeDelta.y * nMaxRow);

        int n = 0;
        for (i = 0; i < nMaxRow; i++)
        {
            fStartX = -m_sUI.sActive.rtfPrefab.sizeDelta.x * 0.5f;
            RectTransform rtfItem = m_sUI.sActive.rtfList.GetChild(n).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.anchoredPosition = new Vector2(0, fStartY);
            rtfItem.localScale = Vector3.one;

            Study_Info_Limit_List_Item pItem = rtfItem.GetComponent<Study_Info_Limit_List_Item>();
            pItem.Set_Data(listInfo[n]);
            n++;

            fStartX += fPrefabX;
            fStartY -= fPrefabY;
        }
        #endregion

        RectTransform rtf = m_sUI.sActive.pScroll.GetComponent<RectTransform>();
        // Scrolling is enabled only when the list is taller than the scroll view; otherwise the
        // arrow and scrollbar are hidden.
        m_sUI.sActive.pScroll.enabled = (m_sUI.sActive.rtfList.sizeDelta.y > rtf.rect.height);
        if (!m_sUI.sActive.pScroll.enabled)
        {
            m_sUI.sActive.objArrowActive.SetActive(false);
            m_pUtil.Set_Active_Scrollbar(m_sUI.sActive.pScroll, false);
        }

        m_sUI.sActive.rtfList.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// The tutorial id is 10000, plus 1000 per kind index, plus the variant; e.g. kind 2, variant 1
    /// gives 12001. A false result blocks the click.
    /// </summary>
    public void YesBtn()
    {
        if (m_pUser.m_pTuto.Click_Check(ETuto_Check.STUDY, 10000 + (1000 * (int)m_eStudyKind) + m_byTwins, true) == false)
        {//튜토리얼 진행일때 체크하게 해준다.
            return;
        }
        m_pMsg.YesBtn();
    }

    /// <summary>
    /// Same check with base 20000, so this button's ids never collide with YesBtn's.
    /// </summary>
    public void EtcBtn()
    {
        if (m_pUser.m_pTuto.Click_Check(ETuto_Check.STUDY, 20000 + (1000 * (int)m_eStudyKind) + m_byTwins, true) == false)
        {//튜토리얼 진행일때 체크하게 해준다.
            return;
        }
        m_pMsg.EtcBtn();
    }


    /// <summary>
    /// Runs every frame: the arrow shows until the list is scrolled into its bottom tenth
    /// (normalized position below 0.1).
    /// </summary>
    private void Update()
    {
        if (m_sUI.sActive.pScroll.verticalNormalizedPosition < 0.1f)
        {
            m_sUI.sActive.objArrowActive.SetActive(false);
        }
        else
        {
            m_sUI.sActive.objArrowActive.SetActive(true);
        }
    }
}
