//k_war 전투 할당을 위해 추가

/// <summary>
/// One troop slot of a simulated corps. Make_SimulData drives it turn by turn: Init_Turn opens a
/// new log record, the buff steps cast tricks, the attack step picks a target and records the
/// soldiers killed, and Start_Damage applies them.
///
/// Units: stats and counts come from the tables; skill values with byValueFlag 2 are flat, all
/// others per mille; skill chances (shUsePer) are per mille; formation values are percent. A hit
/// kills (soldiers x attack x 100 / (100 + defence)) / HP soldiers.
/// </summary>
public class Simul_Troop : MgrClass
{
	/// <summary>
	/// Skill sources, as written to Simul_TurnData.m_bySkillPos.
	/// </summary>
	private const int SKILL_GEN = 1;
	private const int SKILL_TR = 2;
	private const int SKILL_ARMY = 3;

	public int				m_nPosition;	// 슬롯 번호 0..11
	/// <summary>
	/// Group of four the slot belongs to (0: slots 0-3, 1: 4-7, 2: 8-11); a hit lands on the
	/// target's group.
	/// </summary>
	public int				m_nGroup;
	public EArmyType		m_eArmyType;
	public int				m_nLV;
	public int				m_nMaxNum;
	public int				m_nSNum;		// 시작 병력
	public int				m_nNum;			// 현재 병력
	public Simul_Gen		m_pGen;
	/// <summary>
	/// Stats before research, formation and effects (ETroopStat).
	/// </summary>
	public int[]			m_anStat;
	/// <summary>
	/// Turns left of each debuff (EDBuffPos).
	/// </summary>
	public int[]			m_anDBuff;
	/// <summary>
	/// Turns left of the attack buff (GOMU).
	/// </summary>
	public int[]			m_anBuff;
	/// <summary>
	/// Set by the survival skill: the troop takes no damage this turn.
	/// </summary>
	public bool				m_bSevival;
	public Simul_TurnData	m_pTurnData;

	private Simul_User		m_pSimulUser;
	private Simul_Troop		m_pTarget;
	private int[]			m_anDBuffValue;
	private int				m_nBuffValue;
	private int				m_nAddDamagePer;
	private int				m_nAddDamageDelta;
	private int				m_nAddDefPer;
	private int				m_nAddDefDelta;
	private int				m_nTurnNo;

	private Simul_Corps		m_pCorps { get { return m_pSimulUser.m_pCorps; } }

	public Simul_Troop(int nPosition, Simul_User pUser)
	{
		m_nPosition = nPosition;
		m_nGroup = nPosition / 4;
		m_pSimulUser = pUser;

		m_pGen = new Simul_Gen();
		m_anStat = new int[ETroopStat.MAX];
		m_anDBuff = new int[EDBuffPos.MAX];
		m_anDBuffValue = new int[EDBuffPos.MAX];
		m_anBuff = new int[1];

		m_eArmyType = EArmyType.NONE;
		m_nLV = m_nMaxNum = m_nSNum = m_nNum = 0;
		m_pTurnData = new Simul_TurnData(0, pUser.m_eAtkPos, nPosition);
	}

	//==============================================================================
	// 설정
	public void Set_Army(EArmyType eArmyType, int nMaxNum, int nNum, int nLV)
	{
		m_eArmyType = eArmyType;
		m_nMaxNum = nMaxNum;
		m_nSNum = m_nNum = nNum;
		m_nLV = nLV;

		UtilClass.Initialize(m_anDBuff);
		UtilClass.Initialize(m_anDBuffValue);
		UtilClass.Initialize(m_anBuff);
		m_nBuffValue = 0;
		m_bSevival = false;
	}

	/// <summary>
	/// A troop of an AI corps: army, general with one bead per stat, and treasure.
	/// </summary>
	public void Set_AITroop(TAITroopData pData)
	{
		m_pGen.Set_Idx(pData.shGenIdx);
		m_pGen.m_nLv = pData.shGenLV;
		m_pGen.m_nUpCnt = 0;
		for (int i = 0; i < 3; i++)
		{
			UtilClass.Initialize(m_pGen.m_anStat[i]);
			m_pGen.m_anStat[i][0] = pData.abyBead[i];
		}

		m_pGen.m_pTr.Set_Idx(pData.shTrIdx);
		m_pGen.m_pTr.Set_Skill(pData.shTrSkill);
		m_pGen.m_pTr.m_nLv = pData.byTrLV;

		Set_Army(pData.eArmyType, pData.nCnt, pData.nCnt, pData.byLV);
		Set_StatValue();
	}

