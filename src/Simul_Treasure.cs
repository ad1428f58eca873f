//k_war μ „ν¬ ν• λ‹Ήμ„ μ„ν•΄ μ¶”κ°€

public class Simul_Treasure : MgrClass
{
	public int m_nIdx;				// λ³΄λ¬Ό IDX
	public int m_nSkill;			// λ³΄λ¬Ό μ¤ν‚¬λ²νΈ
	public int m_nLv;				// λ³΄λ¬Ό λ λ²¨
	public TTreasureData m_pTTr;	// νμΌλ°μ΄ν„° λ³΄λ¬Ό
	public TSkillData  m_pTSkill;	// νμΌ λ°μ΄ν„° μ¥μ μ¤ν‚¬

	/// <summary>
	/// Starting at index 0 and skill 0 loads both table references, so the getters below have rows
	/// to read.
	/// </summary>
	public Simul_Treasure()
	{
		Set_Idx(0);
		Set_Skill(0);
	}

	public void Set_Idx(int nIdx)
	{
		m_nIdx = nIdx;
		m_pTTr = m_pTool.m_apTr[nIdx];
	}

	public void Set_Skill(int nSkill)
	{
		m_nSkill = nSkill;
		m_pTSkill = m_pTool.m_apSkill[nSkill];
	}

	public int Get_Skill_Value()
	{
		int nValue 	= m_pTSkill.shValue;
		int nValueAdd = m_pTSkill.shValueAdd;
		// Level 0 counts as 1. Example: value 10, add 25, level 4 gives 10 + 100/10 = 20.
		int nLv = m_nLv == 0 ? 1 : m_nLv;
		return nValue + (nValueAdd*nLv/10);
	}

	public int Get_StatValue(int eStat)
	{
		int nValue = 0;
	
		// The treasure's stat flag decides which general stats get the bonus nStat +
		// nPromote*level/10; any other stat gets 0.
		switch(m_pTTr.eStatFlag)
		{
			case EUseGeneralStat.STRENGTH:
			if(eStat == EGeneralStat.STRENGTH)
			{
				// Unlike Get_Skill_Value, level 0 stays 0 here. Example: nStat 50, nPromote 15,
				// level 3 gives 50 + 45/10 = 54.
				nValue = m_pTTr.nStat+(m_pTTr.nPromote*m_nLv/10);
			}
			break;
			
			case EUseGeneralStat.LEADERSHIP:

			if(eStat == EGeneralStat.LEADERSHIP)
			{
				nValue = m_pTTr.nStat+(m_pTTr.nPromote*m_nLv/10);
			}
			break;
			
			case EUseGeneralStat.INTELLECT:

			if(eStat == EGeneralStat.INTELLECT)
			{
				nValue = m_pTTr.nStat+(m_pTTr.nPromote*m_nLv/10);
			}
			break;
			
			case EUseGeneralStat.STR_LEADER:

			if(eStat == EGeneralStat.STRENGTH || eStat == EGeneralStat.LEADERSHIP)
			{
				nValue = m_pTTr.nStat+(m_pTTr.nPromote*m_nLv/10);
			}
			break;
			
			case EUseGeneralStat.STR_INT:

			if(eStat == EGeneralStat.STRENGTH || eStat == EGeneralStat.INTELLECT)
			{
				nValue = m_pTTr.nStat+(m_pTTr.nPromote*m_nLv/10);
			}
			break;
			
			case EUseGeneralStat.LEADER_INT:

			if(eStat == EGeneralStat.LEADERSHIP || eStat == EGeneralStat.INTELLECT)
			{
				nValue = m_pTTr.nStat+(m_pTTr.nPromote*m_nLv/10);
			}
			break;
			
			case EUseGeneralStat.ALL:
			// ALL applies the bonus to whichever stat is asked for.
			nValue = m_pTTr.nStat+(m_pTTr.nPromote*m_nLv/10);
			break;
			
			default:
			// An unknown flag gives no bonus.
			nValue = 0;
			break;			
		}
		
		return nValue;
	}
}
