/*
 * Holds one defending corps entry for a union, filled either from explicit values or from a
 * DataParser record.
 */
using UnityEngine;

public class Union_Def_Corps_Data : MgrClass
{
	public long m_lUID;		// 캐릭터 고유키
	public sbyte m_byCorpsNo;	// 군단 번호
	public sbyte m_byFormation; // 진형
	public long m_lProfileImg;	// 캐릭터 얼굴
	public string m_strName; // 캐릭터 이름
	public sbyte m_byBuildLV;	// 본성 레벨
	public int m_nCnt;			// 총 병력

	/// <summary>
	/// Leaves corps number, profile image and main castle level unchanged.
	/// </summary>
	public void Load_Data(long lUID, int nFormation, string strName, int nTotalArmy)
	{
		this.m_lUID = lUID;
		this.m_byFormation = (sbyte)nFormation;
		this.m_strName = strName;
		this.m_nCnt = nTotalArmy;
	}

	public void Load_Data(DataParser pData)
	{
		// Reads in a fixed order that must match the record layout: UID, corps, formation,
		// profile, 48-length name, level, army.
		this.m_lUID = pData.ReadInt32();
		this.m_byCorpsNo = pData.ReadInt8();
		this.m_byFormation = pData.ReadInt8();
		this.m_lProfileImg = pData.ReadInt64();
		this.m_strName = pData.ReadString(48);
		this.m_byBuildLV = pData.ReadInt8();
		this.m_nCnt = pData.ReadInt32();
	}
}
