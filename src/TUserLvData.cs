/*
 * Holds one user level row read in order: experience as 64-bit, CP as 16-bit, skill points as
 * 8-bit.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class TUserLvData {
    public long lExp;
    public short shCP;
    public sbyte byGetSkillPoint;

    public TUserLvData(DataParser pData) {
        lExp = pData.ReadInt64();
        shCP = pData.ReadInt16();
        byGetSkillPoint = pData.ReadInt8();
    }
}
