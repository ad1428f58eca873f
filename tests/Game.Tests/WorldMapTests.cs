using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The maps (jobs 31 to 34): the world, region and server maps, marches, moving the castle and the
// alerts on the castle, through the player's commands against the server stand-in, whose world map
// holds the player's castle (600, 600), a neighbour's (3001 at 604, 600), an alliance member's
// (2001 of alliance 1 at 601, 604) and a food site (597, 603), and whose city has a watchtower
// (plot 16) on which the neighbour's attack and scouting are told.
[Collection("Game")]
public class WorldMapTests
{
	const int			NEIGHBOUR		= 3001;
	const int			MEMBER			= 2001;
	// The world map's menu entries (Select_ObjMenu.Set_Menu labels: InterMsg ids).
	const string		MENU_LABEL		= "m_pSelectMenu/objActive/txtLabel: ";
	// Plots of the city: the headquarters, the watchtower.
	const int			HQ_TILE			= 0;
	const int			TOWER_TILE		= 16;
	// A tap taking longer than this after another on the march button is taken as a new one
	// (Inter_Battle_Corps.GotoWarBtn blocks taps for 1.5 s).
	const string		TAP_AGAIN		= "wait 1.6";
	// The end of a leg of the gatherer (corps 1) of player 1001 told the stand-in.
	const string		GATHER_ARRIVE	= "REQ_WAR_TAR_ARRIVE(505) 8 B: 01 00 00 e9 03 00 00 01 ";

	readonly CitySession m_pCity;

