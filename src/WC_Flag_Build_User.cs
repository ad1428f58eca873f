/*
 * Holds a name and a count read in that order by the constructor: a 48-length string, then a
 * 32-bit integer.
 */
using UnityEngine;

public class    WC_Flag_Build_User : MgrClass
{
//**************************************************************************************************************************************
    public string           strName;
    public int              nCnt;
//--------------------------------------------------------------------------------------------------------------------------------------
    public                  WC_Flag_Build_User(DataParser pData)
    {
        strName             = pData.ReadString(48);
        nCnt                = pData.ReadInt32();
    }
}
