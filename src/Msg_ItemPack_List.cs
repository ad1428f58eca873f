/*
 * Builds the shop pack list popup from every shop entry flagged bIS_DomesticIcon. Those entries
 * are split into special and normal ones, the old cards are removed, and new cards are
 * instantiated with all special cards first. Each card is placed in one horizontal row and given
 * its shop index through a shared objValue array. Special cards fill child slots from the start
 * while the shop array is walked backward; normal cards follow in forward order, so nListIdx
 * carries on across both loops.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_ItemPack_List : Mgr, IMsgEvent {

	//================< Unity Editor Setting >
#region Private Variable Unity Editor

	[SerializeField]			private ScrollRect			m_pScroll;
	[SerializeField]			private RectTransform		m_rtfList;
	[SerializeField]			private RectTransform		m_rtfSpecialPrefab;
	[SerializeField]			private RectTransform		m_rtfListPrefab;

#endregion

	//================< Public Variables >


	//================< Private Variables >



	//================< Public Members >
#region Public Functions
	public void Set_Active( int nMsgNo, object[] aobjValue ) {

		int nCnt	= 0;
		int nSpecialCnt	= 0;
		// Counts drive both the number of instantiated cards and the list width, so they must use
		// the same filter as the placement loops.
		for ( int i = 0; i < m_pTool.m_apShop.Length; ++i ) {
			if( m_pTool.m_apShop[i].bIS_DomesticIcon == true ) {
				if( m_pTool.m_apShop[i].bSpecial == true ) {
					++nSpecialCnt;
				} else {
					++nCnt;
				}
			}
		}
		// Old cards are destroyed from the end back; Destroy is deferred, so they are also
		// detached to keep them out of the child indices used below.
		for ( int i = ( m_rtfList.childCount - 1 ); i > -1; i-- ) {
			GameObject.Destroy( m_rtfList.GetChild( i ).gameObject, 0.0f );
		}
		m_rtfList.DetachChildren();
		for ( int i = 0; i < nSpecialCnt; i++ ) {
			// Instantiation order fixes child order: children 0 to nSpecialCnt-1 use the special
			// prefab and the rest use the normal prefab.
			m_pUtil.Instantiate_Prefab( m_rtfList, m_rtfSpecialPrefab );
		}
		for ( int i = 0; i < nCnt; ++i ) {
			m_pUtil.Instantiate_Prefab( m_rtfList, m_rtfListPrefab );
		}
		// The width is 20 plus (special prefab width + 20) per card of either kind. With width
		// 300, 2 special and 3 normal cards give 20 + 320 * 5 = 1620. The height matches the
		// scroll viewport.
		m_rtfList.sizeDelta		= new Vector2( 20 + ( ( m_rtfSpecialPrefab.sizeDelta.x + 20 ) * nCnt ) + ( ( m_rtfSpecialPrefab.sizeDelta.x + 20 ) * nSpecialCnt ), m_pScroll.GetComponent<RectTransform>().rect.height );

		object[] objValue	= new object[ (int)EMsgItemListValue.MAX ];

		// 패키지 리스트
		Vector3 vPos, vGap;
		int nListIdx = 0;
		//특가
		if( nSpecialCnt > 0 ) {
			// The first x places the card's centre so its left edge sits 10 inside the list's left
			// edge. With list 1620 and prefab 300 this gives -(1320 * 0.5) + 10 = -650, and each
			// later card moves right by width + 10.
			vPos				= new Vector3( -( ( m_rtfList.sizeDelta.x - m_rtfSpecialPrefab.sizeDelta.x ) * 0.5f ) + 10, -10, 0 );
			vGap				= new Vector3( m_rtfSpecialPrefab.sizeDelta.x + 10, 0, 0 );
			for ( int i = ( m_pTool.m_apShop.Length - 1 ); i > -1; --i ) {
				if( m_pTool.m_apShop[i].bIS_DomesticIcon == false ) {
					continue;
				}
				if( m_pTool.m_apShop[i].bSpecial == false ) {
					continue;
				}
				RectTransform rtfList		= m_rtfList.GetChild(nListIdx).GetComponent<RectTransform>();
				rtfList.name				= new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
				rtfList.anchoredPosition	= vPos;
				// After anchoring, world z is forced to 0 so every card shares the canvas plane.
				rtfList.position            = new Vector3(rtfList.position.x, rtfList.position.y, 0);
				rtfList.localScale			= Vector3.one;
				// The same objValue array is reused for every card, and only its IDX slot is
				// overwritten before each Set_Active.
				objValue[ (int)EMsgItemListValue.IDX ]						= i;
				rtfList.GetComponent< Msg_Special_ItemPack_Item_List >().Set_Active( nMsgNo, objValue );
				nListIdx++;
				vPos			+= vGap;
			}
			// Normal cards continue at the x where the special cards stopped, with y changed to
			// 18.
			vPos				= new Vector3( vPos.x, 18, 0 );
		} else {
			// Without special cards, the row starts at the left edge using the normal prefab
			// width.
			vPos				= new Vector3( -( ( m_rtfList.sizeDelta.x - m_rtfListPrefab.sizeDelta.x ) * 0.5f ) + 10, 18, 0 );
		}

		vGap				= new Vector3( m_rtfListPrefab.sizeDelta.x + 10, 0, 0 );
		for ( int i = 0; i < m_pTool.m_apShop.Length; ++i ) {
			if( m_pTool.m_apShop[i].bIS_DomesticIcon == false ) {
				continue;
			}
			if( m_pTool.m_apShop[i].bSpecial == true ) {
				continue;
			}
			RectTransform rtfList		= m_rtfList.GetChild(nListIdx).GetComponent<RectTransform>();
			rtfList.name				= new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfList.anchoredPosition	= vPos;
			rtfList.position            = new Vector3(rtfList.position.x, rtfList.position.y, 0);
			rtfList.localScale			= Vector3.one;
			objValue[ (int)EMsgItemListValue.IDX ]						= i;
			rtfList.GetComponent< Msg_ItemPack_Item_List >().Set_Active( nMsgNo, objValue );
			nListIdx++;
			vPos			+= vGap;
		}
	}



	public void NoBtn() {
		m_pMsg.NoBtn();
	}
#endregion


}
