using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The bag, the shop and its packages, the port, VIP and buffs, and the daily rewards, used from
// the city as a person would (jobs 14, 15, 16, 17, 20), against the server stand-in: the stand-in
// data hold the food pack (ShopData 120, 3 in the bag), the VIP buff (121, 1 in the bag), the march
// speed-up (expendable 30, 1 in the bag), the 30-day pack (55) and the port.
[Collection("Game")]
public class ShopTests
{
	const float		TIME_LIMIT	= 60.0f;

	readonly CitySession m_pCity;

	public ShopTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	// The last request of that name ("REQ_X(id) n B: hex |text|"), after waiting for it.
	string Request(EProtocol eRequest)
	{
		Assert.True(m_pCity.WaitRequest(eRequest), eRequest + " not sent:\n" + string.Join("\n", m_pCity.Requests()));
		return m_pCity.Requests().Last(s => s.StartsWith(eRequest + "("));
	}

	// The port's (or eBuild's) building menu (Inter_Sub_Base_Domestic selects the building on its
	// plot), then the menu's button eMenu.
	void Port_Menu(EBuildBtnMenu eMenu, EBuildName eBuild = EBuildName.PORT)
	{
		Build_Info pPort = User().m_listBuild.Find(b => b.m_lImgIdx == (int)eBuild);
		Assert.True(pPort != null, "no " + eBuild + " in the city (RES_BUILD_LIST)");
		m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + pPort.m_nTileIdx);
		object sBtn = PlayerScenes.Get_Field(UnityEngine.Object.FindObjectOfType(typeof(Inter_Sub_Base_Domestic)), "m_sBuildBtn");
		int nBtn = ((List<EBuildBtnMenu>)PlayerScenes.Get_Field(sBtn, "listBtnMenu")).IndexOf(eMenu);
		m_pCity.Do("call BuildBtnMenu#" + nBtn + ".SelectBtn");
	}

	static User_Data User()
	{
		return ((GameMgr)UnityEngine.Object.FindObjectOfType(typeof(GameMgr))).m_pUserData;
	}

	// The count of the shop item held in the bag.
	static int Held(int nIdx)
	{
		Bag_Item_Data pBag = User().Search_Item(EItemKind.SHOP, nIdx);
		return pBag == null ? 0 : pBag.m_nCnt;
	}

	// The silver held.
	static long Silver()
	{
		return User().m_alRes[(int)EResItem.SILVER];
	}

	// The bag as "index:count" entries.
	static string Bag()
	{
		return string.Join(" ", User().m_listBagItem.Select(p => p.m_eItemKind + "." + p.m_nIdx + ":" + p.m_nCnt));
	}

	[Fact]
	public void BagUseSendsTheItemAndCountAndShowsTheCountTheServerAnswers()
	{
		m_pCity.ToCity();
		int nHeld = Held(120);
		long lFood = m_pCity.Server_Food();
		Assert.Contains("objActive/txtCnt: x" + nHeld, m_pCity.Do("call Inter_Base.Go_Bag") + m_pCity.Do("show"));
		Assert.Contains("popup: Msg_Item_Use", m_pCity.Do("call ItemList_Item.UseItemBtn") + m_pCity.Do("show"));
		m_pCity.Do("set Msg_ItemUse.m_sUI.sSelectCnt.pInput 2");
		m_pCity.Do("call Msg_ItemUse.Value_ChangeEnd");
		m_pCity.Do("call Msg_ItemUse.YesBtn");

		Assert.Contains(" 6 B: 78 00 02 00 00 00 ", Request(EProtocol.REQ_INVEN_ITEM_USE));		// food pack 120, 2 of them
		m_pCity.Do("wait 0.5");
		string strShow = m_pCity.Do("show");
		Assert.Contains("centre message: 65", strShow);
		Assert.Equal(nHeld - 2, Held(120));					// the count held less the count used
		Assert.Equal(lFood + 2000, User().m_alRes[(int)EResItem.FOOD]);	// 1000 food each (row 120)

		// The shop's buy button buys one and uses it at once.
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.Go_Shop");
		int nPack = CitySession.Shown<ItemList_Item>().ToList().FindIndex(p => (int)PlayerScenes.Get_Field(p, "m_nShopIdx") == 120);
		m_pCity.Do("call ItemList_Item#" + nPack + ".BuyItemBtn");
		m_pCity.Do("call Msg_ItemBuy.YesBtn");
		Request(EProtocol.REQ_INVEN_ITEM_USE);
		m_pCity.Do("wait 0.5");
		Assert.Equal(lFood + 3000, User().m_alRes[(int)EResItem.FOOD]);
	}

	[Fact]
	public void CashShopBuysForMoneyThroughTheStoreWhichLeavesItUnpaid()
	{
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.View_ItemList " + (int)EResItem.CASHPOINT);
		Assert.Contains(" 5 B: 01 00 00 00 00 ", Request(EProtocol.REQ_SHOP_INFO));
		Assert.Contains("Item_0/txtTitle: 55", m_pCity.Do("show"));

		m_pCity.Do("call PackItem_30Day_Info.BuyItemBtn");
		Assert.Contains(" 2 B: 37 00 ", Request(EProtocol.REQ_TID_SET));						// the 30-day pack, 55
		m_pCity.Do("wait 1");
		Assert.DoesNotContain(m_pCity.Requests(), s => s.Contains("_CASH_BUY("));
		Assert.Contains("cash 10000 bound cash 10000", m_pCity.Do("show"));
	}

	[Fact]
	public void PortShopSellsTheChosenTabsRowAndShowsTheResourceTheServerAnswers()
	{
		m_pCity.ToCity();
		Port_Menu(EBuildBtnMenu.PORT_SHOP);
		Request(EProtocol.REQ_PORT_SHOP_INFO);
		long lSilver = Silver();
		long lFood = m_pCity.Server_Food();
		m_pCity.Do("call Inter_Port_Shop.ChangeList 1");
		m_pCity.Do("call Port_Shop_List_Item.SelectBtn");

		Assert.Contains(" 1 B: 00 ", Request(EProtocol.REQ_PORT_SHOP_SELL));					// sell row 0: food
		m_pCity.Do("wait 0.5");
		Assert.Contains("| food " + (lFood - 1000) + " wood", m_pCity.Do("show"));
		// A second sale (wood) adds its price to the silver the first left, and the paid reset
		// sends that silver back.
		m_pCity.Do("call Port_Shop_List_Item#1.SelectBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith("REQ_PORT_SHOP_SELL(533) 1 B: 01 ")), 10.0f));
		m_pCity.Do("wait 0.5");
		Assert.Equal(lSilver + 20, Silver());
		m_pCity.Do("call Inter_Port_Shop.Data_ReSetBtn");
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith("REQ_PORT_SHOP_INFO(529) 1 B: 01 ")), 10.0f));
		m_pCity.Do("wait 0.5");
		Assert.Equal(lSilver + 20, Silver());
	}

	[Fact]
	public void VipIsSwitchedOnByUsingTheVipItemFromItsList()
	{
		m_pCity.ToCity();
		Assert.Contains("txtNowLV: VIP 0", m_pCity.Do("call Inter_Base.Go_VipInfo") + m_pCity.Do("show"));
		Assert.Contains("Item_0/objActive/txtName: 121", m_pCity.Do("call Inter_VipState.VipActiveBtn") + m_pCity.Do("show"));
		m_pCity.Do("call ItemList_Item.UseItemBtn");
		m_pCity.Do("call Msg_ItemUse.YesBtn");

		Assert.Contains(" 6 B: 79 00 01 00 00 00 ", Request(EProtocol.REQ_INVEN_ITEM_USE));		// VIP buff 121, 1
		m_pCity.Do("wait 0.5");
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter > Inter_VipState\n", strShow);				// the list closes when used
		Assert.Contains("centre message: 65", strShow);
		// The VIP points' list has the VIP-point item (ShopData 135): bought and used, its 100 points
		// add to the VIP points (a level past VipData's 100 for VIP 0).
		long lPoints = User().Get_VipExpData()[2];
		Assert.Contains("Item_0/objActive/txtName: 135\n", m_pCity.Do("call Inter_VipState.VipPointListBtn") + m_pCity.Do("show"));
		m_pCity.Do("call ItemList_Item.BuyItemBtn");
		m_pCity.Do("call Msg_ItemBuy.YesBtn");
		Assert.Contains(" 6 B: 87 00 01 00 00 00 ", Request(EProtocol.REQ_INVEN_ITEM_USE));
		m_pCity.Do("wait 0.5");
		Assert.Equal(lPoints + 100, User().Get_VipExpData()[2]);
		Assert.True(User().m_nVipLV >= 1);

		// The buff list's row of buff 3 lists its item (125): bought, then used at once.
		m_pCity.ToCity();
		Port_Menu(EBuildBtnMenu.BUFF_LIST, EBuildName.MAIN);
		Assert.Contains("Item_0/objActive/txtName: 125\n", m_pCity.Do("call BuffList_Item#0.View_BuffItemListBtn") + m_pCity.Do("show"));
		m_pCity.Do("call ItemList_Item.BuyItemBtn");
		m_pCity.Do("call Msg_ItemBuy.YesBtn");
		Assert.Contains(" 6 B: 7d 00 01 00 00 00 ", Request(EProtocol.REQ_SHOP_BUY));
		Assert.Contains(" 6 B: 7d 00 01 00 00 00 ", Request(EProtocol.REQ_INVEN_ITEM_USE));
		m_pCity.Do("wait 0.5");
		Assert.Contains("Item_0/txtTime: </T> ", m_pCity.Do("show"));						// time left, not expired (758)
	}

	[Fact]
	public void PortGivesTheAttendanceRewardAndSellsThe30DayPackOnlyThroughTheStore()
	{
		m_pCity.ToCity();
		Bag_Item_Data pDay1 = User().m_pDayReward.m_apItem[0];
		Bag_Item_Data pHeld = User().Search_Item(pDay1.m_eItemKind, pDay1.m_nIdx);
		int nHeld = pHeld == null ? 0 : pHeld.m_nCnt;
		Port_Menu(EBuildBtnMenu.DAY_REWARD);
		Assert.Contains("popup: Msg_DayJoinReward", m_pCity.Do("show"));
		m_pCity.Do("call Msg_DayJoinReward.Get_RewardBtn");
		Request(EProtocol.REQ_PORT_ATTEND_GET);
		m_pCity.Do("wait 0.5");
		Assert.Contains("popup: (none)", m_pCity.Do("show"));
		// Day 1's reward is in the bag (the count the server holds), and one day is claimed.
		Assert.Equal(1, User().m_pDayReward.m_byCnt);
		Assert.True(User().Search_Item(pDay1.m_eItemKind, pDay1.m_nIdx).m_nCnt > nHeld);

		Port_Menu(EBuildBtnMenu.ITEMPACK_DAY_30);
		Assert.Contains("popup: Msg_ItemPack_30Day_Info", m_pCity.Do("show"));
		m_pCity.Do("call Msg_ItemPack_30Day_Info.BuyBtn");
		Assert.Contains(" 2 B: 37 00 ", Request(EProtocol.REQ_TID_SET));
		m_pCity.Do("wait 1");
		Assert.Contains("popup: Msg_ItemPack_30Day_Info", m_pCity.Do("show"));				// not bought: stays open

		// Its daily items are refused (nothing paid): an error, cash and bag as they were.
		string strBag = Bag();
		m_pCity.Do("call Msg_ItemPack_30Day_Info.Get_ItemBtn");
		Request(EProtocol.REQ_PORT_MCASH_GET);
		m_pCity.Do("wait 0.5");
		string strShow = m_pCity.Do("show");
		Assert.Contains("popup: Msg_OK #1", strShow);
		Assert.Contains("cash 10000 bound cash 10000", strShow);
		Assert.Equal(strBag, Bag());
		m_pCity.Do("call Msg_OK.OKBtn");
		m_pCity.Do("call MsgPopup.NoBtn");
	}

	// The checks: a bag-shop buy of an item that is not used from the bag (66), a cash pack over
	// the cash cap EtcValue[6] (26, nothing sent), a port offer dearer than the silver left after
	// buying one (101, nothing sent).
	[Fact]
	public void ShopChecksRefuseWithTheirCentreMessages()
	{
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.Go_Shop");
		m_pCity.Do("call Inter_Bag.SubChangeBtn " + (int)EBagSub.WAR);
		Assert.Contains("popup: Msg_Item_Buy", m_pCity.Do("call ItemList_Item.BuyItemBtn") + m_pCity.Do("show"));
		m_pCity.Do("call Msg_ItemBuy.YesBtn");
		Assert.Contains(" 6 B: 1e 00 01 00 00 00 ", Request(EProtocol.REQ_SHOP_BUY));			// march speed-up 30
		m_pCity.Do("wait 0.5");
		Assert.Contains("centre message: 66", m_pCity.Do("show"));
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_INVEN_ITEM_USE("));

		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.View_ItemList " + (int)EResItem.CASHPOINT);
		Request(EProtocol.REQ_SHOP_INFO);
		Assert.Contains("centre message: 26", m_pCity.Do("call Cash_ItemList_Item.BuyItemBtn") + m_pCity.Do("show"));
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_TID_SET("));

		m_pCity.ToCity();
		Port_Menu(EBuildBtnMenu.PORT_SHOP);
		Request(EProtocol.REQ_PORT_SHOP_INFO);
		m_pCity.Do("wait 0.5");
		long lSilver = Silver();
		int nHeld = Held(120);
		m_pCity.Do("call Port_Shop_List_Item.SelectBtn");
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.Contains(" 1 B: 00 ", Request(EProtocol.REQ_PORT_SHOP_BUY));					// offer 0: 1 food pack
		m_pCity.Do("wait 0.5");
		Assert.Equal(lSilver - 100, Silver());
		Assert.Equal(nHeld + 1, Held(120));
		Assert.Contains("centre message: 101", m_pCity.Do("call Port_Shop_List_Item#1.SelectBtn") + m_pCity.Do("show"));
		Assert.Single(m_pCity.Requests().FindAll(s => s.StartsWith("REQ_PORT_SHOP_BUY(")));
	}

	// The daily notice: it opens from the HUD (with no banner from the stand-in it closes itself at
	// once), but not while the tutorial runs.
	[Fact]
	public void NoticeOpensOutsideTheTutorialOnly()
	{
		m_pCity.ToCity();
		MsgPopup pMsg = UnityEngine.Object.FindObjectOfType(typeof(MsgPopup)) as MsgPopup;
		pMsg.m_pMsgData.m_eType = EMsgPopup.Msg_None;
		m_pCity.Do("call Inter_Base.Go_Notice");
		Assert.Equal(EMsgPopup.Msg_Day_PopUp, pMsg.m_pMsgData.m_eType);

		using (OwnSession pOwn = new OwnSession(pServer => pServer.m_bTutorial = true))
		{
			PlayerHost pHost = pOwn.m_pHost;
			pHost.Start();
			Assert.True(pHost.RunUntil(pHost.IS_City, TIME_LIMIT), "no city screen in the tutorial:\n" + pHost.Execute("show"));
			GameMgr pMgr = UnityEngine.Object.FindObjectOfType(typeof(GameMgr)) as GameMgr;
			Assert.True(pMgr.m_pUserData.m_pTuto.m_bISTuto);
			pMsg = UnityEngine.Object.FindObjectOfType(typeof(MsgPopup)) as MsgPopup;
			pMsg.m_pMsgData.m_eType = EMsgPopup.Msg_None;
			pHost.Execute("call Inter_Base.Go_Notice");
			Assert.Equal(EMsgPopup.Msg_None, pMsg.m_pMsgData.m_eType);
		}
	}
}
