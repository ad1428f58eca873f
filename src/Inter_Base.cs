/*
 * Acts as the hub for the base scene's interface. Set_Active hides every sub-interface in
 * m_aobjSubInter, then shows the one indexed by the current main state and keeps it in
 * m_objPlayInter. BackCall, UI_Reset, CloseBtn and the camera and resource methods forward to that
 * object, and most of them return early when it is null. Button handlers first pass a tutorial
 * click check with a per-button index, then switch the interface state, open a popup or move the
 * world view. Update and GetAll collect all building resources when m_isGetReady is set in the
 * PLAY state, and they clear that flag afterwards.
 */
using UnityEngine;
using System.Text;

/////////////////////////////////////////////////
/// BaseSceneInter
/////////////////////////////////////////////////	
public class Inter_Base : Mgr, IInterEvent 
{
	#region [ Function ]

	/// <summary>
	/// Sub-interfaces indexed by the integer value of EMainState, so their order must follow the
	/// enum and the array must be long enough for every state used. A null slot means that state
	/// has no sub-interface.
	/// </summary>
	[SerializeField] GameObject[] m_aobjSubInter;

	/// <summary>
	/// Holds the sub-interface picked by the last Set_Active call, or null when that state's slot
	/// was empty.
	/// </summary>
	GameObject m_objPlayInter;

	/////////////////////////////////////////////////
	/// Start
	/////////////////////////////////////////////////
	void Start() 
	{
		//테스트용 숨기기
		transform.FindChild("Domestic").FindChild("Res_List").FindChild("Gather").gameObject.SetActive(false);
		// Both child paths must exist under this transform when Start runs, because each lookup
		// result is used directly.
		transform.FindChild("Domestic").FindChild("Res_List").FindChild("Notice").gameObject.SetActive(false);
	}

	/////////////////////////////////////////////////
	/// Set_Active
	/////////////////////////////////////////////////	
	public void Set_Active()
	{
		// Every slot is deactivated first, so at most one sub-interface stays visible after the
		// selection below. Null slots are skipped.
		for ( int i = m_aobjSubInter.Length-1; i >-1 ; i-- )
		{
			if ( m_aobjSubInter[i] != null ) m_aobjSubInter[i].SetActive(false);
		}

		// The state's numeric value is the slot index; for example, a state with value 2 selects
		// m_aobjSubInter[2].
		int nModeIdx = (int)m_pMgr.m_eMainState;
		gameObject.SetActive(true);
		if ( m_aobjSubInter[nModeIdx] != null )
		{
			m_objPlayInter = m_aobjSubInter[nModeIdx];
			// The selected object must carry a component implementing IInterEvent. Its own
			// Set_Active passes the activation one level down.
			m_objPlayInter.GetComponent<IInterEvent>().Set_Active();
		}
		else
		{
			// Clearing the reference keeps the forwarding methods from reaching the previously
			// selected sub-interface.
			m_objPlayInter = null;
		}
		
	}

	/////////////////////////////////////////////////
	/// BackCall
	/////////////////////////////////////////////////	
	public void BackCall()
	{
		// The back action goes to the current sub-interface first, and then this hub is made
		// visible again.
		if ( m_objPlayInter != null ) m_objPlayInter.GetComponent<IInterEvent>().BackCall();
		gameObject.SetActive(true);
	}

	/////////////////////////////////////////////////
	/// UI_Reset
	/////////////////////////////////////////////////	
	public void UI_Reset()
	{
		if ( m_objPlayInter != null ) m_objPlayInter.GetComponent<IInterEvent>().UI_Reset();
	}

	/////////////////////////////////////////////////
	/// CloseBtn
	/////////////////////////////////////////////////	
	public void CloseBtn()
	{
		if ( m_objPlayInter != null ) m_objPlayInter.GetComponent<IInterEvent>().CloseBtn();
	}
	#endregion

	#region [ Btn ]

