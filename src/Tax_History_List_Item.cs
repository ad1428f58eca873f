using UnityEngine;
using UnityEngine.UI;

public class Tax_History_List_Item : Mgr
{
	[System.Serializable]
	struct SUI
	{
		public Text txtTime;			//시간
		public Text txtName;			//이름
		public Text txtTaxLabel;		//세금 라벨
		public CustomText ptxtTax;		//세금
	}
	[SerializeField]
	SUI m_sUI;

	Taxrate_History_Data m_pData;

	#region Public Function
	public void Set_Data( Taxrate_History_Data pHistory )
	{
		m_pData			= pHistory;
		Set_UI();
	}

	/// <summary>
	/// Log row of the guild tax screen (Inter_Taxrate_History); bView is always true there.
	/// </summary>
	public void Set_Data( Taxrate_History_Data pHistory, bool bView )
	{
		Set_Data(pHistory);
	}

	/// <summary>
	/// Penalty row: no time or name, only the amount in the current tax resource.
	/// </summary>
	public void Set_Penalty_Data( EResItem eRes, long lPenalty )
	{
		m_pData			= null;
		m_sUI.txtTime.text			= string.Empty;
		m_sUI.txtName.text			= string.Empty;
		Set_UI_Language();
		string strTax = Get_TaxText(eRes, lPenalty);
		if(strTax != null)
			m_sUI.ptxtTax.text	= strTax;
	}

	/// <summary>
	/// Refreshes the fixed label after a language change.
	/// </summary>
	public void Set_UI_Language()
	{
		m_sUI.txtTaxLabel.text		= m_pStr.Get_InterMsg(270);
	}
	#endregion

	#region UI Function
	void Set_UI()
	{
		m_sUI.txtTime.text			= m_pStr.Get_Time(m_pData.pTime);
		m_sUI.txtName.text			= m_pData.strName;
		// Message 270 is the label placed in front of the tax amount.
		m_sUI.txtTaxLabel.text		= m_pStr.Get_InterMsg(270);

		// The tag before the amount picks the resource shown by CustomText. Resource types not
		// listed here leave the old text unchanged.
		string strTax = Get_TaxText(m_pData.eRes, m_pData.lTax);
		if(strTax != null)
			m_sUI.ptxtTax.text	= strTax;
	}

	string Get_TaxText(EResItem eRes, long lTax)
	{
		switch(eRes)
		{
			case EResItem.FOOD:				return string.Format("</F> {0}", m_pUtil.CommaValue(lTax));
			case EResItem.WOOD:				return string.Format("</W> {0}", m_pUtil.CommaValue(lTax));
			case EResItem.STONE:			return string.Format("</S> {0}", m_pUtil.CommaValue(lTax));
			case EResItem.IRON:				return string.Format("</I> {0}", m_pUtil.CommaValue(lTax));
			case EResItem.REVERT_CASHPOINT:	return string.Format("</C> {0}", m_pUtil.CommaValue(lTax));
		}
		return null;
	}
	#endregion
}
