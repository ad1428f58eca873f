/*
 * Holds the stored, injured and healing counts for one kind of troop, and adds troops held in
 * corps to report real totals and power.
 */
using UnityEngine;

public class ArmyCnt : MgrClass
{
	public long m_lTotalCnt;
	public int m_nInjury; // 부상
	public int m_nCure; // 치유중

	public ArmyCnt()
	{
	}

	public void Init()
	{
		m_lTotalCnt = 0L;
		m_nInjury = 0;
		m_nCure = 0;
	}

	public long Get_RealTotalCnt(EArmyType eCheckArmy, int nLV)
	{
		long lTotalCnt = m_lTotalCnt;

		for(int i = m_pUser.m_apCorps.Length-1; i > -1; i--)
		{
			// Only corps in BREAKOFF or a later state are counted, and only their slots that have
			// an attack type.
			if(m_pUser.m_apCorps[i].m_eState >= ECorpsState.BREAKOFF) // 이동 중 또는 부대복귀 중
			{
				CorpsData pCorps = m_pUser.m_apCorps[i];

				for(int j = 0; j < 12; j++)
				{
					if(pCorps.m_pTFm.aeAtkType[j] == EAtkType.NONE)
						continue;

					TroopData pTroop = m_pUser.m_apCorps[i].m_apTroop[j];
					if(eCheckArmy == pTroop.m_eArmyType && nLV == pTroop.m_nLV)
						lTotalCnt += pTroop.m_nCnt;
				}
			}
		}
		
		return lTotalCnt;
	}

	public long Get_Power(EArmyType eArmy, int nLV)
	{
		// A real count of 300 with shPower 5 gives a power of 1500.
		return Get_RealTotalCnt(eArmy, nLV) * m_pTool.m_apArmy[(int)eArmy][nLV].shPower;
	}

	public void DataLoad(DataParser pData)
	{
		Init();
		m_lTotalCnt = pData.ReadInt64();
		m_nInjury = pData.ReadInt32(); // 부상수
		m_nCure = pData.ReadInt32(); // 치유중인 수
	}
}
