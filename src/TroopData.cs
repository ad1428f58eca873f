/*
 * Describes one troop slot: position, general, army type, level and count. It derives the slot's
 * maximum count, weight, march speed and a sort score from table data, the user's effect values,
 * the general's skills and an active skill. DataLoad and DataLoad_Simple refill it after Init.
 */
using UnityEngine;

public class TroopData : MgrClass
{
	public sbyte		m_byPos;
	public long		m_lGenUID;
	public EArmyType	m_eArmyType;
	public int		m_nLV;
	public int		m_nCnt;
	public int		m_nSortPoint;

	public TroopData(sbyte byPos)
	{
		Init(byPos);
	}

	public TArmyData m_pTArmy
	{
		// Null when either the army type or the level is 0; otherwise the table is indexed by
		// type, then by level.
		get{ return m_eArmyType == 0 || m_nLV == 0 ? null : m_pTool.m_apArmy[(int)m_eArmyType][m_nLV];}
	}

	/// <summary>
	/// Resets general, type, level and count and sets the position from the argument; m_nSortPoint
	/// is left untouched.
	/// </summary>
	public void Init(sbyte byPos)
	{
		m_byPos = byPos;
		m_lGenUID = 0;
		m_eArmyType = 0;
		m_nLV = 0;
		m_nCnt = 0;
	}

	/// <summary>
	/// Copies general, army type, level and count from pTroop into this slot; position and sort
	/// point are kept.
	/// </summary>
	public void CopyTo(TroopData pTroop)
	{
		m_lGenUID = pTroop.m_lGenUID;
		m_eArmyType = pTroop.m_eArmyType;
		m_nLV = pTroop.m_nLV;
		m_nCnt = pTroop.m_nCnt;
	}

	/// <summary>
	/// Collects effects into five slots and returns SUM + SUM*PER/1000 + SUB using integer
	/// division. For example, SUM 1000, PER 150 and SUB 20 give 1000 + 150 + 20 = 1170. An army
	/// type outside the four listed adds no type-specific effect.
	/// </summary>
	public	int Get_MaxCnt()
	{
		long[] alEff = new long[5];

		int nSkillValue = 0;
		General pGen = m_pUser.Search_Gen(m_lGenUID);

		switch(m_eArmyType)
		{
		case EArmyType.NEAR_ARMY:
			m_pMula.Get_UserInfoEffValue(EUserValue.NEAR_ARMY_CNT_MAX, alEff);
			break;
		case EArmyType.CAVALRY:
			m_pMula.Get_UserInfoEffValue(EUserValue.CAVALRY_CNT_MAX, alEff);
			break;
		case EArmyType.ARCHER:
			m_pMula.Get_UserInfoEffValue(EUserValue.ARCHER_CNT_MAX, alEff);
			break;
		case EArmyType.WIZARD:
			m_pMula.Get_UserInfoEffValue(EUserValue.WIZARD_CNT_MAX, alEff);
			break;
		}

		if(pGen != null)
		{
			TSkillData pTSkill;
			switch(m_eArmyType)
			{
			case EArmyType.NEAR_ARMY:
				pTSkill = pGen.Check_Skill((int)EGenEffect.NEAR_ARMY_CNT_MAX, out nSkillValue);
				if(pTSkill != null)
				{
					// A skill flagged PER adds to the SUB slot and any other skill adds to the PER
					// slot; the generic and active-skill bonuses below use the same mapping.
					if(pTSkill.byValueFlag == (sbyte)VALUE_FLAG.PER)
					{
						alEff[(int)EFF_SUM.SUB] += nSkillValue;
					}
					else
					{
						alEff[(int)EFF_SUM.PER] += nSkillValue;
					}
				}
				break;
			case EArmyType.CAVALRY:
				pTSkill = pGen.Check_Skill((int)EGenEffect.CAVALRY_CNT_MAX, out nSkillValue);
				if(pTSkill != null)
				{
					if(pTSkill.byValueFlag == (sbyte)VALUE_FLAG.PER)
					{
						alEff[(int)EFF_SUM.SUB] += nSkillValue;
					}
					else
					{
						alEff[(int)EFF_SUM.PER] += nSkillValue;
					}
				}
				break;
			case EArmyType.ARCHER:
				pTSkill = pGen.Check_Skill((int)EGenEffect.ARCHER_CNT_MAX, out nSkillValue);
				if(pTSkill != null)
				{
					if(pTSkill.byValueFlag == (sbyte)VALUE_FLAG.PER)
					{
						alEff[(int)EFF_SUM.SUB] += nSkillValue;
					}
					else
					{
						alEff[(int)EFF_SUM.PER] += nSkillValue;
					}
				}
				break;
			case EArmyType.WIZARD:
				pTSkill = pGen.Check_Skill((int)EGenEffect.WIZARD_CNT_MAX, out nSkillValue);
				if(pTSkill != null)
				{
					if(pTSkill.byValueFlag == (sbyte)VALUE_FLAG.PER)
					{
						alEff[(int)EFF_SUM.SUB] += nSkillValue;
					}
					else
					{
						alEff[(int)EFF_SUM.PER] += nSkillValue;
					}
				}
				break;
			}

			pTSkill = pGen.Check_Skill((int)EGenEffect.ARMY_CNT_UP, out nSkillValue);
			if(pTSkill != null)
			{
				if(pTSkill.byValueFlag == (sbyte)VALUE_FLAG.PER)
				{
					alEff[(int)EFF_SUM.SUB] += nSkillValue;
				}
				else
				{
					alEff[(int)EFF_SUM.PER] += nSkillValue;
				}
			}
		}

		// This bonus applies only while the active skill's timer is above 0, and its value comes
		// from row 1 of the matching study data.
		if(m_pUser.m_apActiveSkill[m_pTool.Get_ActiveToNo(66)].pBETime.Get_Time() > 0)
		{
			int nPos = 0;
			while(m_pTool.Get_PosToActiveSkill(nPos) != 66) ++nPos;	// the active-skill slot whose study row is skill 66
			TStudyDataValue pVal = m_pTool.m_apStudy[(int)m_pTool.m_aeActiveKind[nPos]].m_apData[m_pTool.m_anActiveNo[nPos]][1];
			if(pVal.byValueFlag == (int)VALUE_FLAG.PER)	{	alEff[(int)EFF_SUM.SUB] += pVal.nValue;	}
			else											{	alEff[(int)EFF_SUM.PER] += pVal.nValue;	}
		}

		alEff[(int)EFF_SUM.PER] += m_pMula.GetTroopMaxPer(m_pUser.m_eAtkCastleUserGrade);
		
		return (int)(alEff[(int)EFF_SUM.SUM] + alEff[(int)EFF_SUM.SUM]*alEff[(int)EFF_SUM.PER]/1000 + alEff[(int)EFF_SUM.SUB]);
	}

