/*
 * Places a shield object at the attacking castle's tile position and shows it only while the
 * castle state is ROYALSEAL_ING and the seal timer reads below 300. Start registers this component
 * on the manager and then positions and toggles it.
 */
using UnityEngine;

//==================================================================================
//  < Royal_Shield > 
//  용병부대 방어막
//==================================================================================
public class Royal_Shield : Mgr
{
	//==============================================================================
	//< public Method >
	//==============================================================================
	void Start()
	{
		m_pMgr.m_pRoyal_Shield = GetComponent<Royal_Shield> ();

		Set_Shield_Pos ();
	}

	public void Set_Shield_Pos()
	{
		// Tile coordinates are scaled by 10 onto world X and Z, and the height is fixed at 28.
		gameObject.transform.position = new Vector3 (m_pMgr.m_pAtkCastleInfo.nPosX * 10, 28f, m_pMgr.m_pAtkCastleInfo.nPosY * 10);

		// 시각 체크
		if( m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.ROYALSEAL_ING )
		{
			// 용병부대 장착 체크
			if( m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true) < 300 )
			{
				gameObject.SetActive (true);
			}
			else
			{
				gameObject.SetActive (false);
			}

		}
		else
		{
			gameObject.SetActive (false);
		}
	}

	public void Set_Shield_Obj( bool bON )
		{
			gameObject.SetActive (bON);
		}
		
	void Update()
	{
		// Unity skips Update on an inactive object. Once the timer hides the shield, only
		// Set_Shield_Pos or Set_Shield_Obj can show it again.
		if( gameObject.activeSelf == true )
		{
			if( m_pMgr.m_pAtkCastleInfo.pRoyalSeal_STime.Get_Time(true) < 300 )
			{
				gameObject.SetActive (true);
			}
			else
			{
				gameObject.SetActive (false);
			}
		}
	}
}
