/*
 * Holds one post record about a fight with an AI corps, covering damage, HP, experience, army
 * counts, six items, explore entries and scouted corps, and converts it to and from a DataParser
 * stream. DataLoad and Set_SaveData walk the same field order, so the two must change together.
 * DataLoad also records how many bytes it consumed, for Get_DataSize. Get_Title and Get_Info build
 * display text from the loaded position kind, level and index, and Get_User searches the loaded
 * corps list.
 */
using UnityEngine;

using System.Text;
using System.Collections.Generic;

//=============================================
// <summary>AI에게 죽을 때</summary>
//=============================================
public class Post_AI : MgrClass
{
	public Sync_Time	m_pSTime = new Sync_Time( true );

	/// <summary>
	/// Both lists are filled only by DataLoad, which appends, so loading twice into one instance
	/// keeps the earlier entries.
	/// </summary>
	public System.Collections.Generic.List< Post_AI_ExploreInfo > m_listExplore	= new List< Post_AI_ExploreInfo >();
	public System.Collections.Generic.List< Post_Scout_Corps > m_listUser		= new List< Post_Scout_Corps >();

	public long 		m_lUID;
	public long 		m_lWarUID;
	public EAtkPos 		m_eWinPos	= EAtkPos.CORPS;
	
	public Post_Item[] 	m_apItem;
	
	public int		m_nPosX;
	public int		m_nPosY;
	public int		m_nLV;
	public int		m_nIdx;
	
	public int      m_nDamage;
	public int      m_nHp;
	public int      m_nExp;
	public int		m_nCorpsPower;
    public int		m_nLossPower;
    public int 		m_nTotalArmy;
    public int 		m_nDieArmy;
    public int 		m_nInjuryArmy;
	
	public string 	m_strTag;
	public bool		m_bRead		= false;
	
	int				m_nDataSize;	// 이 데이터를 넘기는데 필요한 길이.
	
	public Post_AI()
	{
		// Exactly six item slots are created so that DataLoad and Set_SaveData, which each touch
		// six entries, never meet a null slot.
		m_apItem	= new Post_Item[ 6 ];
		for( int i = 0; i < 6; ++i )
			m_apItem[i] = new Post_Item();
		m_bRead		= false;
	}
	
	public void DataLoad( DataParser pData )
	{
		// The start offset is kept so the end of the method can measure the bytes this record
		// took.
		int iOffset	= pData.m_nOffset;
        int iLen;
        
        m_lUID		= pData.ReadInt64();
        m_lWarUID	= pData.ReadInt64();
        int iTime	= pData.ReadInt32();
		m_pSTime.Set_Time( iTime );
        m_nDamage	= pData.ReadInt32();
        m_nHp		= pData.ReadInt32();
        m_nExp		= pData.ReadInt32();
        m_nCorpsPower	= pData.ReadInt32();
        m_nLossPower	= pData.ReadInt32();
        m_nTotalArmy	= pData.ReadInt32();
        m_nDieArmy	= pData.ReadInt32();
        m_nInjuryArmy	= pData.ReadInt32();
        // The position kind and level travel as one signed byte, and coordinates and index as 16
        // bits. Set_SaveData casts them back to the same widths, so only values within those
        // ranges round-trip.
        m_eWinPos	= (EAtkPos)pData.ReadInt8();
        m_nPosX		= pData.ReadInt16();
        m_nPosY		= pData.ReadInt16();
        m_nLV		= pData.ReadInt8();
        m_nIdx		= pData.ReadInt16();
                
        for( int i = 0; i < 6; ++i )
            m_apItem[i].DataLoad( pData );
        
		m_strTag	= pData.ReadString( 3 );
		
		// Each list is prefixed by a one-byte count, and a count of zero leaves that list
		// untouched.
		iLen		= pData.ReadInt8();
		for( int i = 0; i < iLen; ++i )
		{
		    Post_AI_ExploreInfo	pInfo = new Post_AI_ExploreInfo();
		    pInfo.DataLoad( pData );
		    m_listExplore.Add( pInfo );
		}
		
		iLen		= pData.ReadInt8();
		for( int i = 0; i < iLen; ++i )
		{
		    Post_Scout_Corps	pInfo = new Post_Scout_Corps();
		    pInfo.Data_Load( pData );
		    m_listUser.Add( pInfo );
		}
		
		// Example: an offset of 200 before and 290 after gives 90, and Get_DataSize then reports
		// 91.
		m_nDataSize	= pData.m_nOffset - iOffset;
	}
	
