/*
 * Defines table rows that a DataParser fills field by field, so each constructor's read order must
 * match the binary layout exactly. A building row also loads its own upgrade table from a separate
 * data file named by its index. It then formats a rich-text description of a level by combining
 * that table with the user's possession counts, the per-level limit table and a general's stat
 * bonus. Other rows describe events and their rewards, formations, generals, shop entries,
 * discount and extra-item time windows, and daily quest rewards that scale with a stored building
 * level. Most classes derive from MgrClass and reach shared managers through it, so the lookups
 * work only once those managers hold their tables.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One building definition read from the main building table, plus its per-level upgrade rows
/// loaded from a file of its own.
/// </summary>
public class TBuildData : MgrClass
{
	public int nIdx;
	public string strName;
	public string strInfo;
	public EBuildRole eRole;
	public EBuildPosition ePosition;
	public sbyte byImgNo;
	public EUseGeneralStat eGenstat;
	public short shGenValue;
	/// <summary>
	/// Upgrade rows indexed by level. This stays null when the upgrade file is not found, and
	/// Get_BuildStateInfo then returns an empty string.
	/// </summary>
	public TBuildUpgradeData[] apUpgrade;

	/// <summary>
	/// Reads an int32 index, the name, the info text, four int8 values and one int16 value in that
	/// order, then loads the upgrade table.
	/// </summary>
	public TBuildData( DataParser pData )
	{
		nIdx = pData.ReadInt32();
		strName = pData.ReadNameString();
		strInfo = pData.ReadInfoString();
		eRole = (EBuildRole)pData.ReadInt8();
		ePosition = (EBuildPosition)pData.ReadInt8();
		byImgNo = pData.ReadInt8();
		eGenstat = (EUseGeneralStat)pData.ReadInt8();
		shGenValue = pData.ReadInt16();
		DataParser pData2;
		int i, iCnt;
		{
			// The file name is built from nIdx: index 7 reads dat/BuildUpgradeData_7 with the
			// .bytes extension. That file holds an int32 row count followed by that many upgrade
			// rows.
			byte[] byData = m_pUtil.GetData( "dat/BuildUpgradeData_" + nIdx, ".bytes" );
			if ( byData != null )
			{
				pData2 = new DataParser( byData );
				iCnt = pData2.ReadInt32();
				apUpgrade = new TBuildUpgradeData[iCnt];
				for ( i = 0; i < iCnt; i++ )
					apUpgrade[i] = new TBuildUpgradeData( pData2 );
			}
		}
	}

	/// <summary>
	/// The argument 0, 1 or 2 is tested against this building's eGenstat, matching the STRENGTH,
	/// LEADERSHIP and INTELLECT cases. For example, STR_INT accepts 0 and 2 but rejects 1. Any
	/// eGenstat value not listed falls through to false.
	/// </summary>
	public bool Check_UseGenStat( int eGenStat )
	{
		switch ( eGenstat )
		{
			case EUseGeneralStat.STRENGTH: return eGenStat == 0;
			case EUseGeneralStat.LEADERSHIP: return eGenStat == 1;
			case EUseGeneralStat.INTELLECT: return eGenStat == 2;
			case EUseGeneralStat.STR_LEADER: return eGenStat == 0 || eGenStat == 1;
			case EUseGeneralStat.STR_INT: return eGenStat == 0 || eGenStat == 2;
			case EUseGeneralStat.LEADER_INT: return eGenStat == 1 || eGenStat == 2;
			case EUseGeneralStat.ALL: return true;
		}
		return false;
	}

	/// <summary>
	/// Describes the building at level nLV, or at nLV + 1 when isNext is set, as a header line
	/// followed by lines that depend on eRole. lGenUID selects the general whose stat bonus is
	/// appended in green after the values, but only when that bonus is above zero.
	/// </summary>
	public string Get_BuildStateInfo( long lGenUID, int nLV, bool isNext = false )
	{
		StringBuilder pBuf = new StringBuilder();
		if ( apUpgrade == null )
			return string.Empty;

		// The possessed level of building index 1 selects the row of the limit table, and nIdx
		// selects this building's column within that row.
		int nBuildLV = m_pUser.Get_PossessBuildLV( 1 );		// 장원
		int nLimitCnt = m_pTool.m_apBuildLimitCnt[nBuildLV].abyLimitCnt[nIdx];
		int nPossessCnt = m_pUser.Get_BuildIdxCnt( nIdx );

		// nBeginLV is the row actually displayed. The role cases compare it with nLV to tell
		// whether the next-level view is active.
		int nBeginLV = nLV;
		if ( isNext )
			++nBeginLV;

		int nUpgradeCnt = apUpgrade.Length;
		// If the requested row is past the last level, the red message is shown and the last
		// row is displayed. For example, with 10 rows, nLV 9 and isNext, nBeginLV becomes
		// 10, so row 9 is used.
		if ( nBeginLV >= nUpgradeCnt )
		{
			pBuf.AppendFormat( "<color=#ff0000>{0}</color>", m_pStr.Get_InterMsg( 102 ) );
			nBeginLV = nUpgradeCnt - 1;
		}
		else if ( m_pInter.m_eState == EInterState.Inter_Build_Domestic && nLimitCnt == nPossessCnt )
		{
			if ( nLimitCnt == nPossessCnt )
				pBuf.AppendFormat( m_pStr.Get_InterMsg( 103 ), m_pTool.m_apBuild[1].strName ); // 내정관
			else
				pBuf.Append( m_pStr.Get_InterMsg( 100 ) ); // 더 건설 할 수 없습니다.
		}
		else
			pBuf.AppendFormat( "<color=#66ff00>{0}</color>", m_pStr.Get_InterMsg( isNext ? 101 : 155 ) ); // 업그레이드 / 현재

		pBuf.Append( "\n" );
		// nBeginLV has to be a valid row here. With the fallback above, the table must hold at
		// least one row whenever it is exhausted.
		TBuildUpgradeData pUpgrade = apUpgrade[nBeginLV];
		// The general's bonus is computed once for this building and reused by every role below.
		long lGenValue = m_pMula.Get_Build_GenUseStatValue( this, m_pUser.Search_Gen( lGenUID ) );
		switch ( eRole )
		{
			// anValue[0] prints as a comma-grouped count. anValue[1] is in tenths of a percent, so
			// 125 prints as 12.5%, and the bonus uses the same tenths scale.
			case EBuildRole.MAIN:							// 건축물 역할 메인
															// 최대 보유 수
				pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 2 ) ); // 최대 보유 수 
				pBuf.Append( " : " );
				pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
				pBuf.Append( "\n" );
				// 생산량 
				pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 3 ) ); // 생산량 
				pBuf.Append( " : " );
				pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[1] * 0.1m, 1 ) );
				pBuf.Append( "%" );
				if ( lGenValue > 0L )
					pBuf.AppendFormat( "<color=#00ff00> + {0}%</color>", m_pUtil.CommaValue( lGenValue * 0.1m, 1 ) );

				break;
			case EBuildRole.TROOP_ARMY_UP:
				// Shows anValue[0] through anValue[3] under labels 5 to 8, each with the same
				// bonus. Breaking at i == 3 leaves no newline after the last line.
				for ( int i = 0; i < 4; ++i )
				{
					// 공격력 / 방어력 / 통솔력 / 행동력
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 5 + i ) );

					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.Get_NumUnit( pUpgrade.anValue[i] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.Get_NumUnit( lGenValue ) );

					if ( i == 3 )
						break;

					pBuf.Append( "\n" );
				}

				break;
			case EBuildRole.SHIELD_RES:
				{
					// This uses the same layout as the troop case, but with labels 14 to 17.
					for ( int i = 0; i < 4; ++i )
					{
						// 식량 / 목재 / 석재 / 철
						pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 14 + i ) );

						pBuf.Append( " : " );
						pBuf.Append( m_pUtil.Get_NumUnit( pUpgrade.anValue[i] ) );
						if ( lGenValue > 0L )
							pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.Get_NumUnit( lGenValue ) );

						if ( i == 3 )
							break;

						pBuf.Append( "\n" );
					}
				}

				break;
			case EBuildRole.MAKE_ARMY:
				{
					// 육성가능인원
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 9 ) );

					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.CommaValue( lGenValue ) );

					pBuf.Append( "\n" );
					// This part runs only in the next-level view, where it shows the level that
					// unlocks the next army tier.
					if ( nBeginLV != nLV )
					{
						// anValue[1] holds an army tier for each level. The scan starts at the
						// next level and stops at the first row whose tier is higher. With tiers
						// 2, 2, 3 at levels 4, 5, 6 and nLV 4, it yields unlock level 6 and tier
						// 3. If no later row is higher, the current level and tier remain.
						int nArmyLV = apUpgrade[nLV].anValue[1];
						int nUnlockLV = nLV;
						for ( int i = nBeginLV; i < nUpgradeCnt; ++i )
						{
							if ( nArmyLV < apUpgrade[i].anValue[1] )
							{
								nArmyLV = apUpgrade[i].anValue[1];
								nUnlockLV = i;
								break;
							}
						}

						pBuf.AppendFormat( m_pStr.Get_InterMsg( 108 ), strName, nUnlockLV ); 
						pBuf.Append( "\n" );
								   
						// Names the unit of that tier in army tables 1 through 4, separated by
						// commas.
						for ( int i = 1; i < 5; ++i )
						{
							pBuf.Append( m_pTool.m_apArmy[i][nArmyLV].strName );
							if ( i == 4 )
								break;

							pBuf.Append( ", " );
						}
					}
				}

				break;
			case EBuildRole.STUDY:
				{
					// Collects the entries of study tables 2 and 3 whose byBuildLV equals the
					// displayed level, in table order and then row order.
					List<TStudyDataValue> apStudy = new List<TStudyDataValue>();
					for ( int i = 0; i < 2; ++i )
					{
						TStudyData pData = m_pTool.m_apStudy[2 + i];
						for ( int j = 0, jCnt = pData.m_apData.Length; j < jCnt; ++j )
							for ( int k = 0, kCnt = pData.m_apData[j].Length; k < kCnt; ++k )
							{
								TStudyDataValue pValue = pData.m_apData[j][k];
								if ( pValue.byBuildLV == nBeginLV)
									apStudy.Add( pValue );
							}
					}

					// The heading that names the level is added only in the next-level view.
					if (nBeginLV != nLV)
					{
						pBuf.AppendFormat( m_pStr.Get_InterMsg( 110 ), strName, nBeginLV );
						pBuf.Append( "\n" );
					}
					
					// Joins the collected names with commas. When nothing matched, nothing follows
					// the header.
					for ( int i = 0, iCnt = apStudy.Count; i < iCnt; ++i )
					{
						if ( i != 0 )
							pBuf.Append( ", " );

						pBuf.Append( apStudy[i].strName );
						if ( i == iCnt - 1 )
							break;
					}
				}

				break;
			// Both values are printed raw without comma grouping, and the same bonus follows each
			// of them.
			case EBuildRole.GUILD_SUPPORT:
				pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 11 ) ); // 소속 후원 가능 일일 횟수

				pBuf.Append( " : " );
				pBuf.Append( pUpgrade.anValue[0] );
				if ( lGenValue > 0L )
					pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", lGenValue );

				pBuf.Append( "\n" );
				pBuf.Append( m_pStr.Get_InterMsg( 112 ) ); // 소속 후원 횟수
				pBuf.Append( " : " );
				pBuf.Append( pUpgrade.anValue[1] );
				if ( lGenValue > 0L )
					pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", lGenValue );

				pBuf.Append( "\n" );
				break;
			// A comma-grouped count comes first, then a rate in tenths of a percent: 50 prints as
			// 5.0%.
			case EBuildRole.CURE_INJURY:
				{
					// 회복 가능 수량
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 12 ) );

					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.CommaValue( lGenValue ) );

					pBuf.Append( "\n" );
					// 회복율
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 13 ) );

					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[1] * 0.1m, 1 ) );
					pBuf.Append( "%" );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}%</color>", m_pUtil.CommaValue( lGenValue * 0.1m, 1 ) );
				}
				break;

			case EBuildRole.GATHER_ARMY:
				{
					// 최대 행동력
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 18 ) );
					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.Get_NumUnit( pUpgrade.anValue[0] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.Get_NumUnit( lGenValue ) );
				}

				break;

			case EBuildRole.TR_MANAGE:
				{
					// 최대 치안 존중도
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 19 ) );
					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
					// The user's extra maximum plus 10 is added to the bonus before the positive
					// check. With a zero bonus and a zero extra, the suffix therefore shows + 10.
					lGenValue += m_pUser.m_nAddTrMaxCnt + 10;
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.CommaValue( lGenValue ) );
				}

				break;

			case EBuildRole.GEN_MANAGE:
				{
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 20 ) );
					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
					// Same adjustment as the case above, using the user's extra general maximum.
					lGenValue += m_pUser.m_nAddGenMaxCnt + 10;
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.CommaValue( lGenValue ) );
				}

				break;

			case EBuildRole.GEN_TRADE:
				{
					// 무장 저자 쿨 시간 감소
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 21 ) );
					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.CommaValue( lGenValue ) );
				}

				break;

			case EBuildRole.CASTLE_GATE:
				{
					// 봉성 성벽 최대 내구도
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 22 ) );
					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.Get_NumUnit( pUpgrade.anValue[0] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.Get_NumUnit( lGenValue ) );
				}

				break;

			case EBuildRole.SCOUT_TOWER:
				{
					// The next-level view shows only the skill text for nBeginLV. The current view
					// lists every non-empty text from level 0 up to nBeginLV, one per line.
					// m_astrTowerSkill must have an entry for each index reached.
					if ( isNext )
					{
						pBuf.AppendFormat( m_pStr.Get_InterMsg( 119 ), strName, nBeginLV );
						pBuf.Append( "\n" );
						pBuf.Append( m_pTool.m_astrTowerSkill[nBeginLV] );
					}
					else
					{
						for ( int i = 0; i <= nBeginLV; ++i )
						{
							if ( m_pTool.m_astrTowerSkill[i].Length < 1 )
								continue;
							pBuf.Append( m_pTool.m_astrTowerSkill[i] );
							pBuf.Append( "\n" );
						}
					}
				}

				break;

			// anValue[0] selects the labels, 24 + type for the hourly line and 28 + type for the
			// total. anValue[1] is the hourly amount.
			case EBuildRole.PRODUCT:
				{
					// 장원의 시간당 민심 및 돈 생산량에 따른 결과
					int nType = pUpgrade.anValue[0];

					// 성벽 시간당 생산량 / 궁 시간당 생산량
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 24 + nType ) );
					pBuf.Append( " : " );
					pBuf.AppendFormat( "{0}/h", m_pUtil.Get_NumUnit( pUpgrade.anValue[1] ) );

					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}/h</color>", m_pUtil.Get_NumUnit( lGenValue ) );

					pBuf.Append( "\n" );

					// 1일 생산량
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 28 + nType ) );

					// The hourly amount is multiplied by m_alEtcValue[18] divided by 3600, using
					// integer division. For example, 86400 gives 24, so 500 per hour shows 12000.
					int nDay = (int)( m_pTool.m_alEtcValue[18] / 3600 );
					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.Get_NumUnit( pUpgrade.anValue[1] * nDay ) );

					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.Get_NumUnit( lGenValue * nDay ) );
				}

				break;

			case EBuildRole.FIRSTAID_FIEF:
				{
					// 수비 후 자동 회복 대상 수
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 32 ) );
					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.CommaValue( lGenValue ) );
				}

				break;

			case EBuildRole.TRANING_ARMY:
				{
					// 훈련시작시 병력 수 증가 수치
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 33 ) );

					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[0] ) );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}</color>", m_pUtil.CommaValue( lGenValue ) );
					pBuf.Append( "\n" );
					// 훈련시간 감소율
					pBuf.Append( m_pStr.Get_Build_LvInfo_Label( 34 ) );

					pBuf.Append( " : " );
					pBuf.Append( m_pUtil.CommaValue( pUpgrade.anValue[1] * 0.1m, 1 ) );
					pBuf.Append( "%" );
					if ( lGenValue > 0L )
						pBuf.AppendFormat( "<color=#00ff00> + {0}%</color>", m_pUtil.CommaValue( lGenValue * 0.1m, 1 ) );
				}

				break;
		}

		return pBuf.ToString();
	}
}   
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TBuildLimitCntData : MgrClass
{
	/// <summary>
	/// Holds one limit per building index for a single possessed level. Get_BuildStateInfo indexes
	/// it by nIdx, so building indexes must be below 42.
	/// </summary>
	public sbyte[] abyLimitCnt;

	public TBuildLimitCntData( DataParser pData )
	{
		// Each limit is stored as a 64-bit value and narrowed to sbyte.
		abyLimitCnt = new sbyte[42];
		for ( int i = 0, iCnt = 42; i < iCnt; ++i )
			abyLimitCnt[i] = (sbyte)pData.ReadInt64();
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TBuildUpgradeData : MgrClass
{
	/// <summary>
	/// One level of a building's upgrade table, loaded by TBuildData from its own data file.
	/// </summary>
	public int nPower;
	public long[] alPriceRes;
	public EItemKind eIPriceItemKind;
	public short shPriceItemIdx;
	public int nPriceItemCnt;
	public int nPriceCash;
	public int nTime;
	public sbyte[] abyBuildIdx;
	public sbyte[] abyBuildLV;
	public int[] anValue;

	/// <summary>
	/// Every field is stored as a 64-bit value and narrowed on read. The order is power, four
	/// resource prices, item kind, item index, item count, one skipped value, time, two
	/// prerequisite pairs and four role values.
	/// </summary>
	public TBuildUpgradeData( DataParser pData )
	{
		nPower = (int)pData.ReadInt64();
		alPriceRes = new long[4];
		for ( int i = 0; i < 4; ++i )
			alPriceRes[i] = pData.ReadInt64();
		eIPriceItemKind = (EItemKind)pData.ReadInt64();
		shPriceItemIdx = (short)pData.ReadInt64();
		nPriceItemCnt = (int)pData.ReadInt64();
		// This value is read only to keep the parser aligned with the following fields.
		pData.ReadInt64();
		nTime = (int)pData.ReadInt64();
		abyBuildIdx = new sbyte[2];
		abyBuildLV = new sbyte[2];
		// The pairs are interleaved: index then level for the first prerequisite, then the same
		// for the second.
		for ( int i = 0; i < 2; ++i )
		{
			abyBuildIdx[i] = (sbyte)pData.ReadInt64();
			abyBuildLV[i] = (sbyte)pData.ReadInt64();
		}
		// The meaning of these values depends on the building's role, as Get_BuildStateInfo shows
		// per case.
		anValue = new int[4];
		for ( int i = 0; i < 4; ++i )
			anValue[i] = (int)pData.ReadInt64();
	}

	public int Get_PriceCash()
	{
		return m_pMula.Get_Build_Cash( this );
	}

	public int Get_RemoveTime()
	{
		// Takes a tenth of the computed upgrade time using integer division, so 125 gives 12. A
		// result below zero, which needs a time of -10 or less, becomes 1.
		int nReTime = m_pMula.Get_Build_UpgrageTime( this ) / 10;
		if ( nReTime < 0 )
			nReTime = 1;

		return nReTime;
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TEventData : MgrClass
{
	public int nIdx;
	public string strName;
	public string strInfo;
	public string strDetailInfo;
	public int shIconNo;
	public int shIllustNo;
	public List<TEventRewardData> plistReward;

	/// <summary>
	/// nIdx comes from the caller, not from the stream. The reads are name, info, detail info and
	/// two int16 values. plistReward stays null after construction.
	/// </summary>
	public TEventData( int nKind, DataParser pData )
	{
		nIdx = nKind;
		strName = pData.ReadNameString();
		strInfo = pData.ReadInfoString();
		strDetailInfo = pData.ReadInfoString();
		shIconNo = pData.ReadInt16();
		shIllustNo = pData.ReadInt16();
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TEventRewardData : MgrClass
{
	public int nNeedPoint;
	public int nStartRank;
	public int nEndRank;
	public List<Post_Item> apReward = new List<Post_Item>();

	/// <summary>
	/// After three int32 values, exactly five reward slots are always parsed so the parser moves
	/// past all of them. Slots with kind NONE or a count below one are dropped, so apReward ends up
	/// with zero to five items.
	/// </summary>
	public TEventRewardData( DataParser pData )
	{
		nNeedPoint = pData.ReadInt32();
		nStartRank = pData.ReadInt32();
		nEndRank = pData.ReadInt32();
		for ( int i = 0; i < 5; ++i )
		{
			Post_Item pItem = new Post_Item();
			pItem.DataLoad( pData );

			if ( pItem.m_eKind == EItemKind.NONE || pItem.m_nCnt < 1 )
				continue;

			apReward.Add( pItem );
		}
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TFormationData : MgrClass
{
	public int nIdx;
	public string strName;
	public string strInfo;
	public short shCP;
	public short shLvCP;
	public bool bView;
	/// <summary>
	/// Twelve position slots. Any slot not named in the data keeps NONE.
	/// </summary>
	public EAtkType[] aeAtkType = new EAtkType[12];
	public short[] ashRateValue = new short[3];

	public TFormationData( int nTIdx, DataParser pData )
	{
		nIdx = nTIdx;
		for ( int i = 0; i < 12; ++i )
			aeAtkType[i] = EAtkType.NONE;

		strName = pData.ReadNameString();
		strInfo = pData.ReadInfoString();

		// Reads eight pairs, each an attack type followed by a slot position. The position must be
		// below 12, and a later pair with the same position overwrites the earlier one.
		for ( int i = 0; i < 8; ++i )
		{
			int nRet = pData.ReadInt8();
			int nPos = pData.ReadInt8();
			aeAtkType[nPos] = (EAtkType)nRet;
		}
		shCP = pData.ReadInt16();
		shLvCP = pData.ReadInt16();
		for ( int i = 0; i < 3; ++i )
			ashRateValue[i] = pData.ReadInt16();

		bView = pData.ReadBoolean();
	}

	/// <summary>
	/// Uses the current user's level; the overload below takes an explicit level.
	/// </summary>
	public int Get_MaxCP()
	{
		return m_pMula.Get_CorpsMaxCP( this, m_pUser.m_nLV );
	}

	public int Get_MaxCP( int nLV )
	{
		return m_pMula.Get_CorpsMaxCP( this, nLV );
	}

	public string GetInfo()
	{
		// strInfo is a format string whose placeholders 0 to 2 receive the three rate values in
		// tenths, so 150 is shown as 15.
		return new StringBuilder( string.Empty ).AppendFormat( strInfo, ashRateValue[0] * 0.1f, ashRateValue[1] * 0.1f, ashRateValue[2] * 0.1f ).ToString();
	}
}

/// <summary>
/// Maps a grade to a maximum level, each read as a 64-bit value and narrowed. It does not derive
/// from MgrClass, so it has no access to the shared managers.
/// </summary>
public class TGenMaxLevelData
{
	public EGrade eGrade;
	public int nMaxLV;

	public TGenMaxLevelData( DataParser pData )
	{
		eGrade = (EGrade)pData.ReadInt64();
		nMaxLV = (int)pData.ReadInt64();
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TGeneralData : MgrClass
{
	public int nTIdx;
	public string strName;
	public short shImgIdx;
	public short shTwins;
	public short shAcquire;
	public short shCP;
	public ENation eNation;
	public EGrade eGrade;
	public EGeneralTroop eGenTroop;
	public short[] ashStat; // statk, stdef, stcp
	public short[] ashLvStat;
	public short shSkill;
	public short shWeight;
	public short shSpeed;

	/// <summary>
	/// The name is length-prefixed: the int8 read first is the length passed to ReadString. The
	/// three base stats and then the three level stats follow as int16 values.
	/// </summary>
	public TGeneralData( int nIdx, DataParser pData )
	{
		nTIdx = nIdx;
		ashStat = new short[3];
		ashLvStat = new short[3];
		strName = pData.ReadString( pData.ReadInt8() );
		shImgIdx = pData.ReadInt16();
		shTwins = pData.ReadInt16();
		shAcquire = pData.ReadInt16();
		shCP = pData.ReadInt16();
		eNation = (ENation)pData.ReadInt8();
		eGrade = (EGrade)pData.ReadInt8();
		eGenTroop = (EGeneralTroop)pData.ReadInt8();
		for ( int i = 0; i < 3; ++i )
			ashStat[i] = pData.ReadInt16();
		for ( int i = 0; i < 3; ++i )
			ashLvStat[i] = pData.ReadInt16();
		shSkill = pData.ReadInt16();
		shWeight = pData.ReadInt16();
		shSpeed = pData.ReadInt16();
	}

	/// <summary>
	/// The troop value lists which army types the general may lead. For example, CAVALRY_ARCHER
	/// accepts CAVALRY and ARCHER only, and an unlisted value returns false.
	/// </summary>
	public bool Check_Army( EArmyType eArmy )
	{
		switch ( eGenTroop )
		{
			case EGeneralTroop.NEAR_ARMY:
				return eArmy == EArmyType.NEAR_ARMY;
			case EGeneralTroop.CAVALRY:
				return eArmy == EArmyType.CAVALRY;
			case EGeneralTroop.ARCHER:
				return eArmy == EArmyType.ARCHER;
			case EGeneralTroop.WIZARD:
				return eArmy == EArmyType.WIZARD;

			case EGeneralTroop.NEAR_CAVALRY:
				return eArmy == EArmyType.NEAR_ARMY || eArmy == EArmyType.CAVALRY;
			case EGeneralTroop.NEAR_ARCHER:
				return eArmy == EArmyType.NEAR_ARMY || eArmy == EArmyType.ARCHER;
			case EGeneralTroop.NEAR_WIZARD:
				return eArmy == EArmyType.NEAR_ARMY || eArmy == EArmyType.WIZARD;
			case EGeneralTroop.CAVALRY_ARCHER:
				return eArmy == EArmyType.CAVALRY || eArmy == EArmyType.ARCHER;
			case EGeneralTroop.CAVALRY_WIZARD:
				return eArmy == EArmyType.CAVALRY || eArmy == EArmyType.WIZARD;
			case EGeneralTroop.ARCHER_WIZARD:
				return eArmy == EArmyType.ARCHER || eArmy == EArmyType.WIZARD;

			case EGeneralTroop.NEAR_CAVALRY_ARCHER:
				return eArmy == EArmyType.NEAR_ARMY || eArmy == EArmyType.CAVALRY || eArmy == EArmyType.ARCHER;
			case EGeneralTroop.NEAR_CAVALRY_WIZARD:
				return eArmy == EArmyType.NEAR_ARMY || eArmy == EArmyType.CAVALRY || eArmy == EArmyType.WIZARD;
			case EGeneralTroop.CAVALRY_ARCHER_WIZARD:
				return eArmy == EArmyType.CAVALRY || eArmy == EArmyType.ARCHER || eArmy == EArmyType.WIZARD;

			case EGeneralTroop.ALL:
				return true;
		}

		return false;
	}

	public void Set_StarUI( Transform tfStarList, int nYellowCnt, bool bGray = false )
	{
		tfStarList.gameObject.SetActive( true );
		// Grade value plus one stars are shown: grade value 2 activates the first three children
		// and hides the rest.
		int nUseStarCnt = (int)eGrade + 1;
		for ( int i = tfStarList.childCount - 1; i > -1; --i )
		{
			GameObject pStarImgObj = tfStarList.GetChild( i ).gameObject;
			if ( i < nUseStarCnt )
			{
				pStarImgObj.SetActive( true );
				// Among the shown stars, those with an index below nYellowCnt keep their normal
				// look. The rest get the gray material, or are deactivated when bGray is false.
				if ( bGray )
					pStarImgObj.GetComponent<Image>().material = i < nYellowCnt ? null : m_pRes.m_matGray;
				else
				{
					// GetComponent<Image>().gameObject is the star object itself, so this toggles
					// the same child that was activated above.
					if ( i < nYellowCnt )
						pStarImgObj.GetComponent<Image>().gameObject.SetActive( true );
					else
						pStarImgObj.GetComponent<Image>().gameObject.SetActive( false );
				}
			}
			else
				pStarImgObj.SetActive( false );
		}
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TGuildShopData : MgrClass
{
	public short shIdx;
	public int nPoint;

	/// <summary>
	/// Both fields are stored as 64-bit values and narrowed on read.
	/// </summary>
	public TGuildShopData( DataParser pData )
	{
		shIdx = (short)pData.ReadInt64();
		nPoint = (int)pData.ReadInt64();
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TItemDisInfo : MgrClass
{
	public int nRate;
	public Sync_Time pSTime;
	public Sync_Time pETime;
	public bool bNoTime;
	public ProductInfo pProduct = new ProductInfo();

	public TItemDisInfo( DataParser pData )
	{
		DataLoad( pData );
	}

	/// <summary>
	/// Reads the rate, a product id of length 36, the start time and the end time, in that order.
	/// An end time of zero marks the discount as having no end.
	/// </summary>
	public void DataLoad( DataParser pData )
	{
		bNoTime = false;
		nRate = pData.ReadInt32();
		pProduct.strPid = pData.ReadString( 36 );

		int nSTime = pData.ReadInt32();
		Set_StartTime( nSTime );

		int nETime = pData.ReadInt32();
		if ( nETime == 0 )
			bNoTime = true;

		Set_EndTime( nETime );
	}

	public void Set_StartTime( int nTime )
	{
		pSTime = new Sync_Time( true );
		pSTime.Set_Time( nTime );
	}

	public void Set_EndTime( int nTime )
	{
		pETime = new Sync_Time( false );
		pETime.Set_Time( nTime );
	}

	/// <summary>
	/// With no end time the discount counts as active. Otherwise the result depends only on whether
	/// the end time's Get_Time(true) is above zero; the start time is not checked.
	/// </summary>
	public bool IS_DisItem()
	{
		if ( bNoTime == true )
			return true;

		return pETime.Get_Time( true ) > 0L;
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TMoreItemData : MgrClass
{
	public int nCnt;
	public int nGetCnt;
	public int nGetMaxCnt;
	public Sync_Time pSTime;
	public Sync_Time pETime;
	public bool bNoLimitTime;

	/// <summary>
	/// nBuyCnt is the count already obtained. Load_Data must run before IS_MoreItem, because that
	/// method reads the Sync_Time objects Load_Data creates.
	/// </summary>
	public TMoreItemData( int nBuyCnt )
	{
		nGetCnt = nBuyCnt;
	}

	public void Load_Data( DataParser pData )
	{
		nCnt = pData.ReadInt32();
		nGetMaxCnt = pData.ReadInt32();
		int nStime = pData.ReadInt32();
		Set_StartTime( nStime );

		int nEtime = pData.ReadInt32();
		Set_EndTime( nEtime );

		bNoLimitTime = pData.ReadBoolean();
	}

	public void Set_StartTime( int nTime )
	{
		pSTime = new Sync_Time( true );
		pSTime.Set_Time( nTime );
	}

	public void Set_EndTime( int nTime )
	{
		pETime = new Sync_Time( false );
		pETime.Set_Time( nTime );
	}

	/// <summary>
	/// Without a time limit only the count matters. Otherwise Get_Time(true) must be positive for
	/// both the start and the end time, and nGetCnt must be below nGetMaxCnt: 2 of 3 passes, 3 of 3
	/// fails.
	/// </summary>
	public bool IS_MoreItem()
	{
		if ( bNoLimitTime )
			return nGetCnt < nGetMaxCnt;

		if ( pSTime.Get_Time( true ) > 0L )
		{
			if ( pETime.Get_Time( true ) > 0L )
				return nGetCnt < nGetMaxCnt;
		}
		return false;
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TPack_Item : MgrClass
{
	public int m_nIdx;
	public int m_nCnt;

	public TPack_Item()
	{
		// A pack entry defaults to a count of one.
		m_nCnt = 1;
	}

	/// <summary>
	/// Looks up the shop row on each access, so m_nIdx must be a valid index into the tool's shop
	/// table.
	/// </summary>
	public TShopData m_pTShop
	{
		get { return m_pTool.m_apShop[m_nIdx]; }
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class TPortShopData : MgrClass
{
	public int nIdx;
	public int nCnt;
	public int nPrice;
	public int nCash;

	/// <summary>
	/// All four fields are stored as 64-bit values and narrowed to int.
	/// </summary>
	public TPortShopData( DataParser pData )
	{
		nIdx = (int)pData.ReadInt64();
		nCnt = (int)pData.ReadInt64();
		nPrice = (int)pData.ReadInt64();
		nCash = (int)pData.ReadInt64();
	}

	public TShopData pTShop
	{
		// Resolves the shop row on each access, as in TPack_Item.
		get { return m_pTool.m_apShop[nIdx]; }
	}
}
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
//============================================================
public class QuestReward : MgrClass
{
	public EItemKind eKind;
	public short shIdx;
	public int nVale;
	public int nCnt;

	/// <summary>
	/// Reads an int8 kind, an int16 index, an int32 value and an int32 count, in that order.
	/// </summary>
	public QuestReward( DataParser pData )
	{
		eKind = (EItemKind)pData.ReadInt8();
		shIdx = pData.ReadInt16();
		nVale = pData.ReadInt32();
		nCnt = pData.ReadInt32();
	}

	public string Get_Name()
	{
		return m_pStr.Get_BagItemName( eKind, shIdx, nVale );
	}

	/// <summary>
	/// nPos selects the daily quest and nRewardPos the reward slot; for resource quests the slot is
	/// cast to EResItem. The base nCnt grows in steps of the stored day-quest building level and is
	/// then capped. In case 0, food with nCnt 5000 at level 12 gives 5000 + 12 / 5 * 10000 = 25000,
	/// under the 30000 cap.
	/// </summary>
	public int Get_DayQuest_RewardCnt( int nPos, int nRewardPos )
	{
		switch ( nPos )
		{
			// 하루 1번 경작 1회
			case 0:
				switch ( (EResItem)nRewardPos )
				{
					case EResItem.FOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 10000, 30000 );
					case EResItem.WOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 10000, 30000 );
					// Stone grows once every 15 levels, and its cap is 0 below STONE_OPEN, which
					// yields 0 for any non-negative nCnt. Iron never grows and only gets a
					// non-zero cap from IRON_OPEN.
					case EResItem.STONE: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 15 * 2000, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.STONE_OPEN ? 6000 : 0 );
					case EResItem.IRON: return Mathf.Min( nCnt, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.IRON_OPEN ? 3000 : 0 );
				}
				break;
			// 하루 1번 경작 2회
			case 1:
				switch ( (EResItem)nRewardPos )
				{
					case EResItem.FOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 20000, 60000 );
					case EResItem.WOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 20000, 60000 );
					case EResItem.STONE: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 15 * 4000, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.STONE_OPEN ? 12000 : 0 );
					case EResItem.IRON: return Mathf.Min( nCnt, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.IRON_OPEN ? 6000 : 0 );
				}
				break;
			// 하루 1번 용맹 1성 무장 채집
			case 2:
				switch ( nRewardPos )
				{
					// Slots 0 and 2 add one per 10 levels, capped at 3 and 2 respectively. Slot 1
					// is returned unchanged.
					case 0: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 10, 3 );
					case 1: return nCnt;
					case 2: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 10, 2 );
				}
				break;
			// 하루 5회 경작 3회
			case 3:
				switch ( (EResItem)nRewardPos )
				{
					case EResItem.FOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 30000, 90000 );
					case EResItem.WOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 30000, 90000 );
					case EResItem.STONE: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 15 * 6000, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.STONE_OPEN ? 18000 : 0 );
					case EResItem.IRON: return Mathf.Min( nCnt, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.IRON_OPEN ? 9000 : 0 );
				}
				break;
			// 하루 5회 경작 6회
			case 4:
				switch ( (EResItem)nRewardPos )
				{
					case EResItem.FOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 40000, 120000 );
					case EResItem.WOOD: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 5 * 40000, 120000 );
					case EResItem.STONE: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 15 * 8000, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.STONE_OPEN ? 24000 : 0 );
					case EResItem.IRON: return Mathf.Min( nCnt, m_pUser.m_pDayQuest.m_nBuildLV >= User_Data.IRON_OPEN ? 12000 : 0 );
				}
				break;
			// 하루 5회 용맹 2성 무장 채집
			case 5:
				switch ( nRewardPos )
				{
					// Slot 0 adds two per 10 levels, capped at 6.
					case 0: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 10 * 2, 6 );
					case 1: return nCnt;
					case 2: return Mathf.Min( nCnt + m_pUser.m_pDayQuest.m_nBuildLV / 10, 2 );
				}
				break;
		}

		// Quest positions not listed, and slots that no case matched, return the base count
		// unchanged.
		return nCnt;
	}
}
