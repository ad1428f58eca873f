/*
 * Reads one shop entry from packet data: a 16-bit index, then a 32-bit count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guild_Shop_Item : MgrClass
{
	public int						m_nIdx;
	public int						m_nCnt;
	
	public Guild_Shop_Item(DataParser pData)
	{
		m_nIdx			= pData.ReadInt16();
		m_nCnt			= pData.ReadInt32();
	}
}
