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
		switch(m_pData.eRes)
		{
			case EResItem.FOOD:
				m_sUI.ptxtTax.text	= string.Format("</F> {0}", m_pUtil.CommaValue(m_pData.lTax));
				break;
			case EResItem.WOOD:
				m_sUI.ptxtTax.text	= string.Format("</W> {0}", m_pUtil.CommaValue(m_pData.lTax));
				break;
			case EResItem.STONE:
				m_sUI.ptxtTax.text	= string.Format("</S> {0}", m_pUtil.CommaValue(m_pData.lTax));
				break;
			case EResItem.IRON:
				m_sUI.ptxtTax.text	= string.Format("</I> {0}", m_pUtil.CommaValue(m_pData.lTax));
				break;
			case EResItem.REVERT_CASHPOINT:
				m_sUI.ptxtTax.text	= string.Format("</C> {0}", m_pUtil.CommaValue(m_pData.lTax));
				break;
		}
	}
	#endregion
}
