/*
 * Drives the 30-day item pack popup. Set_Active fills the texts, sizes a horizontal list to the
 * day shop's pack entries and gives one card to each entry. It then sets the action button from
 * the USE30ITEM buff state and shows the popup. BuyBtn and Get_ItemBtn each send a request with a
 * callback; on SUCCESS the callback calls m_pMsg.NoBtn, and Get_ItemBtn then opens a multi-item
 * list popup built from the same pack entries. Update rebuilds the remaining-time text every
 * frame.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Msg_ItemPack_30Day_Info : Mgr, IMsgEvent {

	//================< Unity Editor Setting >
#region Private Variable Unity Editor

	[SerializeField]	private SUI				m_sUI;

	[System.Serializable]
	private struct SBtn {
		public	Image	imgBg;
		public	Text	txtLabel;
	};

	[System.Serializable]
	private struct SItemList {
		public	ScrollRect		pScroll;
		public	RectTransform	rtfList;
		public	RectTransform	rtfPrefab;
	};

	[System.Serializable]
	private struct SUI {
		public	Text		txtTitle;
		public	Text		txtInfo;
		public	SBtn		sBtn;
		public	SItemList	sList;
		public	Text		txtBuyInfo;
		public	Text		txtLeftTime;
	};

#endregion

	//================< Public Variables >


	//================< Private Variables >


	//================< Public Members >
#region Public Functions

	public void Set_Active( int nMsgNo, object[] aobjValue ) {

		// UI
		m_sUI.txtTitle.text	= m_pStr.Get_InterMsg( 367 );	// 30일 아이템
		m_sUI.txtInfo.text	= m_pStr.Get_InterMsg( 369 );	// 30일 아이템 설명

		int nCnt = m_pTool.m_apShop[(int)EDOMESTIC.DAY].listPack.Count;
		GridLayoutGroup pLayout	= m_sUI.sList.rtfList.GetComponent<GridLayoutGroup>();
		// One card's stride is cell width plus spacing. For example, cell 200 and spacing 10 with
		// 4 entries give a list width of 840.
		float fItemSize	= pLayout.cellSize.x + pLayout.spacing.x;
		float fListSize	= nCnt * fItemSize;
		RectTransform rtfScroll	= m_sUI.sList.pScroll.GetComponent<RectTransform>();

		// When the cards are narrower than the viewport, the list is stretched to the viewport
		// width and the ScrollRect and its scrollbar are turned off, so the row cannot be dragged.
		// The horizontalScrollbar reference must be assigned in both branches.
		if ( fListSize < rtfScroll.rect.width ) {

			fListSize									= rtfScroll.rect.width;
			m_sUI.sList.pScroll.enabled					= false;
			m_sUI.sList.pScroll.horizontalScrollbar.gameObject.SetActive( false );

		} else {

			m_sUI.sList.pScroll.enabled					= true;
			m_sUI.sList.pScroll.horizontalScrollbar.gameObject.SetActive( true );

		}

		// The loop below reads child i for every entry, so rtfList must hold at least nCnt
		// children after this call.
		m_pUtil.Load_Prefab_List( nCnt, m_sUI.sList.rtfList, m_sUI.sList.rtfPrefab );
		m_sUI.sList.rtfList.sizeDelta		= new Vector2( fListSize, m_sUI.sList.rtfList.sizeDelta.y );
		for ( int i = 0; i < nCnt; ++i ) {
			RectTransform pRtfItem			= m_sUI.sList.rtfList.GetChild( i ).GetComponent< RectTransform >();
			pRtfItem.name					= new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			pRtfItem.localScale				= Vector3.one;

			pRtfItem.GetComponent< ItemPack_30Day_Info_ListItem >().Set_Data( m_pTool.m_apShop[(int)EDOMESTIC.DAY].listPack[i] );
		}
		// bBuy first tells whether the buff is in use (already bought). In that branch it is
		// reused for the daily check, and the button is greyed and disabled when that check fails.
		bool bBuy						= m_pUser.m_apBuff[(int)EBUFF.USE30ITEM].IS_USE();
		Button pBtn						= m_sUI.sBtn.imgBg.GetComponent<Button>();
		if ( bBuy == true ) {

			m_sUI.sBtn.txtLabel.text	= m_pStr.Get_InterMsg( 341 );	// 받기
			bBuy						= m_pUser.m_apBuff[(int)EBUFF.USE30ITEM].IS_DayCheck();

			// A null material returns the image to its default look.
			m_sUI.sBtn.imgBg.material	= bBuy == true ? null : m_pRes.m_matGray;
			pBtn.enabled				= bBuy;

		} else {

			m_sUI.sBtn.txtLabel.text	= m_pStr.Get_InterMsg( 371 );	// 구매
			m_sUI.sBtn.imgBg.material	= null;
			pBtn.enabled				= true;

		}

		//구매자 수
		if(m_sUI.txtBuyInfo != null) {
			m_sUI.txtBuyInfo.text	= m_pStr.Get_InterMsg( 370 );	// 구매자
		}

		this.gameObject.SetActive( true );
	}

	public void Get_ItemBtn() {

		// The callback gets a network return code. Any code other than SUCCESS does nothing, and
		// the popup stays open.
		m_pUser.m_apBuff[(int)EBUFF.USE30ITEM].Get_DayItem(
			( int nCode ) => {
				if( nCode == (int)ENetRetCode.SUCCESS ) {
					m_pMsg.NoBtn();
					//appear item
					List<Post_Item> listItem = new List<Post_Item>();
					// The received-item list is built from the day shop's pack configuration, not
					// from the server reply. Every entry is sent as a SHOP item with its
					// configured index and count.
					for( int i=0; i<m_pTool.m_apShop[(int)EDOMESTIC.DAY].listPack.Count; i++ ) {
						Post_Item postItem  = new Post_Item();
						postItem.m_eKind    = EItemKind.SHOP;
						postItem.m_nIdx     = m_pTool.m_apShop[(int)EDOMESTIC.DAY].listPack[i].m_nIdx;
						postItem.m_nCnt     = m_pTool.m_apShop[(int)EDOMESTIC.DAY].listPack[i].m_nCnt;
						postItem.m_nSubValue = 0;
						listItem.Add(postItem);
					}
					object[] objValue = new object[] {
						m_pStr.Get_InterMsg( 367 ),
						listItem,                           // 아이템 리스트
					};

					m_pSnd.PlayEffSound( (int)EAttackSound.ITEM_GET );
					m_pMsg.Set_Msg( EMsgPopup.Msg_Item_List, (int)EMsgItemListRcvMsgNoType.MULTI, objValue, null );
				}
			}
		);
	}

	public void BuyBtn() {

		m_pTool.m_apShop[(int)EDOMESTIC.DAY].BuyItem( (int)EBuyBtn.BUY, 
			( int nCode ) => {
				if( nCode == (int)ENetRetCode.SUCCESS ) {
					m_pMsg.NoBtn();
					// After a successful purchase, the reward check is run with true.
					m_pUser.Reward_30DayItem_Check(true);
				}
			},
			false 
		);		
	}

	//Left Time UI
	void Update() {
			// The left time is drawn only when no buyer-info text is assigned, and the string is
			// rebuilt every frame.
			if(m_sUI.txtBuyInfo == null)
			{
			m_sUI.txtLeftTime.text	= new StringBuilder().AppendFormat( "</T> {0}", m_pStr.Get_Time( (int)EGetTimeType.DHMSNORMAL,  m_pUser.m_apBuff[(int)EBUFF.USE30ITEM].Get_LeftTime() ) ).ToString();    
		}
	}

#endregion


}
