/*
 * Runs a two-tab guild shop screen. Tab 0 lists the items held in m_listItem, which the server
 * fills. Tab 1 lists every entry of m_pTool.m_apGuildShop. Set_Active sets the labels, draws tab 0
 * and asks the server for shop info, and the reply stores both point values and the item list
 * before redrawing. Set_BtnUI is the one redraw path: it sets the point line, highlights the
 * selected tab button and rebuilds that tab's rows. Each row is given BuyItem as its callback, and
 * the row's m_bShop flag picks which request is sent; each reply updates the points or the list
 * and redraws.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Shop : Mgr, IInterEvent
{
    [Serializable]
    private struct SBtn
    {
        public Image imgBG;
        public Text txtLabel;
    }

    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public SBtn[] asBtn;

        public Text txtPoint;
    }

    [SerializeField]
    private SUI m_sUI;

    [SerializeField]
    private Material[] m_amtrBtn;

    [SerializeField]
    private ScrollRect m_pScroll;

    [SerializeField]
    private RectTransform m_rtfList;

    [SerializeField]
    private RectTransform m_rtfPrefab;

	/// <summary>
	/// Selected tab, 0 or 1. It picks the point line, the highlighted button and which list
	/// Set_BtnUI builds.
	/// </summary>
	private int m_nBtnPos;

	/// <summary>
	/// Tab 0 data. Load_Info replaces it, Add_ListItem merges into it, a buy lowers counts in it,
	/// and Set_List_BuyItem drops entries whose count is below 1.
	/// </summary>
	private List<Guild_Shop_Item> m_listItem = new List<Guild_Shop_Item>();

    public void Set_Active()
    {
		this.Set_UI();
		// Draws tab 0 at once from whatever m_listItem already holds; Load_Info's reply redraws it
		// when fresh data arrives.
		this.ChangeList(0);
		this.Load_Info();
        base.gameObject.SetActive(true);
    }
    
	public void BackCall()
	{
		// Returning only refreshes the labels; it sends no request and does not rebuild the list.
		this.Set_UI();
        base.gameObject.SetActive(true);
	}

    public void UI_Reset()
    {
		this.Set_BtnUI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    private void Set_UI()
	{
		m_sUI.pTitle.Set_Title( m_pStr.Get_InterMsg( 229 ) );
		// Buttons 0 and 1 take messages 283 and 284.
		for( int i = 0; i < 2; ++i )
			m_sUI.asBtn[ i ].txtLabel.text = m_pStr.Get_InterMsg( 282 + i + 1 );
	}

	private void Set_BtnUI()
	{
		StringBuilder sb = new StringBuilder();
		// Any value other than 0 or 1 leaves the point text empty.
		switch( m_nBtnPos )
		{
			case 0:
				sb.AppendFormat( "</GGP> {0} : {1}", m_pStr.Get_InterMsg( 281 ), m_pUtil.CommaValue( m_pUser.m_pGuild.m_lMyPoint ) ); 
				break;
			case 1:
				sb.AppendFormat( "</GP> {0} : {1}", m_pStr.Get_InterMsg( 282 ), m_pUtil.CommaValue( m_pUser.m_pGuild.m_lPoint ) ); 
				break;
		}
		m_sUI.txtPoint.text = sb.ToString();
			
		for( int i = 0; i < 2; ++i )
		{
			// The selected button gets material 1 and is raised 5 units; the others get material 0
			// at height 0.
			m_sUI.asBtn[ i ].imgBG.material = m_amtrBtn[ i == m_nBtnPos ? 1 : 0 ];
			m_sUI.asBtn[ i ].imgBG.rectTransform.anchoredPosition = new Vector2( m_sUI.asBtn[ i ].imgBG.rectTransform.anchoredPosition.x, ( m_nBtnPos == i ? 5.0f : 0.0f ) );
		}
		
		if( m_nBtnPos == 0 )
			this.Set_List_BuyItem();
		else
			this.Set_List_ShopItem();
	}

	private void Set_List_BuyItem()
	{
		// Walks backwards so RemoveAt does not shift unvisited entries, which keeps row i matching
		// m_listItem[i] in the loop below.
		for( int i = ( m_listItem.Count - 1 ); i > -1; --i )
			if( m_listItem[ i ].m_nCnt < 1 ) m_listItem.RemoveAt( i );

		int nCount = m_listItem.Count;
		m_pUtil.Load_Prefab_List( nCount, m_rtfList, m_rtfPrefab );
		// Rows start at x = 5 and each one steps by the delta that Set_List_Size returns.
		Vector3 delta = m_pUtil.Set_List_Size( m_pScroll, m_rtfList, m_rtfPrefab, nCount, 10, 10);
		Vector3 v3Next = new Vector3( 5.0f, 0.0f, 0.0f );
		for( int i = 0; i < nCount; ++i )
		{
			RectTransform rect = m_rtfList.GetChild( i ).GetComponent<RectTransform>();
			rect.name = new StringBuilder(string.Empty).AppendFormat( "Item_{0}", i ).ToString();
			rect.anchoredPosition = v3Next;
			rect.localScale = Vector3.one;
			rect.GetComponent<Guild_Shop_List_Item>().Set_Data( m_listItem[ i ].m_nIdx, m_listItem[ i ].m_nCnt, m_listItem[ i ], this.BuyItem );
			v3Next += delta;
		}
		
		RectTransform viewRect = m_pScroll.transform.GetComponent<RectTransform>();
		// If the list is at least as wide as the viewport but its right edge sits left of the
		// viewport's right edge, the list is shifted so both edges line up. For example, with a
		// list 800 wide, a view 600 wide and x = -300: -300 + 800 = 500 < 600, so x becomes -200.
		if( m_rtfList.rect.width >= viewRect.rect.width )
		{
			if( m_rtfList.anchoredPosition.x + m_rtfList.rect.width < viewRect.rect.width )
				m_rtfList.anchoredPosition = -new Vector2( m_rtfList.rect.width - viewRect.rect.width, 0.0f ); 
		}
	}

	private void Set_List_ShopItem()
	{
		int nCount = m_pTool.m_apGuildShop.Length;
		m_pUtil.Load_Prefab_List( nCount, m_rtfList, m_rtfPrefab );
		Vector3 delta = m_pUtil.Set_List_Size( m_pScroll, m_rtfList, m_rtfPrefab, nCount, 10, 10);
		Vector3 v3Next = new Vector3( 5.0f, 0.0f, 0.0f );
		for( int i = 0; i < nCount; ++i )
		{
			RectTransform rect = m_rtfList.GetChild( i ).GetComponent<RectTransform>();
			rect.name = new StringBuilder(string.Empty).AppendFormat( "Item_{0}", i ).ToString();
			rect.anchoredPosition = v3Next;
			rect.localScale = Vector3.one;
			// Catalogue rows pass their array index, a count of 0 and no item.
			rect.GetComponent<Guild_Shop_List_Item>().Set_Data( i, 0, null, this.BuyItem );
			v3Next += delta;
		}
		
		RectTransform viewRect = m_pScroll.transform.GetComponent<RectTransform>();
		if( m_rtfList.rect.width >= viewRect.rect.width )
		{
			if( m_rtfList.anchoredPosition.x + m_rtfList.rect.width < viewRect.rect.width )
				m_rtfList.anchoredPosition = -new Vector2( m_rtfList.rect.width - viewRect.rect.width, 0.0f ); 
		}
	}

    public void ChangeList(int nPos)
    {
        // The sound plays only when the tab actually changes.
        if (m_nBtnPos != nPos)
			m_pSnd.PlayEffSound(1);

        m_nBtnPos = nPos;
		this.Set_BtnUI();
    }

	private void Load_Info()
	{
		m_pNet.PushCmd( EProtocol.REQ_ALLIANCE_SHOP_INFO, true, null, delegate( NetData data, ushort ushOutCode )
		{
			// On a nonzero code the generic error is shown and the points and list stay as they
			// were.
			if( ushOutCode != 0 )
			{
				m_pNet.Start_ErrorMsg_Base( null );
				return;
			}

			m_listItem.Clear();
			// The reply must be read in this order: own points (Int64), m_lPoint (Int64), an Int16
			// count, then that many items, each parsed from the same stream.
			m_pUser.m_pGuild.m_lMyPoint = data.m_pData.ReadInt64();
			m_pUser.m_pGuild.m_lPoint = data.m_pData.ReadInt64();
			int nCount = data.m_pData.ReadInt16();

			for( int i = 0; i < nCount; ++i )
				m_listItem.Add( new Guild_Shop_Item( data.m_pData ) );

			this.Set_BtnUI();
		} );
	}

	/// <summary>
	/// Merges by m_nIdx. An existing entry only takes the new count and keeps its object, so rows
	/// that reference it stay valid; an unknown index is appended.
	/// </summary>
	private void Add_ListItem( Guild_Shop_Item pItem )
	{
		for( int i = m_listItem.Count - 1; i > -1; --i )
		{
			if( m_listItem[ i ].m_nIdx == pItem.m_nIdx )
			{
				m_listItem[ i ].m_nCnt = pItem.m_nCnt;
				return;
			}
		}
		m_listItem.Add( pItem );
	}

	private void BuyItem( object objTemp )
	{
		Guild_Shop_List_Item pItem = (Guild_Shop_List_Item)objTemp;
		// When m_bShop is set, REQ_ALLIANCE_SHOP_ITEM_SET is sent with the row's index. The reply
		// gives the new m_lPoint and one item, which is merged into m_listItem.
		if( pItem.m_bShop == true )
		{
			m_pNet.PushCmd( EProtocol.REQ_ALLIANCE_SHOP_ITEM_SET, true, new object[]{ pItem.m_nIdx }, delegate( NetData data, ushort ushOutCode )
			{
				if( ushOutCode != 0 )
				{
					m_pNet.Start_ErrorMsg_Base( null );
					return;
				}

				m_pUser.m_pGuild.m_lPoint = data.m_pData.ReadInt64();
				Guild_Shop_Item pNewItem = new Guild_Shop_Item( data.m_pData );
				this.Add_ListItem( pNewItem );
				this.Set_BtnUI();
			} );
		}
		else
		{
			// Buys quantity 1. The reply holds bag data first, then m_lMyPoint, so
			// Set_Bag_Item_Data must consume its part before the Int64 is read.
			m_pNet.PushCmd( EProtocol.REQ_ALLIANCE_SHOP_BUY, true, new object[]{ pItem.m_nIdx, 1 }, delegate( NetData data, ushort ushOutCode )
			{
				if( ushOutCode != 0 )
				{
					m_pNet.Start_ErrorMsg_Base( null );
					return;
				}
				m_pUser.Set_Bag_Item_Data( data.m_pData );
				m_pUser.m_pGuild.m_lMyPoint = data.m_pData.ReadInt64();
				// Looks up by the item reference the row was built from; the count is lowered
				// locally and the row is removed on the next tab 0 rebuild once it hits zero. A
				// row whose item has left the list meanwhile changes nothing.
				int idx = m_listItem.IndexOf( pItem.m_pItem );
				if( idx > -1 )
					m_listItem[ idx ].m_nCnt -= 1;
				this.Set_BtnUI();
			} );
		}
	}

	/// <summary>
	/// Leaves the shop for the guild study list state.
	/// </summary>
	public void Go_GuildStudyList()
	{
        m_pInter.State_Change( EInterState.Inter_Guild_StudyList );
	}
}
