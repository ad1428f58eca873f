/*
 * Hands server map object data to the list child at the given index.
 */
using UnityEngine;

public class Earth : Mgr 
{
	public int m_nPos;
	public Transform m_tfList;
	
	public void Set_Data(int nPos, ServerMap_ObjData pData)
	{
		m_tfList.GetChild(nPos).GetComponent<ServerMap_ObjPos>().Set_Data(pData);
	}

}
