/*
 * Lets the user type a new name, prefilled with the current one. It decides whether to pay with
 * cash or with owned expendable item 6, and shop entry 160 supplies the title, price and icon. The
 * icon and the count label are centered as a pair. After Yes, the caller reads IS_Cash and
 * Get_Name.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Name_Change : Mgr, IMsgEvent {
	
	[System.Serializable]
	public struct SBtn {
		public Image imgIcon;
		public Text txtCnt;
		public Text txtPrice;
	}
	
	[System.Serializable]
	public struct SUI {
		public Text txtTitle;
		public InputField pInput;
		public SBtn sBtn;
	}
	
	[SerializeField]
	SUI m_sUI;
	private bool m_bCash;
	
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		Bag_Item_Data pItem = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 6);
 
		// Fixed index 160, so m_apShop must have at least 161 entries.
		TShopData pShop = m_pTool.m_apShop[160];
		m_sUI.txtTitle.text = pShop.strName;
		m_sUI.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.NAME_CHANGE);
		m_sUI.pInput.text = m_pUser.m_strName;
		// nMsgNo 1 forces cash. Any other number uses the item, unless the user holds none; then
		// it falls back to cash. So m_bCash being false guarantees pItem is non-null with a count
		// of at least 1, which the else branch below relies on.
		m_bCash = 1 == nMsgNo ? true : false;
		if(false == m_bCash) {
			if(null == pItem || pItem.m_nCnt < 1) {
				m_bCash = true;
			}
		}
		
		int nCnt = 0;
		if(m_bCash) {
			m_sUI.sBtn.txtPrice.text = new StringBuilder().AppendFormat("</AC> {0}", pShop.nPrice).ToString();
			// Red marks a price above total cash, but nothing here blocks the confirm.
			m_sUI.sBtn.txtPrice.color = pShop.nPrice > m_pUser.Get_TotalCash() ? Color.red : Color.white;
		}else {
			nCnt = pItem.m_nCnt;
			m_sUI.sBtn.txtPrice.text = m_pStr.Get_InterMsg(378);
		}
		m_sUI.sBtn.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pShop.nIcon);
		m_sUI.sBtn.imgIcon.SetNativeSize();
		
		m_sUI.sBtn.txtCnt.text = new StringBuilder().AppendFormat("{0} x{1}", pShop.strName, nCnt).ToString();
		// Same centering rule as the item-use popup. An icon 40 wide with a label 100 wide at
		// scale 1 gives (20 + 100 + 5) * 0.5 = 62.5, so the icon moves to x = -62.5.
		float fHalf = m_sUI.sBtn.imgIcon.rectTransform.sizeDelta.x * 0.5f + m_sUI.sBtn.txtCnt.preferredWidth * m_sUI.sBtn.txtCnt.rectTransform.localScale.x + 5.0f;
		fHalf *= m_sUI.sBtn.imgIcon.rectTransform.localScale.x * 0.5f;
		Vector2 vecPos = m_sUI.sBtn.imgIcon.rectTransform.anchoredPosition;
		vecPos.x = -fHalf;
		m_sUI.sBtn.imgIcon.rectTransform.anchoredPosition = vecPos;
		
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Reports the payment path chosen in Set_Active.
	/// </summary>
	public bool IS_Cash() { return m_bCash; }
	
	public string Get_Name() {
		return m_sUI.pInput.text;
	}
	
	public void YesBtn() {
		m_pMsg.YesBtn();
	}
}