	/////////////////////////////////////////////////
	/// Go_UserInfo_Base
	/////////////////////////////////////////////////
	public void Go_UserInfo_Base()
	{
		// When Click_Check returns false, the button does nothing. This button uses the OPTION
		// check instead of a BASE_INTER index.
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.OPTION) ) return;
		m_pInter.State_Change(EInterState.Inter_UserInfo);
	}

	/////////////////////////////////////////////////
	/// Go_UserInfo
	/////////////////////////////////////////////////
	public void Go_UserInfo()
	{
		// Each BASE_INTER check carries its own button index (1 here). The indexes in this class
		// run up to 28, and View_ItemList uses 100 and above.
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 1) ) return;
		m_pInter.State_Change(EInterState.Inter_User_GameInfo);
	}

	/////////////////////////////////////////////////
	/// Go_GenMarket
	/////////////////////////////////////////////////
	public void Go_GenMarket()
	{
		// The market needs the building at tool index 11 owned at level 1 or higher. Otherwise a
		// centre message is formatted with that building's name, and neither the tutorial check
		// nor the state change runs.
		if ( m_pUser.Get_PossessBuildLV(11) < 1 )
		{
			m_pMsg.Set_CenterMsg( new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[11].strName).ToString() );
			return;
		}
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 2) ) return;
		m_pInter.State_Change(EInterState.Inter_Gen_Market);
	}

	/////////////////////////////////////////////////
	/// Go_GuildInfo
	/////////////////////////////////////////////////
	public void Go_GuildInfo()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 3) ) return;
		// A guild grade of 0 is treated as having no guild, so the join screen opens in place of
		// the guild screen.
		if ( m_pUser.m_pGuild.m_eGrade == 0 ) m_pInter.State_Change(EInterState.Inter_JoinGuild);
		else m_pInter.State_Change(EInterState.Inter_Guild);
	}

	/////////////////////////////////////////////////
	/// Go_Post
	/////////////////////////////////////////////////
	public void Go_Post()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 4) ) return;
		m_pInter.State_Change(EInterState.Inter_Post_List);
	}

	/////////////////////////////////////////////////
	/// Go_Bag
	/////////////////////////////////////////////////
	
	public void Go_Bag()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 5) ) return;
		m_pInter.State_Change(EInterState.Inter_Bag);
		// State_Change must have made the bag the current interface, because the Inter_Bag
		// component is looked up on m_tfNowInter right after it.
		m_pInter.m_tfNowInter.GetComponent<Inter_Bag>().Set_ActiveItemList(EBagTab.POSSESS, EBagSub.DA);
	}
    public void Go_Shop()
    {
        // Uses the same tutorial index 5 and the same bag interface as Go_Bag, and differs only in
        // opening the SHOP tab.
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 5)) return;
        m_pInter.State_Change(EInterState.Inter_Bag);
        m_pInter.m_tfNowInter.GetComponent<Inter_Bag>().Set_ActiveItemList(EBagTab.SHOP, EBagSub.DA);
    }
    /////////////////////////////////////////////////
    /// Go_Quest
    /////////////////////////////////////////////////

    public void Go_Quest()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 6) ) return;
		m_pInter.State_Change(EInterState.Inter_Quest);
	}

	/////////////////////////////////////////////////
	/// Go_Tip
	/////////////////////////////////////////////////
	public void Go_Tip()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 7) ) return;
		// When Get_Tip returns null, the button does nothing.
		Quest_Check pTip = m_pUser.m_pQuest.Get_Tip();
		if ( !ReferenceEquals(pTip, null) )
		{
			// A completed tip claims its reward, and the callback then refreshes the current
			// sub-interface through UI_Reset. The result code is not used.
			if ( pTip.eState == EQuestState.SUCCESS )
			{
				m_pUser.m_pQuest.Get_Item(pTip, (nCode) => 
				{
					UI_Reset();
					return;
				});
			}
			else
			{
				// For STUDY quests, the first value of the quest data is stored in
				// m_pQAction.m_nTempValue before Action is called.
				if ( pTip.pTData.eKind == EQuestKind.STUDY ) m_pQAction.m_nTempValue = pTip.pTData.ashValue[0];
				pTip.Action();
			}
		}
	}

	/////////////////////////////////////////////////
	/// Go_Chatting
	/////////////////////////////////////////////////
	public void Go_Chatting()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 8) ) return;
		m_pInter.State_Change(EInterState.Inter_Chatting);
	}

	/////////////////////////////////////////////////
	/// View_ItemList
	/////////////////////////////////////////////////
	public void View_ItemList(int nIdx)
	{
		// The tutorial index is offset by 100 so each resource button has its own check; for
		// example, nIdx 3 checks index 103. An nIdx that matches no case below passes the check
		// but changes nothing.
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 100+nIdx) ) return;
		EResItem eRes = (EResItem)nIdx;
		switch ( eRes )
		{
			case EResItem.FOOD:
			case EResItem.WOOD:
			case EResItem.STONE:
			case EResItem.IRON:
				m_pInter.State_Change(EInterState.Inter_Res_ItemList);
				// The four basic resources share one list screen, which is then switched to the
				// resource given by the same nIdx.
				m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().List_ChangeBtn(nIdx);
				break;
			case EResItem.REVERT_CASHPOINT:
			case EResItem.CASHPOINT:
				m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
				break;
			case EResItem.STAMINA:
				m_pInter.State_Change(EInterState.Inter_ItemList);
				m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, 6);
				break;
		}
	}
    public void View_CPSHOP()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 16)) return;
        // Buys item code 186 directly and opens no screen.
        m_pUser.BuyItem(186);
    }

    #region [ Vip ]
    


    /////////////////////////////////////////////////
    /// Go_VipInfo
    /////////////////////////////////////////////////
    public void Go_VipInfo()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 17)) return;
        m_pInter.State_Change(EInterState.Inter_VipState);
    }
    #endregion
    /////////////////////////////////////////////////
    /// WorldMapBtn
    /////////////////////////////////////////////////
    public void WorldMapBtn()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 18) ) return;
		// The player's tile coordinates are shifted by one before being scaled to world units. For
		// example, position (10, 20) with 64-unit tiles gives (704, 1344).
		m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (float)(m_pUser.m_nPosX+1)*m_pMgr.m_nTileW, (float)(m_pUser.m_nPosY+1)*m_pMgr.m_nTileH);
	}

	/////////////////////////////////////////////////
	/// DomesticBtn
	/////////////////////////////////////////////////
	public void DomesticBtn()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 19) ) return;
		m_pMgr.MainStateChange(EMainState.PLAY);
	}

	/////////////////////////////////////////////////
	/// MiniMapBtn
	/////////////////////////////////////////////////
	public void MiniMapBtn()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 20) ) return;
		m_pMgr.MainStateChange(EMainState.MINIMAP);
	}

	/////////////////////////////////////////////////
	/// ServerMapBtn
	/////////////////////////////////////////////////
	public void ServerMapBtn()
	{
		// Unlike the other map buttons, this one has no tutorial check.
		m_pMgr.MainStateChange(EMainState.SERVERMAP);
	}
 
	/////////////////////////////////////////////////
	/// BuildResItemGet
	/////////////////////////////////////////////////
	public void BuildResItemGet(Transform tfBuild, EResItem eItem)
	{
		// These forwarding methods expect the current sub-interface to have an
		// Inter_Sub_Base_Domestic component.
		if ( m_objPlayInter == null ) return;
		m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().BuildResItemGet(tfBuild, eItem);
	}
	public void BuildResItemGet_Value(Transform tfBuild, EResItem eItem, int nGetCnt)
	{
		if ( m_objPlayInter == null ) return;
		m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().BuildResItemGet_Value(tfBuild, eItem, nGetCnt);
	}

	/////////////////////////////////////////////////
	/// Move_Cam_Build
	/////////////////////////////////////////////////
	public void Move_Cam_Build(int nTileIdx, bool bSelect=true)
	{
		if ( m_objPlayInter == null ) return;
		m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().Move_Cam_Build(nTileIdx, bSelect);
	}

	/////////////////////////////////////////////////
	/// Set_NoCamMove
	/////////////////////////////////////////////////
	public void Set_NoCamMove(bool bNotMove)
	{
		if ( m_objPlayInter == null ) return;
		m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().Set_NoCamMove(bNotMove);
	}
	/// <summary>
	/// IS_CamMove
	/// </summary>
	public bool IS_CamMove()
	{
		// When there is no current sub-interface, camera movement is reported as allowed.
		if ( m_objPlayInter == null ) return true;
		return m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().IS_CamMove();
	}

	public void BookMarkBtn()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 23) ) return;	
		m_pInter.State_Change(EInterState.Inter_BookMarkList);
	}
	public void SearchObjBtn()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 24) ) return;	
		m_pInter.State_Change(EInterState.Inter_World_Search);
	}
	public void UserSkillBtn()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 25) ) return;	
		m_pMsg.Set_Msg(EMsgPopup.Msg_User_Skill, 0);
	}
	public void AlarmInfo()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 26) ) return;
		m_pInter.State_Change(EInterState.Inter_Scout_Info);
	}
	public void Package()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 27) ) return;
		m_pTool.View_BatanPackageInfo();
	}
	public void Go_EmperorMenu()
	{
		if ( !m_pUser.m_pTuto.Click_Check(ETuto_Check.BASE_INTER, 28) ) return;
		m_pInter.State_Change(EInterState.Inter_King_Manage);
	}
	public void World_Select_Object(WorldObj pObj)
	{
		// Expects m_objPlayInter to be set and to carry an Inter_Sub_WorldMap component.
		m_objPlayInter.GetComponent<Inter_Sub_WorldMap>().SelectObj(pObj);
	}
	public Inter_Sub_WorldMap Get_InterWorldMap()
	{
		return m_objPlayInter.GetComponent<Inter_Sub_WorldMap>();
	}
	public Transform Get_MenuPos(int nMenu)
	{
		// Only PLAY and WORLDMAP provide menu positions; every other state returns null.
		switch ( m_pMgr.m_eMainState )
		{
		case EMainState.PLAY:
			return m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().Get_MenuPos(nMenu);
		case EMainState.WORLDMAP:
			return m_objPlayInter.GetComponent<Inter_Sub_WorldMap>().Get_MenuPos(nMenu);
		}
		return null;
	}
	public void Set_PopUpEff(int nIdx)
	{
		if ( m_objPlayInter == null ) return;
		m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().Set_PopUpEff(nIdx);
	}
	public void Set_TutoEff_Option(bool bOn)
	{
		if ( m_objPlayInter == null ) return;
		m_objPlayInter.GetComponent<Inter_Sub_Base_Domestic>().Set_TutoEff_Option(bOn);
	}

	#endregion


	#region [ Shake Event ]

	/////////////////////////////////////////////////
	/// Update
	/////////////////////////////////////////////////
	void Update() 
	{
		if ( !m_pUser.m_isGetReady ) return;
		// Unity reports acceleration in units of g, so the magnitude is about 1 at rest, and
		// anything above 2 counts as a shake.
		float fAccel = Input.acceleration.magnitude;
		if ( fAccel > 2.0f && m_pMgr.m_eMainState == EMainState.PLAY )
		{
			m_pUser.BuildResourceGetAll();
			// Clearing m_isGetReady stops later frames from collecting again until other code sets
			// the flag.
			m_pUser.m_isGetReady = false;

		}
	}
		
	/////////////////////////////////////////////////
	/// GetAll
	/////////////////////////////////////////////////
	public void GetAll()
	{
		if ( Debug.isDebugBuild )
		{
			Debug.Log("** Shake Device **");
		}
		if ( m_pUser.m_isGetReady && m_pMgr.m_eMainState == EMainState.PLAY )
		{
			m_pUser.BuildResourceGetAll();
    		m_pUser.m_isGetReady = false;
		}
		// The shake event is joined at most once, because m_bJoin is set before Set_ShakeEvnetInfo
		// and later GetAll calls skip this block.
		if ( !m_pMgr.m_pShakeEventInfo.m_bJoin )
		{
            m_pMgr.m_pShakeEventInfo.m_bJoin = true;
            m_pMgr.m_pShakeEventInfo.Set_ShakeEvnetInfo();
		} 
	}

	#endregion
	public void InterPowerClick(){
	}

	/////////////////////////////////////////////////
	/// CompareTo
	/////////////////////////////////////////////////
	int CompareTo(UnityEngine.Object pBefor, UnityEngine.Object pNext)
	{
		// Orders two objects by their profiler runtime memory size. The result is negative, zero
		// or positive as the first is smaller than, equal to or larger than the second.
		return UnityEngine.Profiling.Profiler.GetRuntimeMemorySize(pBefor).CompareTo(UnityEngine.Profiling.Profiler.GetRuntimeMemorySize(pNext));
	}
	public void Go_Notice()
	{
		// During the tutorial, the notice, event and king tower buttons simply return and are not
		// routed through Click_Check.
		if ( m_pUser.m_pTuto.m_bISTuto ) return;
		m_pMsg.Set_Msg(EMsgPopup.Msg_Day_PopUp, 0, new object[] { false });
	}
	public void Go_Event_Info()
	{
		if ( m_pUser.m_pTuto.m_bISTuto ) return;
		// Alliance event states other than the two below do nothing.
		switch (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState )
		{
			
		case EAllianceEventState.HWANG_REBEL:			//황제 토벌전
			m_pMsg.Set_Msg(EMsgPopup.Msg_Rebel_Info, 0);
			break;
		case EAllianceEventState.LORD_REBEL:			//연맹 토벌전
			Go_GuildMain();
			break;
		}
	}
	public void Go_KingTower(){
		if ( m_pUser.m_pTuto.m_bISTuto ) return;
		// Centres the world view on tile (600, 600) of the player's server, without the +1 offset
		// that WorldMapBtn applies.
		m_pMgr.Set_WorldView(m_pUser.m_shServerNo, 600f * m_pMgr.m_nTileW, 600f * m_pMgr.m_nTileH);
	}
	private void Go_GuildMain(){
		if ( m_pUser.m_pTuto.m_bISTuto ) return;
		var tileX = 0; 
		var tileY = 0; 
		for (int i = 0; i < m_pUser.m_pGuild.m_listBuild.Count; i++) {
			WC_GuildBuild build = m_pUser.m_pGuild.m_listBuild[i];
			// Takes the first guild building with tool index 30. If none is found, both
			// coordinates stay 0 and the view moves to tile (0, 0).
			if(build.nToolIdx == 30){
				tileX = build.nTileX;
				tileY = build.nTileY;
				break;
			}
		}
		m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (float)tileX * m_pMgr.m_nTileW, (float)tileY * m_pMgr.m_nTileH);
		// After the view moves, the same tile coordinates are passed to the world auto-select.
		m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(tileX,tileY);
	}
	public void Alarm_Rebel_Off(){
		m_pMgr.m_isRebelAlarmOn = false;
	}
}
