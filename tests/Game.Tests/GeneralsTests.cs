using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Generals and treasures (jobs 9, 10, 11, 12), used from the city as a person would, against the
// server stand-in: its city has the general hall, the general market and the treasury; its lists
// hold generals 101 (2-star at the level cap, with treasure 201), 102 (its twin at LV 1), 103-106
// (plain) and 107 (on the market), treasures 201-203 and two market rows (one too dear).
[Collection("Game")]
public class GeneralsTests
{
	readonly CitySession m_pCity;

	public GeneralsTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void ManageAGeneral_BreakItsLimitTrainAnotherTwiceAndSetAStatBead()
	{
		New_City();
		Menu(EBuildName.GEN_MANAGE, EBuildBtnMenu.GEN_MANAGE);
		Select_Card(101);
		m_pCity.Do("call Inter_Gen_Manage.AddStatBtn");
		m_pCity.Do("call Inter_Gen_AddStat.Str_AddStat_Btn 0");
		Assert.StartsWith("REQ_GEN_BEAD(375) 11 B: 65 00 00 00 00 00 00 00 00 00 ff", Request(EProtocol.REQ_GEN_BEAD));
		Assert.Equal(1, Gen(101).m_abyBead[0][0]);
		m_pCity.Do("call Inter_Gen_AddStat.CloseBtn");

		// The limit break takes the twin: without one chosen it says so.
		m_pCity.Do("call Inter_Gen_Manage.LimitUpBtn");
		m_pCity.Do("call Inter_Gen_OverLimit.OverLimitBtn");
		Assert.Contains("centre message: 8\n", m_pCity.Do("show"));
		Select_Card(102);
		m_pCity.Do("call Inter_Gen_OverLimit.OverLimitBtn");
		Assert.StartsWith("REQ_GEN_LIMIT_UP(371) 16 B: 65 00 00 00 00 00 00 00 66 00 00 00 00 00 00 00", Request(EProtocol.REQ_GEN_LIMIT_UP));
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter > Inter_Gen_Manage\n", strShow);
		Assert.Contains("centre message: 661\n", strShow);
		Assert.Null(Gen(102));
		Assert.Equal(1, Gen(101).m_byUpCnt);

		// Training feeds 104 and 105 to 103, then 106: each ends at the LV and exp it previewed, and
		// 103 keeps the treasure it was given.
		Select_Card(103);
		m_pCity.Do("call Inter_Gen_Manage.TrChangeBtn");
		// Setting with no treasure chosen closes the screen.
		m_pCity.Do("call Inter_Tr_Set.SettingBtn");
		Assert.StartsWith("REQ_GEN_EQUIP(373) 16 B: 67 00 00 00 00 00 00 00 00 00", Request(EProtocol.REQ_GEN_EQUIP));
		m_pCity.Do("wait 0.3");
		Assert.Contains("screens: Inter_BaseInter > Inter_Gen_Manage\n", m_pCity.Do("show"));
		m_pCity.Do("call Inter_Gen_Manage.TrChangeBtn");
		m_pCity.Do("call TrList_Item#" + Index_Of<TrList_Item>(t => t.m_pTr != null && t.m_pTr.m_lUID == 203 && t.transform.parent.name == "rtfList") + ".SelectBtn");
		m_pCity.Do("call Inter_Tr_Set.SettingBtn");
		m_pCity.Do("call Inter_Gen_Manage.LvUpBtn");
		Select_Card(104);
		Select_Card(105);
		string strPreview = LvUp_Preview();
		Assert.Equal("Lv.2 40.0%", strPreview);
		m_pCity.Do("call Inter_Gen_LvUp.AddExpBtn");
		Assert.StartsWith("REQ_GEN_EXP_UP(369) 25 B: 67 00 00 00 00 00 00 00 02 69 00 00 00 00 00 00 00 68 00", Request(EProtocol.REQ_GEN_EXP_UP));
		Assert.True(m_pCity.m_pHost.RunUntil(() => Gen(104) == null, 5.0f));
		Assert.Equal(strPreview, LvUp_Preview());
		Assert.Null(Gen(105));
		Assert.Equal(2, Gen(103).m_nLV);
		Assert.Equal(203, Gen(103).m_lTrUID);

		m_pCity.Do("wait 1.5");
		Select_Card(106);
		strPreview = LvUp_Preview();
		Assert.Equal("Lv.2 85.0%", strPreview);
		m_pCity.Do("call Inter_Gen_LvUp.AddExpBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => Gen(106) == null, 5.0f));
		Assert.Equal(strPreview, LvUp_Preview());
	}

	[Fact]
	public void ComposeTakesFourGeneralsAndNoFewer()
	{
		New_City();
		Menu(EBuildName.GEN_MANAGE, EBuildBtnMenu.GEN_COMPOSE);
		foreach (long lUID in new long[] { 103, 104, 105 })
			Select_Card(lUID);
		m_pCity.Do("call Inter_Gen_Compose.ComposeBtn");
		Assert.Contains("centre message: 19\n", m_pCity.Do("show"));
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_GEN_MIX("));

		// The button ignores a press within 3 s of the last (InterPopup.SetTimeCount).
		m_pCity.Do("wait 3");
		Select_Card(106);
		m_pCity.Do("call Inter_Gen_Compose.ComposeBtn");
		Assert.StartsWith("REQ_GEN_MIX(363) 34 B: 04 6a 00 00 00 00 00 00 00 69 00 00 00 00 00 00 00 68 00 00 00 00 00 00 00 67",
			Request(EProtocol.REQ_GEN_MIX));
		// The four are gone, the new one (the reply's) is shown and joins the list.
		m_pCity.Do("wait 1");
		Assert.Contains("pGetAni/txtLabel: 659\n", m_pCity.Do("show"));
		Assert.All(new long[] { 103, 104, 105, 106 }, l => Assert.Null(Gen(l)));
		Assert.NotNull(Gen(1106));
	}

	[Fact]
	public void AssignAGeneralToItsBuildingAndCallItBack()
	{
		m_pCity.ToCity();
		Build_Info pHall = Build(EBuildName.GEN_MANAGE);
		Menu(EBuildName.GEN_MANAGE, EBuildBtnMenu.GEN_SET);
		m_pCity.Do("call Inter_Build_GenSet.GenSettingBtn");
		Assert.Contains("centre message: 8\n", m_pCity.Do("show"));
		long lUID = User().m_listGen.First(g => g.m_eState == EGenState.IDLE).m_lUID;
		Select_Card(lUID);
		m_pCity.Do("call Inter_Build_GenSet.GenSettingBtn");
		Assert.StartsWith(string.Format("REQ_GEN_SET(365) 10 B: {0:x2} 00 {1:x2} 00", pHall.m_nTileIdx, lUID), Request(EProtocol.REQ_GEN_SET));
		Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
		Assert.Equal(lUID, pHall.m_lGenUID);
		Assert.Equal(EGenState.BUILD, Gen(lUID).m_eState);

		Menu(EBuildName.GEN_MANAGE, EBuildBtnMenu.GEN_SET);
		m_pCity.Do("call Inter_Build_GenSet.CancelBtn");
		Assert.StartsWith(string.Format("REQ_GEN_OUT(367) 4 B: {0:x2} 00 00 00", pHall.m_nTileIdx), Request(EProtocol.REQ_GEN_OUT));
		Assert.Contains("centre message: 9\n", m_pCity.Do("show"));
		Assert.Equal(EGenState.IDLE, Gen(lUID).m_eState);
	}

	[Fact]
	public void TradeGeneralsOnTheMarket_BuySearchSellAndTakeBack()
	{
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.Go_GenMarket");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_GEN_MARKET_LIST));
		m_pCity.Do("wait 1");
		// The dear one asks for cash, the other is bought.
		m_pCity.Do("call GenCard_Market#" + Index_Of<GenCard_Market>(c => c.m_pGen.m_lUID == 302) + ".SelectBtn");
		Assert.Contains("popup: Msg_Market_Cash", m_pCity.Do("show"));
		m_pCity.Do("call Msg_Market_Cash.NoBtn");
		m_pCity.Do("call GenCard_Market#" + Index_Of<GenCard_Market>(c => c.m_pGen.m_lUID == 301) + ".SelectBtn");
		m_pCity.Do("call Msg_Market_Buy_Gen.YesBtn");
		Assert.StartsWith("REQ_GEN_MARKET_BUY(395) 9 B: 2d 01 00 00 00 00 00 00 00", Request(EProtocol.REQ_GEN_MARKET_BUY));
		Assert.Contains("centre message: 66\n", m_pCity.Do("show"));
		Assert.NotNull(Gen(301));
		// Bought, it is gone from the market searched again.
		m_pCity.Do("call Inter_Gen_Market.SelectGrade 0");
		m_pCity.Do("call Inter_Gen_Market.SearchBtn");
		m_pCity.Do("wait 1");
		Assert.ThrowsAny<Exception>(() => Index_Of<GenCard_Market>(c => c.m_pGen.m_lUID == 301));

		m_pCity.Do("set Inter_Gen_Market.m_sUI.sBuy.pInputName Player7");
		m_pCity.Do("call Inter_Gen_Market.SelectGrade 1");
		m_pCity.Do("call Inter_Gen_Market.SearchBtn");
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_GEN_MARKET_LIST(391) 17 B: 00 00 00 00 07 50 6c 61 79 65 72 37 01"));

		// Sell: choosing nothing says so; then 101 (LV 10) at 500.
		m_pCity.Do("call Inter_Gen_Market.TabBtn 1");
		m_pCity.Do("call Inter_Gen_Market.View_GenList");
		m_pCity.Do("call Inter_Market_GenSet.Select_SellGenBtn");
		Assert.Contains("centre message: 8\n", m_pCity.Do("show"));
		Select_Card(101);
		long lSell = 101;
		m_pCity.Do("call Inter_Market_GenSet.Select_SellGenBtn");
		m_pCity.Do("set Inter_Gen_Market.m_sUI.sSell.pInputPrice 500");
		m_pCity.Do("call Inter_Gen_Market.SellBtn");
		Assert.StartsWith(string.Format("REQ_GEN_MARKET_UP(397) 12 B: {0:x2} 00 00 00 00 00 00 00 f4 01 00 00", lSell), Request(EProtocol.REQ_GEN_MARKET_UP));
		Assert.Equal(EGenState.MARKET, Gen(lSell).m_eState);
		// The seller's list, reloaded after the sale, holds it at that price and its LV.
		m_pCity.Do("wait 1");
		Index_Of<GenCard_Market>(c => c.m_pGen.m_lUID == lSell && c.m_pGen.m_nPrice == 500);
		Assert.Equal(10, Gen(lSell).m_nLV);

		// Take it back: gone from the list reloaded, at its LV; 107 (on the market from the
		// start) stays.
		m_pCity.Do("call GenCard_Market#" + Index_Of<GenCard_Market>(c => c.m_pGen.m_lUID == lSell) + ".SelectBtn");
		m_pCity.Do("call Msg_Market_Sell_Cancel.YesBtn");
		Assert.StartsWith("REQ_GEN_MARKET_DOWN(399) 16 B: 65 00", Request(EProtocol.REQ_GEN_MARKET_DOWN));
		Assert.Contains("centre message: 92\n", m_pCity.Do("show"));
		Assert.Equal(EGenState.IDLE, Gen(lSell).m_eState);
		m_pCity.Do("call Inter_Gen_Market.TabBtn 1");
		m_pCity.Do("wait 1");
		Index_Of<GenCard_Market>(c => c.m_pGen.m_lUID == 107);
		Assert.ThrowsAny<Exception>(() => Index_Of<GenCard_Market>(c => c.m_pGen.m_lUID == lSell));
		Assert.Equal(10, Gen(lSell).m_nLV);
	}

	[Fact]
	public void CollectionShowsTheGeneralsOwnedAndSaysSoForOthers()
	{
		m_pCity.ToCity();
		Menu(EBuildName.GEN_MANAGE, EBuildBtnMenu.GEN_COLLECTION);
		m_pCity.Do("wait 1");
		// General 3 is owned only through the collection list (RES_GEN_PICBOOK), 4 not at all.
		string strShow = m_pCity.Do("show");
		Assert.Contains("objActive/pGen/txtName: 3\n", strShow);
		Assert.Contains("objActive/txtName: 4\n", strShow);
		// An owned one shows its illustration, another says it is not owned.
		m_pCity.Do("call Collection_Gen_List_Item#" + Index_Of<Collection_Gen_List_Item>(c => Row(c) == 3) + ".SelectObj");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(GenIllust)));
		m_pCity.Do("call GenIllust.CloseBtn");
		m_pCity.Do("call Collection_Gen_List_Item#" + Index_Of<Collection_Gen_List_Item>(c => Row(c) == 4) + ".SelectObj");
		Assert.Contains("centre message: 60\n", m_pCity.Do("show"));
	}

