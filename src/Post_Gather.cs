/*
 * Holds one gathering report, read from a DataParser stream: resource kind, level, amount, map
 * position and two tax blocks. Get_Res and Get_BuildName turn the gather kind into a resource item
 * and into a display name.
 */
using UnityEngine;

using System.Text;

public class Post_Gather : MgrClass
{
	public Sync_Time	m_pSTime	= new Sync_Time( true );
	
	public int 			m_nIdx;
	public EGatherKind 	m_eKind;
	public int			m_nLV;
	public int			m_nCnt;
	public int			m_nPosX;
	public int			m_nPosY;
	public int			m_nTaxCnt;
	public string  		m_strTaxTag;
	public string		m_strTaxName;
	public int			m_nRealmTaxCnt;
	public string  		m_strRealmTaxTag;
	public string		m_strRealmTaxName;
	public bool		m_bRead		= false;

	public Post_Gather()
	{
		m_bRead		= false;
	}
	
	public void DataLoad( DataParser pData )
	{
		m_nIdx			= pData.ReadInt32();
		m_eKind			= (EGatherKind)pData.ReadInt8();
		m_nLV			= pData.ReadInt8();
		
		int	iTime		= pData.ReadInt32();
		m_pSTime.Set_Time( iTime );
		
		m_nCnt			= pData.ReadInt32();
		
		m_nPosX			= pData.ReadInt16();
		m_nPosY			= pData.ReadInt16();
		
		// Each tax block is a 32-bit count followed by a 3-character tag and a 48-character name,
		// first the plain block and then the realm block.
		m_nTaxCnt		= pData.ReadInt32();
		m_strTaxTag		= pData.ReadString( 3 );
		m_strTaxName	= pData.ReadString( 48 );

		m_nRealmTaxCnt		= pData.ReadInt32();
		m_strRealmTaxTag	= pData.ReadString( 3 );
		m_strRealmTaxName	= pData.ReadString( 48 );
	}
	
	public EResItem Get_Res()
	{
		// SUPER kinds share the resource of their base kind. FOOD, SUPER_FOOD and any unlisted
		// kind all map to FOOD.
		switch( m_eKind )
		{
		case EGatherKind.WOOD:
		case EGatherKind.SUPER_WOOD:
			return EResItem.WOOD;
		case EGatherKind.STONE:
		case EGatherKind.SUPER_STONE:
			return EResItem.STONE;
		case EGatherKind.IRON:
		case EGatherKind.SUPER_IRON:
			return EResItem.IRON;
		case EGatherKind.REVERT_CASHPOINT:
			return EResItem.REVERT_CASHPOINT;
		default:
			return EResItem.FOOD;
		}
	}
	
	public string Get_BuildName()
	{
		// The building name is appended with no separator before the level. For example, WOOD at
		// level 5 gives the wood building's name followed directly by "Lv.5", and an unlisted kind
		// yields just "Lv.5".
		StringBuilder sb = new StringBuilder();

		switch( m_eKind )
		{
		case EGatherKind.FOOD:
			// Each gather kind maps to its own row of the building table, with the EBuildName
			// value used directly as the index into m_apBuild.
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.FOOD ].strName );
			break;
		case EGatherKind.WOOD:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.WOOD ].strName );
			break;
		case EGatherKind.STONE:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.STONE ].strName );
			break;
		case EGatherKind.IRON:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.IRON ].strName );
			break;
		case EGatherKind.REVERT_CASHPOINT:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.M_REVERT_CASHPOINT ].strName );
			break;
		case EGatherKind.SUPER_FOOD:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.SUPER_FOOD ].strName );
			break;
		case EGatherKind.SUPER_WOOD:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.SUPER_WOOD ].strName );
			break;
		case EGatherKind.SUPER_STONE:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.SUPER_STONE ].strName );
			break;
		case EGatherKind.SUPER_IRON:
			sb.Append( m_pTool.m_apBuild[ (int)EBuildName.SUPER_IRON ].strName );
			break;
		}
		
		return sb.AppendFormat( "Lv.{0}", m_nLV ).ToString();
	}
}
