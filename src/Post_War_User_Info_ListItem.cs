/*
 * Builds one user's block in a post-war report and returns the height it ends up with. Set_Data
 * writes the name and map position, then spawns and stacks one Post_War_User_Info_Army_ListItem
 * per army while summing their figures into totals. It then fills the research bonus slots under
 * tfStudy. Totals and army figures are revealed only above scout level 7. Research is revealed
 * above level 20, for the player's own report, or when the tag passed in equals the player's guild
 * tag. The returned height matches the RectTransform's new height.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Post_War_User_Info_ListItem : Mgr
{
    // Field
    [SerializeField] private SUI m_sUI;

    /// <summary>
    /// Display order of the 20 research slots: five stats for each of four army types, read in step
    /// with m_anStudyValuePos.
    /// </summary>
    private readonly EUserValue[] m_aeValueList =
    {
        EUserValue.NEAR_ARMY_HP, EUserValue.NEAR_ARMY_NEAR_ATK, EUserValue.NEAR_ARMY_NEAR_DEF, EUserValue.NEAR_ARMY_FAR_ATK, EUserValue.NEAR_ARMY_FAR_DEF,
        EUserValue.CAVALRY_HP, EUserValue.CAVALRY_NEAR_ATK, EUserValue.CAVALRY_NEAR_DEF, EUserValue.CAVALRY_FAR_ATK, EUserValue.CAVALRY_FAR_DEF,
        EUserValue.ARCHER_HP, EUserValue.ARCHER_NEAR_ATK, EUserValue.ARCHER_NEAR_DEF, EUserValue.ARCHER_FAR_ATK, EUserValue.ARCHER_FAR_DEF,
        EUserValue.WIZARD_HP, EUserValue.WIZARD_NEAR_ATK, EUserValue.WIZARD_NEAR_DEF, EUserValue.WIZARD_FAR_ATK, EUserValue.WIZARD_FAR_DEF
    };

    /// <summary>
    /// Index into pUser.m_anStudy for the m_aeValueList entry at the same position. Slot 0
    /// (NEAR_ARMY_HP) reads m_anStudy[16], and slot 1 (NEAR_ARMY_NEAR_ATK) reads m_anStudy[0].
    /// </summary>
    private readonly int[] m_anStudyValuePos =
    {
        16, 0, 8, 4, 12,
        17, 1, 9, 5, 13,
        18, 2, 10, 6, 14,
        19, 3, 11, 7, 15
    };

    #region Set

    /// <summary>
    /// The height is the prefab's starting height plus each army row's height: 200 plus three rows
    /// of 80 gives 440, which is also written back into sizeDelta.y.
    /// </summary>
    public float Set_Data(
        string strTag,
        int nScoutLV,
        Post_WarUserInfo pUser)
    {
        RectTransform rtfThis = gameObject.GetComponent<RectTransform>();
        float fHeight = rtfThis.sizeDelta.y;

        m_pRes.Set_ProFileImg(pUser.m_lImgIdx, false, m_sUI.imgProfile);

        StringBuilder sbTemp = new StringBuilder();
        // Rebel entries carry "level:type" in their name; "3:1" becomes the name of
        // m_apAIHwangCorps[3][1] followed by "Lv.3". With fewer than two parts the name stays
        // empty and only the coordinates show.
        if (m_pMgr.Get_IDToType(pUser.m_lUID) == EWorldObj_Type.REBEL)
        {
            string[] astrTemp = pUser.m_strName.Split(':');
            if (astrTemp.Length >= 2)
            {
                sbTemp = new StringBuilder().AppendFormat("{0} {1}", m_pTool.m_apAIHwangCorps[int.Parse(astrTemp[0])][int.Parse(astrTemp[1])].strName, "Lv." + int.Parse(astrTemp[0]).ToString());
            }
        }
        else
        {
            // Players get the guild tag in brackets before the name, e.g. "[TAG]Name"; an empty
            // tag adds nothing.
            if (strTag.Length > 0)
            {
                sbTemp.AppendFormat("[{0}]", strTag);
            }
            sbTemp.Append(pUser.m_strName);
        }

        m_sUI.ptxtPos.text = new StringBuilder().AppendFormat("{0}\n[{1}:{2}]",
            sbTemp.ToString(),
            pUser.m_nPosX,
            pUser.m_nPosY).ToString();

        int nLoop, nMax;

        int nListCnt = pUser.m_listArmy.Count;
        // The loop below reads children 0 to nListCnt-1 of rtfList, so this call must leave at
        // least that many rows under it.
        m_pUtil.Load_Prefab_List(nListCnt, m_sUI.rtfList, m_sUI.rtfPrefab);

        RectTransform rtfTemp;

        // fCellH is the next row's y offset; it starts at 0 and drops by each row's height, so
        // rows of 80 sit at 0, -80 and -160.
        float fCellH = 0.0f;
        // Totals by slot: 0 troop count, 1 kills, 2 injured, 3 dead, summed as long across all
        // armies.
        long[] anTotalArmy = new long[4];
        for (nLoop = 0; nLoop < nListCnt; nLoop++)
        {
            rtfTemp = m_sUI.rtfList.GetChild(nLoop).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nLoop).ToString();
            rtfTemp.localScale = Vector3.one;
            rtfTemp.anchoredPosition = new Vector2(0, fCellH);
            // ---------------------------------------------
            rtfTemp.GetComponent<Post_War_User_Info_Army_ListItem>().Set_Data(pUser.m_listArmy[nLoop], nScoutLV);
            // ---------------------------------------------
            anTotalArmy[0] += pUser.m_listArmy[nLoop].m_nCnt;
            anTotalArmy[1] += pUser.m_listArmy[nLoop].m_nKill;
            anTotalArmy[2] += pUser.m_listArmy[nLoop].m_nInjury;
            anTotalArmy[3] += pUser.m_listArmy[nLoop].m_nDie;
            float fCellTmp = rtfTemp.rect.height;
            fCellH -= fCellTmp;
            fHeight += fCellTmp;
        }

        m_sUI.sTotalArmy.txtLabel.text = m_pStr.Get_InterMsg(316);
        m_sUI.sLossPower.txtLabel.text = m_pStr.Get_InterMsg(293);
        m_sUI.sLossPower.txtValue.color = Color.red;
        m_sUI.sKill.txtLabel.text = m_pStr.Get_InterMsg(58);
        m_sUI.sSurvival.txtLabel.text = m_pStr.Get_InterMsg(319);
        m_sUI.sInjury.txtLabel.text = m_pStr.Get_InterMsg(318);
        m_sUI.sDie.txtLabel.text = m_pStr.Get_InterMsg(317);

        if (nScoutLV > 7)
        {
            m_sUI.sTotalArmy.txtValue.text = m_pUtil.CommaValue(anTotalArmy[0]);
            // A nonzero loss is shown with a leading minus, and zero as a plain "0".
            if (pUser.m_nLossPower != 0)
                m_sUI.sLossPower.txtValue.text = new StringBuilder().AppendFormat("-{0}", m_pUtil.CommaValue(pUser.m_nLossPower)).ToString();
            else
                m_sUI.sLossPower.txtValue.text = "0";
            m_sUI.sKill.txtValue.text = m_pUtil.CommaValue(anTotalArmy[1]);
            m_sUI.sSurvival.txtValue.text = m_pUtil.CommaValue(anTotalArmy[0] - anTotalArmy[2] - anTotalArmy[3]);
            m_sUI.sInjury.txtValue.text = m_pUtil.CommaValue(anTotalArmy[2]);
            m_sUI.sDie.txtValue.text = m_pUtil.CommaValue(anTotalArmy[3]);
        }
        else
        {
            m_sUI.sTotalArmy.txtValue.text = "???";
            // Even when hidden, a nonzero loss shows "-???", so whether there was a loss stays
            // visible.
            if (pUser.m_nLossPower != 0)
                m_sUI.sLossPower.txtValue.text = new StringBuilder().AppendFormat("-{0}", "???").ToString();
            else
                m_sUI.sLossPower.txtValue.text = "???";
            m_sUI.sKill.txtValue.text = "???";
            m_sUI.sSurvival.txtValue.text = "???";
            m_sUI.sInjury.txtValue.text = "???";
            m_sUI.sDie.txtValue.text = "???";
        }

        nMax = m_aeValueList.Length;

        // One pass per research slot; tfStudy needs at least as many children as m_aeValueList has
        // entries.
        for (nLoop = 0; nLoop < nMax; nLoop++)
        {
            UserGameInfoList_Item pValue = m_sUI.tfStudy.GetChild(nLoop).GetComponent<UserGameInfoList_Item>();

            // When none of these conditions holds, the slot shows a red "???" instead of the green
            // bonus.
            if (nScoutLV > 20 ||
                m_pUser.m_lUID == pUser.m_lUID ||
                (m_pUser.m_pGuild != null && strTag == m_pUser.m_pGuild.m_strTag))
            {
                pValue.Set_Data(
                    m_aeValueList[nLoop],
                    new StringBuilder().AppendFormat("<color=#00ff00> + {0}</color>", Get_Value(m_aeValueList[nLoop], pUser.m_anStudy[m_anStudyValuePos[nLoop]])).ToString(), null);
            }
            else
            {
                pValue.Set_Data(
                    m_aeValueList[nLoop],
                    new StringBuilder().AppendFormat("<color=#ff0000> {0}</color>", "???").ToString(), null);
            }
        }

        rtfThis = gameObject.GetComponent<RectTransform>();
        rtfThis.sizeDelta = new Vector2(rtfThis.sizeDelta.x, fHeight);

        return fHeight;
    }

    /// <summary>
    /// Maximum troop counts take no unit suffix; every other kind takes a percent sign.
    /// </summary>
    private string Get_Unit(EUserValue eValue)
    {
        switch (eValue)
        {
            case EUserValue.NEAR_ARMY_CNT_MAX:
            case EUserValue.CAVALRY_CNT_MAX:
            case EUserValue.ARCHER_CNT_MAX:
            case EUserValue.WIZARD_CNT_MAX:
                return string.Empty;
            default:
                return "%";
        }
    }

    /// <summary>
    /// Counts are shown as whole numbers with separators. Other values are scaled by 0.1 with one
    /// decimal, so 125 becomes "12.5", and then the unit is appended to give "12.5%".
    /// </summary>
    private string Get_Value(EUserValue eValue, int nValue)
    {
        StringBuilder sbTemp = new StringBuilder();

        switch (eValue)
        {
            case EUserValue.NEAR_ARMY_CNT_MAX:
            case EUserValue.CAVALRY_CNT_MAX:
            case EUserValue.ARCHER_CNT_MAX:
            case EUserValue.WIZARD_CNT_MAX:
                sbTemp.Append(m_pUtil.CommaValue(nValue));
                break;
            default:
                sbTemp.Append(m_pUtil.CommaValue(nValue * 0.1M, 1));
                break;
        }

        return sbTemp.Append(Get_Unit(eValue)).ToString();
    }

    #endregion Set

    [System.Serializable]
    private struct SInfo
    {
        public Text txtLabel;
        public Text txtValue;
    }

    [System.Serializable]
    private struct SUI
    {
        public Image imgProfile;
        public CustomText ptxtPos;
        public SInfo sTotalArmy;
        public SInfo sLossPower;
        public SInfo sKill;
        public SInfo sSurvival;
        public SInfo sInjury;
        public SInfo sDie;
        public Transform tfStudy;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }
}
