/*
 * A list row for healing the injured troops of one army type at one level. Set_Data stores the
 * building, army and level, fills the illustration, name and level from the tool tables, and sets
 * the slider range to the user's injured count for that army and level. The slider and the input
 * field are kept in step through Set_Cnt. Each user change (dragging, typing, ending an edit, up
 * or down) ends by calling the stored callback, so the owner can re-read Get_Cnt, Get_Time,
 * Get_Cash or Get_Price.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cure_Injury_List_Item : Mgr
{
	[SerializeField] SUI			m_sUI;		
	public EArmyType				m_eArmy;
	public int						m_nLV;

	private NoParamDelegate			m_ValueChangeCB;

	private Build_Info				m_pBuild;
	//===============================

	//===============================
	public void Set_Data(Build_Info pBuild, EArmyType eArmy, int nLV, NoParamDelegate cb)
	{
		m_pBuild			= pBuild;
		m_eArmy				= eArmy;
		m_nLV				= nLV;

		Set_UI();

		// The callback is assigned only after Set_UI has filled the row, so the initial fill runs
		// before the new callback is in place.
		m_ValueChangeCB		= cb;
	}

	void Set_UI()
	{
		int nIdx						= (int)m_eArmy;
		TArmyData			pArmyData	= m_pTool.m_apArmy[nIdx][m_nLV];
		m_sUI.imgIllust.sprite			= m_pRes.Get_ArmyIllust(pArmyData.byImgIdx);
		m_sUI.txtLV.text				= "Lv." + m_nLV;
		m_sUI.txtName.text				= pArmyData.strName;

		// The upper bound is the injured count, so a unit with no injuries gets a 0..0 range.
		m_sUI.pSlider.maxValue			= m_pUser.m_apArmyCnt[nIdx][m_nLV].m_nInjury;
		m_sUI.pSlider.minValue			= 0;

		m_sUI.txtMax.text				= " / " + m_sUI.pSlider.maxValue;

		// The row starts at the maximum, e.g. 12 injured gives value 12 and input "12".
		Set_Cnt((int)m_sUI.pSlider.maxValue);
	}

	public int Get_Cnt()
	{
		return (int)m_sUI.pSlider.value;
	}

	public int Get_MaxCnt()
	{
		return (int)m_sUI.pSlider.maxValue;
	}

	public int		Get_Time()
	{
		return m_pMula.Get_Cure_Injury_Time(m_pBuild, m_eArmy, m_nLV, (int)m_sUI.pSlider.value);
	}

	public int		Get_Cash()
	{
		return m_pMula.Get_Cure_Injury_Price_Cash(m_pBuild, m_eArmy, m_nLV, (int)m_sUI.pSlider.value);
	}

	public int		Get_Price(EResItem eItem)
	{
		return m_pMula.Get_Cure_Injury_Price(m_eArmy, m_nLV, (int)m_sUI.pSlider.value, eItem);
	}

	void Set_Cnt(int nCnt)
	{
		m_sUI.pSlider.value			= nCnt;
		// The text is read back from the slider after the slider has clamped the value, so
		// Set_Cnt(13) with a max of 12 shows "12".
		m_sUI.pInput.text			= m_sUI.pSlider.value.ToString();
	}

	public void	Set_CntMax()
	{
		m_sUI.pInput.text			= Get_MaxCnt().ToString();
	}

	public void	Set_CntZero()
	{
		m_sUI.pInput.text			= "0";
	}
	//===============================

	//===============================
	public void SliderChange()
	{
		Set_Cnt(((int)m_sUI.pSlider.value));

		if(m_ValueChangeCB != null)
		{
			m_ValueChangeCB();
		}
	}

	public void	OnValueChanged_InputField()
	{
		// A cleared or partial field is left as typed; Value_ChangeEnd settles it.
		int nCnt;
		if (int.TryParse(m_sUI.pInput.text, out nCnt))
			Set_Cnt(nCnt);

		if(m_ValueChangeCB != null)
		{
			m_ValueChangeCB();
		}
	}

	public void	Value_ChangeEnd()
	{
		double dVal;
		// A failed parse leaves dVal at 0, so an emptied field settles to 0; "5.7" is accepted,
		// then truncated to 5 after clamping.
		double.TryParse(m_sUI.pInput.text, out dVal);
		Set_Cnt((int)Mathf.Clamp((float)dVal, m_sUI.pSlider.minValue, m_sUI.pSlider.maxValue));

		if(m_ValueChangeCB != null)
		{
			m_ValueChangeCB();
		}
	}

	public void	UpBtn()
	{
		// The slider clamps the value, so pressing up at the maximum keeps it there, but the
		// callback still runs.
		Set_Cnt((int)m_sUI.pSlider.value + 1);

		if(m_ValueChangeCB != null)
		{
			m_ValueChangeCB();
		}
	}

	public void DownBtn()
	{
		Set_Cnt((int)m_sUI.pSlider.value - 1);

		if(m_ValueChangeCB != null)
		{
			m_ValueChangeCB();
		}
	}
	//===============================

	//===============================
	[System.Serializable]
	struct SUI
	{
		public Image		imgIllust;
		public Text			txtLV;
		public Text			txtName;
		public InputField	pInput;
		public Text			txtMax;
		public Slider		pSlider;
	}
	//===============================
}
