/*
 * Builds a summary of the player's armies: four labelled totals (all troops, idle troops, marching
 * corps against a cap, and wounded) and one scrollable list per army type showing which indices
 * hold troops. Set_UI computes the totals from m_pUser's per-type count tables and its corps
 * array, then calls Set_List, which fills the four lists with the same layout. Opening or
 * returning to the panel rebuilds it at once, while UI_Reset only raises a flag that Update
 * consumes on a later frame.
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

public class Inter_Army_State : Mgr, IInterEvent
{
	/// <summary>
	/// A label and value text pair; Set_UI fills the label from a localised message and the value
	/// with a computed figure.
	/// </summary>
	[Serializable]
	struct SInfo
	{
		public Text txtLabel;
		public Text txtValue;
	}

	/// <summary>
	/// One army type's scroll view, the content rect that receives item prefabs, and a heading
	/// text.
	/// </summary>
	[Serializable]
	struct SList
	{
		public ScrollRect pScroll;
		public RectTransform rtfList;
		public Text txtName;
	}

	[Serializable]
	struct SUI
	{
		public UITItle	pTitle;
		public SInfo	sTotalArmy;
		public SInfo	sIdleArmy;
		public SInfo	sMarchingArmies;
		public SInfo	sMyWounded;
		public SList	sNearArmy;
		public SList	sCavary;
		public SList	sArcher;
		public SList	sWizard;
	}

	[SerializeField]
		SUI					m_sUI;
	/// <summary>
	/// Row prefab shared by all four lists; Load_List clones it into each content rect, and
	/// Set_List_Size derives the row spacing from it.
	/// </summary>
	[SerializeField]
		RectTransform 		m_rtfPrefab;
		/// <summary>
		/// Set by UI_Reset and cleared at the start of Set_UI, so several resets before the next
		/// Update cause a single rebuild.
		/// </summary>
		bool				m_bUIReset				= false;

	//=========================================================
	// Interface Function
	//=========================================================
	public 	void	Set_Active()
	{
		Set_UI();

		gameObject.SetActive( true );
	}

	public 	void	BackCall()
	{
		Set_UI();

		gameObject.SetActive( true );
	}

	public 	void	UI_Reset()
	{
		m_bUIReset = true;
	}

	// NextCommandBtn
	public 	void	CloseBtn()		{	m_pInter.Back_StateChange();	}

	void Update()
	{
		if( m_bUIReset )	Set_UI();
	}

	//=========================================================
	// Set UI Function
	//=========================================================
	void Set_UI()
	{
		m_bUIReset						= false;

		// 타이틀
		m_sUI.pTitle.Set_Title( m_pStr.Get_InterMsg( 698 ) );

		m_sUI.sTotalArmy.txtLabel.text	= m_pStr.Get_InterMsg( 699 );
		m_sUI.sIdleArmy.txtLabel.text	= m_pStr.Get_InterMsg( 700 );
		m_sUI.sMarchingArmies.txtLabel.text	= m_pStr.Get_InterMsg( 701 );
		m_sUI.sMyWounded.txtLabel.text	= m_pStr.Get_InterMsg( 702 );

		long lTotal		= 0, lIdle		= 0, lWounded	= 0;
		int nMarching	= 0, cMarching;
		long[] aValue = new long[5];
		m_pMula.Get_UserInfoEffValue( EUserValue.WORLD_CORPS_CNT, aValue);
		// Marching cap = FISRT + FISRT × PERCENT / 1000 + LAST, in long arithmetic with integer
		// division before the int cast. Example: 3 + 3 × 500 / 1000 (= 1) + 1 gives 5, while
		// PERCENT 250 makes the middle term 750 / 1000 = 0.
		cMarching = (int)(aValue[(int)EBuffKind.FISRT] + aValue[(int)EBuffKind.FISRT] * aValue[(int)EBuffKind.PERCENT] / 1000 + aValue[(int)EBuffKind.LAST]);

		// Type rows 1 to 4 inclusive are summed, and index 0 of each row is skipped, matching the
		// lists built by Set_List_*. Both cured and injured counts go into the wounded total.
		for( int i = 1, iEnd = 4; i <= iEnd; ++i )
		{
			for( int j = 1, jEnd = m_pUser.m_apArmyCnt[ i ].Length; j < jEnd; ++j )
			{
				lTotal += m_pUser.m_apArmyCnt[ i ][ j ].m_lTotalCnt;
				lWounded += m_pUser.m_apArmyCnt[ i ][ j ].m_nCure;
				lWounded += m_pUser.m_apArmyCnt[ i ][ j ].m_nInjury;
			}
		}
		// Idle is taken before corps troops are added, so it counts only the per-type tables; the
		// loop below raises lTotal alone.
		lIdle = lTotal;

		for( int i = m_pUser.m_apCorps.Length - 1; i > -1; --i )
		{
			// Any corps whose state lies above FIELD_OBJ_IDLE in enum order counts as marching and
			// adds its troops to the total.
			if( (int)m_pUser.m_apCorps[ i ].m_eState > (int)ECorpsState.FIELD_OBJ_IDLE )
			{
				++nMarching;
				// Each corps is scanned over 12 troop slots; a slot whose attack type is 0 is
				// treated as empty and adds nothing.
				for( int j = 0; j < 12; ++j )
				{
					if( (int)m_pUser.m_apCorps[ i ].m_pTFm.aeAtkType[ j ] == 0 )	continue;
					lTotal += m_pUser.m_apCorps[ i ].m_apTroop[ j ].m_nCnt;
				}
			}
		}

		long lMyWounded = lWounded;

		m_sUI.sTotalArmy.txtValue.text	= m_pUtil.CommaValue( lTotal );
		m_sUI.sIdleArmy.txtValue.text	= m_pUtil.CommaValue( lIdle );
		// Shown as marching corps over the computed cap, for example 2/5.
		m_sUI.sMarchingArmies.txtValue.text =  new StringBuilder().AppendFormat("{0}/{1}",nMarching,cMarching).ToString();
		m_sUI.sMyWounded.txtValue.text	= m_pUtil.CommaValue( lMyWounded );
		m_sUI.sNearArmy.txtName.text	= m_pStr.Get_InterMsg( 19 );
		m_sUI.sCavary.txtName.text		= m_pStr.Get_InterMsg( 20 );
		m_sUI.sArcher.txtName.text		= m_pStr.Get_InterMsg( 21 );
		m_sUI.sWizard.txtName.text		= m_pStr.Get_InterMsg( 22 );

		// 리스트 세팅
		Set_List();
	}

	public	void	Set_List()
	{
		Set_List_NearArmy();
		Set_List_Cavary();
		Set_List_Archer();
		Set_List_Wizard();
	}

	/// <summary>
	/// Makes the content rect hold nListCnt prefab children, so it must run before GetChild indexes
	/// items 0 to nListCnt - 1.
	/// </summary>
	void	Load_List( RectTransform rtfList, int nListCnt )	{	m_pUtil.Load_Prefab_List( nListCnt, rtfList, m_rtfPrefab );	}

	/// <summary>
	/// Collects the indices in type row 1 with a positive total, scanning from the end down to 1,
	/// so items appear in descending index order. Example: counts at indices 2 and 5 give items for
	/// 5, then 2. Rows start at y -2 and step down by the gap from Set_List_Size.
	/// </summary>
	void	Set_List_NearArmy()
	{
		int i;
		List<int> alistCorps = new List<int>();
		for( i = m_pUser.m_apArmyCnt[ 1 ].Length - 1; i > 0; i-- )
		{
			if( m_pUser.m_apArmyCnt[ 1 ][ i ].m_lTotalCnt > 0 )	alistCorps.Add( i );
		}
		int nCorpsCnt = alistCorps.Count;

		RectTransform rtfList = m_sUI.sNearArmy.rtfList;
		ScrollRect pScroll = m_sUI.sNearArmy.pScroll;

		Load_List( rtfList, nCorpsCnt );

		Vector3 vGap = m_pUtil.Set_List_Size( pScroll, rtfList, m_rtfPrefab, nCorpsCnt, 10, 10, false, true );
		Vector3 vPos = new Vector3( 0, -2, 0 );
		for( i = 0; i < nCorpsCnt; i++ )
		{
			RectTransform rtfItem = rtfList.GetChild( i ).GetComponent< RectTransform >();
			// Children are renamed by position, so the hierarchy names follow the display order.
			rtfItem.name = new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;

			rtfItem.GetComponent< Army_State_List_Item >().Set_Data( EArmyType.NEAR_ARMY, alistCorps[ i ] );
			vPos -= vGap;
		}
	}

	/// <summary>
	/// Same layout as Set_List_NearArmy, for type row 2 and EArmyType.CAVALRY.
	/// </summary>
	void	Set_List_Cavary()
	{
		int i;
		List<int> alistCorps = new List<int>();
		for( i = m_pUser.m_apArmyCnt[ 2 ].Length - 1; i > 0; i-- )
		{
			if( m_pUser.m_apArmyCnt[ 2 ][ i ].m_lTotalCnt > 0 )	alistCorps.Add( i );
		}
		int nCorpsCnt = alistCorps.Count;

		RectTransform rtfList = m_sUI.sCavary.rtfList;
		ScrollRect pScroll = m_sUI.sCavary.pScroll;

		Load_List( rtfList, nCorpsCnt );

		Vector3 vGap = m_pUtil.Set_List_Size( pScroll, rtfList, m_rtfPrefab, nCorpsCnt, 10, 10, false, true );
		Vector3 vPos = new Vector3( 0, -2, 0 );
		for( i = 0; i < nCorpsCnt; i++ )
		{
			RectTransform rtfItem = rtfList.GetChild( i ).GetComponent< RectTransform >();
			rtfItem.name = new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;

			rtfItem.GetComponent< Army_State_List_Item >().Set_Data( EArmyType.CAVALRY, alistCorps[ i ] );
			vPos -= vGap;
		}
	}

	/// <summary>
	/// Same layout as Set_List_NearArmy, for type row 3 and EArmyType.ARCHER.
	/// </summary>
	void	Set_List_Archer()
	{
		int i;
		List<int> alistCorps = new List<int>();
		for( i = m_pUser.m_apArmyCnt[ 3 ].Length - 1; i > 0; i-- )
		{
			if( m_pUser.m_apArmyCnt[ 3 ][ i ].m_lTotalCnt > 0 )	alistCorps.Add( i );
		}
		int nCorpsCnt = alistCorps.Count;

		RectTransform rtfList = m_sUI.sArcher.rtfList;
		ScrollRect pScroll = m_sUI.sArcher.pScroll;

		Load_List( rtfList, nCorpsCnt );

		Vector3 vGap = m_pUtil.Set_List_Size( pScroll, rtfList, m_rtfPrefab, nCorpsCnt, 10, 10, false, true );
		Vector3 vPos = new Vector3( 0, -2, 0 );
		for( i = 0; i < nCorpsCnt; i++ )
		{
			RectTransform rtfItem = rtfList.GetChild( i ).GetComponent< RectTransform >();
			rtfItem.name = new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;

			rtfItem.GetComponent< Army_State_List_Item >().Set_Data( EArmyType.ARCHER, alistCorps[ i ] );
			vPos -= vGap;
		}
	}

	/// <summary>
	/// Same layout as Set_List_NearArmy, for type row 4 and EArmyType.WIZARD.
	/// </summary>
	void	Set_List_Wizard()
	{
		int i;
		List<int> alistCorps = new List<int>();
		for( i = m_pUser.m_apArmyCnt[ 4 ].Length - 1; i > 0; i-- )
		{
			if( m_pUser.m_apArmyCnt[ 4 ][ i ].m_lTotalCnt > 0 )	alistCorps.Add( i );
		}
		int nCorpsCnt = alistCorps.Count;

		RectTransform rtfList = m_sUI.sWizard.rtfList;
		ScrollRect pScroll = m_sUI.sWizard.pScroll;

		Load_List( rtfList, nCorpsCnt );

		Vector3 vGap = m_pUtil.Set_List_Size( pScroll, rtfList, m_rtfPrefab, nCorpsCnt, 10, 10, false, true );
		Vector3 vPos = new Vector3( 0, -2, 0 );
		for( i = 0; i < nCorpsCnt; i++ )
		{
			RectTransform rtfItem = rtfList.GetChild( i ).GetComponent< RectTransform >();
			rtfItem.name = new StringBuilder( string.Empty ).AppendFormat( "Item_{0}", i ).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;

			rtfItem.GetComponent< Army_State_List_Item >().Set_Data( EArmyType.WIZARD, alistCorps[ i ] );
			vPos -= vGap;
		}
	}
}
