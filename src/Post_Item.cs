using UnityEngine;

public class Post_Item : MgrClass
{
    public EItemKind m_eKind;
    public int m_nIdx;
    public int m_nSubValue;
    public int m_nCnt;

    public Post_Item()
    {
    }

    /// <summary>
    /// Reads the four fields in a fixed order and width (8, 16, 32, 32 bits), which must match
    /// Set_SaveData.
    /// </summary>
    public void DataLoad(DataParser pData)
    {
        m_eKind = (EItemKind)pData.ReadInt8();
        m_nIdx = pData.ReadInt16();
        m_nSubValue = pData.ReadInt32();
        m_nCnt = pData.ReadInt32();
    }

    /// <summary>
    /// Writes in the same order and widths as DataLoad reads, so a saved record loads back into the
    /// same fields.
    /// </summary>
    public void Set_SaveData(DataParser pData)
    {
        pData.WriteInt8((sbyte)m_eKind);
        pData.WriteInt16((short)m_nIdx);
        pData.WriteInt32(m_nSubValue);
        pData.WriteInt32(m_nCnt);
    }
}