	[Fact]
	public void TreasuresEnhanceOnlyFromTheirScreenBreakAndEquip()
	{
		New_City();
		// From the treasure list the level-up does nothing.
		Menu(EBuildName.TR_MANAGE, EBuildBtnMenu.TR_MANAGE);
		m_pCity.Do("call Tr_Manage_List_Item#" + Index_Tr(202) + ".Tr_LvUpBtn");
		Assert.Contains("popup: (none)\n", m_pCity.Do("show"));
		m_pCity.Do("call Tr_Manage_List_Item#" + Index_Tr(202) + ".DisassembleBtn");
		m_pCity.Do("call Msg_Tr_Disassemble.YesBtn");
		Assert.StartsWith("REQ_TREASURE_BREAK(429) 8 B: ca 00 00 00 00 00 00 00", Request(EProtocol.REQ_TREASURE_BREAK));
		Assert.Null(User().Search_Tr(202));

		// The book (203) is on the second tab.
		Menu(EBuildName.TR_MANAGE, EBuildBtnMenu.TR_LVUP);
		m_pCity.Do("call Inter_Tr_LvUp.ViewListBtn " + (int)ETrFlag.BOOK);
		m_pCity.Do("call Tr_Manage_List_Item#" + Index_Tr(203) + ".Tr_LvUpBtn");
		Assert.Contains("popup: Msg_Tr_LvUp", m_pCity.Do("show"));
		m_pCity.Do("call Msg_Tr_LvUp.YesBtn");
		Assert.StartsWith("REQ_TREASURE_ENCHANT(425) 10 B: cb 00 00 00 00 00 00 00 00 00", Request(EProtocol.REQ_TREASURE_ENCHANT));
		Assert.Contains("popup: Msg_TrList #0: 1<color=#ffff00>★</color> 2<color=#ff0000> + 1</color>\n", m_pCity.Do("show"));
		m_pCity.Do("call MsgPopup.NoBtn");
		// A second enhance goes one higher again.
		m_pCity.Do("call Tr_Manage_List_Item#" + Index_Tr(203) + ".Tr_LvUpBtn");
		m_pCity.Do("call Msg_Tr_LvUp.YesBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => User().Search_Tr(203).m_nLV == 2, 5.0f));
		m_pCity.Do("call MsgPopup.NoBtn");

		// General 101 trades treasure 201 for 203.
		Menu(EBuildName.GEN_MANAGE, EBuildBtnMenu.GEN_MANAGE);
		Select_Card(101);
		m_pCity.Do("call Inter_Gen_Manage.TrChangeBtn");
		m_pCity.Do("call TrList_Item#" + Index_Of<TrList_Item>(t => t.m_pTr != null && t.m_pTr.m_lUID == 203 && t.transform.parent.name == "rtfList") + ".SelectBtn");
		m_pCity.Do("call Inter_Tr_Set.SettingBtn");
		Assert.StartsWith("REQ_GEN_EQUIP(373) 16 B: 65 00 00 00 00 00 00 00 cb 00", Request(EProtocol.REQ_GEN_EQUIP));
		Assert.Equal(203, Gen(101).m_lTrUID);
		Assert.Contains("objActive/pTrItem/txtName: 1<color=#ffff00>★</color> 2<color=#ff0000> + 2</color>\n", m_pCity.Do("show"));
	}

	#region 도구
	// The city of a new start: the server keeps no generals, so a new login gives its lists again.
	void New_City()
	{
		m_pCity.ToCity();
		m_pCity.m_pHost.Stop();
		m_pCity.ToCity();
	}

	// The last request of that name ("REQ_X(id) n B: hex |text|"), after waiting for it.
	string Request(EProtocol eRequest)
	{
		Assert.True(m_pCity.WaitRequest(eRequest), eRequest + " not sent:\n" + string.Join("\n", m_pCity.Requests()));
		return m_pCity.Requests().Last(s => s.StartsWith(eRequest + "("));
	}

	// Back on the city screen, taps the building and its menu's button eMenu.
	void Menu(EBuildName eBuild, EBuildBtnMenu eMenu)
	{
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + Build(eBuild).m_nTileIdx);
		object sBtn = PlayerScenes.Get_Field(UnityEngine.Object.FindObjectOfType(typeof(Inter_Sub_Base_Domestic)), "m_sBuildBtn");
		int nBtn = ((List<EBuildBtnMenu>)PlayerScenes.Get_Field(sBtn, "listBtnMenu")).IndexOf(eMenu);
		Assert.True(nBtn >= 0, "no " + eMenu + " in the menu of " + eBuild);
		m_pCity.Do("call BuildBtnMenu#" + nBtn + ".SelectBtn");
	}

