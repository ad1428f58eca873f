/*
 * Shows one shop pack card. Set_Active stores the shop index, and every read goes through
 * m_pTShop, which indexes m_pTool.m_apShop with it, so m_nIdx must be set before Set_UI runs.
 * Set_UI shows either the 30-day block or the package block, fills both price buttons and then
 * calls Set_List to stack the contained items vertically. BuyCashBtn checks the use limit and the
 * price before asking for confirmation; UseBuyItem sends the purchase and either resets the
 * interface or redraws this card with a notice. Msg_ItemPack_List and
 * Msg_ItemPack_Package_Item_List reuse this component as cards.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_ItemPack_Item_List : Mgr, IMsgEvent {

	//================< Unity Editor Setting >
#region Private Variable Unity Editor

	[SerializeField]			private SUI					m_sUI;
	/// <summary>
	/// Container for the item rows. Its height is recomputed from the prefab height in Set_List.
	/// </summary>
	[SerializeField]			private RectTransform		m_rtfList;
	[SerializeField]			private RectTransform		m_rtfListPrefab;

	[System.Serializable]
	private struct S30DaysInfoUI {
		public GameObject	objActive;
	};
	[System.Serializable]
	private struct SBtnUI {
		/// <summary>
		/// Slot 0 and slot 1 variants of the button. Set_UI always hides slot 0 and shows slot 1.
		/// </summary>
		public	GameObject[]	aObjActive;
		public	Text[]			atxtPrice;
	};
	[System.Serializable]
	private struct SCashBtnUI {
		public	GameObject[]	aObjActive;
		public	Text[]			atxtPrice;
	};
	[System.Serializable]
	private struct SDisInfo {
		public	GameObject	objActive;
		public	Text		txtRate;
		public	GameObject	objTimeActive;
		public	Text		txtTime;
	};
	[System.Serializable]
	private struct SPackageInfoUI {
		public	GameObject	objActive;
		public	SDisInfo	sDis;
		public	Image		imgIcon;
		public	Text		txtInfo;
	};
	[System.Serializable]
	private struct SUI {
		public	Text			txtName;
		public	GameObject		objBest;
		public	SBtnUI			sBtn;
		public	SCashBtnUI		sCashBtn;
		public	S30DaysInfoUI	s30daysInfo;
		public	SPackageInfoUI	sPackageInfo;
	};

#endregion

	//================< Public Variables >


	//================< Private Variables >
	private int					m_nIdx;



	//================< Public Members >
#region Public Functions

	private TShopData			m_pTShop			{ get { return m_pTool.m_apShop[m_nIdx]; } }
	public void Set_Active( int nMsgNo, object[] aobjValue ) {

		// The IDX slot must hold a boxed int; a missing or non-int value throws here, before
		// anything is drawn.
		m_nIdx	= (int)aobjValue[ (int)EMsgItemListValue.IDX ];

		Set_UI();

		this.gameObject.SetActive( true );
	}



	public void YesBtn() {
		// Passes the shop index to the message manager as the result object.
		m_pMsg.EtcObj((object)m_nIdx);
	}
	public void BuyCashBtn() {

		// Only MONEY_AND_CASHPOINT packs can be bought here. Other price types do nothing, and
		// Set_UI greys and disables this button for them.
		if( m_pTShop.ePriceType == EPriceType.MONEY_AND_CASHPOINT ) {
			object[] objValue	= new object[ (int)EMsgBuy.MAX ];

			long lnMax			= m_pMula.Get_ItemMax( m_pTShop.eKind, m_pTShop.nGetIdx );
			// A one-use maximum of 0 means no more can be bought. A centre message is then built
			// with the item's maximum amount and the purchase stops.
			if( m_pTShop.Get_OneUseMaxCnt( (int)EBuyBtn.BUY ) == 0 ) {
				objValue[ (int)EMsgBuy.NAME ]	= new StringBuilder().Append( lnMax ).ToString();
				m_pMsg.Set_CenterMsg( m_pStr.Get_PopupMsg( 3, objValue ) );
				return;
			} else if( m_pTShop.Check_BuyPrice() == false ) {
				objValue[ (int)EMsgBuy.NAME ]	= m_pTShop.Get_PriceName();
				m_pMsg.Set_Msg( EMsgPopup.Msg_Move_ResBuy, (int)EMsgRcvMsgNoType_Move_ResBuy.BUY_GO_CHARGE, objValue,  
					( EMsgBtn eBtn, object objMsg ) => {
						if( eBtn == EMsgBtn.YES ) {
						}
					}
				);
				return;
			}

			// The shop data goes into the YN slot for the confirmation popup, and the purchase is
			// sent only on YES.
			objValue[ (int)EMsgBuy.YN ]		= m_pTShop;

			m_pMsg.Set_Msg( EMsgPopup.Msg_YN, (int)EMsgRcvMsgNoType_Common_Buy.NORMAL, objValue, 
				( EMsgBtn eBtn, object objMsg ) => {
					if( eBtn == EMsgBtn.YES ) {
						UseBuyItem();
					}
				}
			);
		}
	}
	public void NoBtn() {
		m_pMsg.NoBtn();
	}

	void Update() {

	}
#endregion
	private void Set_UI() {

		m_sUI.txtName.text				= m_pTShop.strName;

		//hide all info
		m_sUI.s30daysInfo.objActive.SetActive(false);
		m_sUI.sPackageInfo.objActive.SetActive(false);

		if( m_pTShop.nIdx == (int)EDOMESTIC.DAY ) {
			m_sUI.s30daysInfo.objActive.SetActive( true );       
		} else {
			m_sUI.sPackageInfo.objActive.SetActive( true );
			// Guild-reward packs get an extra line with a "+ " prefix; other packs get an empty
			// string.
			m_sUI.sPackageInfo.txtInfo.text		= m_pTShop.bIS_GuildReward == true ? new StringBuilder().AppendFormat( "+ {0}", m_pStr.Get_InterMsg( 768 ) ).ToString() : string.Empty;
			m_sUI.objBest.SetActive( m_pTShop.bIS_BestItem );
			//discount info
			if( m_pTShop.bIS_ItemPack == true && m_pTShop.nIdx != (int)EDOMESTIC.DAY ) {
				m_sUI.sPackageInfo.sDis.objActive.SetActive( true );
				// strInfo is shown as the discount rate, so "20" becomes "20%".
				m_sUI.sPackageInfo.sDis.txtRate.text	= new StringBuilder().AppendFormat( "{0}%", m_pTShop.strInfo ).ToString();
			} else {
				m_sUI.sPackageInfo.objActive.SetActive( false );
			}
		}

		//cash buy
		m_sUI.sBtn.aObjActive[0].SetActive( false );
		m_sUI.sBtn.aObjActive[1].SetActive( true );
		m_sUI.sBtn.atxtPrice[1].text			= m_pTShop.pProduct.strPrice;

		m_sUI.sCashBtn.aObjActive[0].SetActive( false );
		m_sUI.sCashBtn.aObjActive[1].SetActive( true );
		// Money-priced packs show the comma-formatted price in white when Check_BuyPrice passes
		// and in red when it fails. Other types show 0 on a grey button and disable the parent
		// Button if one exists.
		if( m_pTShop.ePriceType == EPriceType.MONEY_AND_CASHPOINT ) {
			m_sUI.sCashBtn.atxtPrice[1].GetComponentInParent< Image >().material	= null;
			m_sUI.sCashBtn.atxtPrice[1].text		= new StringBuilder( string.Empty ).AppendFormat( "{0} {1}", "</C>", m_pUtil.CommaValue( m_pTShop.nPrice ) ).ToString();
			m_sUI.sCashBtn.atxtPrice[1].color		= m_pTShop.Check_BuyPrice() == true ? Color.white : Color.red;
		} else {
			m_sUI.sCashBtn.atxtPrice[1].GetComponentInParent< Image >().material	= m_pRes.m_matGray;
			m_sUI.sCashBtn.atxtPrice[1].text		= new StringBuilder( string.Empty ).AppendFormat( "{0} {1}", "</C>", 0 ).ToString();
			if( m_sUI.sCashBtn.atxtPrice[1].GetComponentInParent< Button >() != null ) {
				m_sUI.sCashBtn.atxtPrice[1].GetComponentInParent< Button >().enabled = false;
			}
		}

		//fill list
		Set_List();
	}
	private void Set_List() {

		int nCnt							= m_pTShop.listPack.Count;
		m_pUtil.Load_Prefab_List( nCnt, m_rtfList, m_rtfListPrefab );

		// Rows are spaced at the prefab height plus 5. For a prefab 100 tall with 3 items, the
		// stride is 105, the list height is 320 and the rows sit at y -5, -110 and -215.
		Vector3 vSize		= new Vector3( 0, m_rtfListPrefab.sizeDelta.y + 5, 0 );
		m_rtfList.sizeDelta	= new Vector2( 0, ( vSize.y * nCnt ) + 5 );
		// Resets the scroll to the top each time the list is refilled.
		m_rtfList.anchoredPosition	= Vector2.zero;

		Vector3 vPos		= new Vector3( 0, -5, 0 );
		for ( int i = 0; i < nCnt; i++ ) {

			RectTransform rtfItem	= m_rtfList.GetChild( i ).GetComponent< RectTransform >();
			rtfItem.name			= new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfItem.anchoredPosition= vPos;
			rtfItem.localScale		= Vector3.one;
			rtfItem.GetComponent< ItemPack_List_Item >().Set_Data( m_pTShop.listPack[i].m_nIdx, m_pTShop.listPack[i].m_nCnt );
			vPos				   -= vSize;
		}
	}

	private void UseBuyItem() {
		m_pTShop.BuyItem( (int)EBuyBtn.BUY,
			( int nCode ) => {
				// Return codes other than these three leave the card unchanged.
				switch( nCode ) {
					case (int)ENetRetCode.SUCCESS :
						m_pInter.Reset_UI();
						break;

					case (int)ENetRetCode.R_NO_RESULT :
					case (int)ENetRetCode.R_NO_ENOUGH :
						// The card is redrawn so the price colour reflects the new balance. The
						// notice then puts the pack name into the localised format string.
						Set_UI();
						m_pMsg.Set_CenterMsg( new StringBuilder().AppendFormat( m_pStr.Get_CenterMsg( (int)ECenterMsg.MsgCenter_BuyProductItem_1 ), m_pTShop.strName ).ToString() );
						break;
				}
			},
			false
		);
	}
}
