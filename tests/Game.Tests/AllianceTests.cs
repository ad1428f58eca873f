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
	// The stand-in's other members: 2001, 2002.
	const int			ALLIANCE_MEMBER_UID	= 2001;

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
			string strShow;
			Assert.Contains("screens: Inter_BaseInter > Inter_JoinGuild\n", Do_Ok("call Inter_Base.Go_GuildInfo") + m_pCity.Do("show"));
			m_pCity.Do("set Inter_JoinGuild.m_sUI.pInput abc");
			Do_Ok("call Inter_JoinGuild.SearchBtn");
			// Search by name (1), "abc", from the first result.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_SEARCH(") && s.Contains("B: 01 03 61 62 63 00 00 00 00 "));
			// Each found alliance has a leader of its own.
			strShow = m_pCity.Do("show");
			Assert.Contains("Item_0/txtGuildName: Alliance2\n", strShow);
			Assert.Contains("Item_0/txtName: Player5002\n", strShow);
			Assert.Contains("Item_1/txtName: Player5003\n", strShow);

			Do_Ok("call GuildList_Item.DetailInfoBtn");
			Assert.Contains("screens: Inter_BaseInter > Inter_JoinGuild > Inter_GuildDetailInfo\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_DetailInfo.JoinBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_MEMBER_LIST), string.Join("\n", m_pCity.Requests()));
			// No invitation mail, alliance 2.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_JOIN(") && s.Contains("B: 00 00 00 00 00 00 00 00 02 00 00 00 "));
			m_pCity.Do("wait 0.5");
			Assert.Contains("centre message: [G02]Alliance2 32\n", m_pCity.Do("show"));

			// The alliance button now opens the player's alliance, led by its leader, not the player.
			strShow = Do_Ok("call Inter_Base.Go_GuildInfo") + m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_Guild\n", strShow);
			Assert.Contains("Inter_Guild(Clone)/txtName: [ G02 ] | Alliance2\n", strShow);
			Assert.Contains("Inter_Guild(Clone)/txtMasterLabel: 530 : Player5002\n", strShow);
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

			// The join request of 3001 accepted (OKBtn), that of 3002 refused (CancelBtn): three
			// members; reopened, the list (plain members, elders) holds 3001 and elder 2002, not 2001.
			Do_Ok("call Inter_Guild_MemberInfo.CloseBtn");
			Do_Ok("call Inter_Guild.ViewManage");
			Do_Ok("call Inter_Guild_Manage.Click_Btn 2");
			Do_Sent("call Guild_Application_List_Item.OKBtn", EProtocol.REQ_ALLIANCE_MEMBER_VERIFY);
			Do_Sent("call Guild_Application_List_Item.CancelBtn", EProtocol.REQ_ALLIANCE_MEMBER_VERIFY);
			Do_Ok("call Inter_Guild_Join_List.CloseBtn");
			Do_Ok("call Inter_Guild_Manage.CloseBtn");
			Assert.Contains("Inter_Guild(Clone)/pMemberCnt: </POP> 3/50\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild.ViewMemberList");
			Do_Ok("call Inter_Guild_MemberInfo.ViewListBtn 1");
			strShow = m_pCity.Do("show");
			Assert.Contains("Item_0/txtName: Player3001\n", strShow);
			Assert.Contains("txtCnt: 1/5\n", strShow);
			Assert.DoesNotContain("Player2001", strShow);
			Do_Ok("call Inter_Guild_MemberInfo.CloseBtn");

			// Renamed, a new notice and flag (colour 2, background 3, mark 4): the screen reopened
			// shows them, and the same flag again is no change (centre message 29).
			Do_Ok("call Inter_Guild.ViewManage");
			Do_Ok("call Inter_Guild_Manage.Click_Btn 0");
			m_pCity.Do("set Inter_Guild_Option.m_sUI.sName.pInput Bears");
			m_pCity.Do("set Inter_Guild_Option.m_sUI.sTag.pInput BRS");
			m_pCity.Do("set Inter_Guild_Option.m_sUI.sNotice.pInput Welcome");
			Do_Ok("call Inter_Guild_Option.Edit_End_Btn");
			Do_Sent("call MsgPopup.YesBtn", EProtocol.REQ_ALLIANCE_NOTICE_SET);
			Do_Ok("call Inter_Guild_Manage.Click_Btn 3");
			Set_Flag();
			Do_Sent("call MsgPopup.YesBtn", EProtocol.REQ_ALLIANCE_FLAG_ICON_SET);
			Do_Ok("call Inter_Guild_Manage.CloseBtn");
			Do_Ok("call Inter_Guild.CloseBtn");
			strShow = Do_Sent("call Inter_Base.Go_GuildInfo", EProtocol.REQ_ALLIANCE_INFO);
			Assert.Contains("Inter_Guild(Clone)/txtName: [ BRS ] | Bears\n", strShow);
			Assert.Contains("Inter_Guild(Clone)/txtNotice: Welcome\n", strShow);
			Do_Ok("call Inter_Guild.ViewManage");
			Do_Ok("call Inter_Guild_Manage.Click_Btn 3");
			Set_Flag();
			Assert.Contains("centre message: 29\n", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	// Helping counts for the help daily quest; a member invited into the mail's chat room is then
	// among its members (job 23), counted with the player, and not offered again.
	[Fact]
	public void HelpingSendsHelpToTheRequestsShownAndAnInvitedMemberJoinsTheChatRoom()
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
			Assert.Equal(1, GameMgr.Instance.m_pUserData.m_pDayQuest.Search_Quest(EQuestKind.GUILD_HELP).nCnt);

			Do_Ok("call Inter_Guild.CloseBtn");
			Do_Ok("call Inter_Base.Go_Post");
			if (m_pCity.Do("show").Contains("popup: Msg_OK #"))
				Do_Ok("call Msg_OK.OKBtn");
			Do_Ok("call Inter_Post_List.ChangeList 0");
			m_pCity.Do("wait 0.2");
			// The group room's row (a one-to-one room another run opened is kept in the mail file).
			System.Collections.Generic.List<Post_Chatting_Group> listGroup = GameMgr.Instance.m_pUserData.m_pPost.m_listChatGroup;
			int nRow = CitySession.Shown<Post_List_Item>().ToList().FindIndex(p => listGroup[(int)PlayerScenes.Get_Field(p, "m_nPos")].m_eType == EPostMsgGroupType.GROUP);
			Do_Ok("call Post_List_Item#" + nRow + ".View_DetailInfo");
			Do_Sent("call Inter_Post_Chatting.InviteBtn", EProtocol.REQ_POST_GROUP_CHAT_INVITE_LIST);
			Do_Ok("call Msg_ChatRoom_Invite.ViewListBtn 1");
			Assert.Contains("Item_0/txtName: Player2002\n", m_pCity.Do("show"));
			Do_Ok("call ChatRoom_Invite_Member_List_Item.Set_Select");
			Do_Sent("call Msg_ChatRoom_Invite.InviteBtn", EProtocol.REQ_POST_GROUP_CHAT_INVITE);
			// Room 1, one player: 2002.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_POST_GROUP_CHAT_INVITE(") && s.Contains("B: 01 00 00 00 00 00 00 00 01 d2 07 00 00 "));
			Do_Ok("call Inter_Post_Chatting.InviteBtn");
			m_pCity.Do("wait 0.3");
			Assert.Contains("Msg_ChatRoom_Invite(Clone)/txtCnt: 304 2/0\n", m_pCity.Do("show"));
			Assert.True(((Msg_ChatRoom_Invite)UnityEngine.Object.FindObjectOfType(typeof(Msg_ChatRoom_Invite))).Check_User(ALLIANCE_MEMBER_UID + 1));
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
			string strShow = m_pCity.Do("show");
			Assert.Contains("Item_0/txtExp: 100 / 600\n", strShow);
			Assert.Contains("Item_0/txtCnt: 4 / 5\n", strShow);

			// Made the priority, a second donation adds up and the priority stays; so when reopened.
			Do_Ok("call Guild_Study_List_Item.Set_Priority");
			Do_Sent("call MsgPopup.YesBtn", EProtocol.REQ_ALLIANCE_TECHNOLOGY_PRIORITY_SET);
			Do_Sent("call Guild_Study_List_Item.Give_ResBtn", EProtocol.REQ_ALLIANCE_TECHNOLOGY_INFO);
			Assert.Equal(EStudyKind.GUILD_DOMESTIC, GameMgr.Instance.m_pUserData.m_pGuild.m_ePriorityKind);
			Do_Ok("call Inter_Guild_StudyList.CloseBtn");
			Do_Ok("call Inter_Guild.ViewStudyList");
			Assert.Contains("Item_0/txtExp: 200 / 600\n", m_pCity.Do("show"));

			// The count runs out after five donations: the reset (cash) is offered and done.
			for (int i = 0; i < 3; ++i)
			{
				Do_Ok("call Guild_Study_List_Item.Give_ResBtn");
				m_pCity.Do("wait 0.3");
			}
			Assert.Contains("Item_0/txtCnt: 0 / 5\n", m_pCity.Do("show"));
			Do_Ok("call Guild_Study_List_Item.Give_ResBtn");
			Assert.Contains("popup: Msg_Guild_Study_Cnt_Init #32", m_pCity.Do("show"));
			strShow = Do_Sent("call MsgPopup.YesBtn", EProtocol.REQ_ALLIANCE_TECHNOLOGY_CNT_INIT);
			Assert.Contains("Item_0/txtCnt: 5 / 5\n", strShow);
			Assert.Contains("cash 10000 bound cash 10000", strShow);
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

			// In view it shows on the map, half its defence lost; its menu's info entry (1) opens its
			// info screen, where a repair with the alliance's points (kept by the placing) restores
			// it; one with cash is sent too.
			Move_To(BUILD_TILE - 2, BUILD_TILE - 2);
			Do_Ok("call Inter_Sub_WorldMap.SelectObj WorldObj_Guild");
			Assert.Contains("m_pSelectMenu/objActive/txtLabel: [WLF]30\n", m_pCity.Do("show"));
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			strShow = m_pCity.Do("show");
			Assert.Contains("Inter_World_Build_Info_Guild(Clone)/txtInfo: 405 1750/3500", strShow);
			Assert.Contains("txtPrice: </AC> 10\n", strShow);
			Do_Sent("call Inter_World_Build_Info_Guild.Cure_Point", EProtocol.REQ_ALLIANCE_BUILD_RECOVERY);
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_BUILD_RECOVERY(") && s.Contains("B: 00 "));
			Do_Ok("call Inter_Sub_WorldMap.SelectObj WorldObj_Guild");
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Assert.Contains("Inter_World_Build_Info_Guild(Clone)/txtInfo: 405 3500/3500\n", m_pCity.Do("show"));
			Assert.Contains("cash 10000 bound cash 10000", Do_Sent("call Inter_World_Build_Info_Guild.Cure_Cash", EProtocol.REQ_ALLIANCE_BUILD_RECOVERY));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_BUILD_RECOVERY(") && s.Contains("B: 01 "));

			// With the main building the head starts the lord-rebel event (job 21) from the events
			// of the city's affairs building, with two lord corps of the three available: it runs.
			Do_Ok("call Inter_Base.DomesticBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("call Inter_Base.Move_Cam_Build 14") != null
				&& UnityEngine.Object.FindObjectOfType(typeof(BuildBtnMenu)) != null, CitySession.TIME_LIMIT), m_pCity.Do("show"));
			Do_Sent("call BuildBtnMenu#1.SelectBtn", EProtocol.REQ_EVENT_INFO);
			Do_Sent("call Event_List_Item#3.DetailInfo", EProtocol.REQ_EVENT_LORDREBEL_CHECK);
			Do_Ok("call Inter_Event_Detail_Base.Click_RightButton");
			Do_Ok("call Msg_Select_LordRebel_Count.UpBtn");
			Assert.Contains("popup: Msg_Select_LordRebel_Count #75: 879 / 874 / 873 / 2\n", m_pCity.Do("show"));
			strShow = Do_Sent("call Msg_Select_LordRebel_Count.EtcBtn", EProtocol.REQ_EVENT_LORDREBEL_CURSTATE);
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_EVENT_LORDREBEL_START(") && s.Contains("B: 02 00 "));
			Assert.Contains("screens: Inter_BaseInter\n", strShow);
			Assert.Contains("centre message: 135\n", strShow);
			Assert.Contains("Domestic/ptxtTimer: 0:29:5", strShow);
			Assert.Equal(2, GameMgr.Instance.m_pAllianceEventInfo.m_pLordRebelStateData.nLordCorpsCount);

			// Taken down, it stays off the map the client reloads.
			Do_Ok("call Inter_Base.WorldMapBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("show").Contains("scene: 3 WORLDMAP\n"), CitySession.TIME_LIMIT));
			Move_To(BUILD_TILE - 2, BUILD_TILE - 2);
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

	// The manage screen's badges count the join requests (2) and the relation request (1); the
	// alliance's flag is made from a device picture (the flag screen's gallery).
	[Fact]
	public void TheWarehouseDividesAResourceTheShopSellsAStockedItemAndTheRecordsHaveRows()
	{
		string strDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "alliance_pictures_" + Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(strDir);
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(strDir, "a.png"), new UnityEngine.Texture2D(64, 48).EncodeToPNG());
		m_pCity.ToCity();
		try
		{
			string strShow;
			Create_Alliance();
			strShow = Do_Sent("call Inter_Guild.ViewManage", EProtocol.REQ_ALLIANCE_COUNT);
			Assert.Contains("Inter_Guild_Manage(Clone)/pCnt/m_txtValue: 2\n", strShow);
			Assert.Contains("Inter_Guild_Manage(Clone)/pCnt/m_txtValue: 1\n", strShow);
			UnityEngine.AndroidJavaObject.PicturesFolder = strDir;
			Do_Ok("call Inter_Guild_Manage.Click_Btn 3");
			Do_Ok("call Inter_Guild_Flag_Change.Set_CustomMark");
			Do_Ok("call Inter_Gallery_list.Select_Pos 0");
			Do_Ok("call Inter_MakeProfile_Img.ImageSet");
			Assert.Contains("screens: Inter_BaseInter > Inter_Guild > Inter_Guild_Manage\n", Do_Sent("call MsgPopup.YesBtn", EProtocol.REQ_ALLIANCE_FLAG_CUSTOM_SET));
			Assert.Equal(200, GameMgr.Instance.m_pUserData.m_pGuild.m_lMark);
			Do_Ok("call Inter_Guild_Manage.Click_Btn 4");
			Assert.Contains("Inter_Guild_WareHouse(Clone)/txtCnt: 1,000\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_WareHouse.DisperseBtn 1");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ALLIANCE_DEPOT_DIVIDE));
			// Wood (1).
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_DEPOT_DIVIDE(") && s.Contains("B: 01 "));
			strShow = m_pCity.Do("show");
			Assert.Contains("centre message: 36\n", strShow);
			Assert.Contains("Inter_Guild_WareHouse(Clone)/txtCnt: 0\n", strShow);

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
			// Opened again, the search lists the related alliances.
			Assert.Contains("Inter_SearchGuild(Clone)/rtfList/Item_1/txtGuildName: Alliance3\n", Do_Sent("call Inter_Guild_Manage.Click_Btn 7", EProtocol.REQ_ALLIANCE_RELATIONSHIP_INFO));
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
			strShow = m_pCity.Do("show");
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
			// The food pack (shop row 120) in the bag: 3 held, one bought; the stock as bought.
			Assert.Equal(4, GameMgr.Instance.m_pUserData.Search_Item(EItemKind.SHOP, 120).m_nCnt);
			Do_Ok("call Inter_Guild_Shop.CloseBtn");
			Assert.Contains("Item_0/txtCnt: x 4\n", Do_Sent("call Inter_Guild.ViewShop", EProtocol.REQ_ALLIANCE_SHOP_INFO));
		}
		finally
		{
			UnityEngine.AndroidJavaObject.PicturesFolder = null;
			m_pCity.m_pHost.Stop();
			System.IO.Directory.Delete(strDir, true);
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
			// The join button opens the march to the leader's castle; once joined, the rally
			// reopened holds the player's corps.
			m_pCity.Do("call Inter_Guild_War_DetatilInfo.Cancel");
			Assert.Contains("> Inter_Guild_War_DetatilInfo > Inter_Battle_Corps\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Battle_Corps.Edit_CorpsBtn");
			Do_Ok("call Inter_Troop_Setting.Select_Troop 2");
			Do_Ok("call Inter_Troop_Setting.Set_ArmyBtn");
			Do_Ok("call Msg_Select_Troop_Type.Select_CAVALRY");
			Do_Ok("call Inter_Troop_Setting.Set_OKBtn");
			m_pCity.Do("wait 1");
			Do_Sent("call Inter_Battle_Corps.GotoWarBtn", EProtocol.REQ_WAR_TAR_TO);
			Do_Ok("call Inter_Base.Go_GuildInfo");
			Do_Ok("call Inter_Guild.ViewWarList");
			m_pCity.Do("wait 0.5");
			Do_Ok("call Guild_War_List_Item.View_DetailInfoBtn");
			strShow = m_pCity.Do("show");
			Assert.Contains("rtfList/Item_1/txtName: Player1001\n", strShow);
			Assert.Contains("txtCorpsCountValue: 2/5\n", strShow);
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	// The checks: a search or an invite search under 3 characters (centre message 1), a donation
	// right after joining (27), a flag with no main building (56), stocking the shop beyond the
	// alliance points (enough for one: 31), help with nobody asking (nothing sent); and creating.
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
			Do_Sent("call MsgPopup.YesBtn", EProtocol.REQ_ALLIANCE_SHOP_ITEM_SET);
			// Row 0; in stock one more.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ALLIANCE_SHOP_ITEM_SET(") && s.Contains("B: 00 00 "));
			Assert.Contains("Item_0/ptxtPrice: </GP> <color=#ff0000>100</color>\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Guild_Shop.ChangeList 0");
			Assert.Contains("Item_0/txtCnt: x 6\n", m_pCity.Do("show"));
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

	// The flag screen's colour 2, background 3, mark 4, set.
	void Set_Flag()
	{
		Do_Ok("call Inter_Guild_Flag_Change.ColorChangeBtn 2");
		Do_Ok("call Inter_Guild_Flag_Change.BgChangeBtn 3");
		Do_Ok("call Inter_Guild_Flag_Change.MarkChangeBtn 4");
		Do_Ok("call Inter_Guild_Flag_Change.Set_Mark");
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

	// The world map's move button to tile (nX, nY).
	void Move_To(int nX, int nY)
	{
		Do_Ok("call Inter_Sub_WorldMap.WorldMap_MovePosBtn");
		m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[0] " + nX);
		m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[1] " + nY);
		Do_Ok("call Msg_WorldMap_MovePos.YesBtn");
		m_pCity.Do("wait 1");
	}

	// A player command that sent eRequest (once more), and the screen once its reply is taken in.
	string Do_Sent(string strCmd, EProtocol eRequest)
	{
		int nSent = m_pCity.Requests().Count(s => s.StartsWith(eRequest + "("));
		Do_Ok(strCmd);
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Count(s => s.StartsWith(eRequest + "(")) > nSent, 10.0f),
			eRequest + " not sent:\n" + string.Join("\n", m_pCity.Requests()));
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