	public WorldMapTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void MapsChangeScenesAndTheWorldMapMovesToATypedTile()
	{
		m_pCity.ToCity();
		int nLog = m_pCity.Log().Length;
		try
		{
			To_WorldMap();
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_MAP_TILE_INFO(473) 7 B: 01 00 59 02 59 02 "));
			Do_Ok("call Inter_Sub_WorldMap.WorldMap_MovePosBtn");
			m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[0] 100");
			m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[1] 200");
			Do_Ok("call Msg_WorldMap_MovePos.YesBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith("REQ_MAP_TILE_INFO(473) 7 B: 01 00 64 00 c8 00 ")), 5.0f));
			Assert.Contains("WorldMap/txtCamPos: X : 100, Y : 200\n", m_pCity.Do("show"));

			To_Scene("call Inter_Base.MiniMapBtn", EMainState.MINIMAP);
			Assert.Contains("MiniMap/pTitle/m_txtTitle: 635\n", m_pCity.Do("show"));
			To_Scene("call Inter_Base.ServerMapBtn", EMainState.SERVERMAP);
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_MAP_WORLD_INFO));
			// The globe's marker of this server opens its world map.
			To_Scene("call ServerMap_ObjPos.Select", EMainState.WORLDMAP);
			To_Scene("call Inter_Base.DomesticBtn", EMainState.PLAY);
			Assert.True(m_pCity.m_pHost.RunUntil(m_pCity.m_pHost.IS_City, CitySession.TIME_LIMIT));
			Assert.DoesNotMatch("(?m)^Exception: ", m_pCity.Log().Substring(nLog));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	// Searching needs an active VIP buff (centre message 41); switched on from the search screen,
	// the search finds the food site and selects it. A bookmark of a castle lists it and moves the
	// map back to it.
	[Fact]
	public void SearchNeedsVipAndBookmarksListTheirPlace()
	{
		m_pCity.ToCity();
		try
		{
			To_WorldMap();
			Do_Ok("call Inter_Base.SearchObjBtn");
			Do_Ok("call Inter_World_Search.Set_Search_Type 3");
			Do_Ok("call Inter_World_Search.SearchBtn");
			Assert.Contains("centre message: 41\n", m_pCity.Do("show"));
			Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_MAP_SEARCH("));

			Do_Ok("call Inter_World_Search.VipBtn");
			Do_Ok("call Inter_VipState.VipActiveBtn");
			Do_Ok("call ItemList_Item.UseItemBtn");
			Do_Ok("call Msg_ItemUse.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_INVEN_ITEM_USE));
			m_pCity.Do("wait 0.5");
			Do_Ok("call Inter_VipState.CloseBtn");
			Do_Ok("call Inter_World_Search.SearchBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_MAP_SEARCH));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_MAP_SEARCH(479) 2 B: 03 01 "));
			m_pCity.Do("wait 1");
			string strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter\n", strShow);
			Assert.Contains(MENU_LABEL + "</M> X:597, Y:603\n", strShow);

			Tap(Castle(NEIGHBOUR));
			Do_Ok("call Select_ObjMenu.Set_BookMark");
			m_pCity.Do("set Msg_Set_BookMark.m_sUI.pInput near");
			Do_Ok("call Msg_Set_BookMark.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_USER_BOOK_MARK_ADD));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_USER_BOOK_MARK_ADD(163) 26 B: 5c 02 58 02 01 00 00 0a ") && s.EndsWith("|\\.X.....Player3001....near|"));
			m_pCity.Do("wait 0.5");
			Do_Ok("call Inter_Base.BookMarkBtn");
			Assert.Contains("Item_0/txtPositionValue: X : 604, Y : 600\n", m_pCity.Do("show"));
			Do_Ok("call BookMarkList_Item.MoveBtn");
			m_pCity.Do("wait 1");
			Assert.Contains(MENU_LABEL + "Player3001 <color=#9FC93C>Lv.1</color>\n", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void AnAttackMarchesOnTheMapAndIsCalledBack()
	{
		m_pCity.ToCity();
		try
		{
			To_WorldMap();
			Tap(Castle(NEIGHBOUR));
			Assert.Contains(MENU_LABEL + "231\n", m_pCity.Do("show"));		// attack, third
			Do_Ok("call Select_ObjMenu.Select_Menu 2");
			Set_Up_Corps("Select_CAVALRY");
			// A count typed with separators is held to the slot's most.
			Do_Ok("call Inter_Battle_Corps.Select_Troop 2");
			m_pCity.Do("set Inter_Battle_Corps.m_sUI.sActive.sSetArmy.pCnt_Input 1,000");
			Do_Ok("call Inter_Battle_Corps.OnValueChanged_CntInputField");
			Assert.Contains("pCnt_Input [input]: 50\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Battle_Corps.GotoWarBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_TAR_TO));
			// Corps 0, 50 cavalry of LV 1 in slot 2, to the neighbour (604, 600), an attack (2).
			string strTarTo = m_pCity.Requests().First(s => s.StartsWith("REQ_WAR_TAR_TO("));
			Assert.StartsWith("REQ_WAR_TAR_TO(503) 79 B: 00 00 00 00 00 00 00 00 00 00 00 01 32 00 00 00 ", strTarTo);
			Assert.Contains(" 5c 02 58 02 00 02 |", strTarTo);
			m_pCity.Do("wait 1");
			Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));

			// The march on the map: its menu speeds it up (the fourth entry: shop 165, half the time
			// left off, told by the server) and calls it back.
			Tap_March();
			string strShow = m_pCity.Do("show");
			Assert.Contains(MENU_LABEL + "389\n", strShow);
			Assert.Contains(MENU_LABEL + "390 X:604, Y:600\n", strShow);
			Assert.Contains(MENU_LABEL + "</T>0:00:1", strShow);
			Do_Ok("call Select_ObjMenu.Select_Menu 3");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_MOVE_ACCEL));
			m_pCity.Do("wait 0.5");
			Tap_March();
			Assert.Contains(MENU_LABEL + "</T>0:00:0", m_pCity.Do("show"));
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Assert.Contains("popup: Msg_Corps_Return_ItemUse", m_pCity.Do("show"));
			Do_Ok("call Msg_Corps_Return_ItemUse.ItemUse_Normal");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_MOVE_RETURN));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_WAR_MOVE_RETURN(547) 4 B: 01 00 a2 00 "));
			m_pCity.Do("wait 1");
			// On its way home: to the castle, called back at once (3-second recall, shop 163).
			Tap_March();
			strShow = m_pCity.Do("show");
			Assert.Contains(MENU_LABEL + "391 X:600, Y:600\n", strShow);
			Assert.Contains(MENU_LABEL + "163\n", strShow);
			// The 3-second recall (the second entry): home in 3 seconds.
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Count(s => s.StartsWith("REQ_WAR_MOVE_RETURN(")) > 1, 5.0f));
			m_pCity.Do("wait 0.3");
			Tap_March();
			Assert.Contains(MENU_LABEL + "</T>0:00:0", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	// A scout goes out at once; a gatherer needs a corps: a disbanded one is not sent (centre
	// message 42), a set-up one is; a march is sped up from the city info screen's corps bar.
	[Fact]
	public void ScoutGatherAndSpeedUpAndAnUnsetCorpsIsNotSent()
	{
		m_pCity.ToCity();
		try
		{
			long lFood = m_pCity.Server_Food();
			To_WorldMap();
			Tap(Castle(NEIGHBOUR));
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_TAR_SCOUT_TO));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_WAR_TAR_SCOUT_TO(509) 5 B: 0a 5c 02 58 02 "));

			Tap(CitySession.Shown<WorldObj_Res>().First());
			m_pCity.Do("wait 0.5");
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Assert.Contains("> Inter_Battle_Corps\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Battle_Corps.Cancel_CorpsBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CORPS_INIT));
			m_pCity.Do("wait 0.5");
			Do_Ok("call Inter_Battle_Corps.GotoWarBtn");
			Assert.Contains("centre message: 42\n", m_pCity.Do("show"));
			Do_Ok("call CorpsList_Item#1.SelectBtn");
			Set_Up_Corps("Select_CAVALRY");
			m_pCity.Do(TAP_AGAIN);
			Do_Ok("call Inter_Battle_Corps.GotoWarBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_TAR_TO));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_WAR_TAR_TO(503) 79 B: 01 ") && s.Contains(" 55 02 5b 02 00 01 |"));

			To_Scene("call Inter_Base.DomesticBtn", EMainState.PLAY);
			Select_Menu(HQ_TILE, EBuildBtnMenu.CITY_INFO);
			Do_Ok("call Corps_Link.StateBtn");
			Assert.Contains("popup: Msg_Coprs_MoveSpeedUP_ItemUse", m_pCity.Do("show"));
			Do_Ok("call Msg_Coprs_MoveSpeedUP_ItemUse.ItemUse_25Per");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_MOVE_ACCEL));
			// Bought with cash (1), corps 1, speed-up 164.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_WAR_MOVE_ACCEL(545) 8 B: 01 01 a4 00 "));
			m_pCity.Do("wait 0.5");
			Assert.Contains("popup: (none)\n", m_pCity.Do("show"));

			// While it marches: the minimap marks the castle and the member's, and the member's
			// marker moves the map to that castle.
			int nLog = m_pCity.Log().Length;
			Do_Ok("call Inter_City_Info.CloseBtn");
			To_Scene("call Inter_Base.MiniMapBtn", EMainState.MINIMAP);
			System.Collections.Generic.List<MiniMapPosition> listMark = GameMgr.Instance.m_pMinimapMgr.m_listMember;
			Assert.Contains(listMark, p => p.shIdx == 0 && p.shPosX == 600 && p.shPosY == 600);
			Assert.Contains(listMark, p => p.shIdx == 2 && p.shPosX == 601 && p.shPosY == 604);
			int nMark = CitySession.Shown<MinimapObj>().ToList().FindIndex(p => (Vector3)PlayerScenes.Get_Field(p, "m_v3Pos") == new Vector3(601, 0, 604));
			To_Scene("call MinimapObj#" + nMark + ".Select", EMainState.WORLDMAP);
			Assert.Contains("WorldMap/txtCamPos: X : 602, Y : 605\n", m_pCity.Do("show"));
			// At the site it gathers (its leg's end told the stand-in): the site's info lists it.
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith(GATHER_ARRIVE)), 30.0f));
			View(Tile_Point(597, 603));
			Assert.True(m_pCity.m_pHost.RunUntil(() => CitySession.Shown<WorldObj_Res>().Any(), CitySession.TIME_LIMIT));
			Tap(CitySession.Shown<WorldObj_Res>().First());
			m_pCity.Do("wait 0.5");
			Do_Ok("call Select_ObjMenu.Select_Menu 0");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_MAP_POP_DETAIL));
			m_pCity.Do("wait 0.5");
			string strShow = m_pCity.Do("show");
			Assert.Contains("> Inter_World_Res_Info\n", strShow);
			Assert.Contains("Inter_World_Res_Info(Clone)/rtfList/Item_0/", strShow);
			Do_Ok("call Inter_World_Res_Info.CloseBtn");
			// Then it comes home with the food it brought and is idle.
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_TAR_RETURN_HOME, 40.0f));
			Assert.True(m_pCity.Requests().Count(s => s.StartsWith(GATHER_ARRIVE)) >= 2);
			m_pCity.Do("wait 0.5");
			strShow = m_pCity.Do("show");
			Assert.Contains(" food " + (lFood + 1000) + " ", strShow);
			Assert.Contains("centre message: 505\n", strShow);
			Assert.Equal(ECorpsState.IDLE, GameMgr.Instance.m_pUserData.m_apCorps[1].m_eState);
			Assert.DoesNotContain("Exception", m_pCity.Log().Substring(nLog));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	// In an alliance: resources to a member (the load is capped at what the corps carries),
	// reinforcing it, and a rally on the neighbour.
	[Fact]
	public void AllianceMarchesTransportReinforceAndRally()
	{
		m_pCity.ToCity();
		try
		{
			Do_Ok("call Inter_Base.Go_GuildInfo");
			Do_Ok("call Inter_JoinGuild.CreateGuildBtn");
			m_pCity.Do("set Inter_CreateGuild.m_sUI.sName.pInput Wolves");
			m_pCity.Do("set Inter_CreateGuild.m_sUI.sTag.pInput WLF");
			Do_Ok("call Inter_CreateGuild.CreateBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_CREATE));
			m_pCity.Do("wait 1");
			Do_Ok("call Inter_Guild.CloseBtn");
			To_WorldMap();
			// The player's castle with the alliance's tag.
			Assert.Equal("WLF", Castle(GameMgr.Instance.m_pUserData.m_lUID).m_pData.strTag);

			Tap(Castle(MEMBER));
			string strShow = m_pCity.Do("show");
			Assert.Contains(MENU_LABEL + "397\n", strShow);		// transport
			Assert.Contains(MENU_LABEL + "398\n", strShow);		// reinforce
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Set_Up_Corps("Select_CAVALRY");
			Do_Ok("call Inter_Battle_Corps.GotoWarBtn");
			Assert.Contains("popup: Msg_Res_Transport", m_pCity.Do("show"));
			// Stone typed with separators: as much as the load takes (10, of weight 5 each).
			m_pCity.Do("set Msg_Res_Transport.m_sUI.sRes.asGage[2].pInput 1,000");
			Do_Ok("call Msg_Res_Transport.InputEnd 2");
			Assert.Equal("10", PlayerScenes.Get_Path<UnityEngine.UI.InputField>(CitySession.Shown<Msg_Res_Transport>().First(), "m_sUI.sRes.asGage[2].pInput").text);
			m_pCity.Do("set Msg_Res_Transport.m_sUI.sRes.asGage[1].sliGage 1000");
			Do_Ok("call Msg_Res_Transport.SliderChange 1");
			Assert.Contains("txtWeightValue: 50/50\n", m_pCity.Do("show"));
			Do_Ok("call Msg_Res_Transport.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_TAR_TO));
			// Wood 50, to the member (601, 604), a transport (7).
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_WAR_TAR_TO(") && s.Contains(" 32 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 59 02 5c 02 00 07 |"));
			m_pCity.Do("wait 1");

			Tap(Castle(MEMBER));
			Do_Ok("call Select_ObjMenu.Select_Menu 2");
			Set_Up_Corps("Select_ARCHER");
			m_pCity.Do(TAP_AGAIN);
			Do_Ok("call Inter_Battle_Corps.GotoWarBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith("REQ_WAR_TAR_TO(503) 79 B: 01 ") && s.Contains(" 59 02 5c 02 00 08 |")), 5.0f));
			m_pCity.Do("wait 1");

			Tap(Castle(NEIGHBOUR));
			Assert.Contains(MENU_LABEL + "399\n", m_pCity.Do("show"));		// rally, second
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Set_Up_Corps("Select_WIZARD");
			m_pCity.Do(TAP_AGAIN);
			Do_Ok("call Inter_Battle_Corps.GotoWarBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith("REQ_WAR_TAR_TO(503) 79 B: 02 ") && s.Contains(" 5c 02 58 02 00 04 |")), 5.0f));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void TheCastleMovesToAChosenTileButNotOntoItsOwnAndMarchesLeaveItThere()
	{
		m_pCity.ToCity();
		try
		{
			To_WorldMap();
			// The castle's own tile: centre message 51, nothing sent.
			Tap(Tile_Point(600, 600));
			Assert.Contains(MENU_LABEL + "159\n", m_pCity.Do("show"));		// move the castle
			Do_Ok("call Select_ObjMenu.Select_Menu 0");
			Assert.Contains("> Inter_World_Build\n", m_pCity.Do("show"));
			Do_Ok("call Inter_World_Build.OKBtn");
			Assert.Contains("centre message: 51\n", m_pCity.Do("show"));
			Do_Ok("call Inter_World_Build.CloseBtn");

			Tap(Tile_Point(610, 610));
			Do_Ok("call Select_ObjMenu.Select_Menu 0");
			Do_Ok("call Inter_World_Build.OKBtn");
			Assert.Contains("popup: Msg_Item_Use_2 #77", m_pCity.Do("show"));
			Do_Ok("call Msg_Item_Use_2.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CASTLE_AREA_MOVE));
			// Bought with cash (1), the move kit (10), server 1, tile (610, 610).
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_CASTLE_AREA_MOVE(315) 8 B: 01 0a 01 00 62 02 62 02 "));
			Assert.Single(m_pCity.Requests().FindAll(s => s.StartsWith("REQ_CASTLE_AREA_MOVE(")));
			m_pCity.Do("wait 1");
			Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
			// The map's "my castle" goes to the new place (the view is one tile past it).
			Do_Ok("call Inter_Sub_WorldMap.Move_MyPos");
			m_pCity.Do("wait 0.5");
			Assert.Contains("WorldMap/txtCamPos: X : 611, Y : 611\n", m_pCity.Do("show"));
			// The map reloaded there holds the castle at its new tile only.
			Assert.True(m_pCity.m_pHost.RunUntil(() => CitySession.Shown<WorldObj_User>().Any(p => p.m_pData != null && p.m_pData.nTileX == 610), 5.0f));
			Assert.All(CitySession.Shown<WorldObj_User>().Where(p => p.m_pData != null && p.m_pData.lUID == GameMgr.Instance.m_pUserData.m_lUID),
				p => Assert.Equal(610, p.m_pData.nTileY));
			// A gatherer sent to the food site then sets out from the new tile.
			Tap(CitySession.Shown<WorldObj_Res>().First());
			m_pCity.Do("wait 0.5");
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Set_Up_Corps("Select_CAVALRY");
			Do_Ok("call Inter_Battle_Corps.GotoWarBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_TAR_TO));
			View(Tile_Point(610, 610));
			Assert.True(m_pCity.m_pHost.RunUntil(() => CitySession.Shown<WorldObj_Corps>().Any(p => p.m_pData.lUID == GameMgr.Instance.m_pUserData.m_lUID), 5.0f));
			Assert.All(CitySession.Shown<WorldObj_Corps>().Where(p => p.m_pData.lUID == GameMgr.Instance.m_pUserData.m_lUID),
				p => Assert.Equal((610, 610), (p.m_pData.m_nMTileX, p.m_pData.m_nMTileY)));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void AlertsListTheNeighbourAndTheWatchtowerIsTooLowForItsTroops()
	{
		m_pCity.ToCity();
		Do_Ok("call Inter_Base.AlarmInfo");
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter > Inter_Scout_Info\n", strShow);
		// The attack told at login and the scouting the server told after (RES_CASTLE_SCOUT_SYNC,
		// fetched as alert 2).
		Assert.Contains("Item_0/txtName: Player3001\n", strShow);
		Assert.Contains("Item_1/txtName: Player3001\n", strShow);
		Do_Ok("call Scout_Info_List_Item.Select");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CASTLE_SCOUT_DETAIL));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_CASTLE_SCOUT_DETAIL(327) 7 B: 01 00 b9 0b 00 00 00 "));
		m_pCity.Do("wait 0.5");
		strShow = m_pCity.Do("show");
		Assert.Contains("> Inter_Scout_Info > Inter_Alarm_User_Detail_Info\n", strShow);
		Assert.Contains("Inter_Alarm_User_Detail_Info(Clone)/txtName: Player3001\n", strShow);
		Do_Ok("call Inter_Alarm_User_Detail_Info.Select_Troop 2");
		Assert.Contains("centre message: 70\n", m_pCity.Do("show"));

		// The watchtower's menu opens the same list.
		m_pCity.ToCity();
		Select_Menu(TOWER_TILE, EBuildBtnMenu.SCOUT_INFO);
		Assert.Contains("screens: Inter_BaseInter > Inter_Scout_Info\n", m_pCity.Do("show"));
		m_pCity.Do("call Inter_Scout_Info.CloseBtn");
	}

	#region 도구
	// The world map of the player's server, its three castles shown.
	void To_WorldMap()
	{
		To_Scene("call Inter_Base.WorldMapBtn", EMainState.WORLDMAP);
		Assert.True(m_pCity.m_pHost.RunUntil(() => Castle_Cnt() >= 3, CitySession.TIME_LIMIT), m_pCity.Do("show"));
	}

	void To_Scene(string strCmd, EMainState eState)
	{
		Do_Ok(strCmd);
		Assert.True(m_pCity.m_pHost.RunUntil(() => SceneManager.LoadedIndex == (int)eState && m_pCity.m_pHost.Screens.Count > 0, CitySession.TIME_LIMIT), m_pCity.Do("show"));
		m_pCity.Do("wait 1");
	}

	// Sets up the shown corps on the march screen: formation 0 with slot 2 of the army the
	// Msg_Select_Troop_Type button picks; back on the march screen the corps is filled.
	void Set_Up_Corps(string strArmyBtn)
	{
		Do_Ok("call Inter_Battle_Corps.Edit_CorpsBtn");
		Do_Ok("call Inter_Troop_Setting.Select_Troop 2");
		Do_Ok("call Inter_Troop_Setting.Set_ArmyBtn");
		Do_Ok("call Msg_Select_Troop_Type." + strArmyBtn);
		Do_Ok("call Inter_Troop_Setting.Set_OKBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.m_pHost.Screens.LastOrDefault() == EInterState.Inter_Battle_Corps, 5.0f), m_pCity.Do("show"));
		Assert.Contains("txtCnt: 50/50\n", m_pCity.Do("show"));
	}

	// The shown castle of player lUID.
	WorldObj_User Castle(long lUID)
	{
		WorldObj_User pCastle = CitySession.Shown<WorldObj_User>().FirstOrDefault(p => p.m_pData != null && p.m_pData.lUID == lUID);
		Assert.True(pCastle != null, "no castle of " + lUID + " on the map");
		return pCastle;
	}

	int Castle_Cnt()
	{
		return CitySession.Shown<WorldObj_User>().Count(p => p.m_pData != null);
	}

	// Taps the object (its box) or the ground point; a place off the screen is first brought to
	// its centre (WorldMap_Object.ViewDirectPos, as a bookmark does).
	void Tap(Component pObj)
	{
		if (Off_Screen(pObj.transform.position))
			View(pObj.transform.position);
		m_pCity.Tap(pObj);
	}

	void Tap(Vector3 v3Ground)
	{
		if (Off_Screen(v3Ground))
			View(v3Ground);
		m_pCity.Tap(v3Ground);
	}

	// Taps the march, which still stands over the castle it set out from: marches come first in
	// what a tap picks once the option screen's order switch is on (Inter_Option.Order_On).
	void Tap_March()
	{
		if (!GameMgr.Instance.m_abOptionState[3])
		{
			Do_Ok("call Inter_Base.Go_UserInfo_Base");
			Do_Ok("call Inter_UserInfo.OptionBtn");
			Do_Ok("call Inter_Option.Order_On");
			Do_Ok("call Inter_Option.CloseBtn");
			Do_Ok("call Inter_UserInfo.CloseBtn");
		}
		Tap(CitySession.Shown<WorldObj_Corps>().First());
	}

	static bool Off_Screen(Vector3 v3World)
	{
		Vector3 v3Screen = Camera.main.WorldToScreenPoint(v3World);
		return v3Screen.x < 0 || v3Screen.y < 0 || v3Screen.x > Screen.width || v3Screen.y > Screen.height;
	}

	void View(Vector3 v3World)
	{
		Do_Ok(string.Format(System.Globalization.CultureInfo.InvariantCulture, "call WorldMap_Object.ViewDirectPos {0},0,{1}", v3World.x, v3World.z));
		m_pCity.Do("wait 0.5");
	}

	// A point of bare ground on tile (nX, nY), a quarter into it (the middle of a castle's 2x2 tiles
	// holds its model).
	static Vector3 Tile_Point(int nX, int nY)
	{
		int nTileW = GameMgr.Instance.m_nTileW;
		int nTileH = GameMgr.Instance.m_nTileH;
		return new Vector3(nX * nTileW + nTileW / 4, 0, nY * nTileH + nTileH / 4);
	}

	// Taps the building on the plot and the menu's button eMenu.
	void Select_Menu(int nTile, EBuildBtnMenu eMenu)
	{
		m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + nTile);
		object sBtn = PlayerScenes.Get_Field(Object.FindObjectOfType(typeof(Inter_Sub_Base_Domestic)), "m_sBuildBtn");
		int nBtn = ((System.Collections.Generic.List<EBuildBtnMenu>)PlayerScenes.Get_Field(sBtn, "listBtnMenu")).IndexOf(eMenu);
		Assert.True(nBtn >= 0, "no " + eMenu + " in the menu of plot " + nTile);
		Do_Ok("call BuildBtnMenu#" + nBtn + ".SelectBtn");
		m_pCity.Do("wait 0.5");
	}

	// A player command whose call ran without an exception from the game's code.
	string Do_Ok(string strCmd)
	{
		string strOut = m_pCity.Do(strCmd);
		Assert.DoesNotContain("exception in", strOut);
		Assert.DoesNotContain("no active", strOut);
		return strOut;
	}
	#endregion
}
