/*
 * Dialog for sending resources to another user's world object. Set_Active works out the corps'
 * carrying weight and slowest troop speed, then shows the travel time and both parties. It also
 * caps each of the four resource sliders, and AutoSet then fills them. Slider, arrow and text
 * edits all go through Set_Cnt, which keeps the summed weight within m_nWeight and calls
 * Res_ChangeUI to refresh the texts. m_nWeight is the shared budget every later step reads, so
 * Set_Active must run before any edit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Res_Transport : Mgr, IMsgEvent
{
    [SerializeField]
    private SUI m_sUI;

    private CorpsData m_pCorps;
    private int m_nTTileX;
    private int m_nTTileY;
    /// <summary>
    /// Total carrying weight of the counted troops; AutoSet and Set_Cnt keep the weight of all four
    /// slider amounts at or below it.
    /// </summary>
    private int m_nWeight;
    private WorldObj_User m_pTarObj;

    /// <summary>
    /// Arguments are read by position: corps, target tile X, target tile Y, world object type
    /// (passed to troop speed), target user object; a different order fails the casts.
    /// </summary>
    public void Set_Active(int nMsgNo, params object[] aobjValue)
    {
        m_pCorps = (CorpsData)aobjValue[0];
        m_nTTileX = (int)aobjValue[1];
        m_nTTileY = (int)aobjValue[2];
        EWorldObj_Type eType = (EWorldObj_Type)aobjValue[3];
        m_pTarObj = (WorldObj_User)aobjValue[4];

        // 10000 marks the minimum as not yet found; if no troop is counted it becomes 0 below.
        int nMinSpeed = 10000;
        m_nWeight = 0;

        TFormationData pFmData = m_pCorps.m_pTFm;
        // Scans the 12 formation slots, skipping slots with no attack type or no army data; only
        // the rest add weight and join the minimum, so the corps travels at its slowest counted
        // troop.
        for (int i = 0; i < 12; i++)
        {
            if (pFmData.aeAtkType[i] == EAtkType.NONE)
                continue;

            TArmyData pData = m_pCorps.m_apTroop[i].m_pTArmy;
            if (pData == null)
                continue;

            m_nWeight += m_pCorps.m_apTroop[i].Get_Weight();

            int nNewSpeed = m_pCorps.m_apTroop[i].Get_Speed(eType);
            if (nMinSpeed > nNewSpeed)
                nMinSpeed = nNewSpeed;
        }

        if (nMinSpeed == 10000)
            nMinSpeed = 0;

        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(EInterMsg.IM_397);
        m_sUI.txtTime.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(ETimeInterval.HHMMSS, m_pMula.Get_CorpsMoveTime(m_pUser.m_nPosX, m_pUser.m_nPosY, m_nTTileX, m_nTTileY, nMinSpeed))).ToString();
        m_sUI.txtBtn.text = m_pStr.Get_InterMsg(EInterMsg.IM_383);

        // Row 0 is the sender with current stock; row 1 is the target, whose resource texts
        // Res_ChangeUI fills in.
        m_sUI.asUser[0].txtLabel.text = m_pStr.Get_InterMsg(EInterMsg.IM_644);
        m_sUI.asUser[0].txtTag.text = new StringBuilder().AppendFormat("[{0}]", m_pUser.m_pGuild.m_strTag).ToString();
        m_sUI.asUser[0].txtName.text = m_pUser.m_strName;

        m_sUI.asUser[1].txtLabel.text = m_pStr.Get_InterMsg(EInterMsg.IM_645);
        m_sUI.asUser[1].txtTag.text = new StringBuilder().AppendFormat("[{0}]", m_pUser.m_pGuild.m_strTag).ToString();
        m_sUI.asUser[1].txtName.text = m_pTarObj.m_pData.strName;

        m_sUI.asUser[0].aptxtRes[(int)EResItem.FOOD].text = new StringBuilder().AppendFormat("</F>{0}", m_pUtil.Get_NumUnit(m_pUser.m_alRes[(int)EResItem.FOOD])).ToString();
        m_sUI.asUser[0].aptxtRes[(int)EResItem.WOOD].text = new StringBuilder().AppendFormat("</W>{0}", m_pUtil.Get_NumUnit(m_pUser.m_alRes[(int)EResItem.WOOD])).ToString();
        m_sUI.asUser[0].aptxtRes[(int)EResItem.STONE].text = new StringBuilder().AppendFormat("</S>{0}", m_pUtil.Get_NumUnit(m_pUser.m_alRes[(int)EResItem.STONE])).ToString();
        m_sUI.asUser[0].aptxtRes[(int)EResItem.IRON].text = new StringBuilder().AppendFormat("</I>{0}", m_pUtil.Get_NumUnit(m_pUser.m_alRes[(int)EResItem.IRON])).ToString();

        // Each max is the amount the full weight buys, lowered to the user's stock: if the weight
        // allows 5,000 wood but the user holds 3,200, the max is 3,200. Values start at 0 for
        // AutoSet.
        for (int i = 0; i < 4; ++i)
        {
            m_sUI.sRes.asGage[i].sliGage.minValue = 0;
            int nMaxRes = m_pMula.ResToWeight((EResItem)i, m_nWeight);
            if (nMaxRes > m_pUser.m_alRes[i])
                nMaxRes = (int)m_pUser.m_alRes[i];
            m_sUI.sRes.asGage[i].sliGage.maxValue = nMaxRes;
            m_sUI.sRes.asGage[i].sliGage.value = 0;
        }

        StringBuilder sb = new StringBuilder();
        // The rate is divided by ten before formatting, so 150 becomes 15; a positive
        // TRANS_MORE_RES study value is appended after a dash.
        sb.AppendFormat("{0}%", m_pUtil.CommaValue(m_pMula.Trans_Rate() / 10m, 1));
        if(m_pUser.m_pUser.m_anStudyValue[(int)EStudyValue.TRANS_MORE_RES] > 0)
        {
            sb.AppendFormat(" - {0}", m_pUser.m_pUser.m_anStudyValue[(int)EStudyValue.TRANS_MORE_RES]);
        }
        

        m_sUI.sRes.txtTex.text = m_pStr.Get_InterMsg(EInterMsg.IM_264);
        m_sUI.sRes.txtTexValue.text = sb.ToString();

        AutoSet();

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills resources in index order: each gets its full max while the running weight allows, and
    /// the first that would overflow gets only what the leftover weight buys. WeightToRes is used
    /// as the weight of an amount, ResToWeight as the amount a weight buys. Example: budget 1,000,
    /// food max weighing 700, wood max weighing 500: food is full, wood gets what 300 buys.
    /// </summary>
    public void AutoSet()
    {
        int nWeight = 0;
        for (int i = 0; i < 4; ++i)
        {
            int nValue = m_pMula.WeightToRes((EResItem)i, (int)m_sUI.sRes.asGage[i].sliGage.maxValue);
            if(nWeight + nValue > m_nWeight)
            {
                // ResToWeight never returns less than 1, so a resource with no room left for one
                // unit gets none.
                int nRes = m_pMula.ResToWeight((EResItem)i, m_nWeight - nWeight);
                if (m_pMula.WeightToRes((EResItem)i, nRes) > m_nWeight - nWeight)
                    nRes = 0;
                m_sUI.sRes.asGage[i].sliGage.value = nRes;
            }
            else
            {
                m_sUI.sRes.asGage[i].sliGage.value = m_sUI.sRes.asGage[i].sliGage.maxValue;
            }
            // Adds the weight actually set, not the max, so the next resource sees the true
            // remainder.
            nWeight += m_pMula.WeightToRes((EResItem)i, (int)m_sUI.sRes.asGage[i].sliGage.value);
        }
    }

    private void Res_ChangeUI()
    {
        int nWeight = 0;
        for (int i = 0; i < 4; ++i)
        {
            nWeight += m_pMula.WeightToRes((EResItem)i, (int)m_sUI.sRes.asGage[i].sliGage.value);
            m_sUI.sRes.asGage[i].pInput.text = m_pUtil.CommaValue((long)(int)m_sUI.sRes.asGage[i].sliGage.value);
        }

        // Caps only the label, so it never reads above capacity.
        if (nWeight > m_nWeight)
            nWeight = m_nWeight;
        m_sUI.sRes.txtWeight.text = m_pStr.Get_InterMsg(EInterMsg.IM_570);
        m_sUI.sRes.txtWeightValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pUtil.CommaValue((long)nWeight), m_pUtil.CommaValue((long)m_nWeight)).ToString();

        // Target amounts are each slider value passed through Trans_Get_Real_Res, not the raw
        // slider value.
        m_sUI.asUser[1].aptxtRes[(int)EResItem.FOOD].text = new StringBuilder().AppendFormat("</F>{0}", m_pUtil.Get_NumUnit(m_pMula.Trans_Get_Real_Res((int)m_sUI.sRes.asGage[(int)EResItem.FOOD].sliGage.value))).ToString();
        m_sUI.asUser[1].aptxtRes[(int)EResItem.WOOD].text = new StringBuilder().AppendFormat("</W>{0}", m_pUtil.Get_NumUnit(m_pMula.Trans_Get_Real_Res((int)m_sUI.sRes.asGage[(int)EResItem.WOOD].sliGage.value))).ToString();
        m_sUI.asUser[1].aptxtRes[(int)EResItem.STONE].text = new StringBuilder().AppendFormat("</S>{0}", m_pUtil.Get_NumUnit(m_pMula.Trans_Get_Real_Res((int)m_sUI.sRes.asGage[(int)EResItem.STONE].sliGage.value))).ToString();
        m_sUI.asUser[1].aptxtRes[(int)EResItem.IRON].text = new StringBuilder().AppendFormat("</I>{0}", m_pUtil.Get_NumUnit(m_pMula.Trans_Get_Real_Res((int)m_sUI.sRes.asGage[(int)EResItem.IRON].sliGage.value))).ToString();
    }

    /// <summary>
    /// Unity's Slider clamps value to its min and max, so a step past either limit has no effect.
    /// </summary>
    public void LeftBtn(int nPos)
    {
        m_sUI.sRes.asGage[nPos].sliGage.value -= 1;
    }

    public void RightBtn(int nPos)
    {
        m_sUI.sRes.asGage[nPos].sliGage.value += 1;
    }

    public void SliderChange(int nPos)
    {
        Set_Cnt(nPos, (int)m_sUI.sRes.asGage[nPos].sliGage.value);
    }

    public void InputEnd(int nPos)
    {
        // The box is itself filled with comma-formatted values, so thousands separators are
        // accepted. Text that still cannot be read keeps the slider's current value.
        int nValue;
        if (!int.TryParse(m_sUI.sRes.asGage[nPos].pInput.text, System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowThousands, null, out nValue))
            nValue = (int)m_sUI.sRes.asGage[nPos].sliGage.value;
        Set_Cnt(nPos, nValue);
    }

    /// <summary>
    /// Clamps nValue to the slider's range and writes it to slider and box; if the total weight
    /// then exceeds m_nWeight, the excess comes off the other nonzero resources in index order, so
    /// the latest edit is kept.
    /// </summary>
    private void Set_Cnt(int nPos, int nValue)
    {
        if (nValue < m_sUI.sRes.asGage[nPos].sliGage.minValue)
            nValue = (int)m_sUI.sRes.asGage[nPos].sliGage.minValue;
        else if (nValue > m_sUI.sRes.asGage[nPos].sliGage.maxValue)
            nValue = (int)m_sUI.sRes.asGage[nPos].sliGage.maxValue;

        m_sUI.sRes.asGage[nPos].sliGage.value = nValue;
        m_sUI.sRes.asGage[nPos].pInput.text = m_pUtil.CommaValue((long)nValue);

        int nWeight = 0;
        int nOverWeight;
        for (int i = 0; i < 4; ++i)
        {
            nWeight += m_pMula.WeightToRes((EResItem)i, (int)m_sUI.sRes.asGage[i].sliGage.value);
        }

        // Example: capacity 1,000, food weighs 600, wood 300, stone raised to 400: excess 300.
        // Food comes first, 300 is less than 600, so food is cut to what 300 weight buys and wood
        // is untouched.
        if(nWeight > m_nWeight)
        {
            nOverWeight = nWeight - m_nWeight;
            for (int i = 0; i < 4; ++i)
            {
                if (i == nPos)
                    continue;

                if (m_sUI.sRes.asGage[i].sliGage.value < 1)
                    continue;

                // nWeight is reused here as this one resource's weight, no longer the total.
                nWeight = m_pMula.WeightToRes((EResItem)i, (int)m_sUI.sRes.asGage[i].sliGage.value);

                if (nOverWeight >= nWeight)
                {
                    nOverWeight -= nWeight;
                    m_sUI.sRes.asGage[i].sliGage.value = 0;
                }
                else
                {
                    nWeight -= nOverWeight;
                    m_sUI.sRes.asGage[i].sliGage.value = m_pMula.ResToWeight((EResItem)i, nWeight);
                    nOverWeight = 0;
                }

                if (nOverWeight < 1)
                    break;
            }
        }

        Res_ChangeUI();
    }

    public int Get_ResCnt(int nPos)
    {
        return (int)m_sUI.sRes.asGage[nPos].sliGage.value;
    }

    // YES 공통 버튼
    public void YesBtn()
    {
        // Confirms only when some resource is above zero; with all sliders at zero the button does
        // nothing.
        for (int i = 0; i < 4; ++i)
        {
            if(m_sUI.sRes.asGage[i].sliGage.value > 0)
            {
                m_pMsg.YesBtn();
                break;
            }
        }
    }

    // NO 공통 버튼
    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }

    /// <summary>
    /// Pairs a resource's slider with its text box; asGage is indexed by EResItem values 0 to 3.
    /// </summary>
    [System.Serializable]
    private struct SGage
    {
        public Slider sliGage;
        public InputField pInput;
    }

    [System.Serializable]
    private struct SRes
    {
        public Text txtWeight;
        public Text txtWeightValue;
        public Text txtTex;
        public Text txtTexValue;

        public SGage[] asGage;
    };

    /// <summary>
    /// asUser holds the sender at index 0 and the target at index 1.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public SUser[] asUser;

        public SRes sRes;
        public Text txtTime;

        public Text txtBtn;
    };

    [System.Serializable]
    private struct SUser
    {
        public Text txtTag;
        public Text txtName;

        public Text txtLabel;
        public CustomText[] aptxtRes;
    }
}
