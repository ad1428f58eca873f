/*
 * A formation list entry that shows the formation's name. SelectBtn reports the entry's position
 * to the owner's callback, and View_SelectMake tints the entry's own Image orange when selected
 * and white when not.
 */
using UnityEngine;
using UnityEngine.UI;

public class FormationList_Item : Mgr
{
	[SerializeField]	SUI					m_sUI;

	//===========================
	public int					m_nPos;
	private TFormationData		m_pData;
	//===========================

	//===========================
	private OneParamDelegate	m_bSelectCB;
	//===========================

	//===========================
	public void Set_Data
	(
		int nPos,
		TFormationData pData,
		OneParamDelegate bCB = null
	)
	{		
		m_nPos = nPos;
		m_bSelectCB = bCB;
		m_pData		= pData;

		// Every new Set_Data starts the entry unselected.
		View_SelectMake(false);

		Set_UI();
	}

	void Set_UI()
	{
		m_sUI.txtFmName.text = m_pData.strName;
	}

	public void View_SelectMake(bool bSelect)
	{
		if (bSelect)
			GetComponent<Image>().color = new Color(1f, 0.635294163f, 0f, 1f);		// 선택 시
		else
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);		// 선택 안됬을시
	}

	public void SelectBtn()
	{
		if (m_bSelectCB != null)
		{
			// The callback receives the list position, not the formation data.
			m_bSelectCB(m_nPos);
		}
	}
	//===========================

	//===========================
	[System.Serializable]
	struct SUI
	{
		public Image			imgSelectBG;

		public Text				txtFmName;
	}
}
