/*
 * Holds one package read from a DataParser: its name, merged item list, and now/max counts. The
 * default constructor leaves m_listPack null.
 */
using System.Collections.Generic;

public class King_PackageData : Mgr
{
	public string m_strName;
	public int m_nPackIdx;

	public List<TPack_Item> m_listPack;
	public int m_nNowCnt;
	public int m_nMaxCnt;
	public int m_nIdx;

	public King_PackageData()
	{
		m_strName = string.Empty;
		m_nIdx = 0;
		m_nNowCnt = 0;
		m_nMaxCnt = 0;
	}
	public King_PackageData(DataParser pData, int nPackIdx)
	{
		m_listPack = new List<TPack_Item>();
		m_nPackIdx = nPackIdx;
		m_strName = pData.ReadString(48);
		int nCnt = (int)pData.ReadInt8();
		for (int i = 0; i < nCnt; ++i)
		{
			// Type and grade are read only to advance the parser past each entry.
			int nItemType = (int)pData.ReadInt8();
			int nItemIdx = (int)pData.ReadInt16();
			int nItemGrade = pData.ReadInt32();
			int nItemCnt = pData.ReadInt32();

			Insert_PackItem(nItemIdx, nItemCnt);
		}
		// The max and now counts follow all item entries.
		m_nMaxCnt = (int)pData.ReadInt8();
		m_nNowCnt = (int)pData.ReadInt8();
	}

	/// <summary>
	/// Merges entries by index, so entries 5×10 and 5×20 become one item 5×30.
	/// </summary>
	private void Insert_PackItem(int nIdx, int nCnt)
	{
		for (int i = 0; i < m_listPack.Count; ++i)
		{
			if (m_listPack[i].m_nIdx == nIdx)
			{
				m_listPack[i].m_nCnt += nCnt;
				return;
			}
		}

		TPack_Item item = new TPack_Item();
		item.m_nIdx = nIdx;
		item.m_nCnt = nCnt;

		m_listPack.Add(item);
	}
}
