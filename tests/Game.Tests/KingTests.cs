using System.Linq;
using Xunit;

// The king castle and ranking jobs as a person does them against the server stand-in: the rankings
// from the statistics screen, and, as the king (a server stand-in started with m_bKing, in a
// session of its own that ends with the test), the king's screen from the HUD and the king castle
// on the world map.
[Collection("Game")]
public class KingTests
{
	readonly CitySession m_pCity;

	public KingTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void TheStatisticsScreenLeadsToThePlayersRankedByPower()
	{
		m_pCity.ToCity();
		Do_Ok("call Inter_Base.Go_UserInfo");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RANKING_INFO));
		// The player's UID (1001).
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_RANKING_INFO(") && s.Contains("B: e9 03 00 00 "));

		Do_Ok("call Inter_User_GameInfo.RankingListBtn");
		Do_Ok("call Inter_Ranking_List.View_UserRanking 0");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RANKING_LORD_TOP));
		// Power (0), server 1.
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_RANKING_LORD_TOP(") && s.Contains("B: 00 01 00 "));
		m_pCity.Do("wait 0.3");
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter > Inter_User_GameInfo > Inter_Ranking_List > Inter_Ranking\n", strShow);
		Assert.Contains("Item_0/txtName: Player2001\n", strShow);
		Assert.Contains("Item_0/txtPowerValue: 3,000\n", strShow);
		Assert.Contains("Item_2/txtName: Player1001\n", strShow);
		Assert.Contains("txtMyRank: 91 : 3\n", strShow);
	}

	// Inter_Ranking.Set_List: the tab picks the players' or the alliances' list, the index what
	// they are ranked by (the request's kind, the label and the order).
	[Fact]
	public void TheRankingListSwitchesOnTabAndIndex()
	{
		m_pCity.ToCity();
		Do_Ok("call Inter_Base.Go_UserInfo");
		Do_Ok("call Inter_User_GameInfo.RankingListBtn");

		Do_Ok("call Inter_Ranking_List.View_UserRanking 1");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RANKING_LORD_TOP));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_RANKING_LORD_TOP(") && s.Contains("B: 01 01 00 "));
		m_pCity.Do("wait 0.3");
		string strShow = m_pCity.Do("show");
		Assert.Contains("Item_0/txtName: Player2002\n", strShow);
		Assert.Contains("Item_0/txtPower: 58\n", strShow);

		Do_Ok("call Inter_Ranking.CloseBtn");
		Do_Ok("call Inter_Ranking_List.View_GuildRanking 0");
		m_pCity.Do("wait 0.3");
		Assert.Contains("Item_0/txtGuildName: Alliance1\n", m_pCity.Do("show"));

		Do_Ok("call Inter_Ranking.CloseBtn");
		Do_Ok("call Inter_Ranking_List.View_GuildRanking 2");
		// Alliances (4) by size (+2).
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RANKING_ALLIANCE_TOP));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_RANKING_ALLIANCE_TOP(") && s.Contains("B: 06 01 00 "));
		m_pCity.Do("wait 0.3");
		strShow = m_pCity.Do("show");
		Assert.Contains("Item_0/txtGuildName: Alliance2\n", strShow);
		Assert.Contains("Item_0/txtPower: 45 | 20\n", strShow);
	}

	[Fact]
	public void TheKingFindsAPlayerAndGivesHimAGrade()
	{
		m_pCity.ToCity();
		using (OwnSession pKing = King_Session())
		{
			Do_Ok("call Inter_Base.Go_EmperorMenu");
			m_pCity.Do("wait 0.3");
			Assert.Contains("txtKingName: Player1001\n", m_pCity.Do("show"));

			m_pCity.Do("set Inter_King_Manage.m_sUI.sSearchInfo.pInput Play");
			Do_Ok("call Inter_King_Manage.SearchBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_USER_SEARCH));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_USER_SEARCH(") && s.Contains("|..Play|"));
			m_pCity.Do("wait 0.3");
			Do_Ok("call UserList_Simple_Item.DetailInfoBtn");

			// The second rank of the list (grade 3) to Player2001.
			Do_Ok("call ACUserGrade_List_Item#1.DetailInfoBtn");
			Do_Ok("call Msg_King_Give.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_GRADE_SET));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_GRADE_SET(") && s.Contains("B: d1 07 00 00 03 00 00 00 "));
			m_pCity.Do("wait 0.3");
			string strShow = m_pCity.Do("show");
			Assert.Contains("centre message: 110\n", strShow);
			Assert.Contains("rtfList/Item_1/txtName: Player2001\n", strShow);
			Assert.Contains("rtfList/Item_1/txtName: Player2001\n", Reopen());
		}
	}

	// Inter_King_Manage.cs:469 a search under 3 characters (centre message 1, nothing sent), :951 a
	// tax change before the last one's wait is over (108); the first change is sent and shown.
	[Fact]
	public void ShortSearchesAndTaxChangesTooSoonAreRefused()
	{
		m_pCity.ToCity();
		using (OwnSession pKing = King_Session())
		{
			Do_Ok("call Inter_Base.Go_EmperorMenu");
			m_pCity.Do("set Inter_King_Manage.m_sUI.sSearchInfo.pInput ab");
			Do_Ok("call Inter_King_Manage.SearchBtn");
			Assert.Contains("centre message: 1\n", m_pCity.Do("show"));
			Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_USER_SEARCH("));

			Do_Ok("call Inter_King_Manage.TabChangeBtn 3");
			Set_Tax(3);
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_TAX_SET));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_TAX_SET(") && s.Contains("B: 03 "));
			m_pCity.Do("wait 0.3");
			Assert.Contains("txtTaxValue: 3%\n", m_pCity.Do("show"));

			Set_Tax(4);
			string strShow = m_pCity.Do("show");
			Assert.Contains("popup: (none)\n", strShow);
			Assert.Contains("centre message: 108\n", strShow);
			Assert.Single(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_TAX_SET("));
			Reopen();
			Do_Ok("call Inter_King_Manage.TabChangeBtn 3");
			Assert.Contains("txtTaxValue: 3%\n", m_pCity.Do("show"));
		}
	}

	// Inter_King_Manage.Set_Active: anyone but the king sees the appointments only, without the
	// search and the other tabs, under another title.
	[Fact]
	public void OnlyTheKingGetsTheSearchAndTheOtherTabs()
	{
		m_pCity.ToCity();
		Do_Ok("call Inter_Base.Go_EmperorMenu");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_GRADE_INFO));
		m_pCity.Do("wait 0.3");
		string strShow = m_pCity.Do("show");
		Assert.Contains("pTitle/m_txtTitle: 771\n", strShow);
		Assert.Contains("txtKingName: 794\n", strShow);
		Assert.DoesNotContain("txtLabel: 773", strShow);
		Assert.DoesNotContain("txtSearchInfo", strShow);
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_OTHER_INFO("));
	}

	// The nation tab's name, nation and resource; a package to a player found; a royal gift.
	[Fact]
	public void TheKingsSettingsAndGiftsSendWhatIsChosen()
	{
		m_pCity.ToCity();
		using (OwnSession pKing = King_Session())
		{
			Do_Ok("call Inter_Base.Go_EmperorMenu");
			Do_Ok("call Inter_King_Manage.TabChangeBtn 1");
			m_pCity.Do("set Inter_King_Manage.m_sUI.sManageInfo.pInput Avalon");
			Do_Ok("call Inter_King_Manage.WorldNameChange");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_NAME_SET));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_NAME_SET(") && s.Contains("|.Avalon|"));
			Do_Ok("call Inter_King_Manage.Select_NationBtn");
			Do_Ok("call Nation_Flag_List_Item#5.SelectBtn");
			Do_Ok("call Msg_Select_Nation.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_NATION_SET));
			m_pCity.Do("wait 0.3");
			Assert.Contains("centre message: 116\n", m_pCity.Do("show"));
			// Stone (2).
			Do_Ok("call Inter_King_Manage.Select_ResBtn 2");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_RES_SET));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_RES_SET(") && s.Contains("B: 02 "));
			m_pCity.Do("wait 0.3");
			Assert.Contains("centre message: 117\n", m_pCity.Do("show"));

			Do_Ok("call Inter_King_Manage.TabChangeBtn 2");
			m_pCity.Do("set Inter_King_Manage.m_sUI.sSearchInfo.pInput Play");
			Do_Ok("call Inter_King_Manage.SearchBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_USER_SEARCH));
			m_pCity.Do("wait 0.3");
			Do_Ok("call UserList_Simple_Item#1.DetailInfoBtn");
			Do_Ok("call King_Manage_Package_Item#1.GiveBtn");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_PACKAGE_SET));
			// To Player2002, package 1.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_PACKAGE_SET(") && s.Contains("B: d2 07 00 00 01 00 00 00 "));
			m_pCity.Do("wait 0.3");
			Assert.Contains("Item_1/ptxtInfo: <color=#ffe400>2/3</color>\n", m_pCity.Do("show"));

			Do_Ok("call Inter_King_Manage.TabChangeBtn 3");
			Do_Ok("call ItemPack_Small_ListItem#1.Select_Item");
			Do_Ok("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_REWARD_SET));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_REWARD_SET(") && s.Contains("B: 01 "));

			// Reopened: the name, the package given, the gift chosen.
			Reopen();
			Do_Ok("call Inter_King_Manage.TabChangeBtn 1");
			Assert.Contains("pInput [input]: Avalon\n", m_pCity.Do("show"));
			Do_Ok("call Inter_King_Manage.TabChangeBtn 2");
			Assert.Contains("Item_1/ptxtInfo: <color=#ffe400>2/3</color>\n", m_pCity.Do("show"));
			Assert.Equal(1, (int)PlayerScenes.Get_Field(UnityEngine.Object.FindObjectOfType(typeof(Inter_King_Manage)), "m_nResItem"));
		}
	}

	// The siege board on the HUD; on the world map the king castle's menu opens the past kings and
	// the siege information, another player's castle the appointment of that player, and the
	// emperor's flag its gift.
	[Fact]
	public void TheKingCastleOnTheWorldMapOpensThePastKingsTheSiegeAndAppointments()
	{
		m_pCity.ToCity();
		using (OwnSession pKing = King_Session())
		{
			// The HUD's Update shows the board in the frames after the city screen opens.
			m_pCity.Do("wait 0.5");
			Assert.Contains("m_objSiegeScore/txtTitle: 801\n", m_pCity.Do("show"));
			Do_Ok("call Inter_Base.WorldMapBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("show").Contains("scene: 3 WORLDMAP\n"), CitySession.TIME_LIMIT));
			m_pCity.Do("wait 3");

			Do_Ok("call Inter_Base.World_Select_Object WorldObj_KingTower");
			m_pCity.Do("wait 0.5");
			Do_Ok("call Select_ObjMenu.Select_Menu 2");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_EMPEROR_RECORD));
			m_pCity.Do("wait 0.3");
			string strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_King_History\n", strShow);
			Assert.Contains("Item_1/txtName: Player2002\n", strShow);
			Do_Ok("call Inter_King_History.CloseBtn");

			Do_Ok("call Inter_Base.World_Select_Object WorldObj_KingTower");
			m_pCity.Do("wait 0.5");
			Do_Ok("call Select_ObjMenu.Select_Menu 0");
			strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_Atk_Castle_Info\n", strShow);
			// The king castle's name in BuildData (row 40).
			Assert.Contains("pTitle/m_txtTitle: 40\n", strShow);
			Do_Ok("call Inter_Atk_Castle_Info.CloseBtn");

			// The neighbour's castle: information, scout, attack, appoint.
			Do_Ok("call Inter_Base.World_Select_Object WorldObj_User#1");
			m_pCity.Do("wait 0.5");
			Do_Ok("call Select_ObjMenu.Select_Menu 3");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_USER_SEARCH));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_USER_SEARCH(") && s.Contains("|..Player3001|"));
			m_pCity.Do("wait 0.3");
			strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_King_Manage\n", strShow);
			Assert.Contains("ptxtSelectUserInfo: 811\n", strShow);

			// The emperor's flag beside the castle: its gift (menu 1) gives the royal gift's item
			// (ShopData row 120); a second claim is refused (centre message SEND_EMPEROR_ERR).
			Do_Ok("call Inter_King_Manage.CloseBtn");
			Do_Ok("call Inter_Sub_WorldMap.WorldMap_MovePosBtn");
			m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[0] 598");
			m_pCity.Do("set Msg_WorldMap_MovePos.m_sUI.paInput[1] 596");
			Do_Ok("call Msg_WorldMap_MovePos.YesBtn");
			m_pCity.Do("wait 1");
			Do_Ok("call Inter_Base.World_Select_Object WorldObj_KingTower#1");
			m_pCity.Do("wait 0.5");
			Assert.Contains("m_pSelectMenu/objActive/txtLabel: 799\n", m_pCity.Do("show"));
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_ATK_CASTLE_REWARD_GET));
			m_pCity.Do("wait 0.3");
			strShow = m_pCity.Do("show");
			Assert.Contains("popup: Msg_Item_List #0: 799 / 120 / X 1", strShow);
			Do_Ok("call MsgPopup.YesBtn");
			Do_Ok("call Inter_Base.World_Select_Object WorldObj_KingTower#1");
			m_pCity.Do("wait 0.5");
			Do_Ok("call Select_ObjMenu.Select_Menu 1");
			m_pCity.Do("wait 0.3");
			Assert.Contains("centre message: " + ECenterMsg.SEND_EMPEROR_ERR + "\n", m_pCity.Do("show"));
			Assert.Single(m_pCity.Requests(), s => s.StartsWith("REQ_ATK_CASTLE_REWARD_GET("));
		}
	}

	// The king's screen closed and opened again, once its reply (the packages, tax and gift) is in.
	string Reopen()
	{
		int nSent = m_pCity.Requests().Count(s => s.StartsWith("REQ_ATK_CASTLE_OTHER_INFO("));
		Do_Ok("call Inter_King_Manage.CloseBtn");
		Do_Ok("call Inter_Base.Go_EmperorMenu");
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Count(s => s.StartsWith("REQ_ATK_CASTLE_OTHER_INFO(")) > nSent, 5.0f));
		m_pCity.Do("wait 0.3");
		return m_pCity.Do("show");
	}

	// The tax tab's field as typed, then its set button.
	void Set_Tax(int nTax)
	{
		m_pCity.Do("set Inter_King_Manage.m_sUI.sTaxInfo.pInput " + nTax);
		Do_Ok("call Inter_King_Manage.Value_ChangeEnd");
		Do_Ok("call Inter_King_Manage.Select_Tax");
	}

	// A player command whose call ran without an exception from the game's code.
	string Do_Ok(string strCmd)
	{
		string strOut = m_pCity.Do(strCmd);
		Assert.DoesNotContain("exception in", strOut);
		Assert.DoesNotContain("no active", strOut);
		return strOut;
	}

	/// <summary>
	/// A session of its own whose player is the king, started to the city (the shared session's
	/// run ends); disposing it lets the shared session start anew at its next ToCity.
	/// </summary>
	static OwnSession King_Session()
	{
		OwnSession pKing = new OwnSession(pServer => pServer.m_bKing = true);
		pKing.m_pHost.Start();
		if (!pKing.m_pHost.RunUntil(pKing.m_pHost.IS_City, CitySession.TIME_LIMIT))
		{
			pKing.Dispose();
			Assert.Fail("no city screen with the king");
		}
		return pKing;
	}
}