	/// <summary>
	/// Base stats from the army table, raised by the general (strength: attack; leadership:
	/// defence and HP, per mille of the stat) and by the stat passives. The troop-count passives
	/// add soldiers here.
	/// </summary>
	public void Set_StatValue()
	{
		UtilClass.Initialize(m_anStat);
		if (m_nNum < 1 || m_nLV < 1) return;

		TArmyData pArmy = m_pTool.m_apArmy[(int)m_eArmyType][m_nLV];
		for (int i = 0; i < ETroopStat.MAX; i++)
		{
			m_anStat[i] = pArmy.ashStat[i];
		}

		if (m_pGen.m_nIdx > 0)
		{
			int nStr = m_pGen.Get_Stat(EGeneralStat.STRENGTH);
			int nLead = m_pGen.Get_Stat(EGeneralStat.LEADERSHIP);

			m_anStat[ETroopStat.NEAR_ATK] += m_anStat[ETroopStat.NEAR_ATK] * nStr / 1000;
			m_anStat[ETroopStat.FAR_ATK] += m_anStat[ETroopStat.FAR_ATK] * nStr / 1000;
			m_anStat[ETroopStat.NEAR_DEF] += m_anStat[ETroopStat.NEAR_DEF] * nLead / 1000;
			m_anStat[ETroopStat.FAR_DEF] += m_anStat[ETroopStat.FAR_DEF] * nLead / 1000;
			m_anStat[ETroopStat.HP] += m_anStat[ETroopStat.HP] * nLead / 1000;
		}

		int[] anValue = new int[3];
		Add_PassiveStat(ESkillKind.NEAR_ATK_STAT_ADD_PASSIVE, ETroopStat.NEAR_ATK, anValue);
		Add_PassiveStat(ESkillKind.FAR_ATK_STAT_ADD_PASSIVE, ETroopStat.FAR_ATK, anValue);
		Add_PassiveStat(ESkillKind.NEAR_DEF_STAT_ADD_PASSIVE, ETroopStat.NEAR_DEF, anValue);
		Add_PassiveStat(ESkillKind.FAR_DEF_STAT_ADD_PASSIVE, ETroopStat.FAR_DEF, anValue);

		// Side-dependent passives: defenders gain HP or attack, attackers gain attack.
		if (m_pSimulUser.m_eAtkPos == EAtkPos.DEF)
		{
			Add_PassiveStat(ESkillKind.DEF_WAR_HP_UP_PASSIVE, ETroopStat.HP, anValue);
			Add_PassiveStat(ESkillKind.DEF_WAR_ATK_UP_PASSIVE, ETroopStat.NEAR_ATK, anValue);
			Add_PassiveStat(ESkillKind.DEF_WAR_ATK_UP_PASSIVE, ETroopStat.FAR_ATK, anValue);
		}
		else
		{
			Add_PassiveStat(ESkillKind.ATK_WAR_ATK_UP_PASSIVE, ETroopStat.NEAR_ATK, anValue);
			Add_PassiveStat(ESkillKind.ATK_WAR_ATK_UP_PASSIVE, ETroopStat.FAR_ATK, anValue);
		}

		int nAddKind = ESkillKind.NONE;
		switch (m_eArmyType)
		{
			case EArmyType.NEAR_ARMY:	nAddKind = ESkillKind.NEAR_ARMY_TROOPS_ADD_PASSIVE;	break;
			case EArmyType.CAVALRY:		nAddKind = ESkillKind.CAVELRY_TROOPS_ADD_PASSIVE;	break;
			case EArmyType.ARCHER:		nAddKind = ESkillKind.ARCHER_TROOPS_ADD_PASSIVE;	break;
			case EArmyType.WIZARD:		nAddKind = ESkillKind.WIZARD_TROOPS_ADD_PASSIVE;	break;
		}

		int nAdd = 0;
		Set_UsePassiveSkill(nAddKind, anValue);
		if (anValue[0] > 0) nAdd += m_nNum * anValue[1] / 1000 + anValue[2];
		Set_UsePassiveSkill(ESkillKind.ANYTHING_TROOPS_ADD_PASSIVE, anValue);
		if (anValue[0] > 0) nAdd += m_nNum * anValue[1] / 1000 + anValue[2];
		m_nSNum = m_nNum = m_nNum + nAdd;
	}

	//==============================================================================
	// 턴 처리
	/// <summary>
	/// Opens this troop's record for turn nTurnNo and clears the one-turn bonuses.
	/// </summary>
	public void Init_Turn(int nTurnNo)
	{
		m_nTurnNo = nTurnNo;
		m_pTurnData = new Simul_TurnData(nTurnNo, m_pSimulUser.m_eAtkPos, m_nPosition);
		m_pTarget = null;

		m_nAddDamagePer = m_nAddDamageDelta = 0;
		m_nAddDefPer = m_nAddDefDelta = 0;

		ResetRealStat();
	}

	public void Set_AtkTarget(Simul_Troop pTarget)
	{
		m_pTarget = pTarget;
		m_pTurnData.m_pAtk.Set_Target(pTarget.m_nPosition);
	}

	public void Target_Cancel()
	{
		m_pTarget = null;
		m_pTurnData.m_pAtk.Set_Target(-1);
	}