	// Taps the card of general lUID in the screen's list.
	void Select_Card(long lUID)
	{
		m_pCity.Do("call GenCard#" + Index_Of<GenCard>(c => c.m_pGen != null && c.m_pGen.m_lUID == lUID && c.transform.parent.name == "rtfList") + ".Select_Btn");
	}

	// The "#n" of the first active T that fnIs holds for, in the order the player's commands count.
	static int Index_Of<T>(Func<T, bool> fnIs) where T : Component
	{
		FieldInfo pInScene = typeof(GameObject).GetField("m_bInScene", BindingFlags.Instance | BindingFlags.NonPublic);
		int nIndex = 0;
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(T)))
		{
			T pComp = (T)pObj;
			if (!pComp.gameObject.activeInHierarchy || !(bool)pInScene.GetValue(pComp.gameObject))
				continue;
			if (fnIs(pComp))
				return nIndex;
			++nIndex;
		}
		Assert.Fail("no such " + typeof(T).Name);
		return -1;
	}

	// The LV and exp the level-up screen shows ("Lv.2 40.0%").
	string LvUp_Preview()
	{
		string strShow = m_pCity.Do("show");
		Func<string, string> fnText = strPath => strShow.Split('\n').Single(s => s.StartsWith("  Inter_Gen_LvUp(Clone)/" + strPath + ": ")).Split(": ")[1];
		return fnText("txtLV") + " " + fnText("txtExpPer");
	}

	static int Index_Tr(long lUID)
	{
		return Index_Of<Tr_Manage_List_Item>(t => ((Treasure)PlayerScenes.Get_Field(t, "m_pTr")).m_lUID == lUID);
	}

	// The GenData row a collection entry shows.
	static int Row(Collection_Gen_List_Item pItem)
	{
		return ((TGeneralData)PlayerScenes.Get_Field(pItem, "m_pTGen")).nTIdx;
	}

	static User_Data User()
	{
		return ((GameMgr)UnityEngine.Object.FindObjectOfType(typeof(GameMgr))).m_pUserData;
	}

	static General Gen(long lUID)
	{
		return User().Search_Gen(lUID);
	}

	static Build_Info Build(EBuildName eBuild)
	{
		Build_Info pBuild = User().m_listBuild.Find(b => b.m_lImgIdx == (int)eBuild);
		Assert.True(pBuild != null, "no " + eBuild + " in the city (RES_BUILD_LIST)");
		return pBuild;
	}
	#endregion
}