	public int Get_DataSize()
	{
		return m_nDataSize + 1;
	}
	
	public void Set_SaveData( DataParser pData )
	{
	    // Writes in exactly the order DataLoad reads, so output from here can be parsed back by
	    // DataLoad.
	    pData.WriteInt64( m_lUID );
	    pData.WriteInt64( m_lWarUID );
	    pData.WriteInt32( m_pSTime.m_nTime );
	    pData.WriteInt32( m_nDamage );
	    pData.WriteInt32( m_nHp );
	    pData.WriteInt32( m_nExp );
		pData.WriteInt32( m_nCorpsPower );
        pData.WriteInt32( m_nLossPower );
        pData.WriteInt32( m_nTotalArmy );
        pData.WriteInt32( m_nDieArmy );
        pData.WriteInt32( m_nInjuryArmy );
	    pData.WriteInt8( (sbyte)m_eWinPos );
	    pData.WriteInt16( (short)m_nPosX );
	    pData.WriteInt16( (short)m_nPosY );
	    pData.WriteInt8( (sbyte)m_nLV );
	    pData.WriteInt16( (short)m_nIdx );
	    
	    for( int i = 0; i < 6; ++i )
	        m_apItem[i].Set_SaveData( pData );
	    
	    pData.WriteString( m_strTag, 3 );
	    
	    // Counts go out as one signed byte, so each list carries at most 127 entries in this
	    // layout.
	    int		iCnt	= m_listExplore.Count;
		pData.WriteInt8( (sbyte)iCnt );
		for( int i = 0; i < iCnt; ++i )
		    m_listExplore[i].Set_SaveData( pData );
		
		iCnt	= m_listUser.Count;
		pData.WriteInt8( (sbyte)iCnt );
		for( int i = 0; i < iCnt; ++i )
		    m_listUser[i].Set_SaveData( pData );
	}
	
	public string	Get_Title()
	{
	    // && binds tighter than ||, so message 294 is picked for CORPS, or for EXPLORE at level 1.
	    // EXPLORE at level 2, or any other position, gives 295.
	    return m_pStr.Get_InterMsg( m_eWinPos == EAtkPos.CORPS || m_eWinPos == EAtkPos.EXPLORE && m_nLV == 1 ? 294 : 295 );  
	}
	
	public string	Get_Info()
	{
		// Both EVENT_MON kinds fall through to the formatted line below, as does any position not
		// listed. Only EXPLORE returns a fixed message.
		switch( m_eWinPos )
		{
		case EAtkPos.EVENT_MON_DEF:
		case EAtkPos.EVENT_MON_ATK:
		    break;
		case EAtkPos.EXPLORE:
		    return m_pStr.Get_InterMsg( 364 );
		}
		
		// The corps name comes from the AI corps table, indexed by level and then by index. For
		// example, level 3, index 2 and CORPS give "<name> Lv.3 " followed by message 294.
		return new StringBuilder().AppendFormat( "{0} Lv.{1} {2}", m_pTool.m_apAICorps[m_nLV][m_nIdx].strName, m_nLV, m_pStr.Get_InterMsg( m_eWinPos == EAtkPos.CORPS ? 294 : 295 ) ).ToString();
	}
	
	public Post_Scout_Corps Get_User( long lUID )
	{
		// Scans from the end, so with repeated UIDs the most recently added match wins. Returns
		// null when nothing matches.
		for( int i = m_listUser.Count - 1; i > -1; --i )
		{
			if( m_listUser[i].m_lUID == lUID )
				return m_listUser[i];
		}
		
		return null;
	}
}
