/*
 * Holds one guild post. Post_Guild carries the UID, time, points and a received flag, and passes
 * the rest to an embedded Post_GuildMng. Post_GuildMng stores the setter's guild tag and name, a
 * message kind, a second tag and name, five numeric values and six items. Its Get_Post_Guild_Msg
 * fills a template chosen by kind. Loading and saving both go through a DataParser in matching
 * field order, with the Post_Guild header first and the manager block after it.
 */
using UnityEngine;

using System.Text;

public class Post_GuildMng : MgrClass
{
	public string		m_strTag;			// Guild 설정하는 놈.
	public string		m_strGuildName;		// Guild 설정하는 놈.
	public int			m_nSetTime;			// Guild 설정하는 놈.
	
	public EPostGuildMngKind	m_eKind;	// 메시지
	public long[]		m_alValue	= new long[5];
	public string		m_strTag2;
	public string		m_strName2;
	public Post_Item[] 	m_apItem;

	public Post_GuildMng()
	{
		// Six slots are created up front because load and save always touch six items.
		m_apItem	= new Post_Item[ 6 ];
		for( int i = 0; i < 6; ++i )
			m_apItem[i] = new Post_Item();
	}
	
	// <summary>데이터 읽어오기</summary>
	public bool DataLoad( DataParser pData )
	{
		// 기본.
		m_strTag		= pData.ReadString( 3 );
		m_strGuildName	= pData.ReadString( 48 );
		m_nSetTime		= pData.ReadInt32();

		// 메시지
		m_eKind			= (EPostGuildMngKind)pData.ReadInt8();
		m_strTag2		= pData.ReadString( 3 );
		m_strName2		= pData.ReadString( 48 );
		// The first value is 16 bits on the wire and the other four are 64 bits. Set_SaveData
		// narrows the first one back to short.
		m_alValue[0]	= pData.ReadInt16();
		m_alValue[1]	= pData.ReadInt64();
		m_alValue[2]	= pData.ReadInt64();
		m_alValue[3]	= pData.ReadInt64();
		m_alValue[4]	= pData.ReadInt64();
		
		// Item
		bool bItem = false;
		for( int i = 0; i < 6; ++i )
		{
			m_apItem[i].DataLoad( pData );

			// The return value is true when at least one of the six loaded items has a kind other
			// than NONE.
			if( m_apItem[i].m_eKind != EItemKind.NONE )
				bItem = true;
		}
		
		return bItem;
	}
	
	// <summary>SaveData 만들기</summary>
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteString( m_strTag, 3 );
		pData.WriteString( m_strGuildName, 48 );
		pData.WriteInt32( m_nSetTime );
		pData.WriteInt8( (sbyte)m_eKind );
		pData.WriteString( m_strTag2, 3 );
		pData.WriteString( m_strName2, 48 );
		pData.WriteInt16( (short)m_alValue[0] );
		pData.WriteInt64( m_alValue[1] );
		pData.WriteInt64( m_alValue[2] );
		pData.WriteInt64( m_alValue[3] );
		pData.WriteInt64( m_alValue[4] );
		
		for( int i = 0; i < 6; ++i )
			m_apItem[i].Set_SaveData( pData );
	}
	
	public string	Get_Title()
	{
		return m_pStr.Get_Post_Guild_Title( this );
	}
	
	public string 	Get_Post_Guild_Msg()
	{   
		StringBuilder sb = new StringBuilder();
		// The template depends on the kind and on the first two values narrowed to int. The switch
		// then supplies the format arguments that each kind's template uses.
		string	strMsg = m_pStr.Get_Post_Guild_Msg( m_eKind, (int)m_alValue[0], (int)m_alValue[1] );
		
		switch( m_eKind )
		{
		case EPostGuildMngKind.FLAG_CREATE:
		case EPostGuildMngKind.FLAG_REMOVE:
			return new StringBuilder().AppendFormat( strMsg, m_strName2, m_alValue[0], m_alValue[1] ).ToString();
		case EPostGuildMngKind.RELATION:
			return new StringBuilder().AppendFormat( strMsg, m_strTag2, m_strName2 ).ToString();
		case EPostGuildMngKind.RES_RECV:
			sb.AppendFormat( strMsg, m_strName2 );
			sb.Append( "\n" );
			// Values 1 to 4 each get their own line when positive, labelled by message number i.
			// For example, values {0, 500, 0, 30, 0} add "x500" after label 1 and "x30" after
			// label 3.
			for( int i = 1; i < 5; ++i )
			{
				if( m_alValue[i] > 0 )
					sb.AppendFormat( "\n{0}x{1}", m_pStr.Get_InterMsg( i ), m_alValue[i] );
			}
			return sb.ToString();
		case EPostGuildMngKind.FIELD:
			return new StringBuilder().AppendFormat( strMsg, m_strTag, m_strGuildName, m_pUtil.CommaValue( m_alValue[1] ) ).ToString();
		case EPostGuildMngKind.TAX:
			sb.AppendFormat( strMsg, m_strTag, m_strGuildName );
			// The label is message number value0 + 1, so value0 = 2 picks message 3. The amount
			// gets thousands separators from CommaValue.
			sb.AppendFormat( " {0} : {1}", m_pStr.Get_InterMsg( (int)m_alValue[0] + 1 ), m_pUtil.CommaValue( m_alValue[1] ) );
			return sb.ToString();
		case EPostGuildMngKind.GIFT:
			return new StringBuilder().AppendFormat( strMsg, m_strName2 ).ToString();
		case EPostGuildMngKind.INVITE:
			return new StringBuilder().AppendFormat( strMsg, m_strTag2, m_strName2, m_strTag2, m_strGuildName ).ToString();
		}
		
		// Kinds without a case return the template as it is, with no arguments filled in.
		return strMsg;
	}
}

public class Post_Guild : MgrClass
{
	public Sync_Time	m_pSTime	= new Sync_Time( true );
	public Post_GuildMng	m_pMng	= new Post_GuildMng();
	
	public long			m_lUID;
	public int 			m_nPoint;
	public bool			m_bGet;
	public bool			m_bItemCheck;
	public bool			m_bRead		= false;

	public int			m_nDataSize;
	
	
	public Post_Guild()
	{
		m_bRead		= false;
	}
	
	public void DataLoad( DataParser pData )
	{
		int iOffset		= pData.m_nOffset;

		m_lUID			= pData.ReadInt64();
		int	iTime		= pData.ReadInt32();
		m_pSTime.Set_Time( iTime );
		
		m_nPoint		= pData.ReadInt32();
		m_bGet			= pData.ReadBoolean();
		// The item flag is recomputed on every load and is not written by Set_SaveData.
		m_bItemCheck	= m_pMng.DataLoad( pData );
		
		// The size covers the header and the whole embedded manager block, and Get_DataSize adds
		// one to it.
		m_nDataSize		= pData.m_nOffset - iOffset;
	}
	
	public int Get_DataSize()
	{
		return m_nDataSize + 1;
	}
	
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteInt64( m_lUID );
		pData.WriteInt32( m_pSTime.m_nTime );
		
		pData.WriteInt32( m_nPoint );
		pData.WriteBoolean( m_bGet );
		m_pMng.Set_SaveData( pData );
	}
}
