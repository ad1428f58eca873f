/*
 * Reads a 64-bit point value, then ten skill values, each read as 64-bit and narrowed to int.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class TVipData : MgrClass {
    public long lPoint;
    public int[] anSkillValue;

    public TVipData(DataParser pData) {
        anSkillValue = new int[10];
        lPoint = pData.ReadInt64();
        for (int i = 0; i < 10; ++i) {
            anSkillValue[i] = (int)pData.ReadInt64();
        }
    }
}
