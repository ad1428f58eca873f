/*
 * Holds a treasure's table index, skill index and level, read as three 16-bit integers in that
 * order, and looks up their table rows.
 */
using UnityEngine;

public class War_Treasure : MgrClass {

	public TTreasureData m_pTTr {get{return m_pTool.m_apTr[m_nIdx];}}
	public TSkillData m_pTSkill {get{return m_pTool.m_apSkill[m_nSkill];}}

	public int m_nIdx;
	public int m_nSkill;

	public void Init()
	{
		m_nIdx = 0;
		m_nSkill = 0;
		
		m_nLV = 0;
	}

	public void Set_Data(DataParser pData)
	{
		m_nIdx = 	pData.ReadInt16();
		m_nSkill = 	pData.ReadInt16();
		m_nLV = 	pData.ReadInt16();
		

	}
	
	public int m_nLV;
}
