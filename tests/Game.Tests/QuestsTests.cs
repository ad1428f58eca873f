using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Quests, daily quests, events and the tutorial, as a person would use them from the city screen
// against the server stand-in.
[Collection("Game")]
public class QuestsTests
{
	const float			SPIN_TIME	= 20.0f;
	const float			TIME_LIMIT	= 60.0f;

	readonly CitySession	m_pCity;

	public QuestsTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	// The request lines of one request since the last ToCity().
	List<string> Requests(EProtocol eRequest)
	{
		return m_pCity.Requests().Where(s => s.StartsWith(eRequest + "(")).ToList();
	}

	// Job 18: the tip quest is done (HQ at LV 1), so its button claims the reward (QuestData row 1:
	// 100 food); the next one is not, so the same button leads to its building (the HQ's menu) and
	// claims nothing.
	[Fact]
	public void QuestRewardIsClaimedOnlyWhenDoneOtherwiseTheQuestLeadsToItsBuilding()
	{
		m_pCity.ToCity();
		long lFood = m_pCity.Server_Food();
		m_pCity.Do("call Inter_Base.Go_Quest");
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter > Inter_Quest\n", strShow);
		Assert.Contains("Inter_Quest(Clone)/txtInfo: 1\n", strShow);
		Assert.Contains("Inter_Quest(Clone)/txtBtnLabel: 341\n", strShow);

		m_pCity.Do("call Inter_Quest.Get_Item_Btn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_QUEST_REWARD_GET), m_pCity.Do("show"));
		Assert.Contains(" 2 B: 01 00 ", Requests(EProtocol.REQ_QUEST_REWARD_GET).Single());
		m_pCity.Do("wait 0.5");
		strShow = m_pCity.Do("show");
		Assert.Contains("Inter_Quest(Clone)/txtInfo: 2\n", strShow);
		Assert.Contains("Inter_Quest(Clone)/txtBtnLabel: 340\n", strShow);
		Assert.Contains("popup: Msg_Item_List #0: 345 / 1 / X 100 /", strShow);
		// Raised by the 100 (and by the rewards taken before on this connection).
		Assert.True(GameMgr.Instance.m_pUserData.m_alRes[(int)EResItem.FOOD] >= lFood + 100);
		m_pCity.Do("call MsgPopup.NoBtn");

		m_pCity.Do("call Inter_Quest.Get_Item_Btn");
		Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
		Assert.Equal(Quest_Action.MODE_UPGRADE, GameMgr.Instance.m_pQuestAction.m_nMode);
		Assert.Equal(0, GameMgr.Instance.m_pQuestAction.m_nValue);
		Assert.Single(Requests(EProtocol.REQ_QUEST_REWARD_GET));
	}

	// Job 19: the affairs building's DAY_QUEST button opens the daily quests; a reward beyond the
	// day's points is not claimed, the one reached is (DayQuestRewardData row 0: 100 food), and stays
	// claimed when the daily quests are asked again.
	[Fact]
	public void DailyRewardNotReachedIsNotClaimableTheReachedOneIs()
	{
		// A fresh start: other tests' actions add day-quest points in the shared run.
		m_pCity.m_pHost.Stop();
		m_pCity.ToCity();
		Select_Affairs();
		m_pCity.Do("call BuildBtnMenu#0.SelectBtn");
		string strShow = m_pCity.Do("show");
		Assert.True(strShow.Contains("screens: Inter_BaseInter > Inter_Day_Quest\n"), strShow);
		Assert.Contains("Inter_Day_Quest(Clone)/txtPoint: 10\n", strShow);
		Assert.Contains("Reward_1/txtPoint: 20\n", strShow);

		m_pCity.Do("call Day_Quest_Reward#1.Select");
		Assert.Contains("popup: Msg_Reward_Item_Get #0", m_pCity.Do("show"));
		m_pCity.Do("call Msg_Reward_Item_Get.YesBtn");
		m_pCity.Do("wait 0.5");
		Assert.Empty(Requests(EProtocol.REQ_QDAILY_REWARD_GET));

		long lFood = GameMgr.Instance.m_pUserData.m_alRes[(int)EResItem.FOOD];
		m_pCity.Do("call Day_Quest_Reward#0.Select");
		m_pCity.Do("call Msg_Reward_Item_Get.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_QDAILY_REWARD_GET), m_pCity.Do("show"));
		Assert.Contains(" 1 B: 00 ", Requests(EProtocol.REQ_QDAILY_REWARD_GET).Single());
		m_pCity.Do("wait 0.5");
		Day_Quest_Data pDay = GameMgr.Instance.m_pUserData.m_pDayQuest;
		Assert.True(pDay.m_abReward[0]);
		Assert.False(pDay.IS_RewardItem());
		Assert.Contains("popup: Msg_Item_List #0: 345 / 1 / X 100 /", m_pCity.Do("show"));
		Assert.Equal(lFood + 100, GameMgr.Instance.m_pUserData.m_alRes[(int)EResItem.FOOD]);
		m_pCity.Do("call MsgPopup.NoBtn");

		// Asked again mid-session (as when a transport comes home): still claimed.
		pDay.Load_Check_Data(null);
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_QDAILY_INFO));
		m_pCity.Do("wait 0.5");
		Assert.True(pDay.m_abReward[0]);
		Assert.Equal(10, pDay.m_nPoint);
	}

