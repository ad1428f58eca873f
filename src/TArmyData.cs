/// <summary>
/// Holds one army entry read from a DataParser and derives its stats for the current user. The
/// constructor reads fields in a fixed binary order, which differs from the order the fields are
/// declared in. pTSkill resolves shSkill through m_pTool.m_apSkill on each access. Get_StatValue
/// takes one of the nine ashStat entries as a base and adds a bonus from the user's study values.
/// For HP and attack stats it can also add a buff whose timer is above zero. It writes total, base
/// and bonus into an array the caller supplies.
/// </summary>
public class TArmyData : MgrClass
{
	public string strName;
	public sbyte byArmyKind;
	public sbyte byImgIdx;
	public short shSkill;
	public sbyte bySpeed;
	public sbyte byWeight;
	public short shPower;
	public sbyte byLimitBuildLV;
	public int nCash;
	public int nTime;

	/// <summary>
	/// Nine base stats addressed by the eTroopStat argument of Get_StatValue. The constructor fills
	/// all nine, and an argument outside 0 to 8 makes the lookup throw.
	/// </summary>
	public short[] ashStat = new short[9];
	/// <summary>
	/// ashRivision and anPrice are created at their fixed sizes here, so the constructor's loops of
	/// four write into existing arrays and must keep the same bounds.
	/// </summary>
	public short[] ashRivision = new short[4];
	public int[] anPrice = new int[4];

	public TArmyData(DataParser pData)
	{
		// The name is length-prefixed: one byte gives the length passed to ReadString, so these
		// two reads must stay together and come first.
		int nStringLen = pData.ReadInt8();
		strName = pData.ReadString(nStringLen);
		byArmyKind = pData.ReadInt8();
		byImgIdx = pData.ReadInt8();

		// From here the read order is nine stats, four ashRivision values, then shSkill, speed,
		// weight, power and build level, four prices, cash and time. Any change in this order
		// misreads every later field.
		for (int i = 0; i < 9; i++)
			ashStat[i] = pData.ReadInt16();

		for (int i = 0; i < 4; i++)
			ashRivision[i] = pData.ReadInt16();
		shSkill = pData.ReadInt16();
		bySpeed = pData.ReadInt8();
		byWeight = pData.ReadInt8();
		shPower = pData.ReadInt16();
		byLimitBuildLV = pData.ReadInt8();

		for (int i = 0; i < 4; i++)
			anPrice[i] = pData.ReadInt32();
		nCash = pData.ReadInt32();
		nTime = pData.ReadInt32();
	}

	// 스킬.
	public TSkillData pTSkill
	{
		// Indexed by shSkill on every read, so shSkill must be a valid position in m_apSkill; a
		// negative value or one past the end throws.
		get { return m_pTool.m_apSkill[(int)shSkill]; }
	}