	//스테이지 전투매수 부하수 계산위해
	public int Get_Weight()
	{
		// Returns per-unit weight times count plus the general's weight: 300 units of weight 2
		// with a general of weight 50 give 650. Without army data only the general counts.
		TArmyData pTArmy = m_pTArmy;

		int nBothWeight = 0;
		if(pTArmy != null)
		{
			nBothWeight = pTArmy.byWeight * m_nCnt;
		}

		General pGen = m_pUser.Search_Gen(m_lGenUID);
		if(pGen != null)
		{
			nBothWeight += pGen.m_pTGen.shWeight;
		}
		
		return nBothWeight;
	}

	//성채 공성전 행군속도
	public int Get_Speed(EWorldObj_Type eType)
	{
		// An empty slot returns 10000 and a slot without army data returns 0. Otherwise army plus
		// general speed is raised by PER per mille plus SUB, so 25 with PER 200 and SUB 1 becomes
		// 25 + 5 + 1 = 31. Monster targets also add a monster-specific per mille.
		if(m_nCnt < 1)
		{
			return 10000;
		}

		TArmyData pTArmy = m_pTArmy;
		if(pTArmy == null)
		{
			return 0;
		}

		int nSpeed = pTArmy.bySpeed;

		General pGen = m_pUser.Search_Gen(m_lGenUID);
		if(pGen != null)
		{
			nSpeed += pGen.m_pTGen.shSpeed;
		}

		long[] alEff = new long[5];

		switch(eType)
		{
		case EWorldObj_Type.MONSTER:
			m_pMula.Get_UserInfoEffValue(EUserValue.CORPS_MOVE_SPEED_MONSTER, alEff);

			alEff[(int)EFF_SUM.PER] += m_pMula.GetCorpsMovePer(m_pUser.m_eAtkCastleUserGrade);
			alEff[(int)EFF_SUM.PER] += m_pMula.GetMonMovePer(m_pUser.m_eAtkCastleUserGrade);
			break;
		default:
			m_pMula.Get_UserInfoEffValue(EUserValue.MOVE_SPEED, alEff);

			alEff[(int)EFF_SUM.PER] += m_pMula.GetCorpsMovePer(m_pUser.m_eAtkCastleUserGrade);
			break;
		}
		

		nSpeed += (int)(nSpeed * alEff[(int)EFF_SUM.PER] /1000 + alEff[(int)EFF_SUM.SUB]);
		
		return nSpeed;
	}

	public void DataLoad(DataParser pData)
	{
		Init(m_byPos);

		m_lGenUID = pData.ReadInt64();
		m_eArmyType = (EArmyType)pData.ReadInt8();
		m_nLV = pData.ReadInt8();
		m_nCnt = pData.ReadInt32();
	}

	/// <summary>
	/// Reads only the general and army type; level and count stay 0 from Init, so m_pTArmy is null
	/// afterwards.
	/// </summary>
	public void DataLoad_Simple(DataParser pData)
	{
		Init(m_byPos);
		m_lGenUID = pData.ReadInt64();
		m_eArmyType = (EArmyType)pData.ReadInt8();
	}

	/// <summary>
	/// The score is 0 without a general. Even positions add leadership and strength, odd positions
	/// add leadership and intellect, and 1 is added in both cases. Position 2 with leadership 80
	/// and strength 70 scores 151.
	/// </summary>
	public void Set_SortPoint()
	{
		m_nSortPoint = 0;
		General pGen = m_pUser.Search_Gen(m_lGenUID);
		if(pGen != null)
		{
			if((m_byPos%2) == 0)
			{
				m_nSortPoint = 1 + pGen.Get_Stat((int)EGenStat.LEADERSHIP) + pGen.Get_Stat((int)EGenStat.STRENGTH);
			}
			else
			{
				m_nSortPoint = 1 + pGen.Get_Stat((int)EGenStat.LEADERSHIP) + pGen.Get_Stat((int)EGenStat.INTELLECT);
			}
		}
	}
}