	// Job 21: the affairs building's EVENT button lists the events; the slot machine spins for cash
	// and shows what it won.
	[Fact]
	public void SlotMachineEventSpinsAndShowsTheWin()
	{
		Open_Event(0);
		m_pCity.Do("call Inter_Event_Detail_Base.Click_RightButton");
		Assert.Contains("screens: Inter_BaseInter > Inter_Event_List > Inter_Event_Detail_Base > Inter_Event_Slot\n", m_pCity.Do("show"));
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_EVENT_LUCK_INFO));

		Bag_Item_Data pWon = GameMgr.Instance.m_pUserData.Search_Item(EItemKind.SHOP, 1);
		int nHeld = pWon == null ? 0 : pWon.m_nCnt;
		m_pCity.Do("call Inter_Event_Slot.StartSlot");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_EVENT_LUCK_START));
		Assert.Contains(" 1 B: 01 ", Requests(EProtocol.REQ_EVENT_LUCK_START).Single());
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("show").Contains("popup: Msg_Luck_Win #0: 890 "), SPIN_TIME), m_pCity.Do("show"));
		// The item won (ShopData 1, one for three alike) is in the bag.
		Assert.Equal(nHeld + 1, GameMgr.Instance.m_pUserData.Search_Item(EItemKind.SHOP, 1).m_nCnt);
		m_pCity.Do("call MsgPopup.NoBtn");
	}

	// Job 21's check: without the gold a spin costs, the slot machine offers the cash shop with
	// InterMsg 5 instead of spinning.
	[Fact]
	public void SlotMachineWithoutEnoughGoldOffersTheCashShop()
	{
		Open_Event(0);
		m_pCity.Do("call Inter_Event_Detail_Base.Click_RightButton");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_EVENT_LUCK_INFO));
		m_pCity.Do("wait 0.5");

		long[] alRes = GameMgr.Instance.m_pUserData.m_alRes;
		long lCash = alRes[(int)EResItem.CASHPOINT];
		try
		{
			alRes[(int)EResItem.CASHPOINT] = 0;
			m_pCity.Do("call Inter_Event_Slot.StartSlot");
			Assert.Contains("popup: Msg_Move_ResBuy #6", m_pCity.Do("show"));
			MsgData pData = ((MsgPopup)UnityEngine.Object.FindObjectOfType(typeof(MsgPopup))).m_pMsgData;
			Assert.Equal("5", pData.m_aobjValue[0]);
			Assert.Empty(Requests(EProtocol.REQ_EVENT_LUCK_START));
			m_pCity.Do("call Msg_Move_ResBuy.NoBtn");
		}
		finally
		{
			alRes[(int)EResItem.CASHPOINT] = lCash;
		}
	}

	// Job 21's other events: a stage event asks for its details and lists its final rewards, the
	// lottery for its cards, the rebel events need an alliance (centre message 0), a shake joins the
	// shake event once.
	[Fact]
	public void StageLotteryRebelAndShakeEvents()
	{
		Open_Event(4);
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_EVENT_INFO_DETAIL));
		Assert.Contains(" 4 B: 05 00 00 00 ", Requests(EProtocol.REQ_EVENT_INFO_DETAIL).Single());
		m_pCity.Do("wait 0.5");
		Assert.Contains("> Inter_Event_Detail_Stage\n", m_pCity.Do("show"));
		// The final reward list (dat/EventFinalRewardData): its rank brackets with their rewards.
		int nLog = m_pCity.Log().Length;
		m_pCity.Do("call Inter_Event_Detail_Stage.View_Reward_List 1");
		string strShow = m_pCity.Do("show");
		Assert.Contains("popup: Msg_Stage_Event_Rank_Reward", strShow);
		Assert.Contains("Rewards/Reward_0/txtValue: x1000\n", strShow);
		Assert.Contains("Rewards/Reward_1/txtName: 120\n", strShow);
		Assert.DoesNotContain("Exception:", m_pCity.Log().Substring(nLog));
		m_pCity.Do("call Msg_Stage_Event_Rank_Reward.NoBtn");

		m_pCity.Do("call Inter_Event_Detail_Stage.CloseBtn");
		m_pCity.Do("call Event_List_Item#1.DetailInfo");
		m_pCity.Do("call Inter_Event_Detail_Base.Click_RightButton");
		Assert.Contains("> Inter_Event_Lottery\n", m_pCity.Do("show"));
		m_pCity.Do("call Inter_Event_Lottery.Load_LotteryData");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_EVENT_LOTTERY_START));

		m_pCity.Do("call Inter_Event_Lottery.CloseBtn");
		m_pCity.Do("call Inter_Event_Detail_Base.CloseBtn");
		m_pCity.Do("call Event_List_Item#2.DetailInfo");
		m_pCity.Do("call Inter_Event_Detail_Base.Click_RightButton");
		Assert.Contains("centre message: 0\n", m_pCity.Do("show"));
		Assert.Empty(Requests(EProtocol.REQ_EVENT_HWANGREBEL_START));

		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.GetAll");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_EVENT_SHAKE_SET));
		m_pCity.Do("wait 0.5");
		Assert.Contains("centre message: 138\n", m_pCity.Do("show"));
		// Joined: the next collect does not join again.
		m_pCity.Do("call Inter_Base.GetAll");
		m_pCity.Do("wait 0.3");
		Assert.Single(Requests(EProtocol.REQ_EVENT_SHAKE_SET));
	}

	// Job 44: with the tutorial unfinished in the login, the city starts the first lesson: its talk
	// shows, a tap goes on to the next talk, and a button outside the step is refused with the
	// step's hint; the step's building (a wood mill) clears the step once and the next step's talk
	// shows. Runs its own session and ends it, so the shared one starts anew.
	[Fact]
	public void TutorialTalksAndBlocksButtonsOutsideItsStep()
	{
		using (OwnSession pOwn = new OwnSession(pServer => pServer.m_bTutorial = true))
		{
			PlayerHost pHost = pOwn.m_pHost;
			pHost.Start();
			Assert.True(pHost.RunUntil(() => pHost.IS_City() && pHost.Execute("show").Contains("TalkBox(Clone)/txtTalk: 0\n"), TIME_LIMIT), pHost.Execute("show"));

			pHost.Execute("call TalkBox.OnClick");
			pHost.Execute("wait 0.5");
			Assert.Contains("TalkBox(Clone)/txtTalk: 1\n", pHost.Execute("show"));

			pHost.Execute("call Inter_Base.Go_Quest");
			string strShow = pHost.Execute("show");
			Assert.Contains("screens: Inter_BaseInter\n", strShow);
			Assert.Contains("centre message: 1\n", strShow);

			pHost.Execute("call TalkBox.OnClick");
			TileInfo pPlot = GameMgr.Instance.m_pPlayMgr.m_atfTile.Select(t => t.GetComponent<TileInfo>()).First(p => p.m_pBuild == null && p.m_ePos == EBuildPosition.SUB);
			pPlot.ClickEvent();
			pHost.Execute("call Inter_Build_Domestic.Select_Pos PRODUCT_WOOD");
			pHost.Execute("call Inter_Build_Domestic.BuildBtn");
			Assert.True(pHost.RunUntil(() => Requests(EProtocol.REQ_TUTO_CLEAR).Count > 0, TIME_LIMIT), pHost.Execute("show"));
			pHost.Execute("wait 1");
			Assert.Contains(" 1 B: 00 ", Requests(EProtocol.REQ_TUTO_CLEAR).Single());
			strShow = pHost.Execute("show");
			Assert.True(strShow.Contains("TalkBox(Clone)/txtTalk: 2\n"), strShow);
		}
	}

	// Selects the affairs building (plot 14) as a tap would, once the city has placed it: its menu
	// holds DAY_QUEST, EVENT, INVITE.
	void Select_Affairs()
	{
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Do("call Inter_Base.Move_Cam_Build 14") != null
			&& UnityEngine.Object.FindObjectOfType(typeof(BuildBtnMenu)) != null, 10.0f), m_pCity.Do("show"));
	}

	// From the city: the affairs building's EVENT button, then the event row nRow.
	void Open_Event(int nRow)
	{
		m_pCity.ToCity();
		Select_Affairs();
		m_pCity.Do("call BuildBtnMenu#1.SelectBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_EVENT_INFO));
		m_pCity.Do("wait 0.5");
		m_pCity.Do("call Event_List_Item#" + nRow + ".DetailInfo");
	}
}
