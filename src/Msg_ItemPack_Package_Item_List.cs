/*
 * Runs a paged carousel of related shop packs. Set_Active stores the index, works out the starting
 * page and the group name, then Set_PackageList fills one Msg_ItemPack_Item_List card per group
 * member and Select_Pos jumps to the start page. Update watches the scroll event's current index
 * and rebuilds the cards and page markers when it changes. It also advances right after
 * m_fChangeTime seconds with no touch or page change. Non-direct moves only pass the target to
 * IdxScrollMoveEvent, so nSelectIdx catches up in Update once the scroll reports the new index.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Msg_ItemPack_Package_Item_List : Mgr, IMsgEvent {

	//================< Unity Editor Setting >
#region Private Variable Unity Editor

	[SerializeField]			private SPackageUI 			m_sPackage;
	[SerializeField]			private Msg_ItemPack_Item_List[]	m_apPack;
	[SerializeField]			private Transform			m_rtfCash;

	[System.Serializable]
	private struct SPackageUI {
		public	IdxScrollMoveEvent			pScrollEvent;
		public	RectTransform				rtfList;
		public	RectTransform				rtfPrefab;

		[HideInInspector]		public	int		nSelectIdx;

		public	Transform			tfSelectPosList;
	};

	/// <summary>
	/// Seconds of inactivity before the carousel advances on its own.
	/// </summary>
	private float		m_fChangeTime			= 10.0f;


#endregion

	//================< Public Variables >


	//================< Private Variables >

	private float				m_fTimer;

	private int					m_nIdx;
	private int					m_nItemCnt;

	/// <summary>
	/// The array is kept from Set_Active, and Set_PackageList overwrites its IDX slot for each
	/// card, so the caller's array is changed.
	/// </summary>
	private object[]			m_aobjValue;

	private string				strTargetName;
	private int					nSelectedIndex;
	//================< Public Members >
#region Public Functions

	private TShopData			m_pTShop			{ get { return m_pTool.m_apShop[m_nIdx]; } }
	public void Set_Active( int nMsgNo, object[] aobjValue ) {

		m_aobjValue			= aobjValue;
		m_nIdx				= (int)aobjValue[ (int)EMsgItemListValue.IDX ];

		this.gameObject.SetActive( true );

		// The three fixed packs map to pages 0, 1 and 2 and are grouped together in
		// Set_PackageList.
		if(m_nIdx == (int)EDOMESTIC.PACK_1 || m_nIdx == (int)EDOMESTIC.PACK_2 || m_nIdx == (int)EDOMESTIC.PACK_THREE_HOURS)
		{
			switch(m_nIdx)
			{
			case (int)EDOMESTIC.PACK_1:
				nSelectedIndex = 0;
				break;

			case (int)EDOMESTIC.PACK_2:
				nSelectedIndex = 1;
				break;

			case (int)EDOMESTIC.PACK_THREE_HOURS:
				nSelectedIndex = 2;
				break; 
			}

		}else{
			// Other packs are grouped by name. Removing digits and hyphens gives the group name,
			// and the digits alone give a 1-based page, so "Pack 3" yields "Pack " and page index
			// 2. A name with no digits makes int.Parse throw, and separate digit runs join, so
			// "A1-2" gives 12.
			strTargetName = Regex.Replace(m_pTool.m_apShop[m_nIdx].strName, @"[\d-]", string.Empty);
			string strNumber = Regex.Replace(m_pTool.m_apShop[m_nIdx].strName, @"\D", string.Empty);
			nSelectedIndex = int.Parse(strNumber) - 1;
		}

		Set_UI();

		Select_Pos(nSelectedIndex, true);
	}

	public void YesBtn() {
		m_pMsg.EtcObj((object)m_nIdx);
	}

	public void NoBtn() {
		m_pMsg.NoBtn();
	}

	void Update() {
		m_fTimer += Time.deltaTime;
		// A page change from any source (buttons, swipe or auto-advance) resets the timer and
		// rebuilds the cards.
		if( m_sPackage.nSelectIdx != m_sPackage.pScrollEvent.Get_NowIdx() ) {
			m_fTimer				= 0;
			m_sPackage.nSelectIdx	= m_sPackage.pScrollEvent.Get_NowIdx();
			Set_PackageList();
		}

		// Any touch on screen counts as activity and postpones the auto-advance.
		int nTouch									= Input.touchCount;
		if( nTouch > 0 ) {
			m_fTimer								= 0;
		}

		if( m_fTimer > m_fChangeTime ) {
			m_fTimer								= 0;
			// RightBtn wraps from the last page back to the first.
			RightBtn();
		}
	}
#endregion

	private void Set_UI() {

		Set_PackageList();
		Set_SelectPosList();
	}

	private void Set_PackageList() {

		List<int> listPackage				= new List<int>();

		if(m_nIdx == (int)EDOMESTIC.PACK_1 || m_nIdx == (int)EDOMESTIC.PACK_2 || m_nIdx == (int)EDOMESTIC.PACK_THREE_HOURS)
		{
			listPackage.Add( (int)EDOMESTIC.PACK_1 );
			listPackage.Add( (int)EDOMESTIC.PACK_2 );
			listPackage.Add( (int)EDOMESTIC.PACK_THREE_HOURS );
		}else{
			for( int i = 0; i < m_pTool.m_apShop.Length; i ++ ) {
				// The group is every shop entry whose name contains strTargetName, in shop order.
				// strTargetName is set only in the non-fixed branch of Set_Active.
				if( m_pTool.m_apShop[i].strName.Contains( strTargetName ) ){
					listPackage.Add( i );
				}
			}
		}

		// m_apPack is replaced on every rebuild, and its length drives the wrap in
		// get_ArrayCircleIndex.
		m_apPack							= new Msg_ItemPack_Item_List[ listPackage.Count ];
		int nCnt							= listPackage.Count;
		m_pUtil.Load_Prefab_List( nCnt, m_sPackage.rtfList, m_sPackage.rtfPrefab );

		Vector2 vOneSize					= m_sPackage.pScrollEvent.Get_OneSize();	// x, y 동일
		Vector3 vGap						= new Vector3( vOneSize.x, 0, 0 );
		// The list is one page wide per card, and cards are centred around 0. For page width 400
		// and 3 cards, the width is 1200 and x runs -400, 0, 400.
		m_sPackage.rtfList.sizeDelta		= new Vector2( vOneSize.x * nCnt, m_sPackage.rtfList.sizeDelta.y );
		Vector3 vPos						= new Vector3( -( m_sPackage.rtfList.sizeDelta.x - vOneSize.x ) * 0.5f, 15, 0 );

		for ( int i = 0; i < nCnt; ++i ) {
			RectTransform pRtfItem					= m_sPackage.rtfList.GetChild( i ).GetComponent< RectTransform >();
			pRtfItem.name							= new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			pRtfItem.anchoredPosition				= vPos;
			pRtfItem.localScale						= Vector3.one;
			m_aobjValue[ (int)EMsgItemListValue.IDX ]	= listPackage[ i ];

			pRtfItem.GetComponent< Msg_ItemPack_Item_List >().Set_Active( (int)EMsgItemListRcvMsgNoType.MULTI, m_aobjValue );
			m_apPack[i]								= pRtfItem.GetComponent< Msg_ItemPack_Item_List >();

			vPos				   += vGap;
		}

		// Inside each page marker, child 0 is the highlight and is active only for the selected
		// page.
		for ( int i = ( m_sPackage.tfSelectPosList.childCount - 1 ); i > -1; i-- ) {
			if( m_sPackage.nSelectIdx == i ) {
				m_sPackage.tfSelectPosList.GetChild( i ).GetChild( 0 ).gameObject.SetActive( true );
			} else {
				m_sPackage.tfSelectPosList.GetChild( i ).GetChild( 0 ).gameObject.SetActive( false );
			}
		}
		// The scroll event is told to re-measure after the list width changed.
		m_sPackage.pScrollEvent.SizeReset();
	}

	private void Set_SelectPosList() {
		// A marker is shown for each card, up to the number of markers that exist; extra cards get
		// no marker.
		int nCnt						= m_sPackage.rtfList.childCount;
		//remove
		for ( int i = 0; i < m_sPackage.tfSelectPosList.childCount; i++ ) {
			m_sPackage.tfSelectPosList.GetChild( i ).gameObject.SetActive( false );
		}
		//generate
		for ( int i = 0; i < nCnt; i++ ) {
			if(i >= m_sPackage.tfSelectPosList.childCount) break;
			m_sPackage.tfSelectPosList.GetChild( i ).gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Negative targets are raised to 0. A direct move sets nSelectIdx at once and rebuilds;
	/// otherwise Update picks up the change when the scroll reaches the target.
	/// </summary>
	private void Select_Pos( int nIdx, bool bDirect ) {
		int nCnt		= m_apPack.Length;
		if( nIdx < 0 ) {
			nIdx		= 0;
		}
		if( nIdx > nCnt ) {
			nIdx		= nCnt;
		}

		m_sPackage.pScrollEvent.Select_Pos( nIdx, bDirect );
		if( bDirect == true ) {
			m_sPackage.nSelectIdx	= nIdx;
			Set_PackageList();
		}
	}

	public void Move_PackagePos( int nIndex ) {
		Select_Pos( nIndex, false );
	}

	public void LeftBtn() {
		Select_Pos( get_ArrayCircleIndex( EDirection.LEFT, (int)EClickEvent.Step_1 ), false );
	}
	public void RightBtn() {
		Select_Pos( get_ArrayCircleIndex( EDirection.RIGHT, (int)EClickEvent.Step_1 ), false );
	}

	/// <summary>
	/// Steps around the pages with wrap. With 3 packs, moving right from 2 gives 0 and moving left
	/// from 0 gives 2.
	/// </summary>
	private int get_ArrayCircleIndex( EDirection eDir, int nStep ) {
		int nIndex	= m_sPackage.nSelectIdx;
		switch( eDir ) {
			case EDirection.LEFT :		nIndex	-= nStep;		if( nIndex < 0 ) {					nIndex	= m_apPack.Length - 1;	}		break;
			case EDirection.RIGHT :		nIndex	+= nStep;		if( nIndex > m_apPack.Length - 1 ) {	nIndex	= 0;					}		break;
			default :																																	break;
		}
		return nIndex;
	}
}
