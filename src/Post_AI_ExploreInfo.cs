/*
 * Holds one explore entry of an AI post record, a UID, a count and a result position, loaded and
 * saved as one 4+1+1 byte block.
 */
using UnityEngine;

//=============================================
// <summary>보물상자 되찾기에 쓰인 정보.</summary>
//=============================================
public class Post_AI_ExploreInfo : MgrClass
{
	public long 	m_lUID;
	public sbyte	m_byCnt;
	public EAtkPos	m_eWin;

	public Post_AI_ExploreInfo()
	{}
	
	public void DataLoad( DataParser pData )
	{
	    // The UID travels as 32 bits; it is widened on load and narrowed on save.
	    m_lUID		= pData.ReadInt32();
	    m_byCnt		= pData.ReadInt8();
	    m_eWin		= (EAtkPos)pData.ReadInt8();
	}
	
	public void Set_SaveData( DataParser pData )
	{
	    pData.WriteInt32( (int)m_lUID );
	    pData.WriteInt8( m_byCnt );
	    pData.WriteInt8( (sbyte)m_eWin );
	}
}
