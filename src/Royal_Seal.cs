using UnityEngine;

//==================================================================================
//  < Royal_Seal >
//  옥새 (the royal seal of the siege, beside Royal_Shield)
//==================================================================================
/// <summary>
/// The seal shown on the world map over the besieged castle while the seal phase runs
/// (EAtkCastleState.ROYALSEAL_ING). It registers itself as GameMgr.m_pRoyal_Seal;
/// AtkCastleInfo moves it when new siege information arrives.
/// </summary>
public class Royal_Seal : Mgr
{
	void Start()
	{
		m_pMgr.m_pRoyal_Seal = this;

		Set_Seal_Pos();
	}

	public void Set_Seal_Pos()
	{
		AtkCastleInfo pInfo = m_pMgr.m_pAtkCastleInfo;

		gameObject.transform.position = new Vector3(pInfo.nPosX * m_pMgr.m_nTileW, m_pMgr.m_fWY, pInfo.nPosY * m_pMgr.m_nTileH);
		gameObject.SetActive(pInfo.eAtkCastleState == EAtkCastleState.ROYALSEAL_ING);
	}
}
