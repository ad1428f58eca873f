/*
 * Fills a panel with four rows for the target's held resources and four rows for its resource
 * defense. For each group it picks exact amounts, value ranges or "???" from the scout level.
 * Set_Data is the only entry point: it writes the title, then fills each row through
 * Post_Detail_Info_List_Item.Set_Data with an icon, a label and a value string. Both range
 * branches reuse one two-slot buffer, so every Set_ValueSection call must write both slots before
 * they are read.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Post_Detail_Info_Scout_Res_ListItem : Mgr
{
    #region VARIABLES

    [SerializeField] SUI m_sUI;

    #endregion

    #region FUNCTIONS

    /// <summary>
    /// Held resources show exact amounts at level 6 and up, a range at levels 2 to 5 and "???" at 1
    /// or below. Defended resources show exact amounts at 6 and up, a range at 4 or 5 and "???" at
    /// 3 or below. For example, level 4 shows ranges in both groups, and level 3 shows held ranges
    /// but "???" for defense. Each array is read only in the branches that display it, and then it
    /// must hold at least four entries, as must apRes and apStandRes.
    /// </summary>
    public void Set_Data(int nScoutLV, long[] alRes, int[] anStandRes)
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(349);

        // Its two slots are printed as "x{0}~{1}" after each Set_ValueSection call, one row at a
        // time.
        long[] alPos = new long[2];

        // 보유 자원.
        if (nScoutLV > 1)
        {
            if (nScoutLV > 5)	// 보유 자원(스카우트 LV 6 이상)
            {
                for (int nLoop = 0; nLoop < 4; nLoop++)
                {
                    // The row index is used both as the EResItem value and as the label message id
                    // minus one. Rows 0 to 3 therefore map to the first four resource kinds in
                    // that enum's order.
                    m_sUI.apRes[nLoop].Set_Data(m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos((EResItem)nLoop)),
                                                m_pStr.Get_InterMsg(nLoop + 1),
                                                new StringBuilder().AppendFormat("x{0}",
                                                                                 m_pUtil.CommaValue(alRes[nLoop])).ToString());
                }
            }
            else				// 범위로 표시 (스카우트 LV 2~5)
            {
                for (int nLoop = 0; nLoop < 4; nLoop++)
                {
                    // Turns the exact amount into a two-value span, so levels 2 to 5 see an
                    // interval instead of the true figure.
                    m_pMula.Set_ValueSection(alPos, alRes[nLoop]);

                    m_sUI.apRes[nLoop].Set_Data(m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos((EResItem)nLoop)),
                                                m_pStr.Get_InterMsg(nLoop + 1),
                                                new StringBuilder().AppendFormat("x{0}~{1}",
                                                                                 m_pUtil.Get_NumUnit(alPos[0]),
                                                                                 m_pUtil.Get_NumUnit(alPos[1])).ToString());
                }
            }
        }
        else // ??? 표시
        {
            for (int nLoop = 0; nLoop < 4; nLoop++)
            {
                m_sUI.apRes[nLoop].Set_Data(m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos((EResItem)nLoop)),
                                            m_pStr.Get_InterMsg(nLoop + 1),
                                            "???");
            }
        }

        // 자원 수비력 .

        if (nScoutLV > 3)
        {
            // In all three defense branches the label joins message 350 and the resource name with
            // a space.
            if (nScoutLV > 5)	// 수비 자원(스카우트 LV 6 이상)
            {
                for (int nLoop = 0; nLoop < 4; nLoop++)
                {
                    m_sUI.apStandRes[nLoop].Set_Data(m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos((EResItem)nLoop)),
                                                     new StringBuilder().AppendFormat("{0} {1}",
                                                                                      m_pStr.Get_InterMsg(350),
                                                                                      m_pStr.Get_InterMsg(nLoop + 1)).ToString(),
                                                     new StringBuilder().AppendFormat("x{0}",
                                                                                      m_pUtil.CommaValue(anStandRes[nLoop])).ToString());
                }
            }
            else				// 범위로 표시 (스카우트 LV 4~5)
            {
                for (int nLoop = 0; nLoop < 4; nLoop++)
                {
                    m_pMula.Set_ValueSection(alPos, anStandRes[nLoop]);

                    m_sUI.apStandRes[nLoop].Set_Data(m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos((EResItem)nLoop)),
                                                     new StringBuilder().AppendFormat("{0} {1}",
                                                                                      m_pStr.Get_InterMsg(350),
                                                                                      m_pStr.Get_InterMsg(nLoop + 1)).ToString(),
                                                     new StringBuilder().AppendFormat("x{0}~{1}",
                                                                                      m_pUtil.Get_NumUnit(alPos[0]),
                                                                                      m_pUtil.Get_NumUnit(alPos[1])).ToString());
                }
            }
        }
        else // ??? 표시
        {
            for (int nLoop = 0; nLoop < 4; nLoop++)
            {
                m_sUI.apStandRes[nLoop].Set_Data(m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos((EResItem)nLoop)),
                                                 new StringBuilder().AppendFormat("{0} {1}",
                                                                                  m_pStr.Get_InterMsg(350),
                                                                                  m_pStr.Get_InterMsg(nLoop + 1)).ToString(),
                                                 "???");
            }
        }
    }

    #endregion

    /// <summary>
    /// Assigned in the Inspector; Set_Data indexes apRes and apStandRes from 0 to 3.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public Post_Detail_Info_List_Item[] apRes;
        public Post_Detail_Info_List_Item[] apStandRes;
    }
}
