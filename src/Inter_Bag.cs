/*
 * Drives the bag window, which has two tabs, owned items and shop goods, each filtered by a sub
 * category. Set_ItemList records the tab, the sub category and an optional shop index to scroll
 * to, then tints the tab and sub buttons. Its call to Set_UI picks the title and rebuilds a
 * horizontal item list from either the user's bag items or the shop table. Both lists are ordered
 * by the shop entry's sort number, then by index. Tab and sub buttons re-enter through
 * Set_ItemList.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using LOOM;
using LOOM.Network;

public class Inter_Bag : Mgr, IInterEvent
{
	[SerializeField]
		Sprite[] 		m_aspBtnBg				= null;

	[SerializeField]
		UITItle 		m_pTitle				= null;

	[SerializeField]
		RectTransform 	m_rtfBtnList1			= null;
	[SerializeField]
		RectTransform 	m_rtfBtnList2			= null;
		EBagTab			m_eTab					= EBagTab.POSSESS;
		EBagSub			m_eSub					= EBagSub.DA;
		/// <summary>
		/// Shop index to bring into view on the next shop build; Set_Shop_List resets it to -1
		/// afterwards, so later rebuilds keep the scroll position.
		/// </summary>
		int 			m_nSelectIdx;

	[SerializeField]
		ScrollRect		m_pScroll				= null;
	[SerializeField]
		RectTransform 	m_rtfItemList			= null;
	[SerializeField]
		RectTransform 	m_rtfItemPrefab			= null;

	//=========================================================
	// Interface Function
	//=========================================================

	public 	void	Set_Active()	{}

	public 	void	BackCall()
	{
		Set_UI();
		gameObject.SetActive( true );
	}

	public 	void	UI_Reset()
	{
		Set_UI();
	}

	// NextCommandBtn
	public void		CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	public void		Set_ActiveItemList( EBagTab eTab, EBagSub eSubIdx, int nStartIdx = -1, int nBeadIndex = -1)
	{
		// The list is rebuilt first, so the offsets below override any jump made during the build,
		// except in the default case when a start index was given.
		Set_ItemList( eTab, eSubIdx, nStartIdx );

		// Bead indices 0 to 2 jump the horizontal scroll to fixed normalized offsets. Any other
		// value, including the default -1, starts at the left edge unless a start index was given.
		switch( nBeadIndex )
		{
		case 0:
			m_pScroll.horizontalNormalizedPosition = 0.7f;
				break;
		case 1:
			m_pScroll.horizontalNormalizedPosition = 0.791f;
				break;
		case 2:
			m_pScroll.horizontalNormalizedPosition = 0.885f;
				break;
		default :
			if( nStartIdx < 0 )
				m_pScroll.horizontalNormalizedPosition = 0f;
				break;

		}

		gameObject.SetActive( true );
	}

	public	void	Set_ItemList( EBagTab eTab, EBagSub eSubIdx, int nStartIdx = -1 )
	{
		m_eTab 			= eTab;
		m_eSub 			= eSubIdx;
		m_nSelectIdx 	= nStartIdx;

		// 현재 탭
		for( int i = m_rtfBtnList1.childCount - 1; i > -1; --i )
		{
			// Buttons are matched to enum values by child position: the child whose index equals
			// the tab keeps its own material, and the rest get the gray material.
			Image pImg = m_rtfBtnList1.GetChild( i ).GetComponent< Image >();
			pImg.material = ( (int)eTab == i ) ? null : m_pRes.m_matGray;
		}

		for( int i = m_rtfBtnList2.childCount - 1; i > -1; --i )
		{
			Image pImg = m_rtfBtnList2.GetChild( i ).GetComponent< Image >();
			pImg.material = ( (int)eSubIdx == i ) ? null : m_pRes.m_matGray;
			// The selected sub button is also raised 5 units, while the others sit at 0.
			pImg.rectTransform.anchoredPosition = new Vector2( pImg.rectTransform.anchoredPosition.x, ((int)eSubIdx == i ) ? 5 : 0 );
		}

		// 리스트
		m_rtfItemList.position = new Vector2( 0, m_rtfItemList.position.y );

		Set_UI();
	}

	void Set_UI()
	{
		// 타이틀 1:가방
		m_pTitle.Set_Title( m_pStr.Get_BaseMenuTitle( 1 ) );

		// In either case the tab's own message replaces the base menu title set above.
		switch( m_eTab )
		{
		case EBagTab.POSSESS:
			{
				// 보유 아이템
				m_pTitle.Set_Title( m_pStr.Get_InterMsg( 461 ) );

				Set_Bag_List();
			}
			break;
		case EBagTab.SHOP:
			{
				// 야적 구매
				m_pTitle.Set_Title( m_pStr.Get_InterMsg( 732 ) );

				Set_Shop_List();
			}
			break;
		}
	}

	void	Set_Bag_List()
	{
		int i;
		List<int> aiBag = new List<int>();
		for( i = m_pUser.m_listBagItem.Count - 1; i > -1; --i )
		{
			Bag_Item_Data pData = m_pUser.m_listBagItem[ i ];
			// Skips items from other sub categories and those with no count left.
			if( pData.m_pShop.eTab != m_eSub || pData.m_nCnt <= 0 )	continue;

			aiBag.Add( i );
		}

		aiBag.Sort( CompareToBag );

		int nCnt = aiBag.Count;
			
		m_pUtil.Load_Prefab_List( nCnt, m_rtfItemList, m_rtfItemPrefab );
		Vector3 vGap = m_pUtil.Set_List_Size( m_pScroll, m_rtfItemList, m_rtfItemPrefab, nCnt, 15, 15, false, true );
		// Items run left to right from x 10, each shifted by the gap Set_List_Size returns.
		Vector3 vPos = new Vector3( 10, 0, 0 );
		for( i = 0; i < nCnt; i++ )
		{
			RectTransform rtfItem = m_rtfItemList.GetChild( i ).GetComponent< RectTransform >();
			rtfItem.name = new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;

			rtfItem.GetComponent< ItemList_Item >().Set_Data( m_pUser.m_listBagItem[ aiBag[ i ] ], m_pUser.m_listBagItem[ aiBag[ i ] ].m_pShop.nIdx, Color.green, Vector3.zero, 0);

			vPos += vGap;
		}
	}

	void	Set_Shop_List()
	{
		int i;
		List<int> aiShop = new List<int>();
		TShopData pData;
		for( i = m_pTool.m_apShop.Length - 1; i > -1; --i )
		{
			pData = m_pTool.m_apShop[ i ];
			// Shop goods must be visible, priced below EPriceType.MONEY in enum order, and in the current
			// sub category.
			if( !pData.bView || pData.ePriceType >= EPriceType.MONEY || pData.eTab != m_eSub )	continue;

			aiShop.Add( i );
		}

		aiShop.Sort( CompareTo );

		int nCnt = aiShop.Count;
			
		m_pUtil.Load_Prefab_List( nCnt, m_rtfItemList, m_rtfItemPrefab );
		Vector3 vGap = m_pUtil.Set_List_Size( m_pScroll, m_rtfItemList, m_rtfItemPrefab, nCnt, 15, 15, false, true );
		Vector3 vPos = new Vector3( 10, 0, 0 );
		for( i = 0; i < nCnt; i++ )
		{
			RectTransform rtfItem = m_rtfItemList.GetChild( i ).GetComponent< RectTransform >();
			rtfItem.name = new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;

			// When this entry is the requested start item, the content is shifted by its negated
			// position, so the item sits at the view's left edge.
			if( m_nSelectIdx == aiShop[ i ] )
				m_rtfItemList.anchoredPosition = -vPos;
			rtfItem.GetComponent< ItemList_Item >().Set_Data( null, aiShop[ i ], Color.green, Vector3.zero, 0);

			vPos += vGap;
		}
		m_nSelectIdx = -1;

		RectTransform rtpMask = ( m_pScroll.transform as RectTransform );
		// If the content is wider than the mask but its right edge ends inside it, the content is
		// pulled back so the right edges line up. Example: width 1000, mask 400 and position -800
		// give 200 < 400, so the position becomes -600.
		if( m_rtfItemList.rect.width >= rtpMask.rect.width )
		{
			if( m_rtfItemList.anchoredPosition.x + m_rtfItemList.rect.width < rtpMask.rect.width )
				m_rtfItemList.anchoredPosition = -( new Vector2( m_rtfItemList.rect.width - rtpMask.rect.width, 0 ) );
		}

	}

	/// <summary>
	/// Orders shop indices by nSortNum and breaks ties by index, so equal sort numbers keep table
	/// order.
	/// </summary>
	int CompareTo( int nBefor, int nNext )
	{
		TShopData pDataBefor = m_pTool.m_apShop[ nBefor ];
		TShopData pDataNext = m_pTool.m_apShop[ nNext ];
		if(pDataBefor.nSortNum != pDataNext.nSortNum )		return pDataBefor.nSortNum.CompareTo( pDataNext.nSortNum );

		return nBefor.CompareTo( nNext );
	}

	/// <summary>
	/// Maps bag positions to their shop indices, then compares as CompareTo does; two bag entries
	/// for the same shop item compare equal.
	/// </summary>
	int CompareToBag( int  nBefor, int nNext)
	{
		nBefor = m_pUser.m_listBagItem[ nBefor ].m_pShop.nIdx;
		nNext = m_pUser.m_listBagItem[ nNext ].m_pShop.nIdx;
		TShopData pDataBefor = m_pTool.m_apShop[ nBefor ];
		TShopData pDataNext = m_pTool.m_apShop[ nNext ];
		if(pDataBefor.nSortNum != pDataNext.nSortNum )		return pDataBefor.nSortNum.CompareTo( pDataNext.nSortNum );

		return nBefor.CompareTo( nNext );
	}

	// BottomBtn
	public 	void	TabChangeBtn( int nTabNo )
	{
		m_pSnd.PlayEffSound( 1 );
		// Changing tab resets the sub category to DA, while SubChangeBtn keeps the current tab.
		Set_ItemList( (EBagTab)nTabNo, EBagSub.DA);
	}

	public 	void	SubChangeBtn( int nSubNo )
	{
		m_pSnd.PlayEffSound( 1 );
		Set_ItemList( m_eTab, (EBagSub)nSubNo);
	}

	public void Go_CashItemList()
	{
		m_pInter.State_Change( EInterState.Inter_Cash_ItemList, false );
	}
}