	// 병과별 병종 스탯 구하기.
	public void Get_StatValue(int eTroopStat, long[] alValue, bool bBuffCheck)
	{
		// Fills alValue with the total at 0, the base at 1 and the bonus at 2, so the caller must
		// pass an array of at least three entries. Every matched branch computes the bonus as base
		// times a per-mille study value divided by 1000, plus a flat study value. If the stat or
		// army type matches no case, slot 2 keeps whatever UtilClass.Initialize left there, and
		// slot 0 is base plus that.
		UtilClass.Initialize(alValue);

		// Integer division pairs army kinds: 0 and 1 give type 1, 2 and 3 give type 2, and a kind
		// of 5 gives 5 / 2 + 1 = 3.
		EArmyType eArmyType = (EArmyType)(byArmyKind / 2 + 1);
		// The base is taken before the switch, so it is set for every eTroopStat that ashStat can
		// index, even one that no case handles.
		alValue[1] = ashStat[eTroopStat];

		long lPer = 0;
		switch ((EArmyStatSup)eTroopStat)
		{
			case EArmyStatSup.HP:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// The HP bonus draws on the HP study block. Only when bBuffCheck
								// is true and the TROOP_HP_UP timer's Get_Time(true) returns more
								// than zero does it add the TROOP_HP_UP m_lValue, read through
								// m_pUser.m_pUser, to the rate.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_HP];

								// Because && short-circuits, the buff timer is not queried at all
								// when bBuffCheck is false.
								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_lValue;

								// Worked example: base 200 at rate 150 gives 200 * 150 / 1000 =
								// 30, and a flat study value of 5 makes the bonus 35 and the total
								// 235. Integer division truncates, so base 7 at rate 100 adds 0
								// before the flat part.
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_HP];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_HP];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_HP];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_HP];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_HP];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_HP];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_HP_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_HP];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.ATK:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// Melee attack uses the NEAR_ATK study block and the TROOP_ATK_UP
								// buff, checked the same way as HP.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_NEAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_NEAR_ATK];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_NEAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_NEAR_ATK];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_NEAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_NEAR_ATK];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_NEAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_NEAR_ATK];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.DEF_NEAR:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// Defense has no buff step and ignores bBuffCheck, so only study
								// values apply.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_NEAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_NEAR_DEF];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_NEAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_NEAR_DEF];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_NEAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_NEAR_DEF];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_NEAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_NEAR_DEF];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.ATK_FAR:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// Ranged attack reads the FAR_ATK study block but shares the
								// TROOP_ATK_UP buff with melee attack, so one active buff raises
								// both.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_FAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_FAR_ATK];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_FAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_FAR_ATK];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_FAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_FAR_ATK];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_FAR_ATK];

								if (bBuffCheck && m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_pETime.Get_Time(true) > 0)
									lPer += m_pUser.m_pUser.m_apBuff[(int)EUserBuffIdx.TROOP_ATK_UP].m_lValue;

								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_FAR_ATK];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.DEF_FAR:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// Far defense mirrors near defense, reading the FAR_DEF block with
								// no buff.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_FAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_FAR_DEF];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_FAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_FAR_DEF];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_FAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_FAR_DEF];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_FAR_DEF];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_FAR_DEF];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.CRI_HIT_NEAR:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// Critical values, like defense, take study values only;
								// CRI_HIT_NEAR reads the NEAR_CRI block.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_NEAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_NEAR_CRI];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_NEAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_NEAR_CRI];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_NEAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_NEAR_CRI];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_NEAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_NEAR_CRI];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.CRI_HIT_FAR:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// CRI_HIT_FAR reads the FAR_CRI block with the same study-only
								// formula.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_FAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_FAR_CRI];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_FAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_FAR_CRI];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_FAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_FAR_CRI];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_FAR_CRI];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_FAR_CRI];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.CRI_HIT_NEAR_PRE:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// The _PRE stats map to the CRI_PER study entries rather than the
								// CRI entries used by the two cases above.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_NEAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_NEAR_CRI_PER];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_NEAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_NEAR_CRI_PER];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_NEAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_NEAR_CRI_PER];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_NEAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_NEAR_CRI_PER];
							}
							break;
					}
				}
				break;
			case EArmyStatSup.CRI_HIT_FAR_PRE:
				{
					switch (eArmyType)
					{
						case EArmyType.NEAR_ARMY:
							{
								// CRI_HIT_FAR_PRE reads FAR_CRI_PER, again with no buff.
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.NEAR_ARMY_FAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.NEAR_ARMY_FAR_CRI_PER];
							}
							break;
						case EArmyType.CAVALRY:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.CAVALRY_FAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.CAVALRY_FAR_CRI_PER];
							}
							break;
						case EArmyType.ARCHER:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.ARCHER_FAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.ARCHER_FAR_CRI_PER];
							}
							break;
						case EArmyType.WIZARD:
							{
								lPer = m_pUser.m_anStudyValue_Per[EStudySkill.WIZARD_FAR_CRI_PER];
								alValue[2] = alValue[1] * lPer / 1000;
								alValue[2] += m_pUser.m_anStudyValue[EStudySkill.WIZARD_FAR_CRI_PER];
							}
							break;
					}
				}
				break;
		}

		// The total is summed last so it includes the bonus set by whichever branch ran.
		alValue[0] = alValue[1] + alValue[2];
	}
};
