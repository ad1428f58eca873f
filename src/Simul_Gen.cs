using Stat;

//k_war μ „ν¬ ν• λ‹Ήμ„ μ„ν•΄ μ¶”κ°€
public class Simul_Gen : MgrClass
{
	public Simul_Treasure m_pTr;
	public int m_nIdx;		// νΈμ΄ μλ£
	public int m_nUpCnt;	// μΉμ§„νμ
	public int m_nLv;		// λ λ²¨
	/// <summary>
	/// Each of the three rows holds 5 values.
	/// </summary>
	public int[][] m_anStat;	// λ λ²¨λ³Έ:0, μΉμ§„λ³Έ:1 , λΉ„λ“:2
	public TGeneralData m_pTGen;	// νμΌ λ°μ΄ν„° μ¥μ κΈ°μ΄κ°’
	
	//μΌλ°μ¤ν‚¬ ν¬ν•¨
	public TSkillData  m_pTSkill;	// νμΌ λ°μ΄ν„° μ¥μ μ¤ν‚¬ κΈ°μ΄κ°’

	public Simul_Gen()
	{	
		m_pTr = new Simul_Treasure();
		m_nIdx = m_nLv = m_nUpCnt=0;
		m_anStat = new int[3][];

		for(int i=0;i<3;i++)
		{
			m_anStat[i] = new int[5];
			UtilClass.Initialize(m_anStat[i]);
		}
	}

	/// <summary>
	/// Binds the general's table data and its skill. Both later stat and skill lookups read from
	/// what is set here.
	/// </summary>
	public void Set_Idx(int nIdx)
	{
		m_nIdx = nIdx;
		m_pTGen = m_pTool.m_apGen[nIdx];
		m_pTSkill = m_pTool.m_apSkill[m_pTGen.shSkill];
	}
	
	/// <summary>
	/// The level bonus uses integer division by 10. For example, base 40, growth 15 and level 7
	/// gives 40 + 105/10 = 50.
	/// </summary>
	private int BaseLvStat(int eStat)
	{
		int nLv = m_nLv;
		int nLvStat = 0, nBeadStat = 0;
		nLvStat = m_pTGen.ashStat[eStat];
		
		nBeadStat = m_pTGen.ashLvStat[eStat];		
		return nLvStat + nBeadStat*nLv/10;
	}
	
	/// <summary>
	/// eStat selects a row of m_anStat, so it must be 0 to 2. ETroopStatCnt.MAX must not exceed 5.
	/// </summary>
	public int Get_Stat(int eStat)
	{
		int nStat = 0;
		nStat = BaseLvStat(eStat);
		for(int i=0;i<ETroopStatCnt.MAX;i++)
		{
			nStat += m_anStat[eStat][i];
		}
		nStat += m_pTr.Get_StatValue(eStat);
		return nStat;
	}

	public int GetMaxLV()
	{    
		//λ λ²¨μ μΉμ§„νμμ—¬λ¶€μ— λ”°λΌ κ°€λ³€μ μΌλ΅ κ²°μ •λλ‹¤!
		int nMax = m_pTool.m_apGenMaxLv[(int)m_pTGen.eGrade].nMaxLV;
		// Each promotion raises the level cap by 5. For example, a base cap of 30 with 2
		// promotions gives 40.
		nMax += 5*m_nUpCnt;		//μΉμ§„μ€ λ…Έλ€μ„λ² λ…Έλ€μ„λ² 5λ§νΌ μ¬λΌκ°„λ‹¤.		
		return nMax;
	}
	
	public int Get_YellowCnt()
	{
		//μΌνμΉμ§„λ•λ… 2 , μ΄ν›„ ?	
		int nCnt = m_nUpCnt;
		// Reaching the current cap counts as one extra.
		if(m_nLv == GetMaxLV() ){
			nCnt++;
		}
		return nCnt;
	}

	public int Get_Skill_Value()
	{
		int nValue 	= m_pTSkill.shValue;
		int nValueAdd = m_pTSkill.shValueAdd;
		// Level 0 is treated as level 1. For example, value 100, add 25 and level 0 gives 100 +
		// 25/10 = 102.
		int nLv = m_nLv == 0 ? 1 : m_nLv;
		return nValue + (nValueAdd*nLv/10);
	}
}
