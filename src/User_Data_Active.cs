/*
 * Reads two consecutive 32-bit values from the parser into two end-time clocks, in that fixed
 * order.
 */
using System;

public class User_Data_Active : MgrClass
{
    public Sync_Time pBETime = new Sync_Time(false);

    public Sync_Time pETime = new Sync_Time(false);

    public void Load_Data(DataParser pData)
    {
        Int32 nVal = pData.ReadInt32();
        pBETime.Set_Time(nVal);

        nVal = pData.ReadInt32();
        pETime.Set_Time(nVal);
    }


}
