/*
 * Shows one VIP skill as two entries: m_asUI[0] with the value at the current level and m_asUI[1]
 * with the value at the next level. The second entry shows an up marker only when the value rises.
 * The skill index selects both the icon and how the raw value is formatted.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public class VipSkillList_Item : Mgr 
{
	int m_nUserSkill;
	int m_nNowLV;

	TVipData m_pTNowVip
	{
		get { return m_pTool.m_apVip[m_nNowLV]; 	}
	}

	TVipData m_pTNextVip
	{
		get { return m_pTool.m_apVip[m_nNowLV + 1]; 	}
	}

	[SerializeField]
	private SUI[]	m_asUI;

	/// <summary>
	/// The index is used directly into anSkillValue for both levels, and m_nNowLV + 1 must be a
	/// valid m_apVip index.
	/// </summary>
	public void Init(int eUserSkill, int nNowLV)
	{
		m_nUserSkill = eUserSkill;
		m_nNowLV = nNowLV;
		Set_UI();
	}

	private void Set_UI()
	{
		int nIconNo = GetIconNo();

		// 기존 Lv 적용중인 Skill Effect Value UI
		m_asUI[0].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, nIconNo);
		m_asUI[0].txtName.text = m_pStr.Get_VipSkillName(m_nUserSkill);
		m_asUI[0].txtValue.text = Get_Unit(m_pTNowVip.anSkillValue[m_nUserSkill]);

		// Up Lv 에 의해 증가될 Skill Effect Effect UI
		m_asUI[1].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, nIconNo);
		m_asUI[1].txtName.text = m_pStr.Get_VipSkillName(m_nUserSkill);
		m_asUI[1].txtValue.text = Get_Unit(m_pTNextVip.anSkillValue[m_nUserSkill]);

		// 증감 상황 판별
		m_asUI[1].objUp.SetActive( m_pTNowVip.anSkillValue[m_nUserSkill] < m_pTNextVip.anSkillValue[m_nUserSkill] );
	}

	/// <summary>
	/// Maps a skill index to an icon number; any unlisted index uses 0.
	/// </summary>
	private int GetIconNo()
	{
		switch(m_nUserSkill)
		{
		case 0:		return 20;
		case 1:		return 300;
		case 2:		return 39;
		case 3:		return 9;
		case 4:		return 1;
		case 5:		return 4;
		case 6:		return 13;
		case 7:		return 33;
		case 8:		return 44;
		case 9:		return 10;
		default:	return 0;
		}
	}

	/// <summary>
	/// Most skills hold tenths, so 125 shows "12.5%". Skill 4 uses integer division by 60 with the
	/// label "Min", so 150 shows "2Min". Skill 8 shows the raw number, and any other index gives an
	/// empty string.
	/// </summary>
	private string Get_Unit(int nValue)
	{
		StringBuilder Temp = new StringBuilder(string.Empty);

		switch(m_nUserSkill)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 5:
		case 6:
		case 7:
		case 9:
			Temp.AppendFormat("{0:F1}%", nValue / 10.0f);
			break;
		case 4:
			Temp.AppendFormat("{0}Min", nValue / 60);
			break;
		case 8:
			Temp.AppendFormat("{0}", nValue);
			break;
		}

		return Temp.ToString();
	}

	[Serializable]
	private struct SUI
	{
		public Image imgIcon;
		public Text txtName;
		public Text txtValue;
		public GameObject objUp;
	}
}
