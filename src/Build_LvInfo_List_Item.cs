/*
 * Fills one row of a building's per-level table: column sizes, background tint, header titles for
 * the building's role, and the values from that role's upgrade data. Set_Data does all the work.
 * When nLv is below 1 it builds the header row: title backgrounds, localized labels and the
 * divider lines in rtfLineList. Otherwise it builds a data row from
 * pBuild.m_pTData.apUpgrade[nLv]. Get_ValueCnt sets how many middle columns a role has, so it must
 * match the number of columns each role's case writes. Header and data rows size their columns
 * with the same rule, so their columns line up.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance is one row, header or level. All its references are serialized and set in the
/// inspector.
/// </summary>
public class Build_LvInfo_List_Item : Mgr
{
    /// <summary>
    /// Row background. Its tint marks the building's current level and alternates between even and
    /// odd levels.
    /// </summary>
    [SerializeField] private Image m_imgBG;
    /// <summary>
    /// Text cells in left-to-right column order: level, the role's value columns, then power. It
    /// needs at least Get_ValueCnt + 2 entries, up to 6 for the four-value roles.
    /// </summary>
    [SerializeField] private Text[] m_atxtLabel;

    /// <summary>
    /// Shown only on the row for level 1, the first data row.
    /// </summary>
    [SerializeField] private GameObject m_objTopLine;
    /// <summary>
    /// Header cell backgrounds, one per column index. Only the header branch uses them, looping
    /// over the length of m_atxtLabel, so it must have at least that many entries.
    /// </summary>
    [SerializeField] private Image[] m_aimgTitleBg;

    /// <summary>
    /// Lays out columns by moving a running x position (fX) right by each column's width and
    /// bumping the column index. rtfLineList holds the vertical dividers. It defaults to null, but
    /// the header branch (nLv &lt; 1) reads its children, so header rows must pass it. Data rows
    /// index apUpgrade[nLv], and MAKE_ARMY also reads apUpgrade[nLv - 1].
    /// </summary>
    public void Set_Data(Build_Info pBuild, int nLv, RectTransform rtfLineList = null)
    {
        // Local, so each call starts with an empty builder. Only MAKE_ARMY's unit-name list uses
        // it.
        StringBuilder m_sb = new StringBuilder();
        // The row's own rect width is the space that the fixed and shared column widths split.
        Rect rcBG = GetComponent<RectTransform>().rect;
        // Adds the fixed level column and power column to the role's value columns. For example,
        // TROOP_ARMY_UP gives 4 + 2 = 6, and an unlisted role gives 0 + 2 = 2.
        int nInfoCnt = Get_ValueCnt(pBuild) + 2;
        // With only the two fixed columns (unlisted roles), each takes half the row. Otherwise the
        // level and power columns are fixed at 113 wide.
        float fW = (nInfoCnt < 3) ? rcBG.width * 0.5f : 113.0f;
        // Value columns share what remains equally. For a width of 800 and nInfoCnt 6: (800 - 226)
        // / 4 = 143.5 each. With two fixed columns there are no value columns, so fW2 is 0 and no
        // division by zero occurs.
        float fW2 = (nInfoCnt < 3) ? 0.0f : ((rcBG.width - (fW * 2.0f)) / (nInfoCnt - 2));
        // Running left edge of the next column. The header branch starts it at 2, the data branch
        // at 0.
        float fX = 0.0f;

        // Same hue in three alpha steps: fully opaque when nLv equals the building's own level
        // m_nLV, lighter on even levels, somewhat stronger on odd levels. This gives alternating
        // stripes, with the current level highlighted.
        if (m_imgBG != null)
            m_imgBG.color = (nLv == pBuild.m_nLV) ? new Color(1.0f, 0.7254902f, 0.0f, 1.0f) : ((nLv % 2) == 0) ? new Color(1.0f, 0.7254902f, 0.0f, 0.25882354f) : new Color(1.0f, 0.7254902f, 0.0f, 0.3764706f);
        // Only level 1 turns the top line on. The header row (nLv < 1) and every later level turn
        // it off.
        if (m_objTopLine != null)
            m_objTopLine.SetActive(nLv == 1);

        // Index shared by m_atxtLabel, m_aimgTitleBg and rtfLineList children. Each column written
        // increments it by one.
        int nValueIdx = 0;
        // Any level below 1 is treated as the header row. It shows localized titles instead of
        // numbers.
        if (nLv < 1)
        {
            // Starts 2 units in. Each title background is 4 narrower than its column, and each
            // divider sits 2 left of the next column edge, so a 2-unit gap surrounds every
            // divider.
            fX += 2.0f;
            // Shows exactly nInfoCnt title backgrounds and hides the rest, so a row reused for a
            // role with fewer columns doesn't keep old cells visible.
            for (int i = 0, nMax = m_atxtLabel.Length; i < nMax; i++) m_aimgTitleBg[i].gameObject.SetActive(i < nInfoCnt);
            // N columns need N - 1 dividers between them. With 6 columns, children 0 to 4 show and
            // any further children hide.
            for (int i = 0, nMax = rtfLineList.childCount; i < nMax; i++) rtfLineList.GetChild(i).gameObject.SetActive(i < (nInfoCnt - 1));
            // Level column title. Only the background's width is set here, and only the label's
            // position is set.
            m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
            // Label id 0 is the level column title. The role-specific titles below use other ids
            // from the same lookup.
            m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(0);
            m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
            // After this, fX points at the right edge of the level column, e.g. 2 + 113 = 115.
            fX += fW;
            // Divider 0 sits 2 left of the column edge: 115 - 2 = 113 in the example above.
            rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
            nValueIdx++;
            #region Value 2
            // nInfoCnt is Get_ValueCnt + 2, so this block runs for every role. An unlisted role
            // matches no case and adds no columns, so the power title follows the level title
            // directly.
            if (nInfoCnt > 0)
            {
                switch (pBuild.m_pTData.eRole)
                {
                    // Each case writes as many title columns as Get_ValueCnt returns for that
                    // role. Each column gets a background of fW2 - 4 at fX, a label id, and a
                    // divider at its right edge.
                    case EBuildRole.MAIN:
                        {
                            m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                            m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(2);
                            fX += fW2;
                            rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                            nValueIdx++;

                            m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                            m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(3);
                            fX += fW2;
                            rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                            nValueIdx++;
                        }
                        break;
                    // Four value columns with consecutive label ids 5 to 8, matching the four
                    // anValue entries shown on data rows.
                    case EBuildRole.TROOP_ARMY_UP:
                        for (int i = 0; i < 4; i++)
                        {
                            m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                            m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(5 + i);
                            fX += fW2;
                            rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                            nValueIdx++;
                        }
                        break;
                    // Same layout as TROOP_ARMY_UP, using label ids 14 to 17.
                    case EBuildRole.SHIELD_RES:
                        for (int i = 0; i < 4; i++)
                        {
                            m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                            m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(14 + i);
                            fX += fW2;
                            rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                            nValueIdx++;
                        }
                        break;
                    // The two MAKE_ARMY columns have unequal widths. The first shrinks by 80 and
                    // the second grows by 80, so together they still use 2 × fW2.
                    case EBuildRole.MAKE_ARMY:
                        // For example, a shared width of 287 becomes 207 for the first column. The
                        // data branch applies the same steps, so the header stays aligned with the
                        // values.
                        fW2 -= 80.0f;
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(9);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;

                        // Adds 160 to undo the earlier -80 and then widen by 80: 207 + 160 = 367.
                        // The change to fW2 stays within this call, and the power column uses fW,
                        // so it is unaffected.
                        fW2 += 160.0f;
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(10);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    // Two title columns with label ids 11 and 35.
                    case EBuildRole.GUILD_SUPPORT:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(11);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;

                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(35);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.CURE_INJURY:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(12);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;

                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(13);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.GATHER_ARMY:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(18);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.TR_MANAGE:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(19);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.GEN_MANAGE:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(20);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.GEN_TRADE:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(21);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.CASTLE_GATE:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(22);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.SCOUT_TOWER:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(23);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    // The title ids depend on the building's produced kind, read from the level-0
                    // upgrade entry's first value rather than from any level row.
                    case EBuildRole.PRODUCT:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        // With v = apUpgrade[0].anValue[0], the first title is id 24 + v and the
                        // second is id 28 + v. For v = 1 that gives ids 25 and 29.
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(24 + pBuild.m_pTData.apUpgrade[0].anValue[0]);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;

                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(28 + pBuild.m_pTData.apUpgrade[0].anValue[0]);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.FIRSTAID_FIEF:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(32);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                    case EBuildRole.TRANING_ARMY:
                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(33);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;

                        m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2 - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
                        m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(34);
                        fX += fW2;
                        rtfLineList.GetChild(nValueIdx).GetComponent<RectTransform>().anchoredPosition = new Vector2(fX - 2.0f, 0.0f);
                        nValueIdx++;
                        break;
                }
            }
            #endregion
            #region 권장 전투력
            // The power title is the last column, uses the fixed width fW, and gets no divider
            // after it.
            m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta = new Vector2(fW - 4.0f, m_aimgTitleBg[nValueIdx].rectTransform.sizeDelta.y);
            m_aimgTitleBg[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
            m_atxtLabel[nValueIdx].text = m_pStr.Get_Build_LvInfo_Label(1);
            #endregion
        }
        else
        {
            // Data rows show or hide the text cells themselves by column count. The title
            // backgrounds and dividers are handled only by the header branch.
            for (int i = 0, nMax = m_atxtLabel.Length; i < nMax; i++) m_atxtLabel[i].gameObject.SetActive(i < nInfoCnt);
            // Data cells take the full column width, without the 4-unit inset the header
            // backgrounds use.
            m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
            // The level number is shown as is in the first column.
            m_atxtLabel[nValueIdx].text = nLv.ToString();
            m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
            fX += fW;
            nValueIdx++;
            #region Value
            // Always true, as in the header. Each case writes the same number of cells as its
            // header case, and the values come from apUpgrade[nLv].anValue.
            if (nInfoCnt > 0)
            {
                switch (pBuild.m_pTData.eRole)
                {
                    // First value shown as a plain number. The second is stored in tenths and
                    // shown as a percentage.
                    case EBuildRole.MAIN:
                        {
                            m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                            m_atxtLabel[nValueIdx].text = pBuild.m_pTData.apUpgrade[nLv].anValue[0].ToString();
                            m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            fX += fW2;
                            nValueIdx++;

                            m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                            // Multiplying by 0.1M keeps the result exact in decimal: a stored 125
                            // becomes 12.5 before it is formatted to one decimal and followed by
                            // "%".
                            m_atxtLabel[nValueIdx].text = $"{m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[1] * 0.1M, 1)}%";
                            m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            fX += fW2;
                            nValueIdx++;
                        }
                        break;
                    case EBuildRole.TROOP_ARMY_UP:
                        for (int i = 0; i < 4; i++)
                        {
                            m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                            m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[i]);
                            m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            fX += fW2;
                            nValueIdx++;
                        }
                        break;
                    case EBuildRole.SHIELD_RES:
                        for (int i = 0; i < 4; i++)
                        {
                            m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                            m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[i]);
                            m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                            fX += fW2;
                            nValueIdx++;
                        }
                        break;
                    // Repeats the header's -80 / +160 width change so the two data cells line up
                    // with their titles.
                    case EBuildRole.MAKE_ARMY:
                        // The first cell shows anValue[0] with a leading "+".
                        fW2 -= 80.0f;
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = $"+{m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[0])}";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;

                        // The second cell lists unit names, and only on levels where anValue[1]
                        // goes up compared with the level before.
                        fW2 += 160.0f;
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        // Compares with the previous level's entry. Because nLv is at least 1
                        // here, apUpgrade[nLv - 1] is at least index 0. If the value doesn't
                        // increase, m_sb stays empty and the cell shows an empty string.
                        if (pBuild.m_pTData.apUpgrade[nLv - 1].anValue[1] < pBuild.m_pTData.apUpgrade[nLv].anValue[1])
                            for (EArmyType i = EArmyType.NEAR_ARMY; i < EArmyType.MAX; i++)
                            {
                                // anValue[1] is used as an index into each army type's table. The
                                // result is one name per type from NEAR_ARMY up to, but not
                                // including, MAX.
                                m_sb.Append(m_pTool.m_apArmy[(int)i][pBuild.m_pTData.apUpgrade[nLv].anValue[1]].strName);
                                // Stops before adding the separator after the last type, so the
                                // text reads "A, B, C" with no trailing comma.
                                if ((int)(i + 1) == (int)EArmyType.MAX) break;
                                m_sb.Append(", ");
                            }
                        // Written even when empty, which clears any text left from an earlier use
                        // of this cell.
                        m_atxtLabel[nValueIdx].text = m_sb.ToString();
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.GUILD_SUPPORT:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        // Both GUILD_SUPPORT values are interpolated directly, without going
                        // through CommaValue, unlike most other roles.
                        m_atxtLabel[nValueIdx].text = $"{pBuild.m_pTData.apUpgrade[nLv].anValue[0]}";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;

                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = $"{pBuild.m_pTData.apUpgrade[nLv].anValue[1]}";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.CURE_INJURY:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[0]);
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;

                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = $"{m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[1] * 0.1M, 1)}%";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.GATHER_ARMY:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        // A single value column. The cells for TR_MANAGE, GEN_MANAGE and GEN_TRADE
                        // below are built the same way, but they interpolate the raw value instead
                        // of calling CommaValue.
                        m_atxtLabel[nValueIdx].text = $"{m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[0])}";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.TR_MANAGE:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = $"{pBuild.m_pTData.apUpgrade[nLv].anValue[0]}";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.GEN_MANAGE:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = $"{pBuild.m_pTData.apUpgrade[nLv].anValue[0]}";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.GEN_TRADE:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = $"{pBuild.m_pTData.apUpgrade[nLv].anValue[0]}";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.CASTLE_GATE:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[0]);
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.SCOUT_TOWER:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        // The text comes from m_astrTowerSkill indexed by the level itself, not
                        // from the upgrade values, so that array must have an entry for every
                        // level shown.
                        m_atxtLabel[nValueIdx].text = m_pTool.m_astrTowerSkill[nLv];
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    // Both PRODUCT cells use anValue[1]. The first shows it as a rate, followed by
                    // "/h".
                    case EBuildRole.PRODUCT:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = $"{m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[1])}/h";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);   
                        fX += fW2;
                        nValueIdx++;

                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        // m_alEtcValue[18] / 3600L is whole-number long division done first. For
                        // example, 7200 gives 2, so a rate of 500 shows 1000. A value of 5400
                        // truncates to 1, and anything below 3600 gives 0.
                        m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[1] * (m_pTool.m_alEtcValue[18] / 3600L));
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    // One value, comma-formatted from anValue[0].
                    case EBuildRole.FIRSTAID_FIEF:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[0]);
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                    case EBuildRole.TRANING_ARMY:
                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[0]);
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;

                        m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW2, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
                        // Same tenths-to-percentage conversion as MAIN and CURE_INJURY: a stored
                        // 35 shows as 3.5%.
                        m_atxtLabel[nValueIdx].text = $"{m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].anValue[1] * 0.1M, 1)}%";
                        m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
                        fX += fW2;
                        nValueIdx++;
                        break;
                }
            }
            #endregion
            #region 권장 전투력
            // The last column uses the fixed width fW. Because fX has moved past every value
            // column, it starts exactly where the header's power title does, apart from the
            // header's 2-unit offset.
            m_atxtLabel[nValueIdx].rectTransform.sizeDelta = new Vector2(fW, m_atxtLabel[nValueIdx].rectTransform.sizeDelta.y);
            // The power comes from the level's own upgrade entry, not from anValue.
            m_atxtLabel[nValueIdx].text = m_pUtil.CommaValue(pBuild.m_pTData.apUpgrade[nLv].nPower);
            m_atxtLabel[nValueIdx].rectTransform.anchoredPosition = new Vector2(fX, 0.0f);
            #endregion
        }
    }

    /// <summary>
    /// Number of role-specific value columns. Set_Data adds 2 to it and uses the sum for column
    /// widths and for how many cells and dividers are shown. Each count equals the number of cells
    /// written by that role's case in both branches of Set_Data.
    /// </summary>
    public int Get_ValueCnt(Build_Info pBuild)
    {
        switch (pBuild.m_pTData.eRole)
        {
            case EBuildRole.MAIN: return 2;
            case EBuildRole.TROOP_ARMY_UP: return 4;
            case EBuildRole.SHIELD_RES: return 4;
            case EBuildRole.MAKE_ARMY: return 2;
            case EBuildRole.GUILD_SUPPORT: return 2;
            case EBuildRole.CURE_INJURY: return 2;
            case EBuildRole.GATHER_ARMY: return 1;
            case EBuildRole.TR_MANAGE: return 1;
            case EBuildRole.GEN_MANAGE: return 1;
            case EBuildRole.GEN_TRADE: return 1;
            case EBuildRole.CASTLE_GATE: return 1;
            case EBuildRole.SCOUT_TOWER: return 1;
            case EBuildRole.PRODUCT: return 2;
            case EBuildRole.FIRSTAID_FIEF: return 1;
            case EBuildRole.TRANING_ARMY: return 2;
            // Roles not listed get no value columns, which leaves a row with just the level and
            // power columns, each half the row wide.
            default: return 0;
        }
    }
}
