/*
 * Reads one emperor record from a DataParser. The read order (generation, UID, image index, name,
 * tag, time) must match the reply layout.
 */
using UnityEngine;

public class King_History_Data : Mgr
{
	public int m_nGeneration;
	public int m_nUID;
	public long m_lImgIdx;
	public string m_strName;
	public string m_strTag;
	public Sync_Time pSTime = new Sync_Time(true);

	public King_History_Data(DataParser pData)
	{
		m_nGeneration = pData.ReadInt32();
		m_nUID = pData.ReadInt32();

		m_lImgIdx = pData.ReadInt64();
		m_strName = pData.ReadString(48);
		m_strTag = pData.ReadString(3);

		int nHaveTime = pData.ReadInt32();
		pSTime.Set_Time(nHaveTime);
	}
}
