/*
 * Keeps one chat group: its header fields, its messages and its member list. Messages come in
 * through AddChatList, which drops repeats by index. Sort orders them by time, and
 * Check_NoneReadCnt and Set_Read keep m_nNoneReadCnt in step with each message's read flag.
 * UserList fills the member list from a server request and reports the result through a stored
 * callback.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class Post_Chatting_Group : MgrClass
{
	public long 							m_lUID;
	
	public EPostMsgGroupType 				m_eType;
	public int 								m_nIdx;
	public long 							m_lMasterUID;
	public long 							m_lMasterImg;
	public long 							m_lUserImg;
	
	public List< Default_User_Data > 		m_listUser;
	public List< Post_Chatting >			m_listChat;	
	public int								m_nNoneReadCnt;
	
	int										m_nDataSize;	// 이 데이터를 넘기는데 필요한 길이.

	// 네트워크에서 받아온 데이터
	public string							m_strMasterName;
	public string							m_strUserName;
	public int								m_nUserCnt;
	public string							m_strTag;

	// 클라이언트에서 만들어낸 데이터
	private NetDelegate 					m_UserListCB;
	
	public Post_Chatting_Group()
	{
		m_lUID			= 0;
		m_listChat		= new List< Post_Chatting >();
		m_listUser		= new List< Default_User_Data >();
		m_eType			= EPostMsgGroupType.ALL;
		m_nNoneReadCnt	= 0;
	}
	
	/// <summary>
	/// Copies only the header and network name fields. The chat list, member list, unread count and
	/// callback stay as they were.
	/// </summary>
	public void Copy( Post_Chatting_Group pGroup )
	{
		m_lUID				= pGroup.m_lUID;
		m_eType				= pGroup.m_eType;
		m_nIdx				= pGroup.m_nIdx;
		m_lMasterUID		= pGroup.m_lMasterUID;
		m_lMasterImg		= pGroup.m_lMasterImg;
		m_lUserImg			= pGroup.m_lUserImg;
		m_strMasterName		= pGroup.m_strMasterName;
		m_strUserName		= pGroup.m_strUserName;
		m_nUserCnt			= pGroup.m_nUserCnt;
		m_strTag			= pGroup.m_strTag;
	}
	
	public void DataLoad( DataParser pData, bool bNetLoad = true )
	{
		int iOffset		= pData.m_nOffset;

		m_lUID			= pData.ReadInt64();
		m_eType			= (EPostMsgGroupType)pData.ReadInt8();
		m_nIdx			= pData.ReadInt32();
		m_lMasterUID	= pData.ReadInt32();
		m_lMasterImg	= pData.ReadInt64();
		m_lUserImg		= pData.ReadInt64();
		
		// The size is measured before the version-dependent name block, so it covers only the
		// fixed header that Set_SaveData writes.
		m_nDataSize		= pData.m_nOffset - iOffset;

		// The name block is read only from network data when the server version is 10003 or later.
		// Data written by Set_SaveData lacks this block, so it has to be loaded with bNetLoad set
		// to false.
		if( bNetLoad && m_pNet.m_nServerVer >= 10003 )
		{
			m_strMasterName = pData.ReadString( 48 );
			m_strUserName = pData.ReadString( 48 );
			m_nUserCnt = pData.ReadInt16();
			m_strTag = pData.ReadString( 3 );
		}
	}
	
	public int Get_DataSize()
	{
		return m_nDataSize + 1;
	}
	
	public void Set_SaveData( DataParser pData )
	{
		pData.WriteInt64( m_lUID );
		pData.WriteInt8( (sbyte)m_eType );
		pData.WriteInt32( m_nIdx );
		pData.WriteInt32( (int)m_lMasterUID );
		pData.WriteInt64( m_lMasterImg );
		pData.WriteInt64( m_lUserImg );
	}
	
	public Post_Chatting GetFirstChat()
	{
		if( m_listChat.Count < 1 )
			return null;
		
		return m_listChat[0];
	}
	
	public Post_Chatting GetLastChat()
	{
		if( m_listChat.Count < 1 )
			return null;
		
		return m_listChat[ m_listChat.Count - 1 ];
	}
	
	public void	AddChatList( Post_Chatting pChat )
	{
		// A message whose m_nIdx is already present is ignored, so the first copy stored is the
		// one kept.
		for( int i = m_listChat.Count - 1; i > -1; --i )
		{
			if( m_listChat[i].m_nIdx == pChat.m_nIdx )
				return;
		}
		
		m_listChat.Add( pChat );
	}
	
	public void Sort()
	{
		m_listChat.Sort( Chat_CompareTo );
	}
	
	private int Chat_CompareTo( Post_Chatting pBefor, Post_Chatting pNext )
	{
		// Orders by ascending Get_Time(false), so after Sort, GetFirstChat returns the smallest
		// time and GetLastChat the largest.
		return pBefor.m_pSTime.Get_Time( false ).CompareTo( pNext.m_pSTime.Get_Time( false ) );
	}
	
	public void Check_NoneReadCnt()
	{
		m_nNoneReadCnt = 0;
		
		for( int i = m_listChat.Count - 1; i > -1; --i )
		{
			if( m_listChat[i].m_bRead == false )
				++m_nNoneReadCnt;
		}
	}
	
	public void Set_Read()
	{
		m_nNoneReadCnt = 0;
		
		for( int i = m_listChat.Count - 1; i > -1; --i )
		{
			if( m_listChat[i].m_bRead == false )
				m_listChat[i].m_bRead = true;
		}
	}
	
	// 유저 리스트 받아오기
	public void UserList( NetDelegate pCB )
	{
		// The callback is kept in a field, and the response handler calls that field. A second
		// UserList call made before the reply arrives therefore changes which callback receives
		// it.
		m_UserListCB = pCB;
		
		// Once the list holds anyone, later calls answer at once with code 0 and send no request.
		// A reply that matched no one leaves the list empty, so the next call asks again.
		if( m_listUser.Count > 0 )
		{
			m_UserListCB( 0 );
			return;
		}
		
		m_pNet.PushCmd( EProtocol.REQ_POST_GROUP_CHAT_INVITE_LIST, true, new object[] { this }, new NetResponscall( ( NetData data, ushort ushOutCode ) =>
		{
			if( ushOutCode != 0 )
    		{
				// On a nonzero code the error is shown, the code is passed on, and the list is
				// left unchanged.
				m_pNet.Start_ErrorMsg_Base( null );
				
				m_UserListCB( ushOutCode );
				
    			return ;
    		}
    		
    		// The reply is a one-byte count followed by 32-bit UIDs. UIDs not found by the guild
    		// member search are skipped.
    		int iCnt	= data.m_pData.ReadInt8();
    		for( int i = 0; i < iCnt; ++i )
    		{
    			long lUID = data.m_pData.ReadInt32();
    			
    			Default_User_Data pUser = m_pUser.m_pGuild.Search_User( lUID );
    			if( pUser != null )
    				m_listUser.Add( pUser );
    		}
    		
    		m_UserListCB( ushOutCode );
		} ) );
	}
}
