using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Treasure entry showing icon and name.
/// </summary>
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
		// Set_UI reads m_pTr rather than m_nIdx, so calling the index-only overload on an entry
		// with no Treasure fails.
		m_sUI.pIconImg.Set_IconImg(EIconImgType.TR, m_pTr.m_nIdx);
		m_sUI.txtName.text = m_pTr.Get_Name();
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
