/*
 * Simulates a battle between two corps of twelve troop slots each and turns the outcome into a
 * byte array. Callers set the defender (index 0) with Set_DefUser or Set_DefAI and the attacker
 * (index 1) with Set_AtkUser, then call Get_SimulData, which runs Start_War and writes both sides
 * and every recorded turn. The war opens with one simultaneous ranged round from JesaAtk. It then
 * repeats Fight_Corps, which expires and applies buffs, deals fire damage and lets each able troop
 * attack, until EndCheck finds a side with no troops left. Within a round, actions are recorded in
 * each troop's Simul_TurnData and damage is applied only afterwards by Start_Damage, so every
 * troop acts on the same pre-damage state. The constant classes give the array indices used for
 * debuffs, formations, general stats, skill kinds and troop stats.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Indices into a troop's m_anDBuff counters; MAX sizes that array. A positive WIAP or HOLAN
/// counter keeps a troop from using buffs and attacking, and a positive FIRE counter costs it
/// troops each turn.
/// </summary>
public class EDBuffPos
{
    public const int WIAP = 0;
    public const int NEAR_ATK_DOWN = 1;
    public const int NEAR_DEF_DOWN = 2;
    public const int FAR_ATK_DOWN = 3;
    public const int FAR_DEF_DOWN = 4;
    public const int HOLAN = 5;
    public const int FIRE = 6;
    public const int MAX = 7;
}

/// <summary>
/// Formation numbers compared against m_nFormationNo. Only HAKIKJIN and EONWOLJIN change behaviour
/// in the code shown here, inside Search_TargetNo.
/// </summary>
public class EFormationName
{
    public const int EORINJIN = 0;
    public const int CHUHAENGJIN = 1;
    public const int BANGWONJIN = 2;
    public const int YUNWIJIN = 3;
    public const int MUJIN = 4;
    public const int ANHAENGJIN = 5;
    public const int BONGSIJIN = 6;
    public const int HYEONGAEKJJIN = 7;
    public const int SUNHAENGJIN = 8;
    public const int HAKIKJIN = 9;
    public const int EIGHTDIAGRAMSJIN = 10;
    public const int EONWOLJIN = 11;
    public const int MAX = 12;
}

/// <summary>
/// Row indices of a general's stat table; Get_SimulData writes MAX rows of five bytes each.
/// </summary>
public class EGeneralStat
{
    public const int STRENGTH = 0;
    public const int LEADERSHIP = 1;
    public const int INTELLECT = 2;
    public const int MAX = 3;
}

/// <summary>
/// Skill kind ids passed to Set_UsePassiveSkill. The values are not contiguous (26, 36, 50, 58 and
/// 59 are absent), so MAX is an upper bound for ids, not a count of kinds.
/// </summary>
public class ESkillKind
{
    public const int NONE = 0;
    public const int NEAR_ATK_ADD_DAMAGE_ACTIVE = 1;
    public const int FAR_ATK_ADD_DAMAGE_ACTIVE = 2;
    public const int NEAR_ATK_DIF_TROOP_DAMAGE_PASSIVE = 3;
    public const int FAR_ATK_DIF_TROOP_DAMAGE_PASSIVE = 4;
    public const int ALL_ATK_DIF_TROOP_DAMAGE_PASSIVE = 5;
    public const int NEAR_ATK_DIF_TROOP_DAMAGE_ACTIVE = 6;
    public const int FAR_ATK_DIF_TROOP_DAMAGE_ACTIVE = 7;
    public const int ALL_ATK_DIF_TROOP_DAMAGE_ACTIVE = 8;
    public const int NEAR_ATK_ADD_DAMAGE_NODEF_PASSIVE = 9;
    public const int FAR_ATK_ADD_DAMAGE_NODEF_PASSIVE = 10;
    public const int NEAR_DEF_ADD_PASSIVE = 11;
    public const int FAR_DEF_ADD_PASSIVE = 12;
    public const int ALL_DEF_ADD_PASSIVE = 13;
    public const int NEAR_ATK_DISERGARDDEF_PASSIVE = 14;
    public const int FAR_ATK_DISERGARDDEF_PASSIVE = 15;
    public const int ALL_ATK_DISERGARDDEF_PASSIVE = 16;
    public const int NEAR_ATK_DISERGARDDEF_ACTIVE = 17;
    public const int FAR_ATK_DISERGARDDEF_ACTIVE = 18;
    public const int ALL_ATK_DISERGARDDEF_ACTIVE = 19;
    public const int JESA_ATK_DAMAGE_PASSIVE = 20;
    public const int JESA_DEF_ADD_PASSIVE = 21;
    public const int JESA_ATK_DIFTROOPDAMAGE_PASSIVE = 22;
    public const int JESA_DEF_DIFTROOPDAMAGE_PASSIVE = 23;
    public const int SIDE_ATK_ADD_PASSIVE = 24;
    public const int SIDE_DEF_ADD_PASSIVE = 25;
    public const int SEVIVAL_ACTIVE = 27;
    public const int NEAR_ATK_STAT_ADD_PASSIVE = 28;
    public const int FAR_ATK_STAT_ADD_PASSIVE = 29;
    public const int NEAR_DEF_STAT_ADD_PASSIVE = 30;
    public const int FAR_DEF_STAT_ADD_PASSIVE = 31;
    public const int NEAR_ARMY_TROOPS_ADD_PASSIVE = 32;
    public const int CAVELRY_TROOPS_ADD_PASSIVE = 33;
    public const int ARCHER_TROOPS_ADD_PASSIVE = 34;
    public const int ANYTHING_TROOPS_ADD_PASSIVE = 35;
    public const int NEAR_DAMAGE_DROP_PASSIVE = 37;
    public const int FAR_DAMAGE_DROP_PASSIVE = 38;
    public const int NEAR_DAMAGE_CHANGE_FAR_PASSIVE = 39;
    public const int FAR_DAMAGE_CHANGE_NEAR_PASSIVE = 40;
    public const int JESA_DAMAGE_ADD_NEAR_PASSIVE = 41;
    public const int DEBUF_CANCEL_ACTIVE = 42;
    public const int BUF_CANCEL_ACTIVE = 43;
    public const int TRICK_BUF_GOMU_ACTIVE = 44;
    public const int TRICK_DEBUF_WIAP_ACTIVE = 45;
    public const int TRICK_DEBUF_NEAR_ATK_DOWN_ACTIVE = 46;
    public const int TRICK_DEBUF_NEAR_DEF_DOWN_ACTIVE = 47;
    public const int TRICK_DEBUF_FAR_ATK_DOWN_ACTIVE = 48;
    public const int TRICK_DEBUF_FAR_DEF_DOWN_ACTIVE = 49;
    public const int TRICK_DBUFF_HOLAN_ACTIVE = 51;
    public const int TRICK_DBUF_FIRE_ACTIVE = 52;
    public const int TRICK_PER_UP_PASSIVE = 53;
    public const int TRICK_PER_DOWN_PASSIVE = 54;
    public const int DBUF_HOLAN_DEF_PASSIVE = 55;
    public const int DBUF_FIRE_DEF_PASSIVE = 56;
    public const int JESA_DEF_PASSIVE = 57;
    public const int DEF_WAR_HP_UP_PASSIVE = 60;
    public const int DEF_UP_EX_WIZARD_ATK_PASSIVE = 61;
    public const int DEF_UP_EX_ARCHER_ATK_PASSIVE = 62;
    public const int ATK_WAR_ATK_UP_PASSIVE = 63;
    public const int ATK_UP_FOR_WIZARD_PASSIVE = 64;
    public const int ATK_UP_FOR_NEAR_ARMY_PASSIVE = 65;
    public const int ATK_UP_FOR_CAVALRY_PASSIVE = 66;
    public const int DEF_WAR_ATK_UP_PASSIVE = 67;
    public const int WIZARD_TROOPS_ADD_PASSIVE = 68;
    public const int MAX = 69;
}

/// <summary>
/// Indices into the nine-entry stat arrays of troops and turn records; MAX is the number of Int32
/// values written per troop and per turn.
/// </summary>
public class ETroopStat
{
    public const int HP = 0;
    public const int NEAR_ATK = 1;
    public const int NEAR_DEF = 2;
    public const int FAR_ATK = 3;
    public const int FAR_DEF = 4;
    public const int NEAR_CRIDAMAGE = 5;
    public const int NEAR_CRIPER = 6;
    public const int FAR_CRIDAMAGE = 7;
    public const int FAR_CRIPER = 8;
    public const int MAX = 9;
}

/// <summary>
/// Indices into a table of formation percentages; unlike the other classes these are static fields,
/// not constants, so they can be reassigned at run time.
/// </summary>
public class EWarFormationValuePos
{
    public static int LEFT_TROOP_JESA_ATK_PER = 0;
    public static int CENTER_TROOP_JESA_ATK_PER = 1;
    public static int RIGHT_TROOP_JESA_ATK_PER = 2;
    public static int LEFT_TROOP_JESA_DEF_PER = 3;
    public static int CENTER_TROOP_JESA_DEF_PER = 4;
    public static int RIGHT_TROOP_JESA_DEF_PER = 5;
    public static int LEFT_TROOP_NEAR_ATK_PER = 6;
    public static int CENTER_TROOP_NEAR_ATK_PER = 7;
    public static int RIGHT_TROOP_NEAR_ATK_PER = 8;
    public static int SIDE_NEAR_ATK_PER = 9;
    public static int LEFT_TROOP_FAR_ATK_PER = 10;
    public static int CENTER_TROOP_FAR_ATK_PER = 11;
    public static int RIGHT_TROOP_FAR_ATK_PER = 12;
    public static int SIDE_FAR_ATK_PER = 13;
    public static int LEFT_TROOP_NEAR_DEF_PER = 14;
    public static int CENTER_TROOP_NEAR_DEF_PER = 15;
    public static int RIGHT_TROOP_NEAR_DEF_PER = 16;
    public static int SIDE_NEAR_DEF_PER = 17;
    public static int LEFT_TROOP_FAR_DEF_PER = 18;
    public static int CENTER_TROOP_FAR_DEF_PER = 19;
    public static int RIGHT_TROOP_FAR_DEF_PER = 20;
    public static int SIDE_FAR_DEF_PER = 21;
    public static int TRICK_PER_UP = 22;
    public static int MAX = 23;
}

public class Make_SimulData : MgrClass
{
    /// <summary>
    /// Always two entries: index 0 is the defender, index 1 the attacker; the index also serves as
    /// the EAtkPos of that side.
    /// </summary>
    public Simul_User[] m_apUser = null;
    
    /// <summary>
    /// Every recorded turn in the order it was added; Start_Damage and Get_SimulData both walk it
    /// by index.
    /// </summary>
    List<Simul_TurnData> m_apTurn = null;

    public EWarType m_eWarType;
    public Simul_Result m_pResult = null;
    public int m_nTurnCnt = 0;

    /// <summary>
    /// Four resource counts copied in by Set_DefUser; this class only stores them.
    /// </summary>
    public long[] m_alResCnt = null;

    public Make_SimulData()
    {
        m_pResult = new Simul_Result();

        m_apTurn = new List<Simul_TurnData>();

        m_alResCnt = new long[4];

        m_apUser = new Simul_User[2];
        for (int i = 0; i < 2; i++)
            m_apUser[i] = new Simul_User((EAtkPos)i);
    }

    /// <summary>
    /// alResCnt must hold at least four values or the copy throws.
    /// </summary>
    public void Set_DefUser(TRankInfo pUser, int nCorpsNo, long[] alResCnt)
    {
        for (int i = 0; i < 4; i++)
        {
            m_alResCnt[i] = alResCnt[i];
        }

        m_apUser[0].SetWarUser(pUser, nCorpsNo);
    }

    public void Set_DefAI(int nLV, int nIdx)
    {
        m_apUser[0].SetWarMonster(nLV, nIdx);
    }    

    public void Set_AtkUser(TRankInfo pUser, int nCorpsNo)
    {
        m_apUser[1].SetWarUser(pUser, nCorpsNo);
    }

    /// <summary>
    /// Prepares a turn: each corps recomputes its formation values against the opponent's formation
    /// number and this turn number, and all twelve slots reset their per-turn data, including empty
    /// ones.
    /// </summary>
    void Init_Value(int nTurnNo)
    {
        for (int i = 0; i < 2; i++)
        {
            Simul_Corps pCorps = m_apUser[i].m_pCorps;

            pCorps.Set_FormationValue(m_apUser[1 - i].m_pCorps.m_nFormationNo, nTurnNo);
            for (int j = 0; j < 12; j++)
            {
                pCorps.m_apTroop[j].Init_Turn(nTurnNo);
            }
        }
    }

    /// <summary>
    /// Only slots whose count is exactly zero are skipped here, while other loops skip any count
    /// below one.
    /// </summary>
    void Init_ResetStat()
    {
        for (int i = 0; i < 2; i++)
        {
            Simul_Corps pCorps = m_apUser[i].m_pCorps;

            for (int j = 0; j < 12; j++)
            {
                if (pCorps.m_apTroop[j].m_nNum == 0)
                    continue;

                pCorps.m_apTroop[j].ResetRealStat();
            }
        }
    }

    /// <summary>
    /// Runs the whole war first, so calling this twice replays the war on whatever troop counts the
    /// first run left behind.
    /// </summary>
    public byte[] Get_SimulData()
    {
        int i, j;
        byte[] abyTmp = null;

        Start_War();
        m_pResult.Set_Result(this);

        int nTmpLen = m_apTurn.Count;
        // Each turn record below adds up to 72 bytes when a boolean takes one byte. A troop record
        // is also 72 bytes, so 1281 = 4 + 2 × (60 + 8 × 72) + 5 fits the version, two user
        // headers, eight written troops per side and the winner/count fields, provided the strings
        // take their 45 and 3 widths.
        int nTmpSize = 1281 + 72 * nTmpLen;

        abyTmp = new byte[nTmpSize];
        DataParser pWriter = new DataParser(abyTmp);

        pWriter.WriteInt32(Simul_Value.SIMUL_DATA_VER);

        for (i = 0; i < 2; i++)
        {
            pWriter.WriteInt64(m_apUser[i].m_lUID);
            pWriter.WriteInt8((sbyte)m_apUser[i].m_eUserType);
            pWriter.WriteString(m_apUser[i].m_strName, 45);
            pWriter.WriteString(m_apUser[i].m_strTag, 3);
            pWriter.WriteInt16((short)m_apUser[i].m_nLV);

            Simul_Corps pCorps = m_apUser[i].m_pCorps;
            pWriter.WriteInt8((sbyte)pCorps.m_nFormationNo);

            for (j = 0; j < 12; j++)
            {
                // Slots that the formation marks NONE are not written at all, so a reader needs
                // the formation to know which slots follow.
                if (pCorps.m_pTFm.aeAtkType[j] == EAtkType.NONE)
                    continue;

                Simul_Troop pTroop = pCorps.m_apTroop[j];

                pWriter.WriteInt32(pTroop.m_nMaxNum);
                pWriter.WriteInt32(pTroop.m_nSNum);
                pWriter.WriteInt8((sbyte)pTroop.m_eArmyType);
                pWriter.WriteInt8((sbyte)pTroop.m_nLV);

                for (int k = 0; k < ETroopStat.MAX; k++)
                    pWriter.WriteInt32(pTroop.m_anStat[k]);

                pWriter.WriteInt16((short)pTroop.m_pGen.m_nIdx);
                pWriter.WriteInt16((short)pTroop.m_pGen.m_nLv);
                pWriter.WriteInt8((sbyte)pTroop.m_pGen.m_nUpCnt);

                // Three stat rows of five values each, every value narrowed to one signed byte.
                for (int k = 0; k < EGeneralStat.MAX; k++)
                {
                    for (int l = 0; l < 5; l++)
                        pWriter.WriteInt8((sbyte)pTroop.m_pGen.m_anStat[k][l]);
                }

                pWriter.WriteInt16((short)pTroop.m_pGen.m_pTr.m_nIdx);
                pWriter.WriteInt16((short)pTroop.m_pGen.m_pTr.m_nSkill);
                pWriter.WriteInt16((short)pTroop.m_pGen.m_pTr.m_nLv);
            }
        }

        pWriter.WriteInt8((sbyte)m_pResult.m_eWinPos);
        pWriter.WriteInt32(nTmpLen);

        for (i = 0; i < nTmpLen; i++)
        {
            Simul_TurnData pTurn = m_apTurn[i];

            pWriter.WriteInt16(pTurn.m_shTurnNo);
            // Packs side and slot into one byte as side × 100 + slot; for example, attacker slot 5
            // becomes 105, and the largest value, 111, still fits a signed byte.
            pWriter.WriteInt8((sbyte)((sbyte)pTurn.m_eAtkPos * 100 + pTurn.m_byTroop));
            pWriter.WriteInt8((sbyte)pTurn.m_eAtkType);
            pWriter.WriteInt32(pTurn.m_nFireDamage);
            pWriter.WriteInt8(pTurn.m_pBuff.m_byTarget);

            for (j = 0; j < 4; j++)
            {
                pWriter.WriteInt8((sbyte)pTurn.m_pBuff.m_anValue[j]);
            }

            pWriter.WriteInt8(pTurn.m_pAtk.m_byTarget);

            for (j = 0; j < 4; j++)
            {
                pWriter.WriteInt32(pTurn.m_pAtk.m_anValue[j]);
            }

            pWriter.WriteBoolean(pTurn.m_bCri);
            pWriter.WriteInt8((sbyte)pTurn.m_bySkillPos);
            pWriter.WriteInt32(pTurn.m_nSkillValue);

            for (j = 0; j < ETroopStat.MAX; j++)
            {
                pWriter.WriteInt32(pTurn.m_anStat[j]);
            }
        }
        return abyTmp;
    }

    
    /// <summary>
    /// Turn 0 is the opening JesaAtk round, which runs only if both sides start with troops.
    /// Regular rounds are numbered from 1, and m_nTurnCnt ends one past the last round fought.
    /// </summary>
    public void Start_War()
    {
        m_apTurn.Clear();
        m_nTurnCnt = 0;

        int nEnd = EndCheck();

        if (nEnd == 0)
        {
            JesaAtk();

            nEnd = EndCheck();
        }
            
        m_nTurnCnt++;

        while (nEnd == 0)
        {
            Fight_Corps(m_nTurnCnt);

            nEnd = EndCheck();

            m_nTurnCnt++;
        }        
    }

    /// <summary>
    /// Returns 0 while both sides have a live troop, 1 when the attacker (index 1) has none, and 2
    /// when only the defender has none. If both sides are wiped out in the same round, the result
    /// is 1.
    /// </summary>
    public int EndCheck()
    {
        bool bLeftLive = false;
        bool bRightLive = false;

        for (int i = 0; i < 12; i++)
        {
            if (m_apUser[0].m_pCorps.m_apTroop[i].m_nNum > 0)
                bLeftLive = true;
            if (m_apUser[1].m_pCorps.m_apTroop[i].m_nNum > 0)
                bRightLive = true;
        }

        if (bLeftLive && bRightLive)    return 0;
        else if (bRightLive == false)   return 1;

        return 2;
    }
    
    /// <summary>
    /// Applies the damage of every turn record from nStart onward. The four values in m_anValue hit
    /// the four consecutive defender slots that begin at group × 4; for example, group 2 covers
    /// slots 8 to 11.
    /// </summary>
    void Start_Damage(int nStart)
    {
        int i, j;
        Simul_Corps atkCorps, deffCorps;
        Simul_Troop tmpTroop;
        Simul_Action pActData;
        int nTmpLen = m_apTurn.Count;

        for (i = nStart; i < nTmpLen; i++)
        {
            Simul_TurnData pTurn = m_apTurn[i];
            pActData = pTurn.m_pAtk;

            int nDefPos = 1 - (int)pTurn.m_eAtkPos;

            deffCorps = m_apUser[nDefPos].m_pCorps;
            atkCorps = m_apUser[(int)pTurn.m_eAtkPos].m_pCorps;
            int nDeffTroopNo = atkCorps.m_apTroop[pActData.m_byTarget].m_nGroup * 4;

            for (j = 0; j < 4; j++, nDeffTroopNo++)
            {
                tmpTroop = deffCorps.m_apTroop[nDeffTroopNo];

                // Zero entries are skipped, so slots that were not hit are not touched and
                // Check_Die is not called for them.
                if (pActData.m_anValue[j] == 0)
                    continue;

                // A troop flagged m_bSevival takes no damage from any record processed here.
                if (tmpTroop.m_bSevival)
                    continue;

                tmpTroop.m_nNum -= pActData.m_anValue[j];
                tmpTroop.Check_Die();
            }
        }
    }

    /// <summary>
    /// The m_bTurnSet flag keeps the same turn record from being listed twice when several phases
    /// of a round add it.
    /// </summary>
    void Add_TurnData(Simul_TurnData pData)
    {
        if (pData.m_bTurnSet)
            return;

        m_apTurn.Add(pData);
        pData.m_bTurnSet = true;
    }

    /// <summary>
    /// Opening ranged round. The first pass picks each live troop's target and applies its group
    /// passives; the second pass records the damage, and nothing is subtracted until Start_Damage,
    /// so a troop that will die in this round still fires.
    /// </summary>
    void JesaAtk()
    {
        int i, j;
        Simul_User pUser;
        Simul_Corps pCorps, EpCorps;
        Simul_Troop pTroop;

        // Records added after this count are the ones Start_Damage applies at the end.
        int nTmpLen = m_apTurn.Count;
        int[] anValue = new int[3];
        Init_Value(0);
        for (i = 0; i < 2; i++)
        {
            pUser = m_apUser[i];

            pCorps = pUser.m_pCorps;
            EpCorps = m_apUser[1 - i].m_pCorps;

            for (j = 0; j < 12; j++)
            {
                pTroop = pCorps.m_apTroop[j];

                if (pTroop.m_nNum < 1)
                    continue;

                int nTargetNo = Search_JesaTarget(i, j);

                if (nTargetNo < 0)
                    continue;

                pTroop.Set_AtkTarget(EpCorps.m_apTroop[nTargetNo]);                

                pTroop.Set_RealStat();

                int nDamage = pTroop.Get_JesaAtkDamage();
                // A troop whose opening damage would be below one gives up its target, and the
                // second pass then skips it through the target check.
                if (nDamage < 1)
                {
                    pTroop.Target_Cancel();
                    continue;
                }

                pCorps.m_apTroop[j].Set_UsePassiveSkill(ESkillKind.JESA_ATK_DAMAGE_PASSIVE, anValue);
                // anValue[0] > 0 signals that the passive exists; entries 1 and 2 are handed on as
                // the two bonus parameters.
                if (anValue[0] > 0)
                {
                    pCorps.m_apTroop[j].Set_AddDamage(anValue[1], anValue[2]);
                }

                int nAtkActivePer = 0;
                int nAtkActiveDelta = 0;
                int nDefActivePer = 0;
                int nDefActiveDelta = 0;                

                pTroop.Set_UsePassiveSkill(ESkillKind.JESA_ATK_DIFTROOPDAMAGE_PASSIVE, anValue);
                if (anValue[0] > 0)
                {
                    // Both running values start at 0, so taking the maximum also keeps a negative
                    // skill value from ever being applied.
                    if (nAtkActivePer < anValue[1])
                        nAtkActivePer = anValue[1];
                    if (nAtkActiveDelta < anValue[2])
                        nAtkActiveDelta = anValue[2];

                    // Applies the bonus to every live troop of this troop's group of four slots,
                    // including the troop itself; for example, a troop in slot 6 (group 1) affects
                    // slots 4 to 7.
                    int startNo = pTroop.m_nGroup * 4;
                    for (int k = startNo + 4; startNo < k; startNo++)
                    {
                        if (pCorps.m_apTroop[startNo].m_nNum < 1)
                            continue;

                        pCorps.m_apTroop[startNo].Set_AddDamage(nAtkActivePer, nAtkActiveDelta);
                    }
                }

                pTroop.Set_UsePassiveSkill(ESkillKind.JESA_DEF_DIFTROOPDAMAGE_PASSIVE, anValue);
                if (anValue[0] > 0)
                {
                    if (nDefActivePer < anValue[1])
                        nDefActivePer = anValue[1];
                    if (nDefActiveDelta < anValue[2])
                        nDefActiveDelta = anValue[2];

                    int startNo = pTroop.m_nGroup * 4;
                    for (int k = startNo + 4; startNo < k; startNo++)
                    {
                        if (pCorps.m_apTroop[startNo].m_nNum < 1)
                            continue;

                        pCorps.m_apTroop[startNo].Set_AddDef(nDefActivePer, nDefActiveDelta);
                    }
                }
            }
        }

        for (i = 0; i < 2; i++)
        {
            pUser = m_apUser[i];

            pCorps = pUser.m_pCorps;
            EpCorps = m_apUser[1 - i].m_pCorps;

            // No damage has been applied since the first pass, so the same troops are alive here;
            // the target comes from the turn data filled in by Set_AtkTarget.
            for (j = 0; j < 12; j++)
            {
                pTroop = pCorps.m_apTroop[j];

                if (pTroop.m_nNum < 1)
                    continue;

                int nTargetNo = pTroop.m_pTurnData.m_pAtk.m_byTarget;

                if (nTargetNo < 0)
                    continue;

                Simul_Troop epTroop = EpCorps.m_apTroop[nTargetNo];

                // The opening round is always logged as a FAR attack without a critical hit, and
                // the target troop computes the damage it actually takes from the attacker's raw
                // damage.
                pTroop.m_pTurnData.Set_AtkDamage(EAtkType.FAR, epTroop.m_nPosition, false,
                    epTroop.Get_JesaAtkRealDamage(pTroop, pTroop.Get_JesaAtkDamage()));

                Add_TurnData(pTroop.m_pTurnData);
            }
        }

        Start_Damage(nTmpLen);
    }

    /// <summary>
    /// Walks the TARGET_POSITION row of the attacking slot as a priority list of the twelve enemy
    /// slots and returns the first one that exists in the enemy formation and still has troops, or
    /// -1 if there is none.
    /// </summary>
    public int Search_JesaTarget(int eAtkPos, int nMyTroopNo)
    {
        int nTarget = 1 - eAtkPos;
        Simul_User pTarget = m_apUser[nTarget];
        Simul_Corps pCorps = pTarget.m_pCorps;

        for (int i = 0; i < 12; i++)
        {
            int nTroopNo = Simul_Value.TARGET_POSITION[nMyTroopNo, i];

            if (pCorps.m_pTFm.aeAtkType[nTroopNo] == EAtkType.NONE)
                continue;

            if (pCorps.m_apTroop[nTroopNo].m_nNum > 0)
            {
                return nTroopNo;
            }
        }
        return -1;
    }

    /// <summary>
    /// Order matters: turn values are set before buffs expire, stats are reset before new buffs
    /// apply, and actions start only if no side was wiped out by fire during Check_UseBuff.
    /// </summary>
    void Fight_Corps(int nTurn)
    {
        Init_Value(nTurn);
        Check_DestroyBuff();
        Init_ResetStat();
        Check_UseBuff();

        if (EndCheck() > 0)
            return;

        Set_Action();
    }

    /// <summary>
    /// Returns -1 when the troop's relevant attack stat is below one, so a troop that cannot deal
    /// damage gets no target; otherwise it uses the same priority walk as Search_JesaTarget.
    /// </summary>
    public int Search_TargetNo(int eAtkPos, int nMyTroopNo)
    {
        int nTarget = 1 - eAtkPos;
        Simul_Troop pMyTroop = m_apUser[eAtkPos].m_pCorps.m_apTroop[nMyTroopNo];
        Simul_TurnData pTurnData = pMyTroop.m_pTurnData;
        Simul_Corps pTargetCorps = m_apUser[nTarget].m_pCorps;

        EAtkType eMyAtkType = pMyTroop.Get_AtkType();

        // A HAKIKJIN corps is always checked on the FAR_ATK value in its turn data, except that
        // before turn 7 against an EONWOLJIN corps it falls back to the normal check. For example,
        // HAKIKJIN against EONWOLJIN on turn 3 takes the else branch.
        if ((pTurnData.m_shTurnNo >= 7 || pTargetCorps.m_nFormationNo != EFormationName.EONWOLJIN)
       && (m_apUser[eAtkPos].m_pCorps.m_nFormationNo == EFormationName.HAKIKJIN))
        {
            if (pMyTroop.m_pTurnData.m_anStat[ETroopStat.FAR_ATK] < 1)
                return -1;
        }
        else
        {
            if (eMyAtkType == EAtkType.NEAR)
			{
				int[] anValue = new int[3];
				// With the conversion passive a melee troop is checked on its ranged attack
				// instead; the branch below does the reverse for ranged troops.
				pMyTroop.Set_UsePassiveSkill(ESkillKind.NEAR_DAMAGE_CHANGE_FAR_PASSIVE, anValue);
				if (anValue[0] > 0)
				{
					if (pMyTroop.m_anStat[ETroopStat.FAR_ATK] < 1)
						return -1;
				}
				else
				{
					if (pMyTroop.m_anStat[ETroopStat.NEAR_ATK] < 1)
						return -1;
				}
			}
            else
			{
				int[] anValue = new int[3];
				pMyTroop.Set_UsePassiveSkill(ESkillKind.FAR_DAMAGE_CHANGE_NEAR_PASSIVE, anValue);
				if (anValue[0] > 0)
				{
					if (pMyTroop.m_anStat[ETroopStat.NEAR_ATK] < 1)
						return -1;
				}
				else
				{
					if (pMyTroop.m_anStat[ETroopStat.FAR_ATK] < 1)
						return -1;
				}
			}
        }


        for (int i = 0; i < 12; i++)
        {
            int nTroopNo = Simul_Value.TARGET_POSITION[nMyTroopNo, i];

            if (pTargetCorps.m_pTFm.aeAtkType[nTroopNo] == EAtkType.NONE)
                continue;

            if (pTargetCorps.m_apTroop[nTroopNo].m_nNum > 0)
            {
                return nTroopNo;
            }
        }
        return -1;
    }

    /// <summary>
    /// For each live troop of both sides, expires its own debuffs, then lets it expire buffs tied
    /// to its current target when it has one.
    /// </summary>
    void Check_DestroyBuff()
    {
        Simul_Troop myTroop;
        Simul_Corps pCorps, EpCorps;

        for (int i = 0; i < 2; i++)
        {
            pCorps = m_apUser[i].m_pCorps;
            EpCorps = m_apUser[1 - i].m_pCorps;

            for (int j = 0; j < 12; j++)
            {
                myTroop = pCorps.m_apTroop[j];

                if (myTroop.m_nNum < 1)
                    continue;

                myTroop.Check_DestroyDBuff();

                int i_target = Search_TargetNo(i, j);
                if (i_target > -1)
                    myTroop.Check_DestroyBuff(EpCorps.m_apTroop[i_target]);
            }
        }
    }

    /// <summary>
    /// Buff phase of a round, done in five passes over both sides: mark troops that cannot act,
    /// apply buffs and debuffs, recompute stats, log troops that were disabled during this phase,
    /// then deal fire damage.
    /// </summary>
    void Check_UseBuff()
    {
        Simul_Troop myTroop;
        Simul_Corps pCorps, EpCorps;
        int i, j;

        // Marks are taken before any buff of this round applies, so a troop disabled during the
        // next pass still used its own buffs this turn.
        bool[,] abFalse = new bool[2, 12];

        for (i = 0; i < 2; i++)
        {
            pCorps = m_apUser[i].m_pCorps;
            for (j = 0; j < 12; j++)
            {
                myTroop = pCorps.m_apTroop[j];

                if (myTroop.m_nNum < 1 ||
                    myTroop.m_anDBuff[EDBuffPos.WIAP] > 0 ||
                    myTroop.m_anDBuff[EDBuffPos.HOLAN] > 0)
                {
                    abFalse[i, j] = true;
                }
                // Clears survival for every live troop before buffs run, so only a survival effect
                // granted this round can protect it.
                if (myTroop.m_nNum > 0)
                    myTroop.m_bSevival = false;
            }
        }

        for (i = 0; i < 2; i++)
        {
            pCorps = m_apUser[i].m_pCorps;
            EpCorps = m_apUser[1 - i].m_pCorps;

            for (j = 0; j < 12; j++)
            {
                myTroop = pCorps.m_apTroop[j];

                if (abFalse[i, j])
                    continue;

                myTroop.Set_UseBuff();

                int i_target = Search_TargetNo(i, j);
                if (i_target > -1)
                    myTroop.Set_UseDBuff(EpCorps.m_apTroop[i_target]);
            }
        }

        // Stats are recomputed only after every buff and debuff of the round has landed, so all
        // troops see the full set.
        for (i = 0; i < 2; i++)
        {
            pCorps = m_apUser[i].m_pCorps;

            for (j = 0; j < 12; j++)
            {
                myTroop = pCorps.m_apTroop[j];

                if (myTroop.m_nNum < 1)
                    continue;

                myTroop.ResetRealStat();
            }
        }


        for (i = 0; i < 2; i++)
        {
            pCorps = m_apUser[i].m_pCorps;

            for (j = 0; j < 12; j++)
            {
                if (abFalse[i, j])
                    continue;

                myTroop = pCorps.m_apTroop[j];
                // These troops were able to act at the start of the round but became disabled
                // during it; Set_Action will skip them, so their buff or skill record is logged
                // here if there is one.
                if (myTroop.m_anDBuff[EDBuffPos.WIAP] > 0 ||
                    myTroop.m_anDBuff[EDBuffPos.HOLAN] > 0)
                {
                    if (myTroop.m_pTurnData.m_bySkillPos > 0 || myTroop.m_pTurnData.m_pBuff.m_byTarget > -1)
                        Add_TurnData(myTroop.m_pTurnData);
                }
            }
        }
        

        for (i = 0; i < 2; i++)
        {
            pCorps = m_apUser[i].m_pCorps;
            EpCorps = m_apUser[1 - i].m_pCorps;

            for (j = 0; j < 12; j++)
            {
                myTroop = pCorps.m_apTroop[j];

                if (myTroop.m_nNum <= 0)
                    continue;

                if (myTroop.m_anDBuff[EDBuffPos.FIRE] > 0)
                {
                    // Integer per-mille rate rounded down; for example, 1234 troops at a rate of
                    // 50 lose 61. Small counts can lose nothing.
                    int nDamage = myTroop.m_nNum * Simul_Value.FIRE_PER / 1000;                    
                    myTroop.m_pTurnData.m_nFireDamage = nDamage;

                    // A troop under survival still has its fire damage recorded, but loses no
                    // troops.
                    if (myTroop.m_bSevival)
                        continue;

                    myTroop.m_nNum -= nDamage;
                    myTroop.Check_Die();

                    // A troop killed by fire will not act later in this round, so its record is
                    // added now if it holds a skill, a buff or fire damage.
                    if (myTroop.m_nNum < 1)
                    {
                        if (myTroop.m_pTurnData.m_bySkillPos > 0 || myTroop.m_pTurnData.m_pBuff.m_byTarget > -1
                            || myTroop.m_pTurnData.m_nFireDamage>0 )
                            Add_TurnData(myTroop.m_pTurnData);
                    }
                }
            }
        }

        if (EndCheck() > 0)
            return;
    }
    

    /// <summary>
    /// Action phase: the first pass resets and recomputes stats and picks a target for every live
    /// troop before any troop acts, and the second pass records the attacks. Damage is then applied
    /// in one step, so both sides strike at the same time.
    /// </summary>
    void Set_Action()
    {
        int i = 0;
        int j;
        int nTarget;
        Simul_Troop myTroop;
        Simul_Corps pMyCorps, pTargetCorps;

        for (; i < 2; i++)
        {
            pMyCorps = m_apUser[i].m_pCorps;
            pTargetCorps = m_apUser[1 - i].m_pCorps;

            for (j = 0; j < 12; j++)
            {
                myTroop = pMyCorps.m_apTroop[j];

                if (myTroop.m_nNum < 1)
                    continue;

                myTroop.m_bSevival = false;

                myTroop.ResetRealStat();
                if (myTroop.m_anDBuff[EDBuffPos.WIAP] > 0 || myTroop.m_anDBuff[EDBuffPos.HOLAN] > 0)
                {
                    // A disabled troop still has its stats recomputed, but it gets no target, so
                    // the second pass ignores it.
                    myTroop.Set_RealStat();
                }
                else
                {
                    nTarget = Search_TargetNo(i, j);
                    if (nTarget > -1)
                        myTroop.Set_AtkTarget(pTargetCorps.m_apTroop[nTarget]);

                    myTroop.Set_RealStat();

                }

            }
        }

        // Counting here keeps the buff and fire records added earlier in this round out of
        // Start_Damage; only the attacks recorded below are applied.
        int nTmpLen = m_apTurn.Count;

        for (i = 0; i < 2; i++)
        {
            pMyCorps = m_apUser[i].m_pCorps;
            pTargetCorps = m_apUser[1 - i].m_pCorps;

            for (j = 0; j < 12; j++)
            {
                myTroop = pMyCorps.m_apTroop[j];

                if (myTroop.m_nNum < 1)
                    continue;

                if (myTroop.m_anDBuff[EDBuffPos.WIAP] > 0 || myTroop.m_anDBuff[EDBuffPos.HOLAN] > 0)
                    continue;

                nTarget = myTroop.m_pTurnData.m_pAtk.m_byTarget;

                if (nTarget < 0)
                    continue;

                myTroop.Set_Action(pTargetCorps.m_apTroop[nTarget]);
                Add_TurnData(myTroop.m_pTurnData);

            }
        }

        Start_Damage(nTmpLen);

    }
}


/// <summary>
/// One recorded effect: a target slot (-1 for none) and four per-slot amounts that map to the four
/// slots of a group.
/// </summary>
public class Simul_Action
{
    public sbyte m_byTarget;
    public int[] m_anValue;


    public Simul_Action()
    {
        m_byTarget = -1;
        m_anValue = new int[4];

    }
    public void Set_Target(int nTarget)
    {
        m_byTarget = (sbyte)nTarget;
    }

    /// <summary>
    /// The slot is the target's position within its group; for example, target 9 adds to entry 1.
    /// Amounts add up, so several hits on the same slot sum.
    /// </summary>
    public void Set_Damage(int nDamage)
    {
        int nTmpPos = m_byTarget % 4;

        m_anValue[nTmpPos] += nDamage;
    }

    /// <summary>
    /// nPos selects the group slot directly and must be 0 to 3.
    /// </summary>
    public void Set_Damage(int nPos, int nDamage)
    {
        m_anValue[nPos] += nDamage;    
    }
  }
