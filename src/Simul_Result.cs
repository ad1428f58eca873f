/*
 * Summarises a finished simulation for both sides: winner, turn count, per-slot start and end
 * counts, dead and injured counts, and plunder. Set_Result first closes every troop's war state,
 * then reads both users' corps from Make_SimulData.
 */
using AOT; //C#μ¤ν¬λ¦½νΈμ—μ„ μ½λ°± ν•¨μ§„κΈ° μ„ν•΄ νμ”

//k_war μ „ν¬ ν• λ‹Ήμ„ μ„ν•΄ μ¶”κ°€

public class Simul_Result
{
	public EAtkPos m_eWinPos;	//μΉλ¦¬μ
	public int m_nTurnCnt;		//μΆ…λ£λΌμ΄λ“

	public Simul_TroopCnt[] m_pStart;		//μ „ν¬μ „λ³‘λ ¥
	public Simul_TroopCnt[] m_pEnd;		//μ „ν¬ν›„λ³‘λ ¥
	public Simul_TroopCnt[] m_pServival;	//μ‚¬λ§μμ
	public Simul_TroopCnt[] m_pInjury;	//λ¶€μƒμμ

	public long[] m_alPlunder;		// κ³µκ²©κ²°κ³Ό λ…Ήλ“ν• μμ›
	
	public Simul_Result()
	{
		m_nTurnCnt = 0;
		m_pStart = new Simul_TroopCnt[2];
		m_pEnd = new Simul_TroopCnt[2];
		m_pServival = new Simul_TroopCnt[2];
		m_pInjury = new Simul_TroopCnt[2];
		m_alPlunder = new long[4];
	}
	
	/////////////////////////////////////
	// μ „μ  μ²λ¦¬
	public void Set_Result(Make_SimulData pSimul)
	{
		m_nTurnCnt = pSimul.m_nTurnCnt;
		// EndCheck returning 2 maps to position 1; any other value maps to 0.
		m_eWinPos = (EAtkPos)(pSimul.EndCheck()==2 ? 1:0);
	
		// κ²°μ‚°
		int i = 0;
		int j;
		
		// λ³‘λ ¥μ ν™ν™©λ„ν„λ¦¬κΈ°κ²½μ° μ „μ— λ΅μ΄λ¶€λ³‘μΌλ•μ€ν•κΈ°
		for(; i<2; i++)
		{
			for(j = 0; j<12; j++)
			{
				Simul_Troop pTarTroop = pSimul.m_apUser[i].m_pCorps.m_apTroop[j];
				// Every troop is closed before any count is read, since the counts below come from
				// the troops afterwards.
				pTarTroop.Set_WarEnd();			
			}
		}
	
		i = 0;
		for(; i<2;i++)
		{
			m_pStart[i] = new Simul_TroopCnt();
			m_pEnd[i] = new Simul_TroopCnt();
			m_pServival[i] = new Simul_TroopCnt();
			m_pInjury[i] = new Simul_TroopCnt();
			
			for(j = 0;j<12;j++)
			{
			 	m_pStart[i].Set_TroopCnt(j, pSimul.m_apUser[i].m_pCorps.m_apTroop[j].m_nSNum);
				m_pEnd[i].Set_TroopCnt(j, pSimul.m_apUser[i].m_pCorps.m_apTroop[j].m_nNum);
				// Start count comes from m_nSNum and end count from m_nNum for each of the twelve
				// slots.
				m_pServival[i].Set_TroopCnt(j, Get_ServivalTroopCnt((EAtkPos)i, m_eWinPos, m_pStart[i].m_anCnt[j],m_pEnd[i].m_anCnt[j], pSimul.m_apUser[i].m_pCorps.m_apTroop[j].m_nNum));
				m_pInjury[i].Set_TroopCnt(j, Get_InjuryTroopCnt((EAtkPos)i, m_eWinPos, m_pStart[i].m_anCnt[j],m_pEnd[i].m_anCnt[j], pSimul.m_apUser[i].m_pCorps.m_apTroop[j].m_nNum));			
			}
		}

		// Plunder is copied only for user wars the attacker wins; otherwise all four entries keep
		// their values, zero on a new object.
		if(pSimul.m_eWarType == EWarType.USER
			&& m_eWinPos == EAtkPos.ATK)
		{
			i=0;
			for(; i<4; i++)
			{
				m_alPlunder[i] = pSimul.m_alResCnt[i];
			}
		}
	}
	
	public int Get_ServivalTroopCnt(EAtkPos eAtkPos, EAtkPos eWinPos, int nStart, int nEnd, int nHP)
	{
		int nServivalCnt = 0;
	 
		if(nStart < 1)
			return nServivalCnt;
	 
		// A slot that started empty reports 0; otherwise the end count.
		nServivalCnt = nEnd;
	
		return nServivalCnt;
	}

	public int Get_InjuryTroopCnt(EAtkPos eAtkPos, EAtkPos eWinPos, int nStart, int nEnd, int nHP)
	{
		int nInjuryCnt = 0;
	
		if(nStart < 1)
			return nInjuryCnt;
	
		// Example: start 100, end 40 gives 60 lost; the attacker counts all 60 as injured, the
		// defender 60*300/1000 = 18.
		int nDeadCnt = nStart - nEnd;
	 
		if(eAtkPos == EAtkPos.ATK)
		{
			// λμ΄κ°κ³µκ²©λ€
			nInjuryCnt = nDeadCnt;
		}
		else
		{
			// λ°©μ–΄κ°€κ³µκ²©λ€
			nInjuryCnt = (nDeadCnt *300)/1000;
		}
		return nInjuryCnt;
	}
}
