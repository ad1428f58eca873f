using System;
using System.Linq;
using Xunit;

// The army jobs as a person does them from the city against the server stand-in: train and dismiss
// troops at the barracks (plot 3), heal the wounded at the hospital (plot 19), set up a corps from
// the war square (plot 18), each opened through its building's menu. Training, dismissing, healing
// and a corps setting stay with the client after the server's answer, so those tests end the run
// and the next test starts anew.
[Collection("Game")]
public class ArmyTests
{
	const int			WAR_SQUARE_TILE		= 18;
	const int			BARRACKS_TILE		= 3;
	const int			HOSPITAL_TILE		= 19;

	readonly CitySession m_pCity;

	public ArmyTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void TrainingSendsTheChosenTroopsAndTheBarracksThenTrains()
	{
		m_pCity.ToCity();
		try
		{
			Assert.Contains("screens: Inter_BaseInter > Inter_Make_Army\n", Open_Building(BARRACKS_TILE, 2));
			m_pCity.Do("set Inter_Make_Army.m_sUI.sPrice.sCnt.pInput 10");
			m_pCity.Do("call Inter_Make_Army.Value_ChangeEnd");
			m_pCity.Do("call Inter_Make_Army.MakeStartBtn");

			// Plot 3, army type 1, LV 1, 10 troops.
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_RECRUIT), string.Join("\n", m_pCity.Requests()));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_RECRUIT(") && s.Contains("B: 03 00 01 01 0a 00 00 00 "));
			m_pCity.Do("wait 1");
			Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
			// Training: the menu offers to speed it up for cash (127) and with an item (128) instead of
			// training (148).
			m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + BARRACKS_TILE);
			Assert.Matches("(?s)Menu_3/Btn_1/txtName: 127\n.*Menu_3/Btn_2/txtName: 128\n", m_pCity.Do("show"));

