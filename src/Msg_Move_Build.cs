/*
 * Asks the user to confirm an action tied to expendable item 5. Set_Active finds that item's shop
 * entry, then checks the bag. When the user owns some, it shows the owned count; otherwise it
 * shows a price with a count of zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Move_Build : Mgr, IMsgEvent {
	[System.Serializable]
	private struct SIcon {
		public Image imgIcon;
		public Text txtCnt;
	}
	
	[System.Serializable]
	private struct SUI {
		public SIcon sIcon;
		public Text txtMsg;
		public CustomText ptxtPrice;
 	}
	
	[SerializeField]
	private SUI m_sUI;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_sUI.txtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);
 		
		TShopData pShop = null;
		int nIdx = m_pTool.m_apShop.Length-1;
		// Scans from the last shop entry down to the first. If nothing matches, the loop ends with
		// nIdx at -1 and pShop holding entry 0.
		for(; nIdx > -1; nIdx--) {
			pShop = m_pTool.m_apShop[nIdx];
			if(EItemKind.EXPENDABILITYITEM == pShop.eKind && 5 == pShop.nGetIdx)
				break;
		}

		Bag_Item_Data pItem = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 5);
		
		// Only a missing bag entry counts as not owned. Any existing entry hides the price and
		// shows its own count and its own shop icon.
		if(pItem == null) {
			m_sUI.sIcon.imgIcon.gameObject.SetActive(true);
			m_sUI.ptxtPrice.gameObject.SetActive(true);
			
			m_sUI.sIcon.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pShop.nIcon);
			m_sUI.sIcon.txtCnt.text = new StringBuilder().AppendFormat("x{0}", 0).ToString();
			
			// With no matching shop entry, a fixed price text is used instead of Get_Price.
			if(nIdx < 0) {
				m_sUI.ptxtPrice.text = "</AC> x 300";
			}else {
				m_sUI.ptxtPrice.text = pShop.Get_Price(1);
			}
		}else {
			m_sUI.sIcon.imgIcon.gameObject.SetActive(true);
			m_sUI.ptxtPrice.gameObject.SetActive(false);

			m_sUI.sIcon.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pItem.m_pShop.nIcon);
			m_sUI.sIcon.txtCnt.text = new StringBuilder().AppendFormat("x{0}", pItem.m_nCnt).ToString();
		}
		
		
		gameObject.SetActive(true);
	}
	
	public void YesBtn() {
		m_pMsg.YesBtn();
	}
	
	public void NoBtn() {
		m_pMsg.NoBtn();
	}
}
