/*
 * Turns the current user's study, building, buff, VIP and castle-grade data (m_pUser) and the
 * shared data tables (m_pTool) into stats, item caps, costs, durations and march times. Most
 * percentage bonuses are summed first and applied as base * percent / SHStat.RATE_DIV, with flat
 * bonuses added afterwards. The recruit, study and heal time formulas keep half of the base fixed
 * and scale only the other half. Time and resource amounts are converted by Get_TimeToCash and
 * Get_ResToCash to price instant completion. The constructor builds a fixed square zone through
 * SetBlackField. IS_Black and Get_CorpsMoveTime read that zone, and Get_CorpsMoveTime also reuses
 * the m_av2CheckPos buffer on every call.
 */
using System;
using UnityEngine;
using Brineto;

/// <summary>
/// Apart from the zone fields below, the class holds no state of its own. Each getter reads m_pUser
/// and m_pTool when it is called, so its result follows whatever study, building, buff and table
/// data exist at that moment.
/// </summary>
public class Mula : MgrClass 
{	
	//공식
	public int[] GATHER_PER_HOUR = new int[9]{20000, 20000, 4000, 2000, 3, 25000, 25000, 5000, 2500};
	public int[] GATHER_PER_10HOUR = new int[9]{200000, 200000, 40000, 20000, 30, 250000, 250000, 50000, 25000};

