/*
 * Holds one server-map entry read from a DataParser in fixed order: two 16-bit values, a 48-length
 * message and name, one skipped byte, the state byte, a 3-length tag and a 48-length guild name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerMap_ObjData : MgrClass
{
	public short	shServerNo;
	public short	shNation;
	public string	strMsg;
	public string	strTag;
	public string	strGuildName;
	public string	strName;
	public sbyte	byState;

	public void Load_Data( DataParser pData )
	{
		shServerNo = pData.ReadInt16( );
		shNation = pData.ReadInt16( );
		strMsg = pData.ReadString( 48 );
		strName = pData.ReadString( 48 );
		// This read must stay even though its value is dropped, or every later field would be read
		// from the wrong offset.
		pData.ReadInt8();		// Race - 서버에서는 여기 있지만 client ServerMap - CMob 확인 결과 사용안함
		byState = pData.ReadInt8( );
		strTag = pData.ReadString( 3 );
		strGuildName = pData.ReadString( 48 );
	}
}
