/*
 * Builds a deduplicated, sorted list of collection entries from the tool's general table and marks
 * which ones the player owns. Load_Data must run first: it sizes the ownership flags and fills
 * them from a server reply. Load_Gen_Collection then groups table entries, copies the flags onto
 * the items and sorts them.
 */
using System.Collections.Generic;

public class Collection_List : MgrClass
{
	public List<Gen_Collection_Item> m_listGen;
	private bool m_bReLoad;
	private bool[] m_abGetGen;
	private NetDelegate m_Load_Gen_CollectionCB;

	public Collection_List()
	{
		m_listGen = new List<Gen_Collection_Item>();
		m_abGetGen = null;
	}

	public void Load_Gen_Collection()
	{
		m_listGen.Clear();

		// Entries that match an existing item by Equals, image index and twins value merge into
		// that item, which keeps the highest grade seen; any unmatched entry becomes a new item.
		for (int i = m_pTool.m_apGen.Length - 1; i > 0; --i)	// 0 제외
		{
			int nList = -1;

			for (int j = m_listGen.Count - 1; j > -1; --j)
			{
				if (m_listGen[j].Equals(m_pTool.m_apGen[i]))
				{
					if (m_listGen[j].pTGen.shImgIdx == m_pTool.m_apGen[i].shImgIdx &&
						m_listGen[j].pTGen.shTwins == m_pTool.m_apGen[i].shTwins)
					{
						if (m_listGen[j].pTGen.eGrade < m_pTool.m_apGen[i].eGrade)
							m_listGen[j].pTGen = m_pTool.m_apGen[i];
					} else continue;
				} else continue;

				nList = j;
				break;
			}

			if (nList != -1) continue;

			Gen_Collection_Item collItem = new Gen_Collection_Item();
			collItem.pTGen = m_pTool.m_apGen[i];
			m_listGen.Add(collItem);
		}

		// 도감 등록
		for (int i = m_listGen.Count - 1; i > -1; --i)
		{
			for (int j = m_pTool.m_apGen.Length - 1; j > 0; --j)
			{
				if (m_listGen[i].pTGen.shImgIdx == m_pTool.m_apGen[j].shImgIdx &&
					m_listGen[i].pTGen.eGrade == m_pTool.m_apGen[j].eGrade &&
					m_listGen[i].pTGen.shTwins == m_pTool.m_apGen[j].shTwins)
				{
					m_listGen[i].bGet = m_abGetGen[j];

					if (m_listGen[i].bGet) break;
				}
			}
		}

		m_listGen.Sort(CompareTo);
	}

	/// <summary>
	/// Higher grade comes first; within the same grade, smaller twins values come first, so grade 3
	/// sorts before grade 2.
	/// </summary>
	int CompareTo(Gen_Collection_Item pBefor, Gen_Collection_Item pNext)
	{
		if (pBefor.pTGen.eGrade != pNext.pTGen.eGrade)
			return pNext.pTGen.eGrade.CompareTo(pBefor.pTGen.eGrade);

		// 이명무장 뒤로와야한다.
		return pBefor.pTGen.shTwins.CompareTo(pNext.pTGen.shTwins);
	}

	public void Load_Data(NetDelegate pCB)
	{
		m_Load_Gen_CollectionCB = pCB;

		m_abGetGen = new bool[m_pTool.m_apGen.Length];

		m_pNet.PushCmd(EProtocol.REQ_GEN_PICBOOK, true, null,
			new NetResponscall((NetData data, ushort ushOutCode) =>
			{
				if (ushOutCode == 0)
				{
					int nLen = data.m_pData.ReadInt16();
					for (int i = 0; i < nLen; ++i)
					{
						int nIdx = data.m_pData.ReadInt16();
						Set_Collection(nIdx);
					}
				}

				if (m_Load_Gen_CollectionCB != null)
				{
					m_Load_Gen_CollectionCB(ushOutCode);
				}
			}
		));
	}

	public void Set_Collection(int nIdx)
	{
		if (m_abGetGen == null) return;

		m_abGetGen[nIdx] = true;
	}

}
