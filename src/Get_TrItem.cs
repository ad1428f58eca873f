/*
 * A treasure entry that shows an icon and a name. The Treasure overload stores the object and
 * forwards its index; the index overload sets the icon and chooses the name.
 */
using UnityEngine;
using UnityEngine.UI;


public class Get_TrItem : Mgr
{
	[SerializeField] SUI						m_sUI;

	//=======================
	[HideInInspector] public Treasure			m_pTr;
	[HideInInspector] public int				m_nIdx;
	//=======================

	//=======================
	public TTreasureData m_pTTr
	{
		get
		{
			// Reads the treasure table at m_nIdx, so it follows whichever index was set last.
			return m_pTool.m_apTr[m_nIdx];
		}
	}
	//=======================

	//=====================
	public void Set_TrData
	(
		Treasure pTr
	)
	{
		// m_pTr is never cleared by the index-only overload, so a later index call still compares
		// against it.
		m_pTr = pTr;
		Set_TrData(m_pTr.m_nIdx);
	}

	public void Set_TrData
	(
		int nIdx
	)
	{
		m_nIdx	= nIdx;
		Set_UI();
	}

	void Set_UI()
	{
		// The index-only overload shows the table's name unless the entry's Treasure is that one.
		m_sUI.pIconImg.Set_IconImg(EIconImgType.TR, m_nIdx);
		m_sUI.txtName.text = (m_pTr != null && m_pTr.m_nIdx == m_nIdx) ? m_pTr.Get_Name() : m_pTTr.strName;
	}

	//=====================

	//=====================
	[System.Serializable]
	struct SUI
	{
		public IconImg				pIconImg;
		public Text					txtName;
	}
	//=====================
}
