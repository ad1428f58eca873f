/*
 * Holds one skill record read from a DataParser in fixed order and formats its description with
 * values for a given level.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using System.Text;

public class TSkillData : MgrClass {
    public sbyte byKind;
    public string strName;
    public string strInfo;
    public string strTalk;
    public short shUsePer;
    public sbyte byValueFlag;
    public short shValue;
    public short shValueAdd;
    public sbyte byTurnCnt;

    public TSkillData(DataParser pData) {
        byKind = pData.ReadInt8();
        strName = pData.ReadNameString();
        strInfo = pData.ReadInfoString();
        strTalk = pData.ReadNameString();
        shUsePer = pData.ReadInt16();
        byValueFlag = pData.ReadInt8();
        shValue = pData.ReadInt16();
        shValueAdd = pData.ReadInt16();
        byTurnCnt = pData.ReadInt8();
    }

    /// <summary>
    /// Fills {0} in strInfo with shUsePer/10 and {1} with m_pMula.Get_Skill_Value for the level.
    /// When byValueFlag is 1 that value is also divided by 10. shUsePer uses integer division, e.g.
    /// 155 gives 15.
    /// </summary>
    public string Get_Info(int nLV) {
        StringBuilder strInfo_Temp = new StringBuilder(string.Empty);
        if (byValueFlag == 1)
            return strInfo_Temp.AppendFormat(strInfo, shUsePer / 10, m_pMula.Get_Skill_Value(nLV, this) / 10).ToString();
        return strInfo_Temp.AppendFormat(strInfo, shUsePer / 10, m_pMula.Get_Skill_Value(nLV, this)).ToString();
    }
}