	/// <summary>
	/// Turn stats from the base stats, research, buffs and debuffs.
	/// </summary>
	public void ResetRealStat()
	{
		int[] anStat = m_pTurnData.m_anStat;
		for (int i = 0; i < ETroopStat.MAX; i++)
		{
			anStat[i] = m_anStat[i] + Get_StudyValue(i, m_anStat[i]);
		}

		if (m_anBuff[0] > 0)
		{
			anStat[ETroopStat.NEAR_ATK] += anStat[ETroopStat.NEAR_ATK] * m_nBuffValue / 1000;
			anStat[ETroopStat.FAR_ATK] += anStat[ETroopStat.FAR_ATK] * m_nBuffValue / 1000;
		}

		Sub_DBuffStat(EDBuffPos.NEAR_ATK_DOWN, ETroopStat.NEAR_ATK);
		Sub_DBuffStat(EDBuffPos.NEAR_DEF_DOWN, ETroopStat.NEAR_DEF);
		Sub_DBuffStat(EDBuffPos.FAR_ATK_DOWN, ETroopStat.FAR_ATK);
		Sub_DBuffStat(EDBuffPos.FAR_DEF_DOWN, ETroopStat.FAR_DEF);
	}

	/// <summary>
	/// ResetRealStat plus the formation of this turn, the defence bonuses given by allies and the
	/// passives against the current target's army type.
	/// </summary>
	public void Set_RealStat()
	{
		ResetRealStat();

		int[] anStat = m_pTurnData.m_anStat;
		int[] anFm = m_pCorps.m_anFormationValue;
		bool bSide = m_nGroup != 1;

		int nNearAtk = anFm[Get_GroupPos(EWarFormationValuePos.LEFT_TROOP_NEAR_ATK_PER, EWarFormationValuePos.CENTER_TROOP_NEAR_ATK_PER, EWarFormationValuePos.RIGHT_TROOP_NEAR_ATK_PER)];
		int nFarAtk = anFm[Get_GroupPos(EWarFormationValuePos.LEFT_TROOP_FAR_ATK_PER, EWarFormationValuePos.CENTER_TROOP_FAR_ATK_PER, EWarFormationValuePos.RIGHT_TROOP_FAR_ATK_PER)];
		int nNearDef = anFm[Get_GroupPos(EWarFormationValuePos.LEFT_TROOP_NEAR_DEF_PER, EWarFormationValuePos.CENTER_TROOP_NEAR_DEF_PER, EWarFormationValuePos.RIGHT_TROOP_NEAR_DEF_PER)];
		int nFarDef = anFm[Get_GroupPos(EWarFormationValuePos.LEFT_TROOP_FAR_DEF_PER, EWarFormationValuePos.CENTER_TROOP_FAR_DEF_PER, EWarFormationValuePos.RIGHT_TROOP_FAR_DEF_PER)];
		if (bSide)
		{
			nNearAtk += anFm[EWarFormationValuePos.SIDE_NEAR_ATK_PER];
			nFarAtk += anFm[EWarFormationValuePos.SIDE_FAR_ATK_PER];
			nNearDef += anFm[EWarFormationValuePos.SIDE_NEAR_DEF_PER];
			nFarDef += anFm[EWarFormationValuePos.SIDE_FAR_DEF_PER];
		}

		anStat[ETroopStat.NEAR_ATK] += anStat[ETroopStat.NEAR_ATK] * nNearAtk / 100;
		anStat[ETroopStat.FAR_ATK] += anStat[ETroopStat.FAR_ATK] * nFarAtk / 100;
		anStat[ETroopStat.NEAR_DEF] += anStat[ETroopStat.NEAR_DEF] * nNearDef / 100;
		anStat[ETroopStat.FAR_DEF] += anStat[ETroopStat.FAR_DEF] * nFarDef / 100;

		// Defence handed over by other troops of the group (Set_AddDef).
		anStat[ETroopStat.NEAR_DEF] += anStat[ETroopStat.NEAR_DEF] * m_nAddDefPer / 1000 + m_nAddDefDelta;
		anStat[ETroopStat.FAR_DEF] += anStat[ETroopStat.FAR_DEF] * m_nAddDefPer / 1000 + m_nAddDefDelta;

		if (m_pTarget != null)
		{
			int nKind = ESkillKind.NONE;
			switch (m_pTarget.m_eArmyType)
			{
				case EArmyType.WIZARD:		nKind = ESkillKind.ATK_UP_FOR_WIZARD_PASSIVE;		break;
				case EArmyType.NEAR_ARMY:	nKind = ESkillKind.ATK_UP_FOR_NEAR_ARMY_PASSIVE;	break;
				case EArmyType.CAVALRY:		nKind = ESkillKind.ATK_UP_FOR_CAVALRY_PASSIVE;		break;
			}

			int[] anValue = new int[3];
			Set_UsePassiveSkill(nKind, anValue);
			if (anValue[0] > 0)
			{
				anStat[ETroopStat.NEAR_ATK] += anStat[ETroopStat.NEAR_ATK] * anValue[1] / 1000 + anValue[2];
				anStat[ETroopStat.FAR_ATK] += anStat[ETroopStat.FAR_ATK] * anValue[1] / 1000 + anValue[2];
			}
		}

		for (int i = 0; i < ETroopStat.MAX; i++)
		{
			if (anStat[i] < 0) anStat[i] = 0;
		}
	}

	public void Set_AddDamage(int nPer, int nDelta)
	{
		m_nAddDamagePer += nPer;
		m_nAddDamageDelta += nDelta;
	}

