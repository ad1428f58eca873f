using System;
using System.Linq;
using Xunit;

// The alliance jobs as a person does them from the city against the server stand-in: find and join
// or create an alliance from the HUD's alliance button, then, as its head, manage members, help,
// donate to research, place the main building, use the warehouse and shop, and look at a rally.
// Joining or creating stays with the client, so each test ends the run and the next starts anew
// (with no alliance, as the start always is).
[Collection("Game")]
public class AllianceTests
{
	// Seconds a member waits after joining before donating (EtcvalueData GUILD_PLAY_TIME).
	const float			DONATE_WAIT			= 5.5f;
	// A tile of the world map where the main building may stand (outside the royal area).
	const int			BUILD_TILE			= 560;

	readonly CitySession m_pCity;

	public AllianceTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void SearchingSendsTheTextAndJoiningAFoundAllianceMakesItThePlayersOwn()
	{
		m_pCity.ToCity();
		try
		{
			Assert.Contains("screens: Inter_BaseInter > Inter_JoinGuild\n", Do_Ok("call Inter_Base.Go_GuildInfo") + m_pCity.Do("show"));
			m_pCity.Do("set Inter_JoinGuild.m_sUI.pInput abc");
			Do_Ok("call Inter_JoinGuild.SearchBtn");
			// Search by name (1), "abc", from the first result.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_SEARCH(") && s.Contains("B: 01 03 61 62 63 00 00 00 00 "));
			Assert.Contains("Item_0/txtGuildName: Alliance2\n", m_pCity.Do("show"));

			Do_Ok("call GuildList_Item.DetailInfoBtn");
			Assert.Contains("screens: Inter_BaseInter > Inter_JoinGuild > Inter_GuildDetailInfo\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_DetailInfo.JoinBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_MEMBER_LIST), string.Join("\n", m_pCity.Requests()));
			// No invitation mail, alliance 2.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_JOIN(") && s.Contains("B: 00 00 00 00 00 00 00 00 02 00 00 00 "));
			m_pCity.Do("wait 0.5");
			Assert.Contains("centre message: [G02]Alliance2 32\n", m_pCity.Do("show"));

			// The alliance button now opens the player's alliance.
			string strShow = Do_Ok("call Inter_Base.Go_GuildInfo") + m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_Guild\n", strShow);
			Assert.Contains("Inter_Guild(Clone)/txtName: [ G02 ] | Alliance2\n", strShow);
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void TheHeadChangesAMembersGradeAndKicksAMemberOut()
	{
		m_pCity.ToCity();
		try
		{
			Create_Alliance();
			Do_Ok("call Inter_Guild.ViewMemberList");
			Do_Ok("call Inter_Guild_MemberInfo.ViewListBtn 1");
			Assert.Contains("Item_0/txtName: Player2002\n", m_pCity.Do("show"));

			// Member 2002 to ELDER (2).
			Do_Ok("call My_Guild_Member_List_Item.ManageBtn");
			Do_Ok("call Msg_Guild_Member_Manage.Select_RelationshipBtn 1");
			Do_Ok("call Msg_Guild_Grade_Manage.Select_GradeBtn 2");
			Do_Ok("call Msg_Guild_Grade_Manage.YesBtn");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_INCREASE));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_INCREASE(") && s.Contains("B: d2 07 00 00 02 "));
			string strShow = m_pCity.Do("show");
			Assert.Contains("Item_0/txtName: Player2001\n", strShow);
			Assert.DoesNotContain("Player2002", strShow);

			// Member 2001 out.
			Do_Ok("call My_Guild_Member_List_Item.ManageBtn");
			Do_Ok("call Msg_Guild_Member_Manage.Select_RelationshipBtn 2");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_KICKOUT));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_KICKOUT(") && s.Contains("B: d1 07 00 00 "));
			Assert.DoesNotContain("Player2001", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void HelpingSendsHelpToTheRequestsShown()
	{
		m_pCity.ToCity();
		try
		{
			Create_Alliance();
			Do_Ok("call Inter_Guild.ViewHelpList");
			Assert.Contains("Item_0/txtName: Player2001\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_Help.HelpBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_HELP_SUPPORT));
			m_pCity.Do("wait 0.3");
			string strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_Guild\n", strShow);
			Assert.Contains("centre message: 61\n", strShow);
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void DonatingResourcesSendsTheResearchAndShowsItsProgress()
	{
		m_pCity.ToCity();
		try
		{
			Create_Alliance();
			Do_Ok("call Inter_Guild.ViewStudyList");
			Assert.Contains("Item_0/txtExp: 0 / 600\n", m_pCity.Do("show"));
			m_pCity.Do("wait " + DONATE_WAIT.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Do_Ok("call Guild_Study_List_Item.Give_ResBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_TECHNOLOGY_CON));
			// Resources (0), alliance domestic research (4), research 0.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_TECHNOLOGY_CON(") && s.Contains("B: 00 04 00 "));
			m_pCity.Do("wait 0.3");
			Assert.Contains("Item_0/txtExp: 100 / 600\n", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void ThePlacedMainBuildingShowsOnTheWorldMapUntilTakenDown()
	{
		m_pCity.ToCity();
		try
		{
			Create_Alliance();
			Do_Ok("call Inter_Guild.ViewBuildingList");
			Do_Ok("call Inter_Guild_Build.Set_Tile " + BUILD_TILE + " " + BUILD_TILE);
			Do_Ok("call Inter_Guild_Build.ViewListBtn 0");
			Do_Ok("call Guild_Build_Main_List_Item.BuildBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.m_pHost.Screens.Contains(EInterState.Inter_World_Build), CitySession.TIME_LIMIT),
				m_pCity.Do("show"));
			Do_Ok("call Inter_World_Build.OKBtn");
			Assert.Contains("popup: Msg_Guild_Build_SelectPrice #52", m_pCity.Do("show"));
			Do_Ok("call Msg_Guild_Build_Select_Price.SelectBtn 0");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_BUILD_CREATE));
			// Cash (1), building 30, at the tile the placement screen holds.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_BUILD_CREATE(") && s.Contains("B: 01 1e 00 "));
			m_pCity.Do("wait 0.3");
			string strShow = m_pCity.Do("show");
			Assert.Contains("scene: 3 WORLDMAP\n", strShow);
			Assert.Contains("screens: Inter_BaseInter\n", strShow);
			Assert.Contains("cash 10000 bound cash 10000", strShow);

			// In view it shows on the map; its menu's info entry (1) opens its info screen, where a
			// repair with alliance points (none) is refused and one with cash is sent.
			Do_Ok("call Inter_Sub_WorldMap.WorldMap_MovePosBtn");
			m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[0] " + (BUILD_TILE - 2));
			m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[1] " + (BUILD_TILE - 2));
			Do_Ok("call Msg_WorldMap_MovePos.YesBtn");
			m_pCity.Do("wait 1");
			Do_Ok("call Inter_Sub_WorldMap.SelectObj WorldObj_Guild");
			Assert.Contains("m_pSelectMenu/objActive/txtLabel: [WLF]30\n", m_pCity.Do("show"));
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Do_Ok("call Inter_World_Build_Info_Guild.Cure_Point");
			strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_World_Build_Info_Guild\n", strShow);
			Assert.Contains("centre message: 31\n", strShow);
			Assert.Contains("cash 10000 bound cash 10000", Do_Sent("call Inter_World_Build_Info_Guild.Cure_Cash", EProtocol.REQ_ALLIANCE_BUILD_RECOVERY));

			// Taken down, it stays off the map the client reloads.
			Do_Ok("call Inter_Sub_WorldMap.SelectObj WorldObj_Guild");
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Do_Ok("call Inter_World_Build_Info_Guild.DestroyBuild");
			Do_Sent("call MsgPopup.YesBtn", EProtocol.REQ_ALLIANCE_BUILD_DELETE);
			m_pCity.Do("wait 0.7");
			Assert.Contains("no active WorldObj_Guild", m_pCity.Do("call WorldObj_Guild.Get_TileSize"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void TheWarehouseDividesAResourceTheShopSellsAStockedItemAndTheRecordsHaveRows()
	{
		m_pCity.ToCity();
		try
		{
			Create_Alliance();
			Do_Ok("call Inter_Guild.ViewManage");
			Do_Ok("call Inter_Guild_Manage.Click_Btn 4");
			Assert.Contains("Inter_Guild_WareHouse(Clone)/txtCnt: 1,000\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_WareHouse.DisperseBtn 1");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_DEPOT_DIVIDE));
			// Wood (1).
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_DEPOT_DIVIDE(") && s.Contains("B: 01 "));
			Assert.Contains("centre message: 36\n", m_pCity.Do("show"));

			// The records: the warehouse's, the donation rank, the alliance's history.
			Assert.Contains("m_rtfList/Item_0/txtName: Player2001\n", Do_Sent("call Inter_Guild_WareHouse.HistoryBtn", EProtocol.REQ_ALLIANCE_DEPOT_RECORD));
			Do_Ok("call Inter_Tax_History.CloseBtn");
			Do_Ok("call Inter_Guild_WareHouse.CloseBtn");
			Assert.Contains("Item_0/txtGiveValue: 200\n", Do_Sent("call Inter_Guild_Manage.Click_Btn 5", EProtocol.REQ_ALLIANCE_DONATION_RANK));
			Do_Ok("call Inter_Guild_Give_Rank.CloseBtn");

			// A relation set from the search (friendship, 1, with alliance 3) is cleared from its
			// row; the request of alliance 2 is accepted from its row: an ally after a reload.
			Do_Ok("call Inter_Guild_Manage.Click_Btn 7");
			m_pCity.Do("set Inter_SearchGuild.m_sUI.pInput Alliance");
			Do_Ok("call Inter_SearchGuild.SearchBtn");
			m_pCity.Do("wait 0.3");
			Do_Ok("call GuildList_Item#1.SetUPBtn");
			Do_Sent("call Msg_Set_Friendship_Guild.Select_FriendshipBtn 1", EProtocol.REQ_ALLIANCE_RELATIONSHIP_SET);
			Do_Ok("call Inter_SearchGuild.CloseBtn");
			Do_Ok("call Inter_Guild_Manage.Click_Btn 6");
			m_pCity.Do("wait 0.3");
			Do_Ok("call Inter_Guild_Friendship_State.ViewListBtn 1");
			Assert.Contains("Item_0/txtGuildName: Alliance3\n", m_pCity.Do("show"));
			Do_Sent("call Guild_Friendship_State_List_Item.ClearBtn", EProtocol.REQ_ALLIANCE_RELATIONSHIP_CANCEL);
			Do_Ok("call Inter_Guild_Friendship_State.ViewListBtn 3");
			Do_Sent("call Guild_Friendship_State_List_Item.YESBtn", EProtocol.REQ_ALLIANCE_RELATIONSHIP_ACCEPT);
			Do_Ok("call Inter_Guild_Friendship_State.CloseBtn");
			Do_Ok("call Inter_Guild_Manage.Click_Btn 6");
			m_pCity.Do("wait 0.3");
			string strShow = m_pCity.Do("show");
			Assert.Contains("Item_0/txtGuildName: Alliance2\n", strShow);
			Assert.Contains("txtCnt: 1/2\n", strShow);
			Assert.DoesNotContain("Alliance3", strShow);
			Do_Ok("call Inter_Guild_Friendship_State.CloseBtn");
			Do_Ok("call Inter_Guild_Manage.CloseBtn");
			Do_Ok("call Inter_Guild.ViewState");
			m_pCity.Do("wait 0.3");
			Assert.Contains("Inter_Guild_History(Clone)/rtfList/Item_0/txtInfo: ", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_History.CloseBtn");

			Do_Ok("call Inter_Guild.ViewShop");
			Assert.Contains("Item_0/txtCnt: x 5\n", m_pCity.Do("show"));
			Do_Ok("call Guild_Shop_List_Item.BuyBtn");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_SHOP_BUY));
			// Shop row 0, one.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_SHOP_BUY(") && s.Contains("B: 00 00 01 00 00 00 "));
			m_pCity.Do("wait 0.3");
			Assert.Contains("Item_0/txtCnt: x 4\n", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void TheRallyListLoadsBothSidesAndJoiningOpensTheMarch()
	{
		m_pCity.ToCity();
		try
		{
			Create_Alliance();
			Do_Ok("call Inter_Guild.ViewWarList");
			// The sides of the rally: leader 2001 corps 0, target 4001 corps 0.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_WAR_OBJ_INFO(") && s.Contains("B: 02 00 d1 07 00 00 00 a1 0f 00 00 00 "));
			Assert.Contains("Item_0/txtName: Player2001\n", m_pCity.Do("show"));
			Do_Ok("call Guild_War_List_Item.View_DetailInfoBtn");
			string strShow = m_pCity.Do("show");
			Assert.Contains("txtCaptainValue: Player2001\n", strShow);
			Assert.Contains("txtBtn: 422\n", strShow);
			// At the end of the rally's countdown the detail asks for the rally anew and stays open
			// with its attacker.
			int nLog = m_pCity.Log().Length;
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_WAR_RALLY_INFO, 30.0f));
			m_pCity.Do("wait 1");
			strShow = m_pCity.Do("show");
			Assert.Contains("> Inter_Guild_War_DetatilInfo\n", strShow);
			Assert.Contains("rtfList/Item_0/txtName: Player2001\n", strShow);
			Assert.DoesNotContain("Exception", m_pCity.Log().Substring(nLog));
			// The join button opens the march to the leader's castle.
			m_pCity.Do("call Inter_Guild_War_DetatilInfo.Cancel");
			Assert.Contains("> Inter_Guild_War_DetatilInfo > Inter_Battle_Corps\n", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	// The checks: a search or an invite search under 3 characters (centre message 1), a donation
	// right after joining (27), a flag with no main building (56), stocking the shop with too few
	// alliance points (31), help with nobody asking (nothing sent); and creating.
	[Fact]
	public void ShortSearchesEarlyDonationsMissingBuildingsAndPointsAreRefused()
	{
		m_pCity.ToCity();
		try
		{
			Do_Ok("call Inter_Base.Go_GuildInfo");
			m_pCity.Do("set Inter_JoinGuild.m_sUI.pInput ab");
			Do_Ok("call Inter_JoinGuild.SearchBtn");
			Assert.Contains("centre message: 1\n", m_pCity.Do("show"));
			Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_SEARCH(") && s.Contains("B: 01 "));
			Do_Ok("call Inter_JoinGuild.CloseBtn");

			// Creating sends the typed name and tag.
			Create_Alliance();
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_CREATE(") && s.Contains("B: 06 57 6f 6c 76 65 73 57 4c 46 "));
			Do_Ok("call Inter_Guild.ViewStudyList");
			Do_Ok("call Guild_Study_List_Item.Give_ResBtn");
			Assert.Contains("centre message: 27\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_StudyList.CloseBtn");

			Do_Ok("call Inter_Guild.ViewManage");
			Do_Ok("call Inter_Guild_Manage.Click_Btn 1");
			m_pCity.Do("set Inter_Guild_Invite.m_sUI.pInput ab");
			Do_Ok("call Inter_Guild_Invite.SearchBtn");
			Assert.Contains("centre message: 1\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_Invite.CloseBtn");
			Do_Ok("call Inter_Guild_Manage.CloseBtn");

			Do_Ok("call Inter_Guild.ViewBuildingList");
			Do_Ok("call Inter_Guild_Build.Flag_BuildBtn");
			Assert.Contains("centre message: 56\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_Build.CloseBtn");

			Do_Ok("call Inter_Guild.ViewShop");
			Do_Ok("call Inter_Guild_Shop.ChangeList 1");
			Do_Ok("call Guild_Shop_List_Item.BuyBtn");
			string strShow = m_pCity.Do("show");
			Assert.Contains("popup: (none)\n", strShow);
			Assert.Contains("centre message: 31\n", strShow);
			Do_Ok("call Inter_Guild_Shop.CloseBtn");

			// The only help request is member 2001's: once helped, and with 2002 and 2001 out,
			// nobody asks.
			Do_Ok("call Inter_Guild.ViewHelpList");
			Do_Ok("call Inter_Guild_Help.HelpBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_HELP_SUPPORT));
			Do_Ok("call Inter_Guild.ViewMemberList");
			Do_Ok("call Inter_Guild_MemberInfo.ViewListBtn 1");
			for (int i = 0; i < 2; ++i)
			{
				Do_Ok("call My_Guild_Member_List_Item.ManageBtn");
				Do_Ok("call Msg_Guild_Member_Manage.Select_RelationshipBtn 2");
				Do_Ok("call MsgPopup.YesBtn");
			}
			Do_Ok("call Inter_Guild_MemberInfo.CloseBtn");
			Do_Ok("call Inter_Guild.ViewHelpList");
			Assert.DoesNotContain("Item_0/txtName", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_Help.HelpBtn");
			m_pCity.Do("wait 0.3");
			Assert.Single(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_HELP_SUPPORT("));
			Assert.Contains("screens: Inter_BaseInter > Inter_Guild > Inter_Guild_Help\n", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	// From the city: the alliance button, create, the create form's button; the alliance screen
	// opens once the client has loaded its new alliance.
	void Create_Alliance()
	{
		Do_Ok("call Inter_Base.Go_GuildInfo");
		Do_Ok("call Inter_JoinGuild.CreateGuildBtn");
		m_pCity.Do("set Inter_CreateGuild.m_sUI.sName.pInput Wolves");
		m_pCity.Do("set Inter_CreateGuild.m_sUI.sTag.pInput WLF");
		m_pCity.Do("set Inter_CreateGuild.m_sUI.sNotice.pInput Hello");
		Do_Ok("call Inter_CreateGuild.CreateBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_WAR_OBJ_INFO), string.Join("\n", m_pCity.Requests()));
		m_pCity.Do("wait 0.5");
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter > Inter_Guild\n", strShow);
		Assert.Contains("Inter_Guild(Clone)/txtName: [ WLF ] | Wolves\n", strShow);
		Assert.Contains("Inter_Guild(Clone)/txtNotice: Hello\n", strShow);
	}

	// A player command that sent eRequest, and the screen once its reply is taken in.
	string Do_Sent(string strCmd, EProtocol eRequest)
	{
		Do_Ok(strCmd);
		Assert.True(m_pCity.WaitRequest(eRequest), eRequest + " not sent:\n" + string.Join("\n", m_pCity.Requests()));
		m_pCity.Do("wait 0.3");
		return m_pCity.Do("show");
	}

	// A player command whose call ran without an exception from the game's code.
	string Do_Ok(string strCmd)
	{
		string strOut = m_pCity.Do(strCmd);
		Assert.DoesNotContain("exception in", strOut);
		Assert.DoesNotContain("no active", strOut);
		return strOut;
	}
}