	//캐슬이미지 단위별 좌표
	public int[,] m_ashResLevelPos = new int[, ]{ {30,225},	{225,325},	{325,425},	{425,500},	{500,575}, {575,594} };
	/// <summary>
	/// These are the inclusive bounds of the square zone, filled by SetBlackField. With the current
	/// table both start values are 575 and both end values are 624.
	/// </summary>
	private int m_shBlackStartX, m_shBlackStartY;
	private int m_shBlackEndX, m_shBlackEndY;
	/// <summary>
	/// These hold the four edges of the zone as matching start/end pairs, so index i in both arrays
	/// describes one side. Get_CorpsMoveTime tests the travel line against each pair.
	/// </summary>
	private Vector2[] m_av2BlackStart = new Vector2[4];
	private Vector2[] m_av2BlackEnd = new Vector2[4];
	/// <summary>
	/// This is scratch storage for up to two points where a path meets the zone. Because it is a
	/// field, every Get_CorpsMoveTime call resets it and overwrites it.
	/// </summary>
	private Vector2[] m_av2CheckPos = new Vector2[2];
	/// <summary>
	/// The zone geometry is built here, so IS_Black and Get_CorpsMoveTime have valid bounds from
	/// their very first call.
	/// </summary>
	public Mula()
	{
		SetBlackField();
	}
	public void SetBlackField()
	{
		// Clearing the scratch points here means a rebuilt zone does not carry over points from an
		// earlier path check.
		m_av2CheckPos[0] = m_av2CheckPos[1] = Vector2.zero;
		
		// X and Y both start from column 0, and both end at column 1 plus 30, so the zone is a
		// square. With the current table it runs from 575 to 624 on each axis.
		m_shBlackStartX = m_ashResLevelPos[5,0];
		m_shBlackStartY = m_ashResLevelPos[5,0];
		m_shBlackEndX = m_ashResLevelPos[5,1] + 30;
		m_shBlackEndY = m_ashResLevelPos[5,1] + 30;
		
		for (int i = 0; i < 4; ++i)
		{
			// Vector2 is a struct, so these start as (0,0). The per-field writes below work
			// because array elements of a struct type are variables that can be changed in place.
			m_av2BlackStart[i] = new Vector2 ();
			m_av2BlackEnd[i] = new Vector2 ();
		}
		// Edge 0 is the side at x = 575, running from y = 575 to y = 624.
		m_av2BlackStart[0].x = m_shBlackStartX;
		m_av2BlackStart[0].y = m_shBlackStartY;
		m_av2BlackEnd[0].x = m_shBlackStartX;
		m_av2BlackEnd[0].y = m_shBlackEndY;

		// Edge 1 is the side at y = 624, running from x = 575 to x = 624.
		m_av2BlackStart[1].x = m_shBlackStartX;
		m_av2BlackStart[1].y = m_shBlackEndY;
		m_av2BlackEnd[1].x = m_shBlackEndX;
		m_av2BlackEnd[1].y = m_shBlackEndY;
		
		// Edge 2 is the side at x = 624, running from y = 575 to y = 624.
		m_av2BlackStart[2].x = m_shBlackEndX;
		m_av2BlackStart[2].y = m_shBlackStartY;
		m_av2BlackEnd[2].x = m_shBlackEndX;
		m_av2BlackEnd[2].y = m_shBlackEndY;
		
		// Edge 3 is the side at y = 575, running from x = 575 to x = 624; together the four edges
		// close the square.
		m_av2BlackStart[3].x = m_shBlackStartX;
		m_av2BlackStart[3].y = m_shBlackStartY;
		m_av2BlackEnd[3].x = m_shBlackEndX;
		m_av2BlackEnd[3].y = m_shBlackStartY;
	}
	/// <summary>
	/// Returns true when the rectangle (nSX,nSY)-(nEX,nEY) overlaps the zone, assuming start ≤ end
	/// on each axis. The caller's start may equal the far zone edge, but its end must pass the near
	/// edge. With y overlapping, x from 624 to 630 counts as overlapping, while x from 560 to 575
	/// does not.
	/// </summary>
	public bool IS_Black(int nSX, int nSY, int nEX, int nEY)
	{
		int shSX = m_shBlackStartX;
		int shSY = m_shBlackStartY;
		int shEX = m_shBlackEndX;
		int shEY = m_shBlackEndY;
		
		if(nSX <= shEX && nEX > shSX && nSY <= shEY && nEY > shSY)
		{
			return true;
		}
		return false;
	}
	//유저정보
	public void Get_UserInfoEffValue(EUserValue eValue, long[] pValue)
	{
		// Initialize runs first because later cases add into slots with +=. That only gives a
		// plain sum when each slot starts from zero. pValue needs at least five slots.
		UtilClass.Initialize(pValue);
		
		Build_Info pBuild;
		// The output layout is the same for every case. [0] and [2] carry the base, [1] the bonus
		// or derived value, [3] the summed percentage and [4] the summed flat bonus. Cases that
		// only know a percentage fill [3] and copy it to [1]. An enum value with no case leaves
		// the array as Initialize set it.
		switch (eValue)
		{
		case EUserValue.POWER_RANK:
			// Plain statistics have no bonus. [0] and [2] both carry the stored number, and [1],
			// [3] and [4] stay as initialised.
			pValue[0] = pValue[2] = m_pUser.m_alStatistical[(int)EUserInfoStatistic.POWER_RANK];
			break;
		case EUserValue.POWER:
			pValue[0] = pValue[2] = m_pUser.m_lPower;
			break;
		case EUserValue.ENEMY_USER_DAMAGE:
			pValue[0] = pValue[2] = m_pUser.m_alStatistical[(int)EUserInfoStatistic.ENEMY_USER_DAMAGE];
			break;
		case EUserValue.MY_USER_DAMAGE:
			pValue[0] = pValue[2] = m_pUser.m_alStatistical[(int)EUserInfoStatistic.MY_USER_DAMAGE];
			break;
		case EUserValue.SIEGE_WIN:
			pValue[0] = pValue[2] = m_pUser.m_alStatistical[(int)EUserInfoStatistic.SIEGE_WIN];
			break;
		case EUserValue.SIEGE_LOSE:
			pValue[0] = pValue[2] = m_pUser.m_alStatistical[(int)EUserInfoStatistic.SIEGE_LOSE];
			break;
		case EUserValue.DEF_SIEGE_WIN:
			pValue[0] = pValue[2] = m_pUser.m_alStatistical[(int)EUserInfoStatistic.DEF_SIEGE_WIN];
			break;
		case EUserValue.TOTAL_GENCNT:
			pValue[0] = pValue[2] = m_pUser.m_listGen.Count;
			break;
		case EUserValue.STAR5_GENCNT:
			pValue[0] = pValue[2] = m_pUser.Get_GenGradeCnt(EGrade.STAR_5);
			break;
		case EUserValue.STAR4_GENCNT:
			pValue[0] = pValue[2] = m_pUser.Get_GenGradeCnt(EGrade.STAR_4);
			break;
		case EUserValue.STAR3_GENCNT:
			pValue[0] = pValue[2] = m_pUser.Get_GenGradeCnt(EGrade.STAR_3);
			break;
		case EUserValue.WORLD_CORPS_CNT://부대갯수
			
			// The base army-slot count comes from the shared etc table rather than from the user.
			// Study and an active VIP buff add to it.
			pValue[2] = m_pTool.m_alEtcValue[(int)EEtcValue.ARMY_MAX];
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARMY_MAX];//부대 최대치 증가
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.ARMY_MAX];//부대 최대치 증가
			// A buff counts only while Get_Time(true) on its end time is above zero. The same test
			// gates every buff and VIP bonus in this method.
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[4] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_ARMY_MAX];
			}
			
			pValue[0] = pValue[2];
			// [1] is the extra amount, not the total. With base 5 and [3] equal to half of
			// SHStat.RATE_DIV, 5 * [3] / RATE_DIV truncates 2.5 to 2, and then the flat [4] is
			// added. Multiplying before dividing keeps small percentages from rounding to zero.
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];

			break;
		case EUserValue.MOVE_SPEED://이동 속도
			
			// Only the percentage reaches [1]. The flat study value sits in [4] and is not folded
			// in, since there is no base here to scale.
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.MOVE_SPEED];//이동속도 증가
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_MOVE_SPEED];
			}
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.MOVE_SPEED];//이동속도 증가
			pValue[1] = pValue[3];
			break;
		case EUserValue.CALL_ARMY_SPEED://징병 속도
			// Recruit speed sums three percentage sources: the study, the building's own value and
			// the assigned general's building value. Nothing is written to [4].
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.RECRUIT_TIME];
			pValue[3] += m_pUser.m_alBuildValue[(int)EBuildSpecial.RECRUIT_TIME];//징병건물의 버프수치
			pValue[3] += m_pUser.m_alBuildGenValue[(int)EBuildSpecial.RECRUIT_TIME];//징병장군의 버프수치
			pValue[1] = pValue[3];
			break;
		case EUserValue.WEIGHT_UP://무게 증가
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WEIGHT_UP];
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.WEIGHT_UP];
			pValue[1] = pValue[3];
			break;
		case EUserValue.NEAR_ARMY_CNT_MAX:
			
			// All the troop-cap cases share one shape. The base comes from the building value. The
			// percentage adds the all-troop study, the unit-specific study and the ARMY_CNT buff.
			// The flat part adds the general's building value and both flat studies. The cavalry,
			// archer and wizard cases below repeat this with their own indices.
			pValue[2] = m_pUser.m_alBuildValue[(int)EBuildSpecial.ARMY_CNT];
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[3] += m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_CNT];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_lValue;
			}

			pValue[4] = m_pUser.m_alBuildGenValue[(int)EBuildSpecial.ARMY_CNT];
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.NEAR_CNT];

			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.NEAR_ARMY_HP://병사 생명력
			// The HP percentage is the study value plus the ARMY_HP buff value while that buff
			// runs. The same buff also feeds cavalry, archer and wizard HP.
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.HP];//병력수 증가
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.NEAR_ARMY_NEAR_ATK://병사 근접 공격력
			// The ARMY_ATK buff stacks onto melee attack here, and onto each unit's attack entries
			// further down.
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_ATK];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.NEAR_ARMY_NEAR_DEF://병사 근접 방어력
			// Stats with a single percentage source write it to [3] and [1] in one step. They have
			// no base or flat part.
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_DEF];
			break;
		case EUserValue.NEAR_ARMY_NEAR_CRI_PER://병사 근접 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_CRI_PER];
			break;
		case EUserValue.NEAR_ARMY_NEAR_CRI://병사 근접 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_CRI];
			break;
		case EUserValue.NEAR_ARMY_FAR_DEF://병사 원거리 방어력
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.FAR_DEF];
			break;
		case EUserValue.NEAR_ARMY_FAR_CRI_PER://병사 원거리 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.FAR_CRI_PER];
			break;
		case EUserValue.NEAR_ARMY_FAR_CRI://병사 원거리 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.FAR_CRI];
			break;
		case EUserValue.NEAR_ARMY_FAR_ATK://병사 원거리 공격력
			
			pValue[3] = m_pUser.m_anStudyValue[(int)EStudy.FAR_ATK];
			pValue[1] = pValue[3];
			break;
		case EUserValue.CAVALRY_CNT_MAX:
			pValue[2] = m_pUser.m_alBuildValue[(int)EBuildSpecial.CAVALRY_CNT];
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[3] += m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_CNT];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_lValue;
			}

			pValue[4] = m_pUser.m_alBuildGenValue[(int)EBuildSpecial.CAVALRY_CNT];
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_CNT];
			
			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.CAVALRY_HP://기병 생명력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_HP];//병력수 증가
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_lValue;
			}

			pValue[1] = pValue[3];
			break;
		case EUserValue.CAVALRY_NEAR_ATK://기병 근접 공격력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_ATK];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_lValue;
			}

			pValue[1] = pValue[3];
			break;
		case EUserValue.CAVALRY_NEAR_DEF://기병 근접 방어력
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_DEF];
			break;
		case EUserValue.CAVALRY_NEAR_CRI_PER://기병 근접 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_CRI_PER];
			break;
		case EUserValue.CAVALRY_NEAR_CRI://기병 근접 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_CRI];
			break;
		case EUserValue.CAVALRY_FAR_ATK://기병 원거리 공격력
			pValue[3] = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_FAR_ATK];
			pValue[1] = pValue[3];
			break;
		case EUserValue.CAVALRY_FAR_DEF://기병 원거리 방어력
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_FAR_DEF];
			break;
		case EUserValue.CAVALRY_FAR_CRI_PER://기병 원거리 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_FAR_CRI_PER];
			break;
		case EUserValue.CAVALRY_FAR_CRI://기병 원거리 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_FAR_CRI];
			break;
		case EUserValue.ARCHER_CNT_MAX:
			pValue[2] = m_pUser.m_alBuildValue[(int)EBuildSpecial.ARCHER_CNT];
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[3] += m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_CNT];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_lValue;
			}

			pValue[4] = m_pUser.m_alBuildGenValue[(int)EBuildSpecial.ARCHER_CNT];
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.ARCHER_CNT];
			
			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.ARCHER_HP://궁병 생명력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_HP];//병력수 증가
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.ARCHER_NEAR_ATK://궁병 근접 공격력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_ATK];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.ARCHER_NEAR_DEF://궁병 근접 방어력
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_DEF];
			break;
		case EUserValue.ARCHER_NEAR_CRI_PER://궁병 근접 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_CRI_PER];
			break;
		case EUserValue.ARCHER_NEAR_CRI://궁병 근접 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_CRI];
			break;

		case EUserValue.ARCHER_FAR_ATK://궁병 원거리 공격력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_ATK];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.ARCHER_FAR_DEF://궁병 원거리 방어력
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_DEF];
			break;
		case EUserValue.ARCHER_FAR_CRI_PER://궁병 원거리 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_CRI_PER];
			break;
		case EUserValue.ARCHER_FAR_CRI://궁병 원거리 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_CRI];
			break;
		case EUserValue.WIZARD_CNT_MAX:
			pValue[2] = m_pUser.m_alBuildValue[(int)EBuildSpecial.WIZARD_CNT];
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[3] += m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_CNT];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_CNT].m_lValue;
			}

			pValue[4] = m_pUser.m_alBuildGenValue[(int)EBuildSpecial.WIZARD_CNT];
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.ARMY_CNT];//병사수 증가
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.WIZARD_CNT];
			
			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.WIZARD_HP://법사 생명력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_HP];//병력수 증가
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_HP].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.WIZARD_NEAR_ATK://법사 근접 공격력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_ATK];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.WIZARD_NEAR_DEF://법사 근접 방어력
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_DEF];
			break;
		case EUserValue.WIZARD_NEAR_CRI_PER://법사 근접 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_CRI_PER];
			break;
		case EUserValue.WIZARD_NEAR_CRI://법사 근접 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_CRI];
			break;

		case EUserValue.WIZARD_FAR_ATK://법사 원거리 공격력
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_ATK];
			if(m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.ARMY_ATK].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.WIZARD_FAR_DEF://법사 원거리 방어력
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_DEF];
			break;
		case EUserValue.WIZARD_FAR_CRI_PER://법사 원거리 크리티컬 확률
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_CRI_PER];
			break;
		case EUserValue.WIZARD_FAR_CRI://법사 원거리 크리티컬 데미지
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_CRI];
			break;
		case EUserValue.PRODUCT_FOOD:
			
			// Base production sums PRODUCT_VALUE over every building whose role is PRODUCT and
			// whose PRODUCT_RES is food. Two such buildings at 100 each give [2] = 200. A user
			// with none gets base 0, so [1] reduces to the flat study bonus.
			for(int i = 0, max = m_pUser.m_listBuild.Count; i < max; ++i)//식량 생산량
			{
				pBuild = m_pUser.m_listBuild[i];
				if(pBuild.m_pTData.eRole == EBuildRole.PRODUCT && pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_RES] == (int)EResItem.FOOD)
				{
					pValue[2] += pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_VALUE];
				}
			}
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.FOOD];
			if(m_pUser.m_apBuff[(int)EBuff.PROD_FOOD].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.PROD_FOOD].m_lValue;
			}
			// The VIP resource skill is added to the percentage for each of the four production
			// resources. It comes on top of that resource's own production buff.
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_RESOURCE];
			}
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.FOOD];

			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.PRODUCT_WOOD:
			
			for(int i = 0, max = m_pUser.m_listBuild.Count; i < max; ++i)//목재 생산량
			{
				pBuild = m_pUser.m_listBuild[i];
				if(pBuild.m_pTData.eRole == EBuildRole.PRODUCT && pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_RES] == (int)EResItem.WOOD)
				{
					pValue[2] += pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_VALUE];
				}
			}
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WOOD];
			if(m_pUser.m_apBuff[(int)EBuff.PROD_WOOD].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.PROD_WOOD].m_lValue;
			}
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_RESOURCE];
			}
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.WOOD];

			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.PRODUCT_STONE:
			
			for(int i = 0, max = m_pUser.m_listBuild.Count; i < max; ++i)//석재 생산량
			{
				pBuild = m_pUser.m_listBuild[i];
				if(pBuild.m_pTData.eRole == EBuildRole.PRODUCT && pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_RES] == (int)EResItem.STONE)
				{
					pValue[2] += pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_VALUE];
				}
			}
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.STONE];
			if(m_pUser.m_apBuff[(int)EBuff.PROD_STONE].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.PROD_STONE].m_lValue;
			}
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_RESOURCE];
			}
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.STONE];

			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.PRODUCT_IRON:
			
			for(int i = 0, max = m_pUser.m_listBuild.Count; i < max; ++i)//철 생산량
			{
				pBuild = m_pUser.m_listBuild[i];
				if(pBuild.m_pTData.eRole == EBuildRole.PRODUCT && pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_RES] == (int)EResItem.IRON)
				{
					pValue[2] += pBuild.m_pTNValue.anValue[(int)EBuildValue.PRODUCT_VALUE];
				}
			}
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.IRON];
			if(m_pUser.m_apBuff[(int)EBuff.PROD_IRON].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.PROD_IRON].m_lValue;
			}
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_RESOURCE];
			}
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.IRON];

			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.WORLD_PRODUCT_FOOD:
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WORLD_FOOD];//식량 수집량 증가
			// The gather percentage adds the same RES_GATHER_PRODUCT building and general values
			// for all four resources. Only the study entry differs between resources, plus the
			// shared GATHER buff. [0], [2] and [4] are left as initialised.
			pValue[3] += m_pUser.m_alBuildValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			pValue[3] += m_pUser.m_alBuildGenValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			if(m_pUser.m_apBuff[(int)EBuff.GATHER].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.GATHER].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.WORLD_PRODUCT_WOOD:
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WORLD_WOOD];//목재 수집량 증가
			pValue[3] += m_pUser.m_alBuildValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			pValue[3] += m_pUser.m_alBuildGenValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			if(m_pUser.m_apBuff[(int)EBuff.GATHER].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.GATHER].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.WORLD_PRODUCT_STONE:
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WORLD_STONE];//석재 수집량 증가
			pValue[3] += m_pUser.m_alBuildValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			pValue[3] += m_pUser.m_alBuildGenValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			if(m_pUser.m_apBuff[(int)EBuff.GATHER].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.GATHER].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.WORLD_PRODUCT_IRON:
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.WORLD_IRON];//철 수집량 증가
			pValue[3] += m_pUser.m_alBuildValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			pValue[3] += m_pUser.m_alBuildGenValue[(int)EBuildSpecial.RES_GATHER_PRODUCT];
			
			if(m_pUser.m_apBuff[(int)EBuff.GATHER].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_apBuff[(int)EBuff.GATHER].m_lValue;
			}
			pValue[1] = pValue[3];
			break;
		case EUserValue.BUILD_SPEED:
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.BUILD_TIME];//건물 업그레이드 감소
			break;
		case EUserValue.STUDY_SPEED:
			pValue[1] = pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.STUDY_TIME];//과학 기술 업그레이드 감소
			break;
		case EUserValue.STAMINA_SPEED:
			
			// Stamina keeps [0] at 1 and puts in [1] the value 300 reduced by the study
			// percentage. With [3] at a tenth of SHStat.RATE_DIV this gives 300 - 30 = 270. [2]
			// and [4] are filled but play no part in [1].
			pValue[2] = m_pTool.m_alEtcValue[(int)EEtcValue.STAMINA_TIME];
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.STAMINA_TIME];//회복 속도 증가
			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.STAMINA_TIME];
			
			pValue[0] = 1;
			pValue[1] = 300 - 300 * pValue[3] / SHStat.RATE_DIV;
			break;
		case EUserValue.CURE_SPEED:
			// Cure speed sums the study, building and general percentages into [3] and [1] only.
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.CURE_SPEED];
			pValue[3] += m_pUser.m_alBuildValue[(int)EBuildSpecial.CURE_TIME];
			pValue[3] += m_pUser.m_alBuildGenValue[(int)EBuildSpecial.CURE_TIME];
			pValue[1] = pValue[3];
			break;
		case EUserValue.INJURE_CNT_MAX:
			// Injured-troop capacity takes its base from the building value plus the general's
			// building value. The VIP cure-count skill raises the percentage.
			pValue[2] = m_pUser.m_alBuildValue[(int)EBuildSpecial.INJURE_CNT];
			pValue[2] += m_pUser.m_alBuildGenValue[(int)EBuildSpecial.INJURE_CNT];
			
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.INJURE_CNT];
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_CURE_CNT];
			}

			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.INJURE_CNT];
			pValue[0] = pValue[2];
			pValue[1] = pValue[2] * pValue[3] / SHStat.RATE_DIV + pValue[4];
			break;
		case EUserValue.CORPS_MOVE_SPEED_MONSTER:
			// Monster-march speed combines the ordinary move-speed study and VIP buff with the
			// extra CORPS_MOVE study, in both the percentage slot and the flat slot. [1] still
			// carries the percentage alone.
			pValue[3] = m_pUser.m_anStudyValue_Per[(int)EStudy.MOVE_SPEED];
			if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
			{
				pValue[3] += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_MOVE_SPEED];
			}
			pValue[3] += m_pUser.m_anStudyValue_Per[(int)EStudy.CORPS_MOVE];

			pValue[4] = m_pUser.m_anStudyValue[(int)EStudy.MOVE_SPEED];
			pValue[4] += m_pUser.m_anStudyValue[(int)EStudy.CORPS_MOVE];

			pValue[1] = pValue[3];
			break;
		}
		
	}
	
	
	//아이템
	public long Get_ItemMax(EItemKind eKind, int nIdx = 0)
	{
		// Zero is returned for any kind or index not listed. SPEED_UP_MOVE and USER_EXP also
		// return 0, because they break without setting a value.
		long lMax = 0;
		
		switch (eKind)
		{
		case EItemKind.RESITEM:
			switch ((EResItem)nIdx)
			{
			case EResItem.FOOD:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.FOOD_MAX];
				break;
			case EResItem.WOOD:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.WOOD_MAX];
				break;
			case EResItem.STONE:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.STONE_MAX];
				break;
			case EResItem.IRON:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.IRON_MAX];
				break;
			case EResItem.REVERT_CASHPOINT:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.REVERT_CASHPOINT_MAX];
				break;
			case EResItem.CASHPOINT:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.CASHPOINT_MAX];
				break;
			case EResItem.STAMINA:
				// Stamina is capped by a literal 500 rather than by an etc-table entry.
				lMax = 500;
				break;
			}
			break;
		case EItemKind.EXPENDABILITYITEM:
			switch ((EExpendabilityItem)nIdx)
			{
			case EExpendabilityItem.BLUE_BEAD:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.BLUE_BEAD_MAX];
				break;
			case EExpendabilityItem.RED_BEAD:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.RED_BEAD_MAX];
				break;
			case EExpendabilityItem.RAINBOW_BEAD:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.RAINBOW_BEAD_MAX];
				break;
			case EExpendabilityItem.TREA_ENCHANT:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.TREA_ENCHANT_MAX];
				break;
			case EExpendabilityItem.VIP_POINT:
				// This sums lPoint over every VIP row except the last. With four rows it adds rows
				// 2, 1 and 0; a table with a single row yields 0.
				for (int i = m_pTool.m_apVip.Length - 2; i > -1; --i) {
					lMax += m_pTool.m_apVip[i].lPoint;
				}
				break;
			case EExpendabilityItem.ADD_GEN:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.GEN_ADD_CNT_MAX];
				break;
			case EExpendabilityItem.ADD_TREA:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.TR_ADD_CNT_MAX];
				break;
			case EExpendabilityItem.ADD_CP:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.ADD_CP_MAX];
				break;
			case EExpendabilityItem.ADD_WARCP:
				lMax = m_pTool.m_alEtcValue[(int)EEtcValue.ADD_COPRSCP_MAX];
				break;
			case EExpendabilityItem.SPEED_UP_MOVE:
				break;
			case EExpendabilityItem.USER_EXP:
				break;
			}
			break;
		case EItemKind.BUFF:
			// Buff items always report a cap of 1, whatever nIdx is.
			return 1;
		case EItemKind.GENERAL:
			// The general cap is 10 plus the building's GEN_CNT value plus m_nAddGenMaxCnt. A
			// building value of 5 and 2 added slots give 17. Treasures use the same shape below.
			return 10 + m_pUser.m_alBuildValue[(int)EBuildSpecial.GEN_CNT] + m_pUser.m_nAddGenMaxCnt;
		case EItemKind.TREASURE:
			return 10 + m_pUser.m_alBuildValue[(int)EBuildSpecial.TREA_CNT] + m_pUser.m_nAddTrMaxCnt;
		case EItemKind.SHOP:
			// The listed shop indices reuse the general cap or the treasure cap. Any other shop
			// index falls through to the break and returns 0.
			switch (nIdx)
			{
			case 67:
			case 68:
			case 69:
			case 70:
			case 71:
			case 72:
			case 73:
			case 74:
			case 75:
			case 76:
			case 77:
			case 78:
			case 79:
			case 249:
				// The GENERAL and TREASURE branches ignore nIdx, so FIX_ZERO only fills the
				// parameter.
				return Get_ItemMax(EItemKind.GENERAL, (int)EEtcFix.FIX_ZERO);
			case 80:
			case 81:
			case 82:
			case 83:
			case 84:
			case 85:
			case 86:
			case 87:
			case 88:
			case 89:
			case 90:
			case 91:
			case 92:
				return Get_ItemMax(EItemKind.TREASURE, (int)EEtcFix.FIX_ZERO);
			}
			break;
		}
		
		return lMax;
	}
	/// <summary>
	/// Returns how many packs of nCnt it takes to fill the gap from lPossess to lMax, rounding up.
	/// With 70 held, a max of 100 and packs of 25, the gap is 30; 30 / 25 = 1 remainder 5, so the
	/// answer is 2. A user already at or above the max gets 0.
	/// </summary>
	public int Get_UseCnt(long lPossess, long lMax, int nCnt)
	{
		long lOver = lMax - lPossess;
		if (lOver < 1)
			return 0;
		
		// nCnt must not be zero, because the long division throws DivideByZeroException. The cast
		// to int assumes the pack count fits in an int.
		int nReturn = (int)(lOver / nCnt);
		
		if (lOver % nCnt > 0)
			nReturn++;
		
		return nReturn;
	}
	/// <summary>
	/// True only when the gap is positive but smaller than one pack. A gap of 10 with packs of 25
	/// gives quotient 0 and remainder 10, so true; a gap of 30 gives quotient 1, so false. A
	/// negative gap is false because C# remainders keep the dividend's sign.
	/// </summary>
	public bool Get_OverCheck(long lPossess, long lMax, int nCnt)
	{
		long lOver = lMax - lPossess;
		return lOver / nCnt == 0 && lOver % nCnt > 0;
	}
	
	
	//보물
	public int Get_TrStat(int eStat, int nTrIdx, int nTrLV)
	{
		// A treasure adds nStat + nPromote * level / 10 to each stat its eStatFlag covers, and 0
		// to the others. With nStat 20, nPromote 15 and level 7: 15 * 7 = 105, / 10 = 10, giving
		// 30. nTrIdx must be a valid table index.
		TTreasureData pTr = m_pTool.m_apTr[nTrIdx];
		int nReturn = 0;
		switch (pTr.eStatFlag)
		{
		case EUseGeneralStat.STRENGTH:
			if (eStat == (int)EGeneralStat.STRENGTH)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			break;
		case EUseGeneralStat.LEADERSHIP:
			if (eStat == (int)EGeneralStat.LEADERSHIP)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			break;
		case EUseGeneralStat.INTELLECT:
			if (eStat == (int)EGeneralStat.INTELLECT)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			break;
		// Two-stat flags apply the full formula to each covered stat, so the bonus is not split
		// between them. Asking STR_LEADER for INTELLECT gives 0.
		case EUseGeneralStat.STR_LEADER:
			if (eStat == (int)EGeneralStat.STRENGTH)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			else if (eStat == (int)EGeneralStat.LEADERSHIP)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			break;
		case EUseGeneralStat.STR_INT:
			if (eStat == (int)EGeneralStat.STRENGTH)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			else if (eStat == (int)EGeneralStat.INTELLECT)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			break;
		case EUseGeneralStat.LEADER_INT:
			if (eStat == (int)EGeneralStat.LEADERSHIP)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			else if (eStat == (int)EGeneralStat.INTELLECT)
				nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			break;
		// ALL applies the formula to whatever eStat is passed.
		case EUseGeneralStat.ALL:
			nReturn = pTr.nStat + pTr.nPromote * nTrLV / 10;
			break;
		}
		
		return nReturn;
	}
	/// <summary>
	/// Disassembly food is 3000 + 1000 * level * (grade + 1), with the grade taken as its enum
	/// integer. Level 3 and grade 2 give 3000 + 1000 * 3 * 3 = 12000.
	/// </summary>
	public int Get_DisassembleFoodCnt(Treasure pTr)
	{
		int nLV = pTr.m_nLV;
		int nGrade = (int)pTr.m_pTTr.eGrade;
		return 3000 + 1000 * nLV * (nGrade + 1);
	}
	/// <summary>
	/// Level-up food grows with the square of the level: 1000 + 1000 * level² * (grade + 1). Level
	/// 3 and grade 2 give 1000 + 1000 * 27 = 28000, and level 0 costs 1000.
	/// </summary>
	public int Get_LvUpFoodPrice(Treasure pTr)
	{
		int nLV = pTr.m_nLV;
		int nGrade = (int)pTr.m_pTTr.eGrade;
		return 1000 + 1000 * (nLV * nLV * (nGrade + 1));
	}
	
	
	//장군
	public int Get_GenStat(int eStat, int nIdx, int nLv)
	{
		// The stat at a level is the table's initial value plus per-level growth times level
		// divided by 10, truncated. Initial 50, growth 12 and level 15 give 50 + 180 / 10 = 68.
		// Level 0 returns the initial value.
		TGeneralData pGen = m_pTool.m_apGen[nIdx];
		int nExtension = nLv;
		int nInitStat = pGen.ashStat[eStat];
		int nLvStat = pGen.ashLvStat[eStat];
		return nInitStat + nLvStat * nExtension / 10;
	}
	/// <summary>
	/// Returns nUpCnt, plus one when the general already sits at the max level that nUpCnt allows.
	/// A general with 2 ups who is at that max gets 3.
	/// </summary>
	public int Get_GenYellowCnt(int nIdx, int nLV, int nUpCnt)
	{
		int nReturn = nUpCnt;
		if (nLV == Get_GenMaxLV(nIdx, nUpCnt)) {
			nReturn++;
		}
		return nReturn;
	}
	/// <summary>
	/// The max level is the grade's table value plus 5 per nUpCnt, capped at m_alGenExp.Length - 1
	/// so it always indexes the experience table. A base of 30 with two ups gives 40, or 35 if the
	/// table has only 36 entries.
	/// </summary>
	public int Get_GenMaxLV(int nIdx, int nUpCnt)
	{
		TGeneralData pGen = m_pTool.m_apGen[nIdx];
		int nMaxLV = m_pTool.m_apGenMaxLv[(int)pGen.eGrade].nMaxLV;
		nMaxLV += 5 * nUpCnt;
		if (nMaxLV >= m_pTool.m_alGenExp.Length - 1)
			nMaxLV = m_pTool.m_alGenExp.Length - 1;
		return nMaxLV;
	}
	/// <summary>
	/// The experience needed to fill a level scales with grade: the table value times (1 + grade *
	/// 0.25), truncated to int. Grade 2 with a table value of 1000 gives 1500. nLV must be a valid
	/// index into m_alGenExp.
	/// </summary>
	public int Get_GenMaxExp(EGrade eGrade, int nLV)
	{
		long nInitGrade = (int)eGrade;
		long nMaxExp = m_pTool.m_alGenExp[nLV];
		return (int)(nMaxExp * (1f + nInitGrade * 0.25f));
	}
	/// <summary>
	/// Computes the experience gained when pAddGen is fed into pGen. It takes the total experience
	/// of pAddGen's levels 1 to m_nLV, multiplies by a rate chosen from the grade gap, and divides
	/// by SHStat.RATE_DIV.
	/// </summary>
	public int Get_AddGenExp(General pGen, General pAddGen)
	{
		int nGainExp = 0;
		// The gap is the receiver's grade minus the fed general's grade. A negative gap (fed
		// general higher) uses 1000, and gaps 1 to 4 use 750, 600, 300 and 100. Any other gap,
		// including 0 and anything above 4, keeps 900.
		int nGapGrade = (int)pGen.m_pTGen.eGrade - (int)pAddGen.m_pTGen.eGrade;
		int nGainPer = 900;
		if (nGapGrade < 0)
		{
			nGainPer = 1000;
		}
		else if (nGapGrade == 1)
		{
			nGainPer = 750;
		}
		else if (nGapGrade == 2)
		{
			nGainPer = 600;
		}
		else if (nGapGrade == 3)
		{
			nGainPer = 300;
		}
		else if (nGapGrade == 4)
		{
			nGainPer = 100;
		}
		
		// This sums the fill amount for each level from 1 up to the fed general's level, so a
		// level-0 general adds no experience.
		for (int i = 0; i < pAddGen.m_nLV; i++)
			nGainExp += Get_GenMaxExp(pAddGen.m_pTGen.eGrade, i + 1);
		
		return (nGainExp * nGainPer) / SHStat.RATE_DIV;
	}
	/// <summary>
	/// Resource cost per experience point is food 500, wood 480, stone 300 and iron 200, each over
	/// SHStat.RATE_DIV. Other resources keep RATE_DIV, so their price equals nExp. nExp * price is
	/// computed before dividing so the fractional rates survive.
	/// </summary>
	public int Get_AddGenExpPrice(EResItem eItem, int nExp)
	{
		int nPrice = SHStat.RATE_DIV;
		
		switch (eItem)
		{
		case EResItem.FOOD:
			nPrice = 500;
			break;
		case EResItem.WOOD:
			nPrice = 480;
			break;
		case EResItem.STONE:
			nPrice = 300;
			break;
		case EResItem.IRON:
			nPrice = 200;
			break;
		}
		
		return nExp * nPrice / SHStat.RATE_DIV;
	}
	
	
	//병력
	public int Get_TroopStat(int eStat, EArmyType eArmy, int nLv)
	{
		// An army type of 0 or a level of 0 returns 0 before the table is touched, so those
		// indices are never read.
		if (eArmy == 0 || nLv == 0)
			return 0;
		// The base value comes from the army table for this type and level. The switches below
		// only pick which study entries add to it, and a stat without a case adds nothing.
		int nInitStat = m_pTool.m_apArmy[(int)eArmy][nLv].ashStat[eStat];
		
		int nUpStat = 0;
		int nUpPer = 0;
		
		switch(eArmy)
		{
		case EArmyType.NEAR_ARMY:
			switch(eStat)
			{
			case (int)ETroopStat.HP:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.HP];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.HP];
				break;
			case (int)ETroopStat.NEAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.NEAR_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_ATK];
				break;
			case (int)ETroopStat.NEAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.NEAR_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_DEF];
				break;
			case (int)ETroopStat.FAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.FAR_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.FAR_ATK];
				break;
			case (int)ETroopStat.FAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.FAR_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.FAR_DEF];
				break;
			case (int)ETroopStat.NEAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.NEAR_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_CRI];
				break;
			case (int)ETroopStat.NEAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.NEAR_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.NEAR_CRI_PER];
				break;
			case (int)ETroopStat.FAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.FAR_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.FAR_CRI];
				break;
			case (int)ETroopStat.FAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.FAR_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.FAR_CRI_PER];
				break;
			}
			break;
		case EArmyType.CAVALRY:
			switch(eStat)
			{
			case (int)ETroopStat.HP:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_HP];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_HP];
				break;
			case (int)ETroopStat.NEAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_ATK];
				break;
			case (int)ETroopStat.NEAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_DEF];
				break;
			case (int)ETroopStat.FAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_FAR_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_FAR_ATK];
				break;
			case (int)ETroopStat.FAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_FAR_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_FAR_DEF];
				break;
			case (int)ETroopStat.NEAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_CRI];
				break;
			case (int)ETroopStat.NEAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_CRI_PER];
				break;
			case (int)ETroopStat.FAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_FAR_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_FAR_CRI];
				break;
			case (int)ETroopStat.FAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.CAVALRY_FAR_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.CAVALRY_FAR_CRI_PER];
				break;
			}
			break;
		case EArmyType.ARCHER:
			switch(eStat)
			{
			case (int)ETroopStat.HP:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_HP];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_HP];
				break;
			case (int)ETroopStat.NEAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_ATK];
				break;
			case (int)ETroopStat.NEAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_DEF];
				break;
			case (int)ETroopStat.FAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_FAR_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_ATK];
				break;
			case (int)ETroopStat.FAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_FAR_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_DEF];
				break;
			case (int)ETroopStat.NEAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_CRI];
				break;
			case (int)ETroopStat.NEAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_CRI_PER];
				break;
			case (int)ETroopStat.FAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_FAR_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_CRI];
				break;
			case (int)ETroopStat.FAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.ARCHER_FAR_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.ARCHER_FAR_CRI_PER];
				break;
			}
			break;
		case EArmyType.WIZARD:
			switch(eStat)
			{
			case (int)ETroopStat.HP:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_HP];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_HP];
				break;
			case (int)ETroopStat.NEAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_ATK];
				break;
			case (int)ETroopStat.NEAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_DEF];
				break;
			case (int)ETroopStat.FAR_ATK:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_FAR_ATK];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_ATK];
				break;
			case (int)ETroopStat.FAR_DEF:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_FAR_DEF];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_DEF];
				break;
			case (int)ETroopStat.NEAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_CRI];
				break;
			case (int)ETroopStat.NEAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_CRI_PER];
				break;
			case (int)ETroopStat.FAR_CRIDAMAGE:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_FAR_CRI];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_CRI];
				break;
			case (int)ETroopStat.FAR_CRIPER:
				nUpStat = m_pUser.m_anStudyValue[(int)EStudy.WIZARD_FAR_CRI_PER];
				nUpPer = m_pUser.m_anStudyValue_Per[(int)EStudy.WIZARD_FAR_CRI_PER];
				break;
			}
			break;
		}
		
		// Result = base + base * percent / SHStat.RATE_DIV + flat, with the percentage applied
		// before the flat part. Base 200, a percent of a quarter of RATE_DIV and flat 10 give 200
		// + 50 + 10 = 260.
		nInitStat = nInitStat + nInitStat * nUpPer / SHStat.RATE_DIV + nUpStat;
		return nInitStat;
	}
	
	//건물
	public int Get_Build_UpgrageTime(Build_Info pBuild)
	{
		// This overload uses the building's current upgrade row.
		return Get_Build_UpgrageTime(pBuild.m_pTUp);
	}
	public int Get_Build_UpgrageTime(TBuildUpgradeData pTUp)
	{
		// Build time shrinks by a percentage (study plus the castle-grade bonus from GetBuildPer)
		// and by a flat study amount, both subtracted in one step. A percentage at RATE_DIV or a
		// large flat value would push the result below zero, and the clamp below turns that into
		// 0.
		int nReturn = pTUp.nTime;
		int nPer = m_pUser.m_anStudyValue_Per[(int)EStudy.BUILD_TIME];
		int nStat = m_pUser.m_anStudyValue[(int)EStudy.BUILD_TIME];
		nPer += GetBuildPer(m_pUser.m_eAtkCastleUserGrade);

		nReturn -= nReturn * nPer / SHStat.RATE_DIV + nStat;
		if(nReturn < 0)
		{
			nReturn = 0;
		}
		return nReturn;
	}
	public int Get_Build_Cash(TBuildUpgradeData pTUp)
	{
		// Instant-build cash charges only the time left beyond the free-finish window. When the
		// upgrade time is shorter than the window the difference is negative and is replaced by
		// Get_TimeToCash(1). Both paths give 1, because Get_TimeToCash floors at 1.
		int nReturn = Get_TimeToCash(Get_Build_UpgrageTime(pTUp) - Get_Free_Build_Time());
		if(Get_Build_UpgrageTime(pTUp) - Get_Free_Build_Time() < 0)//아이템 캐쉬 무료일때 자원으로 건설 처리가 불가능하면 1로 처리
		{
			nReturn = Get_TimeToCash(1);
		}
		// Each required build item is priced at the ITEM_BUILD shop price, and each of the four
		// resource costs above zero adds its cash equivalent.
		if(pTUp.nPriceItemCnt > 0)
		{
			nReturn += m_pTool.m_apShop[(int)EShop.ITEM_BUILD].nPrice * pTUp.nPriceItemCnt;
		}
		// Indices 0 to 3 are cast straight to EResItem, so alPriceRes must follow the first four
		// EResItem values in order.
		for(int i = 0; i < 4; ++i)
		{
			if(pTUp.alPriceRes[i] > 0)
				nReturn += Get_ResToCash((EResItem)i, pTUp.alPriceRes[i]);
		}
		return nReturn;
	}
	/// <summary>
	/// Returns the general's relevant stat total scaled by the building's shGenValue over
	/// SHStat.RATE_DIV. No general, or a building flag outside the listed cases, gives 0. Combined
	/// flags add the stats together before scaling.
	/// </summary>
	public int Get_Build_GenUseStatValue(TBuildData pTBuild, General pGen)
	{
		int nGen = 0;
		
		if(pGen != null)
		{
			switch (pTBuild.eGenstat)
			{
			case EUseGeneralStat.STRENGTH:
				nGen = pGen.Get_Stat((int)EGeneralStat.STRENGTH);
				break;
			case EUseGeneralStat.LEADERSHIP:
				nGen = pGen.Get_Stat((int)EGeneralStat.LEADERSHIP);
				break;
			case EUseGeneralStat.INTELLECT:
				nGen = pGen.Get_Stat((int)EGeneralStat.INTELLECT);
				break;
			case EUseGeneralStat.STR_LEADER:
				nGen = pGen.Get_Stat((int)EGeneralStat.STRENGTH) + pGen.Get_Stat((int)EGeneralStat.LEADERSHIP);
				break;
			case EUseGeneralStat.STR_INT:
				nGen = pGen.Get_Stat((int)EGeneralStat.STRENGTH) + pGen.Get_Stat((int)EGeneralStat.INTELLECT);
				break;
			case EUseGeneralStat.LEADER_INT:
				nGen = pGen.Get_Stat((int)EGeneralStat.LEADERSHIP) + pGen.Get_Stat((int)EGeneralStat.INTELLECT);
				break;
			case EUseGeneralStat.ALL:
				nGen = pGen.Get_Stat((int)EGeneralStat.STRENGTH) + pGen.Get_Stat((int)EGeneralStat.LEADERSHIP) + pGen.Get_Stat((int)EGeneralStat.INTELLECT);
				break;
			}
		}
		return nGen * pTBuild.shGenValue / SHStat.RATE_DIV;
	}
	//과학기술
	public int Get_Skill_Value(int nLV, TSkillData pTSkill)
	{
		// The skill value is shValue + shValueAdd * level / 10, with level 0 priced as level 1. An
		// add of 25 gives +2 at level 0 or 1, and +10 at level 4.
		int nInit = pTSkill.shValue;
		int nAdd = pTSkill.shValueAdd;
		int nLevel = nLV == 0 ? 1 : nLV;
		return nInit + nAdd * nLevel / 10;
	}
	//수집
	public long Get_Prodect_Cnt(TBuildData pTBuild, long lGenUID, int nLV)
	{
		// Production at building level nLV starts from the table amount. It is raised by the
		// resource's study percentage and the VIP resource skill. The assigned general's bonus and
		// the flat study value are then added.
		TBuildUpgradeData pTUp = pTBuild.apUpgrade[nLV];
		long lReturn = (long)pTUp.anValue[(int)EBuildValue.PRODUCT_VALUE];
		long lPer = 0;
		
		// The study index is EStudy.FOOD plus the resource id. This requires the four resource
		// study entries to follow FOOD in the same order as the resource ids.
		lPer = m_pUser.m_anStudyValue_Per[(int)EStudy.FOOD + pTUp.anValue[(int)EBuildValue.PRODUCT_RES]];//수집량 증가
		
		if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)
		{
			lPer += m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_RESOURCE];
		}
		
		lReturn =  lReturn + lReturn * lPer / SHStat.RATE_DIV;
		
		// A null from Search_Gen is handled by Get_Build_GenUseStatValue, which then adds 0.
		lReturn += Get_Build_GenUseStatValue(pTBuild, m_pUser.Search_Gen(lGenUID));
		
		lReturn += m_pUser.m_anStudyValue[(int)EStudy.FOOD + pTUp.anValue[(int)EBuildValue.PRODUCT_RES]];//수집량 증가
		
		return lReturn;
	}
	
	//병영
	public int Get_MakeArmyMaxCnt(Build_Info pBuild, EArmyType eArmy, int nLV)
	{
		// A request for a level above the building's ARMY_LEVEL returns 0 before any other lookup.
		int nReturn = 0;
		int nPer = 0;
		// The flat part starts at 100, and the study, building, general and general-building
		// bonuses are added to it.
		int nStat = 100;
		
		if(nLV > pBuild.m_pTNValue.anValue[(int)EBuildValue.ARMY_LEVEL])
		{
			return nReturn;
		}
		
		nReturn = (int)m_pUser.m_alBuildValue[(int)EBuildSpecial.RECRUIT_UNIT];//병사최대수
		
		//생산부분 랭크,등급,장군,장비,내정관
		nPer += m_pUser.m_anStudyValue_Per[(int)EStudy.RECRUIT_UNIT];
		nStat += m_pUser.m_anStudyValue[(int)EStudy.RECRUIT_UNIT] + pBuild.m_pTNValue.anValue[(int)EBuildValue.ARMY_VALUE] + Get_Build_GenUseStatValue(pBuild.m_pTData, m_pUser.Search_Gen(pBuild.m_lGenUID)) + (int)m_pUser.m_alBuildGenValue[(int)EBuildSpecial.RECRUIT_UNIT];
		// Total = base + base * percent / SHStat.RATE_DIV + flat. With base 0 the result is just
		// the flat part, which is at least 100 when every bonus is zero or positive.
		nReturn =  nReturn + nReturn * nPer / SHStat.RATE_DIV + nStat;

		return nReturn;
	}
	
	/// <summary>
	/// Returns the army table's per-unit price for one resource, multiplied by nCnt. Any resource
	/// other than the four returns 0.
	/// </summary>
	public int Get_MakeArmyPrice(EArmyType eArmy, int nLV, int nCnt, EResItem eItem)
	{
		int nReturn = 0;
		
		switch (eItem)
		{
		case EResItem.FOOD:
			nReturn = m_pTool.m_apArmy[(int)eArmy][nLV].anPrice[(int)EArmyInit.FOOD];
			break;
		case EResItem.WOOD:
			nReturn = m_pTool.m_apArmy[(int)eArmy][nLV].anPrice[(int)EArmyInit.WOOD];
			break;
		case EResItem.STONE:
			nReturn = m_pTool.m_apArmy[(int)eArmy][nLV].anPrice[(int)EArmyInit.STONE];
			break;
		case EResItem.IRON:
			nReturn = m_pTool.m_apArmy[(int)eArmy][nLV].anPrice[(int)EArmyInit.IRON];
			break;
		}
		
		nReturn *= nCnt;
		return nReturn;
	}
	/// <summary>
	/// The instant recruit cost is the cash for the full recruit time plus each of the four
	/// resource prices converted to cash. Get_ResToCash floors at 1, so each resource adds at least
	/// 1 even when its price is 0.
	/// </summary>
	public int Get_MakeArmyPrice_Cash(Build_Info pBuild, EArmyType eArmy, int nLV, int nCnt)
	{
		int nReturn = Get_TimeToCash(Get_MakeArmyTime(pBuild, eArmy, nLV, nCnt));
		
		
		for (int i = 0; i < 4; i++)
			nReturn += Get_ResToCash((EResItem)i, Get_MakeArmyPrice(eArmy, nLV, nCnt, (EResItem)i));
		
		return nReturn;
	}
	public int Get_MakeArmyTime(Build_Info pBuild, EArmyType eArmy, int nLV, int nCnt)
	{
		// The total time is unit time times count. Half of it is fixed, and the other half shrinks
		// as Per grows, measured against 1000.
		int nReturn = m_pTool.m_apArmy[(int)eArmy][nLV].nTime * nCnt;
		int BasicTime = nReturn / 2;
		int Per = 0;
		int Stat = 0;

		Per += (int)m_pUser.m_alBuildValue[(int)EBuildSpecial.RECRUIT_TIME] + (int)m_pUser.m_alBuildGenValue[(int)EBuildSpecial.RECRUIT_TIME];
		Per += m_pUser.m_anStudyValue_Per[(int)EStudy.RECRUIT_TIME];
		Stat += m_pUser.m_anStudyValue[(int)EStudy.RECRUIT_TIME];
		Per += GetRecruitPer(m_pUser.m_eAtkCastleUserGrade);
		// Result = half + half * (1000 - Per) / 1000 - flat, floored at a tenth of the full time
		// and at 1. For a full time of 200 with Per 200: 100 + 100 * 800 / 1000 = 180. Per 0
		// returns the full 200, Per 1000 gives 100, and larger bonuses bottom out at the floor of
		// 20.
		int ReturnTime = Mathf.Max(Mathf.Max(1,nReturn/10),BasicTime + BasicTime *(1000 - Per)/1000 - Stat);
		return ReturnTime;
	}
	//치료
	public int Get_Free_Build_Time()
	{
		// The free-finish window comes from the etc table. An active VIP buff replaces it with the
		// VIP skill value rather than adding to it.
		int nFreeTime = (int)(m_pTool.m_alEtcValue[(int)EEtcValue.BUILD_UPGRADE_END]);
		
		if(m_pUser.m_apBuff[(int)EBuff.VIP].m_pETime.Get_Time(true) > 0)//VIP 버프
		{
			nFreeTime = m_pUser.m_pTVip.anSkillValue[(int)EVipSkill.BUFF_FREE_BUILD];
		}
		
		return nFreeTime;
	}
	public int Get_Free_Study_Time()
	{
		// Study uses the same BUILD_UPGRADE_END entry as buildings, but without the VIP override.
		int nFreeTime = (int)(m_pTool.m_alEtcValue[(int)EEtcValue.BUILD_UPGRADE_END]);

		return nFreeTime;
	}
	public int Get_StudyTime(TStudyDataValue pData)
	{
		// This uses the same half-fixed, half-scaled shape as recruit time, but measured against
		// SHStat.RATE_DIV. With percent 0 it returns about the full time, since an odd time loses
		// one unit to the halving; nTime 101 halves to 50 and comes back as 100. The result never
		// drops below 1.
		int nReturn = pData.nTime / 2;
		int Per = 0;
		int Stat = 0;
		
		Per += m_pUser.m_anStudyValue_Per[(int)EStudy.STUDY_TIME];//과학기술 소요시간 감소
		Stat += m_pUser.m_anStudyValue[(int)EStudy.STUDY_TIME];//과학기술 소요시간 감소
		Per += GetStudyPer(m_pUser.m_eAtkCastleUserGrade);
		nReturn = (int)Mathf.Max(1f, Mathf.Ceil(nReturn + nReturn * (SHStat.RATE_DIV - Per) / SHStat.RATE_DIV - Stat));//최저 소요시간 1
		return nReturn;
	}
	
	public int Get_Cure_Injury_Price(EArmyType eArmy, int nLV, int nCnt, EResItem eItem)//Old 치료시 가격
	{
		int nReturn = 0;
		// Healing costs a tenth of the recruit price for the same count, truncated, so a price of
		// 1234 becomes 123.
		nReturn = (int)(Get_MakeArmyPrice(eArmy, nLV, nCnt, eItem) * 0.1f);
		return nReturn;
	}
	/// <summary>
	/// This prices instant healing the same way as Get_MakeArmyPrice_Cash, using heal time and heal
	/// prices, so again each resource adds at least 1.
	/// </summary>
	public int Get_Cure_Injury_Price_Cash(Build_Info pBuild, EArmyType eArmy, int nLV, int nCnt)
	{
		int nReturn = Get_TimeToCash(Get_Cure_Injury_Time(pBuild, eArmy, nLV, nCnt));
		for (int i = 0; i < 4; i++)
			nReturn += Get_ResToCash((EResItem)i, Get_Cure_Injury_Price(eArmy, nLV, nCnt, (EResItem)i));
		return nReturn;
	}
	public int Get_Cure_Injury_Time(Build_Info pBuild, EArmyType eArmy, int nLV, int nCnt)//치료시 소요시간
	{
		// The base heal time is a tenth of half the recruit time, with the integer halving done
		// first. A unit time of 20 and a count of 10 give 200 / 2 = 100, then 10.
		int nReturn = (int)((m_pTool.m_apArmy[(int)eArmy][nLV].nTime * nCnt / 2) * 0.1f);
		int nPer = (int)(m_pUser.m_alBuildValue[(int)EBuildSpecial.CURE_TIME] + m_pUser.m_alBuildGenValue[(int)EBuildSpecial.CURE_TIME]);
		int nStat = 0;

		nPer += m_pUser.m_anStudyValue_Per[(int)EStudy.CURE_SPEED];
		nStat += m_pUser.m_anStudyValue[(int)EStudy.CURE_SPEED];
		// The same scaled half as study time is then applied, floored at 1. With percent and flat
		// both 0, the 10 above becomes 20.
		nReturn = Mathf.Max(1, nReturn + nReturn * (SHStat.RATE_DIV- (nPer)) / SHStat.RATE_DIV - nStat);
		return nReturn;
	}
	//////////////// 길드/////////////////////
	public int Get_Guild_Build_Price(EBuildName eBuild, int nMode)//길드건물 가격
	{
		// WORLD_GUILD_MAIN reads the etc entry at GUILD_MAIN_BUILD_CASH offset by nMode, so each
		// mode needs its own consecutive entry. Any building without a case costs 0.
		switch (eBuild)
		{
		case EBuildName.WORLD_GUILD_MAIN:
			return (int)m_pTool.m_alEtcValue[(int)EEtcValue.GUILD_MAIN_BUILD_CASH + nMode];//길드 제조
		case EBuildName.WORLD_GUILD_ADD_SIZE:
			int nReturn = 0;
			int nFlagCnt = m_pUser.m_pGuild.Get_FlagCnt();
			// The size expansion price grows with the guild's flag count. Three flags cost 280 +
			// 120 = 400 in mode 0, or 1200 + 600 = 1800 in any other mode.
			if(nMode == 0)
			{
				nReturn = (280 + 40 * nFlagCnt);
			}
			else
			{
				nReturn = (1200 + 200 * nFlagCnt);
			}
			return nReturn;
		}
		return 0;
	}
	////////////////////////////////////////
	
	//정찰
	// 정찰할때 레벨 자기 레벨 -5  ~+0 까지 확인 가능//최소 1레벨
	public int Get_ScoutLV(int nEnemyTowerLV)
	{
		// The user's own view level comes from their WORLD_LEVEL_UP_VIEW building. If it is at or
		// above the enemy level it is returned as is; otherwise the two-argument overload computes
		// the result.
		int nReturn = m_pUser.Get_PossessBuildLV((int)EBuildName.WORLD_LEVEL_UP_VIEW);
		if (nReturn >= nEnemyTowerLV)
			return nReturn;
		
		int nGap = nEnemyTowerLV - nReturn;
		if (nGap > 5)
			nGap = 5;
		nGap = nReturn - nGap;
		if (nGap < 1)
			nGap = 1;
		
		return Get_ScoutLV(m_pUser.Get_PossessBuildLV((int)EBuildName.WORLD_LEVEL_UP_VIEW), nEnemyTowerLV);
	}
	/// <summary>
	/// A view at or above the enemy's returns the view. Otherwise the gap is capped at 5 and
	/// subtracted from the view, with a floor of 1. View 8 against 20 caps the gap of 12 to 5,
	/// giving 3; view 3 against 10 gives -2, raised to 1. Results are cast to sbyte, so levels
	/// outside -128..127 wrap.
	/// </summary>
	public sbyte Get_ScoutLV(int nView, int nEnemy)
	{
		if (nView >= nEnemy)
			return (sbyte)nView;
		
		int nGap = nEnemy - nView;
		if (nGap > 5)
			nGap = 5;
		nGap = nView - nGap;
		if (nGap < 1)
			nGap = 1;
		
		return (sbyte)nGap;
	}
	
	//////////////////// 부대 /////////////////////////////////////
	public int Get_CorpsMaxCP(TFormationData pTFm, int nUserLV)//1~ 20만 들어감
	{
		// Max CP = shCP + level * shLvCP * 2 / 3 + m_nAddCorpsCPMax, multiplying before dividing.
		// shCP 100, shLvCP 9 and level 10 give 100 + 180 / 3 = 160, plus the added amount.
		int nInitNum = pTFm.shCP;
		int nIncreNum = pTFm.shLvCP;
		int nLv = nUserLV;
		return nInitNum + nLv * nIncreNum * 2 / 3 + m_pUser.m_nAddCorpsCPMax;
	}
	/// <summary>
	/// Computes travel time between two map points. The straight distance is split into the part
	/// outside the zone, costing 50 per unit over speed plus 6, and the part inside it, costing
	/// 1000 per unit over speed. Speed 0 returns 0 straight away, which also avoids dividing by
	/// zero.
	/// </summary>
	public int Get_CorpsMoveTime(int nSX, int nSY, int nTX, int nTY, int nSpeed)
	{
		if (nSpeed == 0)//1초로 애기해주지 않으면 0
		{
			return 0;
		}
		float fDis = Vector2.Distance(new Vector2(nSX, nSY), new Vector2(nTX, nTY));
		float fBlackZoneDis = 0;
		
		m_av2CheckPos[0] = m_av2CheckPos[1] = Vector2.zero;
		int idx = 0;
		
		Vector2 checkPosStart = new Vector2(nSX, nSY);
		Vector2 checkPosEnd = new Vector2(nTX, nTY);
		// A start inside the zone (bounds inclusive) becomes the first point, so the inside
		// stretch runs from the start to where the path leaves the zone.
		if(checkPosStart.x >= m_shBlackStartX && checkPosStart.x <= m_shBlackEndX && checkPosStart.y >= m_shBlackStartY && checkPosStart.y <= m_shBlackEndY)
		{
			m_av2CheckPos[idx] = checkPosStart;
			idx++;
			for (int i = 0; i < 4; ++i)
			{
				// The code treats Vector2.zero from m_pUtil.Get_CrossPosition as "no crossing" and
				// skips it. Scanning stops once two points are held.
				m_av2CheckPos[idx] = m_pUtil.Get_CrossPosition(m_av2BlackStart[i], m_av2BlackEnd[i], checkPosStart, checkPosEnd);
				
				if(m_av2CheckPos[idx].Equals(Vector2.zero) == true)
				{
					continue;
				}
				else
				{
					idx++;
				}
				if(idx == 2)
				{
					break;
				}
			}
		}
		else
		{
			// When the start is outside, up to two edge crossings are collected, checking edges in
			// order 0 to 3.
			for (int i = 0; i < 4; ++i)
			{
				m_av2CheckPos[idx] = m_pUtil.Get_CrossPosition(m_av2BlackStart[i], m_av2BlackEnd[i], checkPosStart, checkPosEnd);
				
				if(m_av2CheckPos[idx].Equals(Vector2.zero) == true)
				{
					continue;
				}
				else
				{
					idx++;
				}
				if(idx == 2)
				{
					break;
				}
			}
		}

		if(idx > 0)
		{
			// Two points give the inside stretch between them. A single point means the path
			// enters the zone and ends inside it, so the stretch runs to the target.
			if(idx == 2)
			{
				fBlackZoneDis = Vector2.Distance(m_av2CheckPos[0], m_av2CheckPos[1]);//블럭 블락 갈수 없는 확율이 없었음
			}
			else
			{
				fBlackZoneDis = Vector2.Distance(m_av2CheckPos[0], new Vector2(nTX, nTY));
			}

			fDis -= fBlackZoneDis;
		}

		// With speed 100 and a total distance of 200, no zone crossing gives 200 * 50 / 100 + 6 =
		// 106. If 10 of that distance lies in the zone, the outside part is 190 * 50 / 100 + 6 =
		// 101 and the inside part 10 * 1000 / 100 = 100, so 201. Each part is truncated to int
		// separately.
		int normalTime = (int)((fDis * 50) / nSpeed + 6);
		int BlackTime = (int)((fBlackZoneDis * 1000) / nSpeed);
		return normalTime + BlackTime;
	}
	//////////////////// 길드 /////////////////////////////////////
	
	//////////////////////교환////////////////////////////////////
	public int ResToWeight(EResItem eRes, int nWeight)//무게를 다른 자원으로 바꾸기
	{
		// Multiplies nWeight by a resource rate: stone 0.2, iron 0.1, REVERT_CASHPOINT 0.003, and
		// 1 for everything else. Inputs below 1 become 0, and the result is raised to at least 1.
		// 1000 iron gives 100, while 5 iron gives 0.5, truncated to 0 and returned as 1.
		float fPer = 1f;
		int nReturn = 0;
		if(nWeight < 1)
		{
			nWeight = 0;
		}
		switch (eRes)
		{
		case EResItem.STONE:
			fPer = 0.2f;
			break;
		case EResItem.IRON:
			fPer = 0.1f;
			break;
		case EResItem.REVERT_CASHPOINT:
			fPer = 0.003f;
			break;
		}
		nReturn = (int)(nWeight * fPer);
		return nReturn < 1 ? 1 : nReturn;
	}
	/// <summary>
	/// This reverses ResToWeight with the same rates, dividing instead of multiplying, so 100 iron
	/// maps back to roughly 1000. No floor is applied, so 0 stays 0.
	/// </summary>
	public int WeightToRes(EResItem eRes, int nCnt)
	{
		float fPer = 1f;
		int nReturn = 0;
		switch (eRes)
		{
		case EResItem.STONE:
			fPer = 0.2f;
			break;
		case EResItem.IRON:
			fPer = 0.1f;
			break;
		case EResItem.REVERT_CASHPOINT:
			fPer = 0.003f;
			break;
		}
		nReturn = (int)(nCnt / fPer);
		return nReturn;
	}
	public int Trans_Rate()
	{//수수료
		// The trade fee rate is 500 minus the TRADE_TAX study percentage, used as parts of
		// SHStat.RATE_DIV in Trans_Get_Real_Res.
		return 500 - m_pUser.m_anStudyValue_Per[(int)EStudy.TRADE_TAX];//세금 감소
	}
	public int Trans_Get_Real_Res(int nCnt)
	{
		// The amount received is nCnt minus nCnt * fee rate / SHStat.RATE_DIV, minus the flat
		// TRADE_TAX study value read through m_pUser.m_pUser.
		return nCnt - (nCnt * Trans_Rate() / SHStat.RATE_DIV) - m_pUser.m_pUser.m_anStudyValue[(int)EStudy.TRADE_TAX];
	}
	
	//필터
	//제1단계 0~1,000 단위 1,000
	//제2단계 1,000 ~10,000 단위 1000
	//제3단계 10,000 ~100,000 단위 10,000
	//제4단계 100,000~1,000,000 단위 100,000
	//제5단계 1,000,000~10,000,000 단위 1,000,000
	//제6단계 10,000,000~100,000,000 단위 10,000,000
	//제7단계 100,000,000~1,000,000,000 단위 100,000,000
	
	private sbyte[] abySection = new sbyte[]{1, 2, 5, 10};
	/// <summary>
	/// Finds a display band around lValue and writes its bounds to alOut[0] and alOut[1]. Any value
	/// up to 1000 gets the band 1 to 1000.
	/// </summary>
	public void Set_ValueSection(long[] alOut, long lValue)
	{
		UtilClass.Initialize(alOut);
		
		if (lValue < 1001)
		{
			alOut[0] = 1;
			alOut[1] = 1000;
			return;
		}
		
		// The value is divided by 1000, then by 10 until one digit remains, multiplying nStart by
		// 10 each time. 37,000 becomes 37, then 3 with nStart 10,000, giving the band 20,000 to
		// 50,000. 1,500 leaves 1 at nStart 1000, giving 1,000 to 2,000.
		long nStart = 1000;
		lValue = lValue / nStart;
		while (lValue > 9)
		{
			nStart *= 10;
			
			lValue = lValue / 10;
		}
		// The largest step not above the leading digit is chosen, so the result is [1,2], [2,5]
		// or [5,10] times nStart.
		int nLimit = abySection.Length - 2;
		int i;
		for (i = 0; i < nLimit; i++)
		{
			if(lValue < abySection[i + 1])
			{
				break;
			}
		}
		
		alOut[0] = (abySection[i] * nStart);
		// i never exceeds 2, so i + 1 always stays inside the four-entry table.
		alOut[1] = (abySection[i + 1] * nStart);
	}
	//시간 ↔ 캐시
	public int Get_TimeToCash(long lSecTime)
	{
		// Instant-finish cash is one per 37 of time, truncated and never below 1. 370 gives 10, 36
		// gives 1, and zero or negative input also gives 1.
		int nReturn = (int)(lSecTime / 37);
		
		if (nReturn < 1)
			nReturn = 1;
		
		return nReturn;
	}
	//자원 ↔ 캐시
	public int Get_ResToCash(EResItem eRes, long lCnt)
	{
		// Cash per resource amount is one per 500 by default, one per 100 for stone and one per 50
		// for iron, truncated and floored at 1. 1000 stone gives 10, 1000 food gives 2, and 0 of
		// anything gives 1.
		int nReturn = 500;
		switch (eRes)
		{
		case EResItem.STONE:
			nReturn = 100;
			break;
		case EResItem.IRON:
			nReturn = 50;
			break;
		}
		
		nReturn = (int)(lCnt / nReturn);
		if (nReturn < 1)
			nReturn = 1;
		
		return nReturn;
	}
	//길드 관직 보너스 수치
	public int GetAtkPer(EAtkCastleUserGrade eGrade)
	{
		// The castle-grade functions return a fixed adjustment for each named grade and 0 for any
		// other grade; negative values are penalties. In this class, GetBuildPer, GetRecruitPer
		// and GetStudyPer are added into the percentage sums for build, recruit and study time.
		if(eGrade == EAtkCastleUserGrade.EMPEROR)//황제
		{
			return 130;
		}
		else if(eGrade == EAtkCastleUserGrade.COMMANDER)//총독
		{
			return 70;
		}
		else if(eGrade == EAtkCastleUserGrade.PYOKI)//표기장군
		{
			return 80;
		}
		else if(eGrade == EAtkCastleUserGrade.TRAITOR)//역적
		{
			return -80;
		}
		else if(eGrade == EAtkCastleUserGrade.PRISONER)//죄수
		{
			return -50;
		}
		return 0;
	}
	/// <summary>
	/// Only three grades get a defence adjustment different from 0.
	/// </summary>
	public int GetDefPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.EMPEROR)//황제
		{
			return 130;
		}
		else if(eGrade == EAtkCastleUserGrade.PYOKI)//표기장군
		{
			return 80;
		}
		else if(eGrade == EAtkCastleUserGrade.SLAVE)//노예
		{
			return -60;
		}
		return 0;
	}
	/// <summary>
	/// Only TRAITOR has an HP adjustment.
	/// </summary>
	public int GetHpPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.TRAITOR)//역적
		{
			return -30;
		}
		return 0;
	}
	/// <summary>
	/// Three grades get a troop-cap adjustment, and all three are positive.
	/// </summary>
	public int GetTroopMaxPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.EMPEROR)//황제
		{
			return 100;
		}
		else if(eGrade == EAtkCastleUserGrade.COMMANDER)//총독
		{
			return 70;
		}
		else if(eGrade == EAtkCastleUserGrade.KEOKI)//거기장군
		{
			return 60;
		}
		return 0;
	}
	/// <summary>
	/// This is added to Per in Get_MakeArmyTime, where Per is measured against 1000. SERVANT's -60
	/// makes recruitment take longer.
	/// </summary>
	public int GetRecruitPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.COMMANDER)//총독
		{
			return 60;
		}
		else if(eGrade == EAtkCastleUserGrade.TAEWI)//태위
		{
			return 50;
		}
		else if(eGrade == EAtkCastleUserGrade.SERVANT)//하인
		{
			return -60;
		}
		return 0;
	}
	/// <summary>
	/// Two grades, PRISONER and BEGGAR, both receive -100 for production.
	/// </summary>
	public int GetResProductPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.MINISTER)//실상
		{
			return 200;
		}
		else if(eGrade == EAtkCastleUserGrade.TAEWI)//태위
		{
			return 150;
		}
		else if(eGrade == EAtkCastleUserGrade.PRISONER)//죄수
		{
			return -100;
		}
		else if(eGrade == EAtkCastleUserGrade.BEGGAR)//거지
		{
			return -100;
		}
		return 0;
	}
	/// <summary>
	/// Gather adjustments: MINISTER gains 80, while SERVANT and THIEF each lose 60.
	/// </summary>
	public int GetResGatherPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.MINISTER)//실상
		{
			return 80;
		}
		else if(eGrade == EAtkCastleUserGrade.SERVANT)//하인
		{
			return -60;
		}
		else if(eGrade == EAtkCastleUserGrade.THIEF)//도둑
		{
			return -60;
		}
		return 0;
	}
	/// <summary>
	/// Only SAKONG changes build time; its 100 is added to the percentage in Get_Build_UpgrageTime.
	/// </summary>
	public int GetBuildPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.SAKONG)//사공
		{
			return 100;
		}
		return 0;
	}
	/// <summary>
	/// March adjustments range from +200 for KEOKI down to -100 for SLAVE and CLOWN.
	/// </summary>
	public int GetCorpsMovePer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.KEOKI)//거기장군
		{
			return 200;
		}
		else if(eGrade == EAtkCastleUserGrade.WI)//위
		{
			return 100;
		}
		else if(eGrade == EAtkCastleUserGrade.SLAVE)//노예
		{
			return -100;
		}
		else if(eGrade == EAtkCastleUserGrade.CLOWN)//광대
		{
			return -100;
		}
		return 0;
	}
	/// <summary>
	/// Only WI gets a monster-march adjustment, of 300.
	/// </summary>
	public int GetMonMovePer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.WI)//위
		{
			return 300;
		}
		return 0;
	}
	/// <summary>
	/// This is added to the study-time percentage in Get_StudyTime. FOOL's -200 makes study slower,
	/// and SADO's +200 makes it faster.
	/// </summary>
	public int GetStudyPer(EAtkCastleUserGrade eGrade)
	{
		if(eGrade == EAtkCastleUserGrade.SADO)//사도
		{
			return 200;
		}
		else if(eGrade == EAtkCastleUserGrade.FOOL)//어릿광대
		{
			return -200;
		}
		return 0;
	}
}
