/*
 * Shows a confirm popup for using or buying one item. Set_Active unpacks the item kind, index,
 * shop index and cash flag, fills the message text, and then calls Set_UI to configure the single
 * button. If the user holds the item, the button offers to use it. Otherwise it shows the shop
 * price, or it turns gray and disabled. Yes and No forward to the message manager.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Item_Use_2 : Mgr, IMsgEvent {
	
	[System.Serializable]
	public struct SBtn {
		public Image imgBg;
		public Image imgIcon;
		public Text txtCnt;
		public Text txtPrice;
	}
	
	
	[SerializeField]
	private CustomText m_pTxtMsg;
	[SerializeField]
	private SBtn m_sBtn;
	
	private EItemKind m_eKind;
	private int m_nIdx;
	private int m_nShopIdx;
	private bool m_bCash;
	
	/// <summary>
	/// Slots 0 to 3 are unboxed directly, so they must hold an EItemKind, two ints and a bool. The
	/// whole array is also passed on for the message text.
	/// </summary>
	public void Set_Active(int nMsgNo, object[] aobjValue) {
		m_eKind = (EItemKind)aobjValue[0];
		m_nIdx = (int)aobjValue[1];
		m_nShopIdx = (int)aobjValue[2];
		m_bCash = (bool)aobjValue[3];
	
		m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);
		Set_UI();
		gameObject.SetActive(true);
	}
	
	private void Set_UI() {
		// For NONE, m_nIdx is the cash amount asked for, not an item index.
		if(EItemKind.NONE == m_eKind) {
			m_sBtn.imgIcon.gameObject.SetActive(false);
			m_sBtn.txtCnt.gameObject.SetActive(false);
			
			// An equal amount counts as enough. Asking for 100 with exactly 100 total cash enables
			// the button.
			bool bEnough = m_nIdx <= m_pUser.Get_TotalCash();
			m_sBtn.imgBg.GetComponent<Button>().enabled = bEnough;
			m_sBtn.txtPrice.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(m_nIdx)).ToString();
			m_sBtn.txtPrice.color = bEnough ? Color.white : Color.red;
			m_sBtn.imgBg.material = bEnough ? null : m_pRes.m_matGray;
		}else {
			m_sBtn.imgIcon.gameObject.SetActive(true);
			m_sBtn.txtCnt.gameObject.SetActive(true);
			
			Bag_Item_Data data_ = m_pUser.Search_Item(m_eKind, m_nIdx);
			// m_nShopIdx indexes m_apShop directly, so it must be a valid position in that array.
			TShopData tData = m_pTool.m_apShop[m_nShopIdx];
			
			int nCnt = 0;
			// Owned items are offered for use only when the caller did not ask for cash. When
			// m_bCash is true, the shop branch runs even if the bag holds some, and nCnt stays 0,
			// so the label reads x0.
			if(m_bCash == false && null != data_ && data_.m_nCnt > 0) {
				nCnt = data_.m_nCnt;
				m_sBtn.imgBg.GetComponent<Button>().enabled = true;
				m_sBtn.imgBg.material = null;
				m_sBtn.txtPrice.text = m_pStr.Get_InterMsg(378);
			}
			else {
				// Only visible shop entries priced below the MONEY price type can be bought here;
				// anything else stays disabled.
				if(tData.bView && tData.ePriceType < EPriceType.MONEY) {
					m_sBtn.imgBg.GetComponent<Button>().enabled = true;
					m_sBtn.imgBg.material = null;
					m_sBtn.txtPrice.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(tData.nPrice)).ToString();
					// The button stays enabled even when the price is above total cash. Only the
					// price text turns red.
					m_sBtn.txtPrice.color = tData.nPrice > m_pUser.Get_TotalCash() ? Color.red : Color.white;
				}else {
					m_sBtn.imgBg.GetComponent<Button>().enabled = false;
					m_sBtn.imgBg.material = m_pRes.m_matGray;
					m_sBtn.txtPrice.text = m_pStr.Get_InterMsg(378);
				}
			}
			
			m_sBtn.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, tData.nIcon);
			m_sBtn.imgIcon.SetNativeSize();
			
			m_sBtn.txtCnt.text = new StringBuilder().AppendFormat("{0} x{1}", tData.strName, nCnt).ToString();
			// Moves the icon left so the icon and label sit centered together. For an icon 40
			// wide, a label 100 wide and both scales at 1: 40 * 0.5 + 100 + 5 = 125, then 125 *
			// 0.5 = 62.5, so x becomes -62.5.
			float fHalf = m_sBtn.imgIcon.rectTransform.sizeDelta.x * 0.5f + m_sBtn.txtCnt.preferredWidth * m_sBtn.txtCnt.rectTransform.localScale.x + 5.0f;
			fHalf *= m_sBtn.imgIcon.rectTransform.localScale.x * 0.5f;
			Vector2 vecPos = m_sBtn.imgIcon.rectTransform.anchoredPosition;
			vecPos.x = -fHalf;
			m_sBtn.imgIcon.rectTransform.anchoredPosition = vecPos;
		}
	}
	
	public void YesBtn() {
		m_pMsg.YesBtn();
	}
	
	public void NoBtn() {
		m_pMsg.NoBtn();
	}
}
