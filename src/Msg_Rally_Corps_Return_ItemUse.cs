/*
 * Popup for returning a rallied corps by using an item. Set_Active stores the corps from the first
 * argument, sets the message text and calls Set_UI before showing itself. Set_UI picks the title
 * from the corps slot and owner, looks up the item in the bag and its shop entry, and sets the
 * single button's state. ItemUse then asks the matching user corps to return and closes the popup
 * when the request answers.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Rally_Corps_Return_ItemUse : Mgr, IMsgEvent
{
	[Serializable]
	public struct SBtn
	{
		public Image imgBg;

		public Image imgIcon;

		public Text txtCnt;

		public Text txtPrice;

		/// <summary>
		/// Filled at run time by Set_UI rather than in the inspector; ItemUse reads pShop and pBag.
		/// </summary>
		[HideInInspector]
		public TShopData pShop;

		[HideInInspector]
		public Bag_Item_Data pBag;

		[HideInInspector]
		public EExpendabilityItem eIdx;
	}

	[SerializeField]
	private Text m_txtTitle;

	[SerializeField]
	private CustomText m_pTxtMsg;

	[SerializeField]
	private Msg_Rally_Corps_Return_ItemUse.SBtn m_asBtn;

	private WorldObj_Corps pCorps;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		this.pCorps = (WorldObj_Corps)aobjValue[0];
		this.m_pTxtMsg.text = new StringBuilder().AppendFormat(this.m_pStr.Get_CenterMsg(43), new object[0]).ToString();
		this.Set_UI();
		base.gameObject.SetActive(true);
	}

	private void Set_UI()
	{
		// An m_nPos below 10 is a slot in m_pUser.m_apCorps; the corps name is prefixed only when
		// the player owns the corps.
		if (this.pCorps.m_pData.m_nPos < 10)
		{
			if (this.pCorps.m_pData.lUID == this.m_pUser.m_lUID)
			{
				this.m_txtTitle.text = new StringBuilder().AppendFormat("[{0}] {1}", this.m_pUser.m_apCorps[this.pCorps.m_pData.m_nPos].Get_Name(), this.m_pStr.Get_InterMsg(393)).ToString();
			}
			else
			{
				this.m_txtTitle.text = this.m_pStr.Get_InterMsg(393);
			}
		}
		else
		{
			this.m_txtTitle.text = this.m_pStr.Get_InterMsg(394);
		}
		this.m_asBtn.pBag = this.m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 14);
		this.m_asBtn.pShop = this.m_pTool.m_apShop[208];
		int nCnt = 0;
		// Owned items enable the button with text 378. Otherwise a visible shop entry priced below
		// MONEY enables buying, with the price red when it exceeds total cash. Otherwise the
		// button is disabled and grayed.
		if (this.m_asBtn.pBag != null && this.m_asBtn.pBag.m_nCnt > 0)
		{
			nCnt = this.m_asBtn.pBag.m_nCnt;
			this.m_asBtn.imgBg.GetComponent<Button>().enabled = true;
			this.m_asBtn.imgBg.material = null;
			this.m_asBtn.txtPrice.text = this.m_pStr.Get_InterMsg(378);
		}
		else if (this.m_asBtn.pShop.bView && this.m_asBtn.pShop.ePriceType < EPriceType.MONEY)
		{
			this.m_asBtn.imgBg.GetComponent<Button>().enabled = true;
			this.m_asBtn.imgBg.material = null;
			this.m_asBtn.txtPrice.text = new StringBuilder().AppendFormat("{0} {1}", "</AC>", this.m_asBtn.pShop.nPrice).ToString();
			this.m_asBtn.txtPrice.color = ((this.m_asBtn.pShop.nPrice <= this.m_pUser.Get_TotalCash()) ? Color.white : Color.red);
		}
		else
		{
			this.m_asBtn.imgBg.GetComponent<Button>().enabled = false;
			this.m_asBtn.imgBg.material = this.m_pRes.m_matGray;
			this.m_asBtn.txtPrice.text = this.m_pStr.Get_InterMsg(378);
		}
		this.m_asBtn.imgIcon.sprite = this.m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, this.m_asBtn.pShop.nIcon);
		this.m_asBtn.imgIcon.SetNativeSize();
		// nCnt stays 0 when the item would be bought rather than taken from the bag.
		this.m_asBtn.txtCnt.text = new StringBuilder().AppendFormat("{0} x{1}", this.m_asBtn.pShop.strName, nCnt).ToString();
		// Moves the icon left so icon and label sit centred together. Example: icon width 60,
		// label width 100, all scales 1: (30 + 100 + 5) * 1 * 0.5 = 67.5, so the icon goes to x
		// -67.5.
		float num = (this.m_asBtn.imgIcon.rectTransform.sizeDelta.x * 0.5f + this.m_asBtn.txtCnt.preferredWidth * this.m_asBtn.txtCnt.rectTransform.localScale.x + 5f) * this.m_asBtn.imgIcon.rectTransform.localScale.x * 0.5f;
		this.m_asBtn.imgIcon.rectTransform.anchoredPosition = new Vector2(-num, this.m_asBtn.imgIcon.rectTransform.anchoredPosition.y);
	}

	public void ItemUse()
	{
		// A corps outside the player's ten slots cannot be returned here, so the press does
		// nothing.
		if (this.pCorps.m_pData.m_nPos >= 10)
		{
			return;
		}
		// The first argument is 1 when the bag lookup returned null and 2 otherwise; the callback
		// closes the popup with YesBtn whatever code comes back.
		this.m_pUser.m_apCorps[this.pCorps.m_pData.m_nPos].Rally_Return((this.m_asBtn.pBag == null) ? 1 : 2, this.m_asBtn.pShop.nIdx, this.pCorps.m_pData.lUID, delegate(int nCode)
		{
			this.m_pMsg.YesBtn();
		});
	}
}
