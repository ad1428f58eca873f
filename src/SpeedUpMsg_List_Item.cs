/*
 * Shows one bag item as a choice with its icon, count and name. Set_Data stores the item and
 * callback and clears the highlight. SelectBtn passes this row to the callback, so the callback
 * must not be null, and the caller can read m_pBag and call Set_Select.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpMsg_List_Item : Mgr {
	[SerializeField]
	private SUI m_sUI;

	public Bag_Item_Data m_pBag;
	private OneParamDelegate m_pCB;

	[System.Serializable]
	private struct SUI {
		public Image imgIcon;
		public Text txtCnt;
		public Text txtName;
		public GameObject objSelect;
	}

	public void Set_Data(Bag_Item_Data pBag, OneParamDelegate pCB) {
		m_pBag = pBag;
		m_pCB = pCB;
		Set_UI();

		Set_Select(false);
	}

	private void Set_UI() {
		m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_pBag.m_pShop.nIcon);
		m_sUI.imgIcon.SetNativeSize();

		m_sUI.txtCnt.text = new StringBuilder().AppendFormat("x {0}", m_pBag.m_nCnt).ToString();
		m_sUI.txtName.text = m_pBag.m_pShop.strName;
	}

	public void Set_Select(bool bSelect) { m_sUI.objSelect.SetActive(bSelect); }

	public void SelectBtn() { m_pCB(this); }
}
