/*
 * Lets the player choose how many of a bag item to use. Set_Active reads the Bag_Item_Data, sets
 * the slider maximum to the shop's one-use limit, then sets the start count through m_nCnt before
 * Set_UI picks the plain or count-select layout. The slider, the input field and the up and down
 * buttons all write through m_nCnt, which clamps the value and keeps the slider and field in step.
 * YesBtn and NoBtn forward to the message manager.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_ItemUse : Mgr, IMsgEvent {

	//================< Unity Editor Setting >
#region Private Variable Unity Editor

	public SUI			m_sUI;

	[System.Serializable]
	public struct SUI {
		public		Text		txtName;
		public		Text		txtBtnUse;

		public		SInfo		sNormal;
		public		SInfo		sSelectCnt;
	};

	[System.Serializable]
	public struct SInfo {
		public		GameObject		objActive;
		public		Image			imgIcon;
		public		CustomText		ptxtInfo;
		public		Slider			sliCnt;
		public		InputField		pInput;
	};

#endregion

	//================< Public Variables >
	public int m_nCnt {
		get { return m_nValue; }
		// Clamps to 1 and then to the slider maximum, so with a maximum of 5 an input of 9 becomes
		// 5 and 0 becomes 1. The slider and field are updated only when the item stack holds more
		// than one.
		set {
			m_nValue				= value;
			if( m_nValue < 1 ) {
				m_nValue			= 1;
			}
			if( m_nValue > m_sUI.sSelectCnt.sliCnt.maxValue ) {
				m_nValue			= (int)m_sUI.sSelectCnt.sliCnt.maxValue;
			}
			if( m_pItem.m_nCnt > 1 ) {
				m_sUI.sSelectCnt.sliCnt.value		= m_nValue;
				m_sUI.sSelectCnt.pInput.text	= new StringBuilder( string.Empty ).Append( m_nValue ).ToString();
			}
		}
	}

	//================< Private Variables >
	private Bag_Item_Data		m_pItem;
	private int					m_nValue;

	//================< Public Members >
#region Public Functions
	public int Get_UseMaxCnt() {
		return m_pItem.m_pShop.Get_OneUseMaxCnt( m_pItem.m_nCnt );
	}

	public void Set_Active( int nMsgNo, object[] aobjValue ) {

		m_pItem								= (Bag_Item_Data)aobjValue[(int)EMsgItemUse.BAG_DATA];

		// The maximum is set before m_nCnt is assigned, so the clamp uses this item's limit.
		m_sUI.sSelectCnt.sliCnt.maxValue	= Get_UseMaxCnt();
		m_sUI.sSelectCnt.sliCnt.minValue	= 1;

		// The COUNT value is optional, and without it the count starts at 1.
		if( aobjValue.Length > (int)EMsgItemUse.COUNT ) {
			m_nCnt							= (int)aobjValue[(int)EMsgItemUse.COUNT];
		} else {
			m_nCnt							= 1;
		}

		Set_UI();

		this.gameObject.SetActive( true );
	}

	private void Set_UI() {
		m_sUI.txtName.text					= m_pItem.m_pShop.strName;
		if( m_sUI.sSelectCnt.pInput.placeholder != null ) {
			m_sUI.sSelectCnt.pInput.placeholder.GetComponent< Text >().text		= m_pStr.Get_InputHideText( EInputTextMode.CNT );
		}

		// A maximum below 2 shows the plain layout, which has no count controls.
		if( m_sUI.sSelectCnt.sliCnt.maxValue < 2 ) {
			m_sUI.sNormal.objActive.SetActive( true );
			m_sUI.sSelectCnt.objActive.SetActive( false );
			m_sUI.sNormal.imgIcon.sprite		= m_pRes.Get_Icon( EIcon.SHOP_USERSKILL, m_pItem.m_pShop.nIcon );
			m_sUI.sNormal.imgIcon.SetNativeSize();
			m_sUI.sNormal.ptxtInfo.text			= m_pItem.m_pShop.strInfo;
		} else {
			m_sUI.sNormal.objActive.SetActive( false );
			m_sUI.sSelectCnt.objActive.SetActive( true );
			m_sUI.sSelectCnt.imgIcon.sprite		= m_pRes.Get_Icon( EIcon.SHOP_USERSKILL, m_pItem.m_pShop.nIcon );
			m_sUI.sSelectCnt.imgIcon.SetNativeSize();
			m_sUI.sSelectCnt.ptxtInfo.text		= m_pItem.m_pShop.strInfo;
		}
		m_sUI.txtBtnUse.text				= m_pStr.Get_InterMsg( 378 );		// 사용
	}

	public void YesBtn() {
		m_pMsg.YesBtn();
	}

	public void NoBtn() {
		m_pMsg.NoBtn();
	}

	public void OnValueChanged_Slider() {
		m_nCnt					= (int)m_sUI.sSelectCnt.sliCnt.value;
	}

	public void OnValueChanged_InputField() {
		int nValue;
		// Text that does not parse as an int is ignored and keeps the previous count.
		if( int.TryParse( m_sUI.sSelectCnt.pInput.text, out nValue ) ) {
			m_nCnt				= nValue;
		}
	}

	public void Value_ChangeEnd() {
		int nValue;
		if( int.TryParse( m_sUI.sSelectCnt.pInput.text, out nValue ) ) {
			m_nCnt				= nValue;
		}
	}

	public void UpBtn() {
		// The increment goes through the setter, so repeated presses stop at the slider maximum;
		// DownBtn likewise stops at 1.
		m_nCnt++;
	}

	public void DownBtn() {
		m_nCnt--;
	}

#endregion


}
