/*
 * Holds one chat message and converts it to and from a DataParser stream, measuring the bytes read
 * for Get_DataSize.
 */
using UnityEngine;


public class Post_Chatting : MgrClass
{
	public Sync_Time	m_pSTime = new Sync_Time( true );
	
	public int			m_nIdx;
	
	public long			m_lGroupUID;
	public long			m_lUID;
	
	public string		m_strTag;
	public string		m_strName;
	public string		m_strMsg;

	/// <summary>
	/// The read flag and the translation are client-side only; Set_SaveData writes neither.
	/// </summary>
	public bool			m_bRead		= false;
	
	int					m_nDataSize;	// 이 데이터를 넘기는데 필요한 길이.

	// 클라에서 만들어낸 데이터
	public string 		m_strMsgTranslate = null;
	
	public Post_Chatting()
	{}
	
	public void DataLoad( DataParser pData )
	{
		int iOffset		= pData.m_nOffset;

		m_nIdx			= pData.ReadInt32();
		m_lGroupUID		= pData.ReadInt64();
		// The sender UID is a 32-bit field on the wire, which matches the int cast in
		// Set_SaveData.
		m_lUID			= pData.ReadInt32();
		
		m_strTag		= pData.ReadString( 3 );
		m_strName		= pData.ReadString( 48 );
		m_strMsg		= pData.ReadInfoString();
		
		int iTime		= pData.ReadInt32();
		m_pSTime.Set_Time( iTime );
		
		// The size is fixed here, before the notification. Receive_Message is called only when
		// m_pPlay exists and the sender name differs from the local user's name.
		m_nDataSize		= pData.m_nOffset - iOffset;
		
		// 여기로 처리.
		if( m_pPlay != null && m_strName != m_pUser.m_strName )
			m_pPlay.Receive_Message();
	}
	
	public int Get_DataSize()
	{
		return m_nDataSize + 1;
	}
	
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteInt32( m_nIdx );
		pData.WriteInt64( m_lGroupUID );
		pData.WriteInt32( (int)m_lUID );
		
		pData.WriteString( m_strTag, 3 );
		pData.WriteString( m_strName, 48 );
		pData.WriteInfoString( m_strMsg );
		
		pData.WriteInt32( m_pSTime.m_nTime );
	}
}