	public void Set_AddDef(int nPer, int nDelta)
	{
		m_nAddDefPer += nPer;
		m_nAddDefDelta += nDelta;
	}

	public void Check_Die()
	{
		if (m_nNum > 0) return;

		m_nNum = 0;
		UtilClass.Initialize(m_anDBuff);
		UtilClass.Initialize(m_anDBuffValue);
		UtilClass.Initialize(m_anBuff);
		m_nBuffValue = 0;
	}

	/// <summary>
	/// Debuffs lose a turn; an expired one is cleared.
	/// </summary>
	public void Check_DestroyDBuff()
	{
		for (int i = 0; i < EDBuffPos.MAX; i++)
		{
			if (m_anDBuff[i] < 1) continue;

			m_anDBuff[i]--;
			if (m_anDBuff[i] == 0) m_anDBuffValue[i] = 0;
		}
	}

	/// <summary>
	/// The troop's own buffs lose a turn while it faces pTarget; an expired one is cleared.
	/// </summary>
	public void Check_DestroyBuff(Simul_Troop pTarget)
	{
		if (m_anBuff[0] < 1) return;

		m_anBuff[0]--;
		if (m_anBuff[0] == 0) m_nBuffValue = 0;
	}

	//==============================================================================
	// 스킬
	/// <summary>
	/// Passive skills of kind eSkillKind among the general, treasure and army skills:
	/// anValue[0] how many, [1] the largest per-mille value, [2] the largest flat value.
	/// </summary>
	public void Set_UsePassiveSkill(int eSkillKind, int[] anValue)
	{
		UtilClass.Initialize(anValue);
		if (eSkillKind == ESkillKind.NONE) return;

		for (int nSrc = SKILL_GEN; nSrc <= SKILL_ARMY; nSrc++)
		{
			TSkillData pSkill = Get_Skill(nSrc);
			if (pSkill == null || pSkill.byKind != eSkillKind) continue;

			int nValue = Get_SkillValue(nSrc);
			anValue[0]++;
			if (pSkill.byValueFlag == 2)
			{
				if (anValue[2] < nValue) anValue[2] = nValue;
			}
			else
			{
				if (anValue[1] < nValue) anValue[1] = nValue;
			}
		}
	}

	/// <summary>
	/// Casts a self trick if one triggers: the attack buff, survival for this turn, or clearing
	/// the own debuffs. At most one trick per turn.
	/// </summary>
	public void Set_UseBuff()
	{
		if (m_nNum < 1 || m_pTurnData.m_bySkillPos > 0) return;

		for (int nSrc = SKILL_GEN; nSrc <= SKILL_ARMY; nSrc++)
		{
			TSkillData pSkill = Get_Skill(nSrc);
			if (pSkill == null) continue;

			switch (pSkill.byKind)
			{
				case ESkillKind.TRICK_BUF_GOMU_ACTIVE:
				case ESkillKind.SEVIVAL_ACTIVE:
				case ESkillKind.DEBUF_CANCEL_ACTIVE:
					break;
				default:
					continue;
			}

			if (!IS_Trigger(pSkill, 0)) continue;

			int nTurn = Get_TurnCnt(pSkill);
			switch (pSkill.byKind)
			{
				case ESkillKind.TRICK_BUF_GOMU_ACTIVE:
					m_anBuff[0] = nTurn;
					m_nBuffValue = Get_SkillValue(nSrc);
					break;
				case ESkillKind.SEVIVAL_ACTIVE:
					m_bSevival = true;
					nTurn = 1;
					break;
				case ESkillKind.DEBUF_CANCEL_ACTIVE:
					UtilClass.Initialize(m_anDBuff);
					UtilClass.Initialize(m_anDBuffValue);
					nTurn = 1;
					break;
			}

			Set_SkillLog(nSrc, pSkill.byKind, this, nTurn);
			return;
		}
	}

	/// <summary>
	/// Casts a trick on pTarget if one triggers: a debuff, or cancelling its buffs. The target's
	/// resist passives can block confusion and fire. At most one trick per turn.
	/// </summary>
	public void Set_UseDBuff(Simul_Troop pTarget)
	{
		if (m_nNum < 1 || pTarget.m_nNum < 1 || m_pTurnData.m_bySkillPos > 0) return;

		int[] anValue = new int[3];
		pTarget.Set_UsePassiveSkill(ESkillKind.TRICK_PER_DOWN_PASSIVE, anValue);
		int nResist = anValue[1];

		for (int nSrc = SKILL_GEN; nSrc <= SKILL_ARMY; nSrc++)
		{
			TSkillData pSkill = Get_Skill(nSrc);
			if (pSkill == null) continue;

			int nDBuff = Simul_TurnData.Get_DBuffPos(pSkill.byKind);
			if (nDBuff < 0 && pSkill.byKind != ESkillKind.BUF_CANCEL_ACTIVE) continue;

			if (!IS_Trigger(pSkill, nResist)) continue;

			int nTurn = 1;
			if (nDBuff < 0)
			{
				UtilClass.Initialize(pTarget.m_anBuff);
				pTarget.m_nBuffValue = 0;
			}
			else
			{
				int nDefKind = ESkillKind.NONE;
				if (nDBuff == EDBuffPos.HOLAN) nDefKind = ESkillKind.DBUF_HOLAN_DEF_PASSIVE;
				if (nDBuff == EDBuffPos.FIRE) nDefKind = ESkillKind.DBUF_FIRE_DEF_PASSIVE;
				pTarget.Set_UsePassiveSkill(nDefKind, anValue);
				// The resist passive blocks the trick with its value as a per-mille chance.
				if (anValue[0] > 0 && m_pUtil.GetRandomM(1, 1000) <= anValue[1]) continue;

				nTurn = Get_TurnCnt(pSkill);
				pTarget.m_anDBuff[nDBuff] = nTurn;
				pTarget.m_anDBuffValue[nDBuff] = Get_SkillValue(nSrc);
			}

			Set_SkillLog(nSrc, pSkill.byKind, pTarget, nTurn);
			return;
		}
	}

