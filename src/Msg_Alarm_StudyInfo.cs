/*
 * Shows the study bonuses for four troop types in 24 rows. Each row i reads its raw value from the
 * int array in aobjValue[0] at position m_anStudyValuePos[i]. It writes a green, plus-signed text
 * to the i-th child of m_tfList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;


public class Msg_Alarm_StudyInfo : Mgr, IMsgEvent
{
    //UI
    [SerializeField]
    private Transform m_tfList;
    [SerializeField]
    private Text m_txtTitle;


    //data
    private EUserValue[] m_aeValueList = new EUserValue[24]
    {
        EUserValue.NEAR_ARMY_CNT_MAX,
        EUserValue.NEAR_ARMY_HP,
        EUserValue.NEAR_ARMY_NEAR_ATK,
        EUserValue.NEAR_ARMY_NEAR_DEF,
        EUserValue.NEAR_ARMY_FAR_ATK,
        EUserValue.NEAR_ARMY_FAR_DEF,
        EUserValue.CAVALRY_CNT_MAX,
        EUserValue.CAVALRY_HP,
        EUserValue.CAVALRY_NEAR_ATK,
        EUserValue.CAVALRY_NEAR_DEF,
        EUserValue.CAVALRY_FAR_ATK,
        EUserValue.CAVALRY_FAR_DEF,
        EUserValue.ARCHER_CNT_MAX,
        EUserValue.ARCHER_HP,
        EUserValue.ARCHER_NEAR_ATK,
        EUserValue.ARCHER_NEAR_DEF,
        EUserValue.ARCHER_FAR_ATK,
        EUserValue.ARCHER_FAR_DEF,
        EUserValue.WIZARD_CNT_MAX,
        EUserValue.WIZARD_HP,
        EUserValue.WIZARD_NEAR_ATK,
        EUserValue.WIZARD_NEAR_DEF,
        EUserValue.WIZARD_FAR_ATK,
        EUserValue.WIZARD_FAR_DEF
    };

    /// <summary>
    /// Maps each row to the incoming array, which is grouped by stat across the four types: 0-3
    /// near attack, 4-7 far attack, 8-11 near defence, 12-15 far defence, 16-19 HP, 20-23 count
    /// cap. Example: row 7, CAVALRY_HP, reads index 17.
    /// </summary>
    private int[] m_anStudyValuePos = new int[24]
    {
          20,
          16,
          0,
          8,
          4,
          12,
          21,
          17,
          1,
          9,
          5,
          13,
          22,
          18,
          2,
          10,
          6,
          14,
          23,
          19,
          3,
          11,
          7,
          15
    };
    //func
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        int[] anStudyList = (int[])aobjValue[0];
        // Needs at least 24 children under m_tfList and 24 values in the array.
        for(int i = 0, iLength = m_aeValueList.Length; i < iLength; ++i)
        {
            UserGameInfoList_Item pItem = m_tfList.GetChild(i).GetComponent<UserGameInfoList_Item>();
            pItem.Set_Data(m_aeValueList[i], new StringBuilder().AppendFormat("<color=#00ff00> + {0}</color>", Get_Value(m_aeValueList[i], anStudyList[m_anStudyValuePos[i]])).ToString());
        }

        gameObject.SetActive(true);

        m_txtTitle.text = m_pStr.Get_InterMsg(151) + " " + m_pStr.Get_InterMsg(748);
    }

    /// <summary>
    /// Count caps are plain numbers; every other stat gets a percent sign.
    /// </summary>
    private string Get_Unit(EUserValue eValue)
    {
        switch(eValue)
        {
            case EUserValue.NEAR_ARMY_CNT_MAX:
            case EUserValue.CAVALRY_CNT_MAX:
            case EUserValue.ARCHER_CNT_MAX:
            case EUserValue.WIZARD_CNT_MAX:
            {
                return string.Empty;
            }
            default:
            {
                return "%";
            }
        }
    }

    private string Get_Value(EUserValue eValue, int nValue)
    {
        StringBuilder sbValue = new StringBuilder();
        switch (eValue)
        {
            case EUserValue.NEAR_ARMY_CNT_MAX:
            case EUserValue.CAVALRY_CNT_MAX:
            case EUserValue.ARCHER_CNT_MAX:
            case EUserValue.WIZARD_CNT_MAX:
                {
                    sbValue.Append(m_pUtil.CommaValue((long)nValue));
                    break;
                }
            default:
                {
                    // Percent stats arrive in tenths: 125 becomes 12.5 and, with its unit, shows
                    // as 12.5%.
                    sbValue.Append(m_pUtil.CommaValue((decimal)nValue * 0.1m, 1));
                    break;
                }
        }


        return sbValue.Append(Get_Unit(eValue)).ToString();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
