/*
 * Shows one daily quest row from a Quest_Check: its title, the day points it awards, its icon, a
 * progress gauge and a percentage. Select opens the quest detail popup with the quest as the only
 * message argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class Day_Quest_List_Item : Mgr
{
	[SerializeField]	SUI						m_sUI;

	//=============================
	Quest_Check	m_pQuest;
	//=============================

	//=============================
	public void Set_Data(Quest_Check pQuest)
	{
		m_pQuest	= pQuest;
		Set_UI();
	}

	void Set_UI()
	{
		m_sUI.txtTitle.text		= m_pQuest.pTData.strName;
		m_sUI.txtCnt.text		= "+" + m_pQuest.pTData.Get_DayPoint();
		Sprite pIcon			= m_pQuest.GetIconImg();
		// With no icon, the icon image is hidden and the outline is left untouched.
		if(null == pIcon)
		{
			m_sUI.imgIcon.gameObject.SetActive(false);
		}
		else
		{
			m_sUI.imgIcon.gameObject.SetActive(true);
			m_sUI.imgIcon.sprite	= pIcon;
			// Army production quests get a 95-unit icon with no outline. Other kinds get 75 units,
			// and only gathering quests also hide the outline; for the rest, the outline keeps its
			// current state.
			if(m_pQuest.pTData.eKind == EQuestKind.PRODUCT_ARMY_ACC)
			{
				m_sUI.imgIcon.rectTransform.sizeDelta = new Vector2(95.0f, 95.0f);
				m_sUI.imgIconOutline.gameObject.SetActive(false);
			}
			else
			{
				m_sUI.imgIcon.rectTransform.sizeDelta = new Vector2(75.0f, 75.0f);
				if(m_pQuest.pTData.eKind == EQuestKind.GATHER_RES_ACC)
				{
					m_sUI.imgIconOutline.gameObject.SetActive(false);
				}
			}
		}

		m_sUI.sliGage.minValue	= 0.0f;
		// The gauge maximum is shQIdx times lMaxCnt, e.g. 2 × 50 = 100; a count of 30 then reads
		// 30%.
		m_sUI.sliGage.maxValue	= m_pQuest.pTData.shQIdx * m_pQuest.pTData.lMaxCnt;
		m_sUI.sliGage.value		= m_pQuest.nCnt;

		// The completion mark appears once the count reaches or passes the maximum.
		m_sUI.objSMark.SetActive(m_sUI.sliGage.maxValue <= m_sUI.sliGage.value);

		m_sUI.txtPer.text		= (int)(m_sUI.sliGage.value * 100.0f / m_sUI.sliGage.maxValue) + "%";
	}

	public void	Select()
	{
		object[]	aobjMsg = new object[1];
		aobjMsg[0] = m_pQuest;
		m_pMsg.Set_Msg(EMsgPopup.Msg_DayQuest_Detail, 0, aobjMsg, 
			delegate(EMsgBtn eBtn, object objMsg)
			{
				GameObject objPop	= (GameObject)objMsg;
				Msg_DayQuest_Detail pMsg = objPop.GetComponent<Msg_DayQuest_Detail>();
			}
		);
	}
	//=============================

	//=============================
	[System.Serializable]
	struct SUI
	{
		public Text		txtTitle;
		public Text		txtCnt;

		public Image	imgIcon;
		public Image	imgIconOutline;

		public Slider	sliGage;

		public Text		txtPer;

		public GameObject objSMark;
	}
}
