/*
 * Holds a scout report together with the troop, general and corps records it is built from; each
 * record converts itself to and from a DataParser stream. Post_Scout reads a header, the target's
 * defense corps in pieces, a list of long-form troops, optional generals, a study list and further
 * corps, and Set_SaveData writes the same sequence. Post_Scout_Corps bundles eight
 * Post_Scout_Troop entries. Each troop owns a Post_Scout_Gen, which also drives star icons in the
 * UI.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class Post_Scout_Troop : MgrClass
{
	public 	EArmyType		m_eArmy;
	public sbyte		m_byLV;
	public long			m_lCnt;

	public Post_Scout_Gen	m_pGen	= new Post_Scout_Gen();
	
	public Post_Scout_Troop()
	{}
	
	/// <summary>
	/// Looks up army data by type and then by level, so both must lie within the tool tables.
	/// </summary>
	public TArmyData m_pTArmy { get { return m_pTool.m_apArmy[ (int)m_eArmy ][ m_byLV ]; } }
	
	// summary> 큰데이터 읽기
	public void Data_Load_Long( DataParser pData )
	{
		// Long form: type and level take one byte each and the count takes 64 bits. It pairs with
		// Set_SaveData_Long.
		m_eArmy		= (EArmyType)pData.ReadInt8();
		m_byLV		= pData.ReadInt8();
		m_lCnt		= pData.ReadInt64();
	}
	
	// summary> 데이터 읽기
	public void Data_Load( DataParser pData )
	{
		m_eArmy		= (EArmyType)pData.ReadInt8();
		// The type is read here and the rest is shared with Data_Load2, which reads only level and
		// count for callers that have already consumed the type byte.
		Data_Load2( pData );
	}
	
	// summary> 2번째 데이터 읽기
	public void Data_Load2( DataParser pData )
	{
		m_byLV		= pData.ReadInt8();
		// The short form keeps the count in 32 bits, matching the int cast in Set_SaveData. Counts
		// beyond the int range need the long pair of methods.
		m_lCnt		= pData.ReadInt32();
	}
	
	// summary> 장수정보까지 로드.
	public void Data_Load_All( DataParser pData )
	{
		// General data comes before troop data on the wire, and Set_SaveData_All writes them in
		// that same order.
		m_pGen.Data_Load( pData );
		Data_Load( pData );
	}
	// summary> SaveData 만들기
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteInt8( (sbyte)m_eArmy );
		pData.WriteInt8( m_byLV );
		pData.WriteInt32( (int)m_lCnt );
	}
	// summary> SaveData 만들기 (큰놈)
	public void Set_SaveData_Long( DataParser pData )
	{
		pData.WriteInt8( (sbyte)m_eArmy );		
		pData.WriteInt8( m_byLV );
		pData.WriteInt64( m_lCnt );
	}
	
	// summary> SaveData 만들기. 장수까지
	public void Set_SaveData_All( DataParser pData )
	{
		m_pGen.Set_SaveData( pData );
		Set_SaveData( pData );
	}
}

public class Post_Scout_Gen : MgrClass
{
	public short	m_shLV;
	public short	m_shIdx;
	public sbyte	m_byUpCnt;
	
	/// <summary>
	/// Three 16-bit stats, read and written in index order after level, index and upgrade count.
	/// </summary>
	public Int16[]	m_ashStat	= new Int16[ 3 ]; // 장수

	public Post_Scout_Gen() {}
	
	public TGeneralData	m_pTGen { get { return m_pTool.m_apGen[ (int)m_shIdx ]; } }
	
	// summary> 데이터 읽기
	public void Data_Load( DataParser pData )
	{
		m_shLV			= pData.ReadInt16();
		m_shIdx			= pData.ReadInt16();
		m_byUpCnt		= pData.ReadInt8();
		
		for( int i = 0; i < 3; ++i )
			m_ashStat[ i ] = pData.ReadInt16();
	}
	
	// summary> SaveData 만들기
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteInt16( m_shLV );
		pData.WriteInt16( m_shIdx );
		pData.WriteInt8( m_byUpCnt );

		for( int i = 0; i < 3; ++i )
			pData.WriteInt16( m_ashStat[ i ] );
	}
	
	
	public int Get_YellowCnt()
	{
		return m_pMula.Get_GenYellowCnt( m_shIdx, m_shLV, m_byUpCnt );
	}
	
	public void Set_StarUI( Transform tfStarList )
	{
		// Shows grade + 1 stars. The first Get_YellowCnt of them keep their default material and
		// the rest turn gray. For example, with grade 3 and a yellow count of 2, stars 0 and 1 are
		// normal, 2 and 3 are gray, and 4 onward are hidden.
		int iCnt		= (int)m_pTGen.eGrade + 1;
		int iMaxBlue	= Get_YellowCnt();
		for( int i = tfStarList.childCount - 1; i > -1; --i )
		{
			GameObject goStar = tfStarList.GetChild( i ).gameObject;
			if( i < iCnt )
			{
				goStar.SetActive( true );
				goStar.GetComponent<Image>().material = i < iMaxBlue ? null : m_pRes.m_matGray;
			}
			else
				goStar.SetActive( false );
		}
	}
	public void Set_StarUI_DeleteAll( Transform tfStarList )
	{
		// 일단 5개 꺼줌.
		for( int i = 4; i > -1; --i )
		{
			// Hides children 4 down to 0, so the star list needs at least five children.
			GameObject goStar = tfStarList.GetChild( i ).gameObject;
			goStar.SetActive( false );
		}
	}
	
	// summary> 등급당 20점
	public int Get_Power()
	{
		// For example, grade 3 gives (3 + 1) * 20 = 80.
		return ((int)m_pTGen.eGrade + 1) * 20;
	}
}

public class Post_Scout_Corps : MgrClass
{
	public	long					m_lProfileImg; // 사령관 프로필사진
	public 	long					m_lUID; // 유저 UID
	public 	string					m_strName; // 유저 이름
	public 	sbyte					m_byBuildLV;
	public 	sbyte					m_byFormation;
	/// <summary>
	/// There are always eight troops, each created in the constructor so that load and save never
	/// meet a null entry.
	/// </summary>
	public	Post_Scout_Troop[]		m_apTroop	= new Post_Scout_Troop[ 8 ];
	
	public Post_Scout_Corps()
	{
		for( int i = 0; i < 8; ++i )
			m_apTroop[i]	= new Post_Scout_Troop();
	}	

	// summary> 데이터 읽기
	public void Data_Load( DataParser pData )
	{
		m_lProfileImg		= pData.ReadInt64();
		// The UID is a 32-bit field. In this record the profile image comes first, while the
		// header in Post_Scout.DataLoad reads the UID before the image.
		m_lUID				= pData.ReadInt32();
		m_strName			= pData.ReadString( 48 );
		m_byBuildLV			= pData.ReadInt8();
		m_byFormation		= pData.ReadInt8();
		
		for( int i = 0; i < 8; ++i )
		{
			// Each troop reads its general block and then its short-form troop data.
			m_apTroop[i].Data_Load_All( pData );
		}
	}
	
	// summary> SaveData 만들기
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteInt64( m_lProfileImg );
		pData.WriteInt32( (int)m_lUID );
		pData.WriteString( m_strName, 48 );
		pData.WriteInt8( m_byBuildLV );
		pData.WriteInt8( m_byFormation );
		
		for( int i = 0; i < 8; ++i )
			m_apTroop[i].Set_SaveData_All( pData );
	}
}

//=============================================
// <summary></summary>	UNIT_LIST = VSSCOUT_DEFENDMSG + VSSCOUT_TROOPTYPE
//=============================================
public class Post_Scout : MgrClass
{
	public 	Sync_Time 						m_pSTime		= new Sync_Time( true );
	public	Post_Scout_Corps				m_pDefCorps		= new Post_Scout_Corps();

	public 	long 							m_lUID; // 스카우트 UID
	public 	sbyte 							m_byScoutLV; // 스카우트 레벨
	public 	EBuildName 						m_eBuild;
	public 	string  						m_strTag;
	public 	short 							m_shUserX;
	public 	short 							m_shUserY;
	/// <summary>
	/// Four 64-bit amounts and four 32-bit amounts, each read and written in index order.
	/// </summary>
	public 	long[]							m_alRes		= new long[ 4 ];		// VSSCOUT
	public 	int[]							m_anStandRes = new int[ 4 ];		// VSSCOUT
	public 	short 							m_shDef;
	public 	short							m_shDefMax;
	public 	List< Post_Scout_Corps > 		m_listCorps	= new List< Post_Scout_Corps >();
	public 	List< Post_Scout_Troop >		m_listArmy	= new List< Post_Scout_Troop >();

	public 	bool							m_bViewGen = false; // VSSCOUT_OPTION_GENERAL
	/// <summary>
	/// Stays null until a load finds a positive study count, and Set_SaveData writes a null array
	/// as a zero count.
	/// </summary>
	public 	int[]							m_anStudy;

	public	bool	m_bRead		= false;

	private int		m_nDataSize;
	

	public Post_Scout()
	{
		m_bRead		= false;
	}
	
	// summary> 데이터 읽기
	public void DataLoad( DataParser pData )
	{
		int iOffset		= pData.m_nOffset;
		int iLen;
		
		m_lUID			= pData.ReadInt64();
		m_byScoutLV		= pData.ReadInt8();
		int	iTime		= pData.ReadInt32();
		m_pSTime.Set_Time( iTime );
		
		// The defense corps is filled piece by piece: UID, profile image and name here, then
		// formation and army types below, and generals only when m_bViewGen is set. Troop levels
		// and counts are not part of this record.
		m_pDefCorps.m_lUID	= pData.ReadInt32();
		m_pDefCorps.m_lProfileImg	= pData.ReadInt64();	
		m_strTag		= pData.ReadString( 3 );
		m_pDefCorps.m_strName	= pData.ReadString( 48 );
		m_shUserX		= pData.ReadInt16();
		m_shUserY		= pData.ReadInt16();
		m_eBuild		= (EBuildName)pData.ReadInt16();
		for( int i = 0; i < 4; ++i )
		m_alRes[i]		= pData.ReadInt64();
			
		for( int i = 0; i < 4; ++i )
		m_anStandRes[i]		= pData.ReadInt32();
		
		m_shDef			= pData.ReadInt16();
		m_shDefMax		= pData.ReadInt16();
		
		m_pDefCorps.m_byFormation = pData.ReadInt8();
		// Only the army type of each of the eight troops is stored here.
		for( int i = 0; i < 8; ++i )
		{
			m_pDefCorps.m_apTroop[i].m_eArmy = (EArmyType)pData.ReadInt8();
		}
		
		// Long-form troops with 64-bit counts are appended to m_listArmy, so reloading an instance
		// keeps the older entries.
		iLen			= pData.ReadInt8();
		for( int i = 0; i < iLen; ++i )
		{
		    Post_Scout_Troop pScoutTroop = new Post_Scout_Troop();
		    pScoutTroop.Data_Load_Long( pData );
		    m_listArmy.Add( pScoutTroop );
		}
		
		m_bViewGen			= pData.ReadBoolean();
		// When the flag is false no general bytes follow, so the flag decides whether eight
		// general blocks are parsed at all.
		if( m_bViewGen )
		{
			for( int i = 0; i < 8; ++i )
				m_pDefCorps.m_apTroop[i].m_pGen.Data_Load( pData );
		}
		
		iLen			= pData.ReadInt8();
		// A count of zero or less leaves m_anStudy as it was, which is null on a fresh instance.
		if( iLen > 0 )
		{
			m_anStudy		= new int[ iLen ];
			for( int i = 0; i < iLen; ++i )
				m_anStudy[i]	= pData.ReadInt32();
		}
		
		// Additional full corps, each in the Post_Scout_Corps.Data_Load layout with general and
		// troop data for all eight slots.
		iLen			= pData.ReadInt8();
		for( int i = 0; i < iLen; ++i )
		{
		    Post_Scout_Corps	pCorps = new Post_Scout_Corps();
		    pCorps.Data_Load( pData );
		    m_listCorps.Add( pCorps );
		}
		
		m_nDataSize		= pData.m_nOffset - iOffset;
	}
	
	public int Get_DataSize()
	{
		return m_nDataSize + 1;
	}
	// summary> SaveData 만들기
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteInt64( m_lUID );
		pData.WriteInt8( m_byScoutLV );
		pData.WriteInt32( m_pSTime.m_nTime );
		
		pData.WriteInt32( (int)m_pDefCorps.m_lUID );
		pData.WriteInt64( m_pDefCorps.m_lProfileImg );		
		pData.WriteString( m_strTag, 3 );
		pData.WriteString( m_pDefCorps.m_strName, 48 );
		pData.WriteInt16( m_shUserX );
		pData.WriteInt16( m_shUserY );
		pData.WriteInt16( (short)m_eBuild );
		for( int i = 0; i < 4; ++i )
		pData.WriteInt64( m_alRes[i] );
		
		for( int i = 0; i < 4; ++i )
		pData.WriteInt32( m_anStandRes[i] );
			
		pData.WriteInt16( m_shDef );
		pData.WriteInt16( m_shDefMax );
		
		pData.WriteInt8( m_pDefCorps.m_byFormation );
		for( int i = 0; i < 8; ++i )
			pData.WriteInt8(  (sbyte)m_pDefCorps.m_apTroop[i].m_eArmy ) ;
		
		int iCnt			= m_listArmy.Count;
		// Counts go out as one signed byte, so each list fits at most 127 entries in this layout.
		pData.WriteInt8( (sbyte)iCnt );
		for( int i = 0; i < iCnt; ++i )
		    m_listArmy[i].Set_SaveData_Long( pData );
		
		pData.WriteBoolean( m_bViewGen );
		if( m_bViewGen )
		{
			for( int i = 0; i < 8; ++i )
				m_pDefCorps.m_apTroop[i].m_pGen.Set_SaveData( pData );
		}
		
		// A null study array is written as a zero count, which DataLoad reads back by leaving the
		// array unset.
		iCnt = 0;
		if( m_anStudy != null )
			iCnt = m_anStudy.Length;
		pData.WriteInt8( (sbyte)iCnt );
		for( int i = 0; i < iCnt; ++i )
		{
			pData.WriteInt32( m_anStudy[i] );
		}


		iCnt			= m_listCorps.Count;
		pData.WriteInt8( (sbyte)iCnt );
		for( int i = 0; i < iCnt; ++i )
		    m_listCorps[i].Set_SaveData( pData );
	}
}
