/*
 * Fills one row of a port shop list from a Port_Shop_Item and runs its buy or sell request.
 * Set_Data stores the item and picks a layout from the parity of m_nMode: even values build the
 * buy view and odd values build the sell view. Set_BtnBG enables the button only while m_nMode / 2
 * is 0. After the server confirms a trade, m_nMode rises by 2, which keeps the layout and locks
 * the row. SelectBtn routes a click to BuyItem for mode 0 and SellItem for mode 1, and ignores any
 * other mode.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Port_Shop_List_Item : Mgr
{
	/// <summary>
	/// Discounted price layout: the full price text sits beside the cash amount actually charged.
	/// </summary>
	[ Serializable]
	private struct SDisLabel
	{
		public GameObject		objActive;
		public CustomText		ptxtPrice;
		public CustomText		ptxtDis;
	}
	[ Serializable]
	private struct SPriceLabel
	{
		public GameObject		objActive;
		public CustomText		ptxtPrice;
	}
	[ Serializable]
	private struct SUI
	{
		public Image			imgIcon;
		public Text				txtCnt;
		public Text				txtName;
		public Text				txtInfo;
		public Button			btnBuy;
		public SDisLabel		sDis;
		public SPriceLabel		sPrice;
		public Text				txtBtnLabel;
	}
	[ SerializeField ]
	private SUI					m_sUI;

	/// <summary>
	/// Row model shared by every method here; BuyItem and SellItem change its m_nMode in place
	/// after a successful trade.
	/// </summary>
	private Port_Shop_Item		m_pItem;

	/// <summary>
	/// Must be called before SelectBtn, because every other method dereferences m_pItem. Example:
	/// mode 1 gives 1 % 2 = 1, so the sell view is used.
	/// </summary>
	public void Set_Data ( Port_Shop_Item pSellItem )
	{
		m_pItem		= pSellItem;

		if ( ( m_pItem.m_nMode % 2 ) == 0 )	Set_BuyUI ();
		else								Set_SellUI ();
	}

	private void Set_BuyUI ()
	{
		// m_nIdx indexes the tool's port shop table in buy mode, but in sell mode it is a resource
		// index.
		TPortShopData	tData		= m_pTool.m_apPortShop[m_pItem.m_nIdx];
		TShopData		tShopData	= tData.pTShop;
		m_sUI.imgIcon.sprite		= m_pRes.Get_Icon ( EIcon.SHOP_USERSKILL, tShopData.nIcon );
		m_sUI.imgIcon.SetNativeSize ();
		m_sUI.txtName.text		= tShopData.strName;
		m_sUI.txtInfo.text		= tShopData.strInfo;
		m_sUI.txtCnt.text		= new StringBuilder().AppendFormat ( "x{0}", tData.nCnt ).ToString ();
		m_sUI.txtInfo.color		= Color.white;

		Set_BtnBG ();
		m_sUI.txtBtnLabel.text	= m_pStr.Get_InterMsg ( 329 );

		if ( m_pItem.m_bCash == true )
		{
			// When the cash cost matches unit price times count, only the plain price label
			// is shown; when they differ, the discount label pair is shown instead.
			if ( ( tShopData.nPrice * tData.nCnt ) == tData.nCash )
			{
				m_sUI.sDis.objActive.SetActive ( false );
				m_sUI.sPrice.objActive.SetActive ( true );
				m_sUI.sPrice.ptxtPrice.text		= new StringBuilder ().AppendFormat ( "</AC> {0}", m_pUtil.CommaValue ( tData.nCash ) ).ToString ();
				// The amount turns red when total cash is below the cost, using the same test that
				// BuyItem applies before it asks to confirm.
				m_sUI.sPrice.ptxtPrice.color	= ( m_pUser.Get_TotalCash () < tData.nCash ) ? Color.red : Color.white;
			}
			else
			{
				m_sUI.sDis.objActive.SetActive ( true );
				m_sUI.sPrice.objActive.SetActive ( false );
				m_sUI.sDis.ptxtPrice.text	= tShopData.Get_Price ( tData.nCnt );
				m_sUI.sDis.ptxtDis.text		= new StringBuilder ().AppendFormat ( "</AC> {0}", m_pUtil.CommaValue ( tData.nCash ) ).ToString ();
				m_sUI.sDis.ptxtDis.color	= ( m_pUser.Get_TotalCash () < tData.nCash ) ? Color.red : Color.white;
			}
		}
		else
		{
			m_sUI.sDis.objActive.SetActive ( false );
			m_sUI.sPrice.objActive.SetActive ( true );
			m_sUI.sPrice.ptxtPrice.text		= new StringBuilder ().AppendFormat ( "</SIL> {0}", m_pUtil.CommaValue ( tData.nPrice ) ).ToString ();
			// Non-cash purchases compare nPrice against resource slot 7, which is the slot that
			// the buy and sell responses overwrite.
			m_sUI.sPrice.ptxtPrice.color	= ( m_pUser.m_alRes[7] < tData.nPrice ) ? Color.red : Color.white;
		}
	}
	private void Set_SellUI ()
	{
		m_sUI.imgIcon.sprite		= m_pRes.Get_ItemKindIcon ( EItemKind.RESITEM, m_pItem.m_nIdx );
		m_sUI.imgIcon.SetNativeSize ();
		// The display name comes from the message table, offset by one from the resource index.
		m_sUI.txtName.text		= m_pStr.Get_InterMsg ( 1 + m_pItem.m_nIdx );
		m_sUI.txtCnt.text		= string.Empty;
		m_sUI.txtInfo.text		= new StringBuilder().AppendFormat ( "x{0}", m_pUtil.CommaValue ( m_pItem.m_nCnt ) ).ToString ();
		// Red marks a shortfall. SellItem blocks on the same comparison and offers a route to top
		// up.
		m_sUI.txtInfo.color		= ( m_pUser.m_alRes[m_pItem.m_nIdx] < m_pItem.m_nCnt ) ? Color.red : Color.white;

		Set_BtnBG ();
		m_sUI.txtBtnLabel.text	= m_pStr.Get_InterMsg ( 330 );

		m_sUI.sDis.objActive.SetActive ( false );
		m_sUI.sPrice.objActive.SetActive ( true );
		m_sUI.sPrice.ptxtPrice.text		= new StringBuilder ().AppendFormat ( "</SIL> {0}", m_pItem.m_nPrice ).ToString ();
		m_sUI.sPrice.ptxtPrice.color	= Color.white;
	}

	private void Set_BtnBG ()
	{
		// Mode 0 or 1 gives 0 and enables the button. Mode 2 or 3 gives 1 and disables it, and the
		// gray material then marks the row as used.
		m_sUI.btnBuy.enabled				= ( ( m_pItem.m_nMode / 2 ) == 0 );
		Image		imgBtn					= m_sUI.btnBuy.GetComponent<Image>();
		imgBtn.material						= ( m_sUI.btnBuy.enabled ) ? null : m_pRes.m_matGray;
	}

	public void SelectBtn ()
	{
		// Rows already traded, with mode 2 or higher, do nothing.
		if ( m_pItem.m_nMode > 1 )	return;
		if ( m_pItem.m_nMode == 0 )	BuyItem ();
		else						SellItem ();
	}

	private void BuyItem ()
	{
		TPortShopData	tData		= m_pTool.m_apPortShop[m_pItem.m_nIdx];

		object[] 		aobjMsg		= new object[2];
		if ( m_pItem.m_bCash == true )
		{
			// Not enough cash: a popup offers to jump to the cash item list instead of asking to
			// confirm the purchase.
			if ( m_pUser.Get_TotalCash () < tData.nCash )
			{
				object[]	aobjLack	= new object[1] { m_pStr.Get_InterMsg ( 5 ) };
				m_pMsg.Set_Msg ( EMsgPopup.Msg_Move_ResBuy, 6, aobjLack, delegate ( EMsgBtn eBtn2, object objMsg2 )
																		{
																			if ( eBtn2 == EMsgBtn.YES )	m_pInter.State_Change ( EInterState.Inter_Cash_ItemList, false );
																		} );
				return;
			}
			aobjMsg[0]			= new StringBuilder().AppendFormat ( "</AC> x {0}", m_pUtil.CommaValue ( tData.nCash ) ).ToString ();
		}
		else
		{
			// Not enough of resource slot 7: the row plays a sound and shows a center message, and
			// no request is sent.
			if ( m_pUser.m_alRes[7] < tData.nPrice )
			{
				m_pSnd.PlayEffSound ( 1 );
				m_pMsg.Set_CenterMsg ( m_pStr.Get_CenterMsg ( 101 ) );
				return;
			}
			aobjMsg[0]			= new StringBuilder().AppendFormat ( "</SIL> x {0}", m_pUtil.CommaValue ( tData.nPrice ) ).ToString ();
		}
		TShopData		tShopData	= tData.pTShop;
		aobjMsg[1]				= tShopData.strName;
		// The purchase request goes out only after the user answers YES. The request sends the
		// item's m_nPos, not m_nIdx.
		m_pMsg.Set_Msg ( EMsgPopup.Msg_YN, 80, aobjMsg, delegate ( EMsgBtn eBtn, object objMsg )
														{
															if ( eBtn != EMsgBtn.YES )	return;

															object[]		aobj	= new object[1] { m_pItem.m_nPos };
															m_pNet.PushCmd ( EProtocol.REQ_PORT_SHOP_BUY, true, aobj, delegate ( NetData data, ushort ushOutCode )
																														{
																															// Any nonzero out code shows the generic error and
																															// leaves the row unchanged.
																															if ( ushOutCode != 0 )
																															{
																																m_pNet.Start_ErrorMsg_Base ( null );
																																return;
																															}

																															m_pSnd.PlayEffSound ( 3 );
																															// The reads must follow the response layout in this
																															// order: the Int32 for slot 7, then bag items, then
																															// cash.
																															m_pUser.m_alRes[7]		= data.m_pData.ReadInt32 ();
																															m_pUser.Set_Bag_Item_Data ( data.m_pData );
																															m_pUser.Load_Cash ( data.m_pData );
																															// Adding 2 keeps the buy parity but makes m_nMode /
																															// 2 nonzero, so the following Set_BtnBG grays out
																															// the button.
																															m_pItem.m_nMode			+= 2;
																															Set_BtnBG ();
																														} );
														} );
	}
	private void SellItem ()
	{
		if ( m_pUser.m_alRes[m_pItem.m_nIdx] < m_pItem.m_nCnt )
		{
			object[]		aobjMsg		= new object[1] { m_pStr.Get_InterMsg ( 1 + m_pItem.m_nIdx ) };
			m_pMsg.Set_Msg ( EMsgPopup.Msg_Move_ResBuy, 6, aobjMsg, delegate ( EMsgBtn eBtn, object objMsg )
																	{
																		if ( eBtn != EMsgBtn.YES )	return;
																		m_pInter.State_Change ( EInterState.Inter_Res_ItemList, false );
																		Inter_Res_ItemList	pResList	= m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>();
																		// The shortfall is passed on to the resource list.
																		// Example: needing 50 while holding 20 gives 30.
																		long				lCnt		= m_pItem.m_nCnt - m_pUser.m_alRes[m_pItem.m_nIdx];
																		pResList.Set_ItemList ( m_pItem.m_nIdx, lCnt );
																		pResList.List_ChangeBtn ( m_pItem.m_nIdx );
																		Set_SellUI ();
																		m_pInter.Reset_UI ();
																	} );
			return;
		}
		
		object[]		aobj		= new object[1] { m_pItem.m_nPos };
		m_pNet.PushCmd ( EProtocol.REQ_PORT_SHOP_SELL, true, aobj, delegate ( NetData data, ushort ushOutCode )
		{
			if ( ushOutCode != 0 )
			{
				m_pNet.Start_ErrorMsg_Base ( null );
				return;
			}
			
			m_pSnd.PlayEffSound ( 3 );
			// The response holds an Int32 for slot 7, then an Int64 for the sold resource's new
			// amount, read in that order.
			m_pUser.m_alRes[7]						= data.m_pData.ReadInt32 ();
			m_pUser.m_alRes[m_pItem.m_nIdx]			= data.m_pData.ReadInt64 ();
			m_pItem.m_nMode			+= 2;
			Set_SellUI ();
			m_pInter.Reset_UI ();
		} );
	}
}
