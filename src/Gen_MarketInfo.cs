/// <summary>
/// Reads one market listing from a DataParser in a fixed field order: listing UID, general UID,
/// price, end time, level, index, upgrade count, three rows of five bead bytes, then market state.
/// If Search_Gen finds the general, these fields overwrite the user's own General object. Otherwise
/// they fill a new one and m_bMyGen is false.
/// </summary>
public class Gen_MarketInfo : MgrClass
{
    public long m_lUID;

    public General m_pGen;
    public int m_nPrice;
    public bool m_bMyGen;

    public void DataLoad(DataParser pData)
    {
        m_lUID = pData.ReadInt64();

        long lGenUID = pData.ReadInt64();
        m_pGen = m_pUser.Search_Gen(lGenUID);
        m_bMyGen = (m_pGen != null);

        if(m_bMyGen == false)
            m_pGen = new General();

        m_nPrice = pData.ReadInt32();
        int nTime = pData.ReadInt32();
        m_pGen.m_pMarketETime.Set_Time(nTime);

        m_pGen.m_nLV     = pData.ReadInt16();
        m_pGen.m_nIdx    = pData.ReadInt16();
        m_pGen.m_byUpCnt = pData.ReadInt8();

        for (int i = 0; i < 5; i++)
            m_pGen.m_abyBead[0][i] = pData.ReadInt8();

        for (int i = 0; i < 5; i++)
            m_pGen.m_abyBead[1][i] = pData.ReadInt8();

        for (int i = 0; i < 5; i++)
            m_pGen.m_abyBead[2][i] = pData.ReadInt8();

        m_pGen.m_eMarketState = (EMarketState)pData.ReadInt8();
    }
}