			// Sped up with cash (mode 1, plot 3): cash as it was; a tap collects the 10 troops
			// (REQ_BUILD_RECRUIT_GET), who march off the barracks' plot.
			int nLog = m_pCity.Log().Length;
			m_pCity.Do("call BuildBtnMenu#1.SelectBtn");
			m_pCity.Do("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_RECRUIT_ACCELERATE), string.Join("\n", m_pCity.Requests()));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_RECRUIT_ACCELERATE(") && s.Contains("B: 01 03 00 "));
			m_pCity.Do("wait 0.5");
			Assert.Contains("cash 10000 bound cash 10000", m_pCity.Do("show"));
			m_pCity.Tap(Build_On(BARRACKS_TILE).m_pTile);
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_RECRUIT_GET), string.Join("\n", m_pCity.Requests()));
			m_pCity.Do("wait 0.5");
			Assert.Equal(110, User_Data().m_apArmyCnt[(int)EArmyType.NORMAL][1].m_lTotalCnt);
			Assert.Equal(EBuildState.IDLE, Build_On(BARRACKS_TILE).m_eState);
			Assert.DoesNotContain("Exception", m_pCity.Log().Substring(nLog));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void TrainingAboveTheResourcesAsksToBuyDismissingSendsTheCountAndNobodyToDismissIsRefused()
	{
		m_pCity.ToCity();
		try
		{
			string strMax = Open_Building(BARRACKS_TILE, 2);
			// Up at the most changes nothing: count, prices and time stay the most's.
			m_pCity.Do("call Inter_Make_Army.UpBtn");
			string strShow = m_pCity.Do("show");
			Assert.Equal(strMax.Substring(strMax.IndexOf("\ntexts:")), strShow.Substring(strShow.IndexOf("\ntexts:")));
			// The count starts at the most the barracks trains (110 x 50 of each resource > 5000).
			strShow = m_pCity.Do("call Inter_Make_Army.MakeStartBtn") + m_pCity.Do("show");
			Assert.Contains("popup: Msg_Move_ResBuy #6", strShow);
			m_pCity.Do("call Msg_Move_ResBuy.NoBtn");

			// 10 trained at once for cash (mode 0): the screen closes, 110 of them. (The start buttons
			// ignore a press within 1.5 s of the last.)
			m_pCity.Do("wait 2");
			m_pCity.Do("set Inter_Make_Army.m_sUI.sPrice.sCnt.pInput 10");
			m_pCity.Do("call Inter_Make_Army.Value_ChangeEnd");
			m_pCity.Do("call Inter_Make_Army.MakeStartBtn_Cash");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_RECRUIT_ACCELERATE), string.Join("\n", m_pCity.Requests()));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_RECRUIT_ACCELERATE(") && s.Contains("B: 00 03 00 01 01 0a 00 00 00 "));
			m_pCity.Do("wait 0.5");
			Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
			Assert.Equal(110, User_Data().m_apArmyCnt[(int)EArmyType.NORMAL][1].m_lTotalCnt);

			Open_Building(BARRACKS_TILE, 2);
			m_pCity.Do("call Inter_Make_Army.RetireBtn");
			Assert.Contains("popup: Msg_Army_Retire #0", m_pCity.Do("show"));
			m_pCity.Do("set Msg_Army_Retire.m_sUI.sArmy.pInput 30");
			m_pCity.Do("call Msg_Army_Retire.Value_ChangeEnd");
			m_pCity.Do("call Msg_Army_Retire.YesBtn");
			// Army type 1, LV 1, 30 troops; 80 of the 110 are left.
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_TROOP_DEL), string.Join("\n", m_pCity.Requests()));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_TROOP_DEL(") && s.Contains("B: 01 01 1e 00 00 00 "));
			m_pCity.Do("wait 1");
			Assert.Contains("txtArmyCnt: 80\n", m_pCity.Do("show"));
			// 20 more: 60 left.
			m_pCity.Do("call Inter_Make_Army.RetireBtn");
			m_pCity.Do("set Msg_Army_Retire.m_sUI.sArmy.pInput 20");
			m_pCity.Do("call Msg_Army_Retire.Value_ChangeEnd");
			m_pCity.Do("call Msg_Army_Retire.YesBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Count(s => s.StartsWith("REQ_BUILD_TROOP_DEL(")) == 2, 10.0f));
			m_pCity.Do("wait 1");
			Assert.Contains("txtArmyCnt: 60\n", m_pCity.Do("show"));

			// Level 2: nobody to dismiss.
			m_pCity.Do("call Inter_Make_Army.Move_ArmyPos 1");
			m_pCity.Do("wait 1");
			m_pCity.Do("call Inter_Make_Army.RetireBtn");
			strShow = m_pCity.Do("show");
			Assert.Contains("centre message: 119\n", strShow);
			Assert.Contains("popup: (none)\n", strShow);
			Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_RECRUIT("));
			Assert.Equal(2, m_pCity.Requests().Count(s => s.StartsWith("REQ_BUILD_TROOP_DEL(")));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void HealingSendsTheChosenWoundedAndTheHospitalThenHeals()
	{
		m_pCity.ToCity();
		try
		{
			Assert.Contains("screens: Inter_BaseInter > Inter_Cure_Injury\n", Open_Building(HOSPITAL_TILE, 1));
			m_pCity.Do("set Cure_Injury_List_Item#1.m_sUI.pInput 50");
			m_pCity.Do("call Cure_Injury_List_Item#1.Value_ChangeEnd");
			m_pCity.Do("call Inter_Cure_Injury.CureBtn");

			// Plot 19, 4 kinds: (type, LV 1, count) 300, 50, 300, 300.
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_HEAL), string.Join("\n", m_pCity.Requests()));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_HEAL(")
				&& s.Contains("B: 13 00 04 01 01 2c 01 00 00 02 01 32 00 00 00 03 01 2c 01 00 00 04 01 2c 01 00 00 "));
			m_pCity.Do("wait 1");
			Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
			// Healing: the menu offers to speed it up for cash (127) and with an item (128) instead of
			// healing (159).
			m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + HOSPITAL_TILE);
			Assert.Matches("(?s)Menu_3/Btn_1/txtName: 127\n.*Menu_3/Btn_2/txtName: 128\n", m_pCity.Do("show"));

			// Sped up with cash (mode 1, plot 19): cash as it was; a tap ends the healing
			// (REQ_BUILD_HEAL_GET): the 300 infantry healed join the 100, the menu offers healing.
			m_pCity.Do("call BuildBtnMenu#1.SelectBtn");
			m_pCity.Do("call MsgPopup.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_HEAL_ACCELERATE), string.Join("\n", m_pCity.Requests()));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_HEAL_ACCELERATE(") && s.Contains("B: 01 13 00 "));
			m_pCity.Do("wait 0.5");
			Assert.Contains("cash 10000 bound cash 10000", m_pCity.Do("show"));
			m_pCity.Tap(Build_On(HOSPITAL_TILE).m_pTile);
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_HEAL_GET), string.Join("\n", m_pCity.Requests()));
			m_pCity.Do("wait 0.5");
			Assert.Equal(400, User_Data().m_apArmyCnt[(int)EArmyType.NORMAL][1].m_lTotalCnt);
			m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + HOSPITAL_TILE);
			Assert.Contains("Menu_2/Btn_1/txtName: 159\n", m_pCity.Do("show"));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void HealingAboveTheResourcesAsksToBuyAndACountStaysWithinTheWounded()
	{
		m_pCity.ToCity();
		string strShow = Open_Building(HOSPITAL_TILE, 1);
		// Every row starts at all its wounded: 4 x 300 x 5 of each resource > 5000.
		Assert.Contains("atxtPrice_0: 6,000\n", strShow);
		strShow = m_pCity.Do("call Inter_Cure_Injury.CureBtn") + m_pCity.Do("show");
		Assert.Contains("popup: Msg_Move_ResBuy #6", strShow);
		m_pCity.Do("call Msg_Move_ResBuy.NoBtn");

		m_pCity.Do("set Cure_Injury_List_Item#0.m_sUI.pInput 999");
		m_pCity.Do("call Cure_Injury_List_Item#0.Value_ChangeEnd");
		m_pCity.Do("set Cure_Injury_List_Item#1.m_sUI.pInput 0");
		m_pCity.Do("call Cure_Injury_List_Item#1.Value_ChangeEnd");
		strShow = m_pCity.Do("show");
		Assert.Contains("Cure_Injury_List_Item(Clone)/pInput [input]: 300\n", strShow);
		Assert.Contains("atxtPrice_0: 4,500\n", strShow);
		// A cleared count is none.
		m_pCity.Do("set Cure_Injury_List_Item#0.m_sUI.pInput \"\"");
		Assert.DoesNotContain("exception in", m_pCity.Do("call Cure_Injury_List_Item#0.Value_ChangeEnd"));
		Assert.Equal("0", PlayerScenes.Get_Path<UnityEngine.UI.InputField>(CitySession.Shown<Cure_Injury_List_Item>().First(), "m_sUI.pInput").text);
		Assert.Contains("atxtPrice_0: 3,000\n", m_pCity.Do("show"));
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_HEAL("));
	}

	[Fact]
	public void SettingUpACorpsSendsItsFormationAndTroops()
	{
		m_pCity.ToCity();
		try
		{
			Assert.Contains("screens: Inter_BaseInter > Inter_Corps_List\n", Open_Building(WAR_SQUARE_TILE, 1));
			m_pCity.Do("call Inter_Corps_List.Edit_CorpsBtn");
			m_pCity.Do("call Inter_Troop_Setting.Set_FormationBtn");
			Assert.Contains("> Inter_Troop_Setting > Inter_Select_Formation\n", m_pCity.Do("show"));
			m_pCity.Do("call Inter_Select_Formation.Set_Formation");
			m_pCity.Do("call Inter_Troop_Setting.Select_Troop 2");
			m_pCity.Do("call Inter_Troop_Setting.Set_ArmyBtn");
			Assert.Contains("popup: Msg_Select_Troop_Type #0", m_pCity.Do("show"));
			m_pCity.Do("call Msg_Select_Troop_Type.Select_CAVALRY");
			m_pCity.Do("call Inter_Troop_Setting.Set_OKBtn");

			// Corps 0, formation 0, no name, then per used slot a general UID and an army type:
			// slot 2 cavalry (2).
			string strSlots = string.Concat(Enumerable.Repeat("00 ", 2 * 9 + 8)) + "02 ";
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CORPS_SET), string.Join("\n", m_pCity.Requests()));
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_CORPS_SET(") && s.Contains("B: 00 00 00 " + strSlots));
			m_pCity.Do("wait 1");
			string strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_Corps_List\n", strShow);
			Assert.Contains("centre message: 73\n", strShow);

			// Set as the defence corps (1, corps 0), then released (0) from the list.
			m_pCity.Do("call Inter_Corps_List.State_ChangeBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CORPS_STATE_DEF), string.Join("\n", m_pCity.Requests()));
			m_pCity.Do("wait 0.5");
			Assert.Contains("centre message: 123\n", m_pCity.Do("show"));
			Assert.Equal(ECorpsState.DEF, User_Data().m_apCorps[0].m_eState);
			m_pCity.Do("call Inter_Corps_List.State_ChangeBtn");
			m_pCity.Do("wait 0.5");
			strShow = m_pCity.Do("show");
			Assert.Contains("screens: Inter_BaseInter > Inter_Corps_List\n", strShow);
			Assert.Contains("centre message: 503\n", strShow);
			Assert.Equal(ECorpsState.IDLE, User_Data().m_apCorps[0].m_eState);
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_CORPS_STATE_DEF(") && s.Contains("B: 00 00 "));
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	[Fact]
	public void ACorpsWithoutTroopsIsNotSent()
	{
		m_pCity.ToCity();
		Open_Building(WAR_SQUARE_TILE, 1);
		m_pCity.Do("call Inter_Corps_List.Edit_CorpsBtn");
		m_pCity.Do("call Inter_Troop_Setting.Set_OKBtn");
		string strShow = m_pCity.Do("show");
		Assert.Contains("centre message: 14\n", strShow);
		Assert.Contains("> Inter_Corps_List > Inter_Troop_Setting\n", strShow);
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_CORPS_SET("));
	}

	static User_Data User_Data()
	{
		return GameMgr.Instance.m_pUserData;
	}

	static Build_Info Build_On(int nTile)
	{
		return User_Data().m_listBuild.Find(b => b.m_nTileIdx == nTile);
	}

	// Taps the building on plot nTile, then button nButton of its menu; what the screen shows.
	string Open_Building(int nTile, int nButton)
	{
		m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + nTile);
		m_pCity.Do("call BuildBtnMenu#" + nButton + ".SelectBtn");
		return m_pCity.Do("show");
	}
}
