/*
 * Holds one treasure record read from a DataParser in fixed order. The name is prefixed with an
 * 8-bit length and the twins list with a 16-bit length. The icon number is derived from the index,
 * so index 1 gives icon 0.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class TTreasureData {
    public string strName;
    public ETrFlag eFlag;
    public short shIcon;
    public EGrade eGrade;
    public EUseGeneralStat eStatFlag;
    public int nStat;
    public int nPromote;
    public sbyte byLimitLv;
    public int nChance;
    public string strTwinsList;
    public int nSp;

    public TTreasureData(int nIdx, DataParser pData) {
        shIcon = (short)(nIdx - 1);
        eFlag = (ETrFlag)pData.ReadInt8();
        strName = pData.ReadString(pData.ReadInt8());
        eGrade = (EGrade)pData.ReadInt8();
        eStatFlag = (EUseGeneralStat)pData.ReadInt8();
        nStat = pData.ReadInt32();
        nPromote = pData.ReadInt32();
        byLimitLv = pData.ReadInt8();
        nChance = pData.ReadInt32();
        strTwinsList = pData.ReadString(pData.ReadInt16());
        nSp = pData.ReadInt32();
    }
}