	//==============================================================================
	// 공격
	public EAtkType Get_AtkType()
	{
		EAtkType eType = m_pCorps.m_pTFm.aeAtkType[m_nPosition];
		if (eType == EAtkType.ALL)
		{
			eType = (m_eArmyType == EArmyType.ARCHER || m_eArmyType == EArmyType.WIZARD) ? EAtkType.FAR : EAtkType.NEAR;
		}
		return eType;
	}

	/// <summary>
	/// Power of the opening volley: soldiers times the turn's ranged attack, raised by the volley
	/// formation value and the volley bonuses given to this troop (Set_AddDamage).
	/// </summary>
	public int Get_JesaAtkDamage()
	{
		int nAtk = m_pTurnData.m_anStat[ETroopStat.FAR_ATK];
		if (nAtk < 1 || m_nNum < 1) return 0;

		int nPer = m_pCorps.m_anFormationValue[Get_GroupPos(EWarFormationValuePos.LEFT_TROOP_JESA_ATK_PER, EWarFormationValuePos.CENTER_TROOP_JESA_ATK_PER, EWarFormationValuePos.RIGHT_TROOP_JESA_ATK_PER)];
		long lDamage = (long)m_nNum * nAtk;
		lDamage += lDamage * nPer / 100;
		lDamage += lDamage * m_nAddDamagePer / 1000 + m_nAddDamageDelta;
		return Clamp_Int(lDamage);
	}

	/// <summary>
	/// Soldiers of this troop killed by a volley of power nDamage from pAtk.
	/// </summary>
	public int Get_JesaAtkRealDamage(Simul_Troop pAtk, int nDamage)
	{
		if (nDamage < 1 || m_nNum < 1) return 0;

		int nDef = m_pTurnData.m_anStat[ETroopStat.FAR_DEF];
		int nPer = m_pCorps.m_anFormationValue[Get_GroupPos(EWarFormationValuePos.LEFT_TROOP_JESA_DEF_PER, EWarFormationValuePos.CENTER_TROOP_JESA_DEF_PER, EWarFormationValuePos.RIGHT_TROOP_JESA_DEF_PER)];
		nDef += nDef * nPer / 100;
		nDef += nDef * m_nAddDefPer / 1000 + m_nAddDefDelta;

		int[] anValue = new int[3];
		Set_UsePassiveSkill(ESkillKind.JESA_DEF_ADD_PASSIVE, anValue);
		if (anValue[0] > 0) nDef += nDef * anValue[1] / 1000 + anValue[2];

		long lDamage = (long)nDamage;
		Set_UsePassiveSkill(ESkillKind.JESA_DEF_PASSIVE, anValue);
		if (anValue[0] > 0) lDamage -= lDamage * anValue[1] / 1000 + anValue[2];

		return Get_Kill(lDamage, nDef);
	}

