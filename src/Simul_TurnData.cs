//k_war 전투 턴 기록

/// <summary>
/// One record of the battle log: what one troop did in one turn. The simulator fills it
/// (Simul_Troop) and Make_SimulData writes it; the replay reads it back with the DataParser
/// constructor, field for field in the same order (72 bytes).
/// </summary>
public class Simul_TurnData
{
	public short		m_shTurnNo;
	public EAtkPos		m_eAtkPos;
	/// <summary>
	/// Slot (0..11) of the acting troop.
	/// </summary>
	public byte			m_byTroop;
	/// <summary>
	/// Kind of the attack; NONE when the troop did not attack.
	/// </summary>
	public EAtkType		m_eAtkType;
	public int			m_nFireDamage;
	/// <summary>
	/// Trick of the turn: the slot it was cast on and, for each troop of that slot's group of
	/// four, the turns it lasts (1 for a cancel).
	/// </summary>
	public Simul_Action	m_pBuff;
	/// <summary>
	/// Attack of the turn: the target slot and the soldiers killed in each troop of its group.
	/// </summary>
	public Simul_Action	m_pAtk;
	public bool			m_bCri;
	/// <summary>
	/// Source of the skill used this turn: 0 none, 1 the general, 2 the treasure, 3 the army.
	/// </summary>
	public byte			m_bySkillPos;
	/// <summary>
	/// Kind (ESkillKind) of the skill used this turn.
	/// </summary>
	public int			m_nSkillValue;
	/// <summary>
	/// The troop's stats in this turn (ETroopStat).
	/// </summary>
	public int[]		m_anStat;
	/// <summary>
	/// Set once the record is in the log, so it is not added twice.
	/// </summary>
	public bool			m_bTurnSet;

	public Simul_TurnData(int nTurnNo, EAtkPos eAtkPos, int nTroop)
	{
		m_shTurnNo = (short)nTurnNo;
		m_eAtkPos = eAtkPos;
		m_byTroop = (byte)nTroop;
		m_eAtkType = EAtkType.NONE;
		m_pBuff = new Simul_Action();
		m_pAtk = new Simul_Action();
		m_anStat = new int[ETroopStat.MAX];
	}

	/// <summary>
	/// Reads one record as Make_SimulData.Get_SimulData writes it.
	/// </summary>
	public Simul_TurnData(DataParser pData)
	{
		m_pBuff = new Simul_Action();
		m_pAtk = new Simul_Action();
		m_anStat = new int[ETroopStat.MAX];

		m_shTurnNo = pData.ReadInt16();
		// Side and slot share one byte as side * 100 + slot.
		int nPos = pData.ReadInt8();
		m_eAtkPos = (EAtkPos)(nPos / 100);
		m_byTroop = (byte)(nPos % 100);
		m_eAtkType = (EAtkType)pData.ReadInt8();
		m_nFireDamage = pData.ReadInt32();

		m_pBuff.m_byTarget = pData.ReadInt8();
		for (int i = 0; i < 4; i++)
		{
			m_pBuff.m_anValue[i] = pData.ReadInt8();
		}

		m_pAtk.m_byTarget = pData.ReadInt8();
		for (int i = 0; i < 4; i++)
		{
			m_pAtk.m_anValue[i] = pData.ReadInt32();
		}

		m_bCri = pData.ReadBoolean();
		m_bySkillPos = (byte)pData.ReadInt8();
		m_nSkillValue = pData.ReadInt32();

		for (int i = 0; i < ETroopStat.MAX; i++)
		{
			m_anStat[i] = pData.ReadInt32();
		}
	}

	/// <summary>
	/// Adds nDamage killed soldiers at slot nTarget (within the attacked group of four).
	/// </summary>
	public void Set_AtkDamage(EAtkType eAtkType, int nTarget, bool bCri, int nDamage)
	{
		m_eAtkType = eAtkType;
		if (bCri) m_bCri = true;
		m_pAtk.Set_Damage(nTarget % 4, nDamage);
	}

	/// <summary>
	/// Debuff slot (EDBuffPos) a trick skill puts on its target; -1 for other skills.
	/// </summary>
	public static int Get_DBuffPos(int eSkillKind)
	{
		switch (eSkillKind)
		{
			case ESkillKind.TRICK_DEBUF_WIAP_ACTIVE:			return EDBuffPos.WIAP;
			case ESkillKind.TRICK_DEBUF_NEAR_ATK_DOWN_ACTIVE:	return EDBuffPos.NEAR_ATK_DOWN;
			case ESkillKind.TRICK_DEBUF_NEAR_DEF_DOWN_ACTIVE:	return EDBuffPos.NEAR_DEF_DOWN;
			case ESkillKind.TRICK_DEBUF_FAR_ATK_DOWN_ACTIVE:	return EDBuffPos.FAR_ATK_DOWN;
			case ESkillKind.TRICK_DEBUF_FAR_DEF_DOWN_ACTIVE:	return EDBuffPos.FAR_DEF_DOWN;
			case ESkillKind.TRICK_DBUFF_HOLAN_ACTIVE:			return EDBuffPos.HOLAN;
			case ESkillKind.TRICK_DBUF_FIRE_ACTIVE:				return EDBuffPos.FIRE;
		}
		return -1;
	}
}
