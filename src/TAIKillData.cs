/*
 * Builds a list of item index and count pairs from two colon-separated strings read back to back,
 * pairing entries by position.
 */
using System;
using System.Collections.Generic;

public class TAIKillData : MgrClass
{
	public List<TPack_Item> listItem;

	public TAIKillData(DataParser pData)
	{
		listItem = new List<TPack_Item>();

		string strItemBook0 = pData.ReadInfoString();
		string strItembBook1 = pData.ReadInfoString();

		string[] strItemBookSplit0 = strItemBook0.Split(':');
		string[] strItemBookSplit1 = strItembBook1.Split(':');

		// "3:7" with "10:2" gives (3,10) and (7,2); only the length of the first list drives the
		// loop.
		for (int i = 0; i < strItemBookSplit0.Length; i++)
		{
			TPack_Item pTemp = new TPack_Item();
			pTemp.m_nIdx = int.Parse(strItemBookSplit0[i]);
			pTemp.m_nCnt = int.Parse(strItemBookSplit1[i]);
			listItem.Add(pTemp);
		}
	}
};