	/// <summary>
	/// The turn's attack on pTarget: near or ranged by the slot, with critical hits and the attack
	/// and defence skills of both sides. The kills are recorded for Start_Damage.
	/// </summary>
	public void Set_Action(Simul_Troop pTarget)
	{
		if (m_nNum < 1 || pTarget == null) return;

		m_pTarget = pTarget;
		EAtkType eType = Get_RealAtkType(pTarget);
		bool bNear = eType == EAtkType.NEAR;

		int[] anStat = m_pTurnData.m_anStat;
		int nAtk = anStat[bNear ? ETroopStat.NEAR_ATK : ETroopStat.FAR_ATK];
		int nCriPer = anStat[bNear ? ETroopStat.NEAR_CRIPER : ETroopStat.FAR_CRIPER];
		int nCriDamage = anStat[bNear ? ETroopStat.NEAR_CRIDAMAGE : ETroopStat.FAR_CRIDAMAGE];

		long lPower = (long)m_nNum * nAtk;
		lPower += lPower * m_nAddDamagePer / 1000 + m_nAddDamageDelta;

		bool bCri = m_pUtil.GetRandomM(1, 1000) <= nCriPer;
		if (bCri) lPower += lPower * nCriDamage / 1000;

		int[] anValue = new int[3];
		// Side troops hit harder with the side passive.
		if (m_nGroup != 1)
		{
			Set_UsePassiveSkill(ESkillKind.SIDE_ATK_ADD_PASSIVE, anValue);
			if (anValue[0] > 0) lPower += lPower * anValue[1] / 1000 + anValue[2];
		}

		// Active attack skills: extra damage, damage to the whole group, or ignoring defence.
		int nSplashPer = 0;
		int nNoDefPer = 0;
		for (int nSrc = SKILL_GEN; nSrc <= SKILL_ARMY; nSrc++)
		{
			TSkillData pSkill = Get_Skill(nSrc);
			if (pSkill == null) continue;

			int nKind = pSkill.byKind;
			bool bAdd = nKind == (bNear ? ESkillKind.NEAR_ATK_ADD_DAMAGE_ACTIVE : ESkillKind.FAR_ATK_ADD_DAMAGE_ACTIVE);
			bool bSplash = nKind == ESkillKind.ALL_ATK_DIF_TROOP_DAMAGE_ACTIVE || nKind == (bNear ? ESkillKind.NEAR_ATK_DIF_TROOP_DAMAGE_ACTIVE : ESkillKind.FAR_ATK_DIF_TROOP_DAMAGE_ACTIVE);
			bool bNoDef = nKind == ESkillKind.ALL_ATK_DISERGARDDEF_ACTIVE || nKind == (bNear ? ESkillKind.NEAR_ATK_DISERGARDDEF_ACTIVE : ESkillKind.FAR_ATK_DISERGARDDEF_ACTIVE);
			if (!bAdd && !bSplash && !bNoDef) continue;
			if (!IS_Trigger(pSkill, 0)) continue;

			int nValue = Get_SkillValue(nSrc);
			if (bAdd) lPower += lPower * nValue / 1000;
			if (bSplash) nSplashPer = nValue;
			if (bNoDef) nNoDefPer = nValue;

			if (m_pTurnData.m_bySkillPos == 0)
			{
				m_pTurnData.m_bySkillPos = (byte)nSrc;
				m_pTurnData.m_nSkillValue = nKind;
			}
			break;
		}

		// Passive counterparts of the same effects.
		Set_UsePassiveSkill(bNear ? ESkillKind.NEAR_ATK_DIF_TROOP_DAMAGE_PASSIVE : ESkillKind.FAR_ATK_DIF_TROOP_DAMAGE_PASSIVE, anValue);
		if (anValue[1] > nSplashPer) nSplashPer = anValue[1];
		Set_UsePassiveSkill(ESkillKind.ALL_ATK_DIF_TROOP_DAMAGE_PASSIVE, anValue);
		if (anValue[1] > nSplashPer) nSplashPer = anValue[1];
		Set_UsePassiveSkill(bNear ? ESkillKind.NEAR_ATK_DISERGARDDEF_PASSIVE : ESkillKind.FAR_ATK_DISERGARDDEF_PASSIVE, anValue);
		if (anValue[1] > nNoDefPer) nNoDefPer = anValue[1];
		Set_UsePassiveSkill(ESkillKind.ALL_ATK_DISERGARDDEF_PASSIVE, anValue);
		if (anValue[1] > nNoDefPer) nNoDefPer = anValue[1];
		Set_UsePassiveSkill(bNear ? ESkillKind.NEAR_ATK_ADD_DAMAGE_NODEF_PASSIVE : ESkillKind.FAR_ATK_ADD_DAMAGE_NODEF_PASSIVE, anValue);
		long lNoDefPower = (anValue[0] > 0) ? lPower * anValue[1] / 1000 + anValue[2] : 0;

		int nKill = pTarget.Get_HitKill(this, eType, lPower, nNoDefPer) + pTarget.Get_Kill(lNoDefPower, 0);
		m_pTurnData.Set_AtkDamage(eType, pTarget.m_nPosition, bCri, Min_Int(nKill, pTarget.m_nNum));

		if (nSplashPer < 1) return;

		// The other living troops of the target's group take nSplashPer per mille of the hit.
		Simul_Corps pTarCorps = pTarget.m_pCorps;
		for (int i = pTarget.m_nGroup * 4, iEnd = i + 4; i < iEnd; i++)
		{
			Simul_Troop pOther = pTarCorps.m_apTroop[i];
			if (pOther == pTarget || pOther.m_nNum < 1) continue;

			int nSplash = pOther.Get_HitKill(this, eType, lPower * nSplashPer / 1000, nNoDefPer);
			m_pTurnData.Set_AtkDamage(eType, pOther.m_nPosition, bCri, Min_Int(nSplash, pOther.m_nNum));
		}
	}

	/// <summary>
	/// Closes the troop at the end of the battle.
	/// </summary>
	public void Set_WarEnd()
	{
		if (m_nNum < 0) m_nNum = 0;

		UtilClass.Initialize(m_anDBuff);
		UtilClass.Initialize(m_anDBuffValue);
		UtilClass.Initialize(m_anBuff);
		m_nBuffValue = 0;
		m_bSevival = false;
		m_pTarget = null;
	}

