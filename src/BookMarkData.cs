/*
 * Holds one saved map location with its tile coordinates, server number, grade, name and info,
 * filled from a DataParser.
 */
using UnityEngine;

public class BookMarkData : MgrClass
{
	public EFriendshipGrade	m_eGrade;

	public string			m_strName;
	public string			m_strInfo;
	public short			m_shServerNo;
	public int				m_nTileX;
	public int				m_nTileY;


	//-----------------------------------------------------------------------------------------------------
	public BookMarkData()
	{
	}

	//=====================================================================================================
	/// <summary>
	/// 로드
	/// </summary>
	public void DataLoad(DataParser pData)
	{
		// Fields are read in stream order: tile X, tile Y and server number as 16-bit values, then
		// an 8-bit grade and the two strings.
		m_nTileX		= pData.ReadInt16();
		m_nTileY		= pData.ReadInt16();

		m_shServerNo	= pData.ReadInt16();
		m_eGrade		= (EFriendshipGrade)pData.ReadInt8();
		m_strName		= pData.ReadNameString();
		m_strInfo		= pData.ReadInfoString();
	}
}