	//==============================================================================
	// 내부
	/// <summary>
	/// Soldiers of this troop killed by a hit of power lPower from pAtk, after this troop's
	/// defence (less nNoDefPer per mille ignored) and its defence skills.
	/// </summary>
	private int Get_HitKill(Simul_Troop pAtk, EAtkType eType, long lPower, int nNoDefPer)
	{
		bool bNear = eType == EAtkType.NEAR;
		int nDef = m_pTurnData.m_anStat[bNear ? ETroopStat.NEAR_DEF : ETroopStat.FAR_DEF];

		int[] anValue = new int[3];
		Set_UsePassiveSkill(bNear ? ESkillKind.NEAR_DEF_ADD_PASSIVE : ESkillKind.FAR_DEF_ADD_PASSIVE, anValue);
		if (anValue[0] > 0) nDef += nDef * anValue[1] / 1000 + anValue[2];
		Set_UsePassiveSkill(ESkillKind.ALL_DEF_ADD_PASSIVE, anValue);
		if (anValue[0] > 0) nDef += nDef * anValue[1] / 1000 + anValue[2];
		if (m_nGroup != 1)
		{
			Set_UsePassiveSkill(ESkillKind.SIDE_DEF_ADD_PASSIVE, anValue);
			if (anValue[0] > 0) nDef += nDef * anValue[1] / 1000 + anValue[2];
		}
		// Defence against every attacker except wizards, or except archers.
		if (pAtk.m_eArmyType != EArmyType.WIZARD)
		{
			Set_UsePassiveSkill(ESkillKind.DEF_UP_EX_WIZARD_ATK_PASSIVE, anValue);
			if (anValue[0] > 0) nDef += nDef * anValue[1] / 1000 + anValue[2];
		}
		if (pAtk.m_eArmyType != EArmyType.ARCHER)
		{
			Set_UsePassiveSkill(ESkillKind.DEF_UP_EX_ARCHER_ATK_PASSIVE, anValue);
			if (anValue[0] > 0) nDef += nDef * anValue[1] / 1000 + anValue[2];
		}

		nDef -= nDef * nNoDefPer / 1000;

		Set_UsePassiveSkill(bNear ? ESkillKind.NEAR_DAMAGE_DROP_PASSIVE : ESkillKind.FAR_DAMAGE_DROP_PASSIVE, anValue);
		if (anValue[0] > 0) lPower -= lPower * anValue[1] / 1000 + anValue[2];

		return Get_Kill(lPower, nDef);
	}

	private int Get_Kill(long lPower, int nDef)
	{
		if (lPower < 1 || m_nNum < 1) return 0;
		if (nDef < 0) nDef = 0;

		int nHP = m_pTurnData.m_anStat[ETroopStat.HP];
		if (nHP < 1) nHP = 1;

		long lKill = lPower * 100 / (100 + nDef) / nHP;
		return Min_Int(Clamp_Int(lKill), m_nNum);
	}

	/// <summary>
	/// Attack kind against pTarget: the slot's kind, switched by the CHANGE passives; the crane
	/// wing formation always shoots, except against the half moon before turn 7.
	/// </summary>
	private EAtkType Get_RealAtkType(Simul_Troop pTarget)
	{
		if (m_pCorps.m_nFormationNo == EFormationName.HAKIKJIN
			&& (m_nTurnNo >= 7 || pTarget.m_pCorps.m_nFormationNo != EFormationName.EONWOLJIN))
		{
			return EAtkType.FAR;
		}

		EAtkType eType = Get_AtkType();
		int[] anValue = new int[3];
		if (eType == EAtkType.NEAR)
		{
			Set_UsePassiveSkill(ESkillKind.NEAR_DAMAGE_CHANGE_FAR_PASSIVE, anValue);
			if (anValue[0] > 0) eType = EAtkType.FAR;
		}
		else
		{
			Set_UsePassiveSkill(ESkillKind.FAR_DAMAGE_CHANGE_NEAR_PASSIVE, anValue);
			if (anValue[0] > 0) eType = EAtkType.NEAR;
		}
		return eType;
	}

	private TSkillData Get_Skill(int nSrc)
	{
		switch (nSrc)
		{
			case SKILL_GEN:
				// General 0 only stands in for "no general".
				return (m_pGen.m_nIdx > 0) ? m_pGen.m_pTSkill : null;
			case SKILL_TR:
				return (m_pGen.m_nIdx > 0 && m_pGen.m_pTr.m_nIdx > 0) ? m_pGen.m_pTr.m_pTSkill : null;
			case SKILL_ARMY:
				return (m_nLV > 0) ? m_pTool.m_apArmy[(int)m_eArmyType][m_nLV].pTSkill : null;
		}
		return null;
	}

	private int Get_SkillValue(int nSrc)
	{
		switch (nSrc)
		{
			case SKILL_GEN:		return m_pGen.Get_Skill_Value();
			case SKILL_TR:		return m_pGen.m_pTr.Get_Skill_Value();
			case SKILL_ARMY:
				{
					TSkillData pSkill = Get_Skill(SKILL_ARMY);
					return pSkill.shValue + pSkill.shValueAdd * m_nLV / 10;
				}
		}
		return 0;
	}

	/// <summary>
	/// Rolls an active skill: its chance plus the formation's and the troop's trick bonuses and
	/// the general's intellect, less nResist, all per mille.
	/// </summary>
	private bool IS_Trigger(TSkillData pSkill, int nResist)
	{
		int nPer = pSkill.shUsePer;
		nPer += m_pCorps.m_anFormationValue[EWarFormationValuePos.TRICK_PER_UP] * 10;

		int[] anValue = new int[3];
		Set_UsePassiveSkill(ESkillKind.TRICK_PER_UP_PASSIVE, anValue);
		nPer += anValue[1];

		if (m_pGen.m_nIdx > 0) nPer += m_pGen.Get_Stat(EGeneralStat.INTELLECT);
		nPer -= nResist;

		return nPer > 0 && m_pUtil.GetRandomM(1, 1000) <= nPer;
	}

	private int Get_TurnCnt(TSkillData pSkill)
	{
		return (pSkill.byTurnCnt > 0) ? pSkill.byTurnCnt : 1;
	}

	private void Set_SkillLog(int nSrc, int eSkillKind, Simul_Troop pTarget, int nTurn)
	{
		m_pTurnData.m_bySkillPos = (byte)nSrc;
		m_pTurnData.m_nSkillValue = eSkillKind;
		m_pTurnData.m_pBuff.Set_Target(pTarget.m_nPosition);
		m_pTurnData.m_pBuff.m_anValue[pTarget.m_nPosition % 4] = nTurn;
	}

	private void Add_PassiveStat(int eSkillKind, int eStat, int[] anValue)
	{
		Set_UsePassiveSkill(eSkillKind, anValue);
		if (anValue[0] > 0)
		{
			m_anStat[eStat] += m_anStat[eStat] * anValue[1] / 1000 + anValue[2];
		}
	}

	private void Sub_DBuffStat(int eDBuff, int eStat)
	{
		if (m_anDBuff[eDBuff] < 1) return;

		int[] anStat = m_pTurnData.m_anStat;
		anStat[eStat] -= anStat[eStat] * m_anDBuffValue[eDBuff] / 1000;
		if (anStat[eStat] < 0) anStat[eStat] = 0;
	}

	/// <summary>
	/// Research bonus of the corps for one stat: per mille of the base plus a flat value, from the
	/// study entry of this army type (EStudySkill runs near army, cavalry, archer, wizard).
	/// </summary>
	private int Get_StudyValue(int eStat, int nBase)
	{
		int nOffset;
		switch (m_eArmyType)
		{
			case EArmyType.NEAR_ARMY:	nOffset = 0;	break;
			case EArmyType.CAVALRY:		nOffset = 1;	break;
			case EArmyType.ARCHER:		nOffset = 2;	break;
			case EArmyType.WIZARD:		nOffset = 3;	break;
			default:					return 0;
		}

		int nIdx;
		switch (eStat)
		{
			case ETroopStat.HP:				nIdx = EStudySkill.NEAR_ARMY_HP;			break;
			case ETroopStat.NEAR_ATK:		nIdx = EStudySkill.NEAR_ARMY_NEAR_ATK;		break;
			case ETroopStat.NEAR_DEF:		nIdx = EStudySkill.NEAR_ARMY_NEAR_DEF;		break;
			case ETroopStat.FAR_ATK:		nIdx = EStudySkill.NEAR_ARMY_FAR_ATK;		break;
			case ETroopStat.FAR_DEF:		nIdx = EStudySkill.NEAR_ARMY_FAR_DEF;		break;
			case ETroopStat.NEAR_CRIDAMAGE:	nIdx = EStudySkill.NEAR_ARMY_NEAR_CRI;		break;
			case ETroopStat.NEAR_CRIPER:	nIdx = EStudySkill.NEAR_ARMY_NEAR_CRI_PER;	break;
			case ETroopStat.FAR_CRIDAMAGE:	nIdx = EStudySkill.NEAR_ARMY_FAR_CRI;		break;
			case ETroopStat.FAR_CRIPER:		nIdx = EStudySkill.NEAR_ARMY_FAR_CRI_PER;	break;
			default:						return 0;
		}
		nIdx += nOffset;

		int[] anValue = m_pCorps.m_anStudyValue;
		int[] anPer = m_pCorps.m_anStudyValuePer;
		if (nIdx >= anValue.Length || nIdx >= anPer.Length) return 0;

		return nBase * anPer[nIdx] / 1000 + anValue[nIdx];
	}

	/// <summary>
	/// Formation value index for this troop's group: left, centre or right.
	/// </summary>
	private int Get_GroupPos(int nLeft, int nCenter, int nRight)
	{
		switch (m_nGroup)
		{
			case 0:		return nLeft;
			case 1:		return nCenter;
		}
		return nRight;
	}

	private static int Clamp_Int(long lValue)
	{
		if (lValue > int.MaxValue) return int.MaxValue;
		if (lValue < 0) return 0;
		return (int)lValue;
	}

	private static int Min_Int(int nA, int nB)
	{
		return nA < nB ? nA : nB;
	}
}
