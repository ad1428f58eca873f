using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Research (job 7): the research building's studies (Inter_BuildStudyList, Study_List_Item,
// Msg_Study_Info) and the lord's skills (Msg_User_Skill, Inter_UserStudyList), through the player's
// commands against the server stand-in.
[Collection("Game")]
public class ResearchTests
{
	readonly CitySession m_pCity;

	public ResearchTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void ResearchBuildingStudyStartsIsSpedUpAndFinishesAtOnce()
	{
		m_pCity.ToCity();
		int nTile = Open_StudyList();
		int nLV = User_Data().m_abyUserStudyLv[(int)EStudyKind.STUDY_BUILD_DOMESTIC][0];

		m_pCity.Do("call Study_List_Item.Select");
		m_pCity.Do("call Msg_Study_Info.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RESEARCH_SET), string.Join("\n", m_pCity.Requests()));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_RESEARCH_SET(343) 5 B: 02 00 {0:x2} {1:x2} 00", nLV + 1, nTile)));
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter\n", strShow);
		Assert.Contains("centre message: 64\n", strShow);

		// The item speed-up is offered (ShopData 136, any work, 600 s): one takes 600 s off the
		// hour, one item fewer.
		Build_Info pBuild = User_Data().m_listBuild.Find(b => b.m_nTileIdx == nTile);
		int nHeld = User_Data().Search_Item(EItemKind.SHOP, 136).m_nCnt;
		Menu(nTile, EBuildBtnMenu.SPEED_UP);
		Assert.Contains("m_rtfList/Item_0/txtName: 136\n", m_pCity.Do("show"));
		m_pCity.Do("set Msg_Speed_Up_Build.m_sUI.pInput 1");
		m_pCity.Do("call Msg_Speed_Up_Build.Value_ChangeEnd");
		m_pCity.Do("call Msg_Speed_Up_Build.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RESEARCH_ACCELERATE));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_RESEARCH_ACCELERATE(345) 9 B: 02 {0:x2} 00 88 00 01 00 00 00", nTile)));
		m_pCity.Do("wait 0.3");
		Assert.InRange(pBuild.m_pETime.Get_Time(), 3000 - 10, 3000);
		Assert.Equal(nHeld - 1, User_Data().Search_Item(EItemKind.SHOP, 136).m_nCnt);
		m_pCity.Do("call Msg_Speed_Up_Build.NoBtn");

		// The research runs past the free time: the building's menu speeds it up for cash.
		Speed_Up(nTile);
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_RESEARCH_ACCELERATE(345) 3 B: 01 {0:x2} 00", nTile)));
		Open_StudyList();
		Assert.Contains(string.Format("IconList/Study_0/m_txtLV: {0}/2\n", nLV + 1), m_pCity.Do("show"));

		// The next level at once for cash.
		m_pCity.Do("call Study_List_Item.Select");
		m_pCity.Do("call Msg_Study_Info.EtcBtn");
		string strCash = string.Format("REQ_RESEARCH_ACCELERATE(345) 6 B: 00 {0:x2} 00 02 00 {1:x2}", nTile, nLV + 2);
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith(strCash)), 10.0f), string.Join("\n", m_pCity.Requests()));
		strShow = m_pCity.Do("show");
		Assert.Contains("centre message: 87\n", strShow);
		Assert.Contains(string.Format("IconList/Study_0/m_txtLV: {0}/2\n", nLV + 2), strShow);
		m_pCity.Do("call MsgPopup.NoBtn");
	}

	[Fact]
	public void LordSkillIsUsedAndAfterAResetLearned()
	{
		m_pCity.ToCity();
		m_pCity.Do("call Inter_Base.UserSkillBtn");
		m_pCity.Do("call Msg_User_Skill.Select_Skill 0");
		m_pCity.Do("call Msg_User_Skill.StudyBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RESEARCH_ACTIVE_USE));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_RESEARCH_ACTIVE_USE(347) 1 B: 41"));
		Assert.Contains("centre message: 65\n", m_pCity.Do("show"));

		// The reset (bought in the bag's shop) gives skill points back.
		m_pCity.Do("call Inter_Base.Go_Bag");
		m_pCity.Do("call Inter_Bag.TabChangeBtn 1");
		Match pItem = Regex.Match(m_pCity.Do("show"), @"m_rtfItemList/Item_(\d+)/objActive/txtName: " + (int)EGold.STUDY_RESET + "\n");
		Assert.True(pItem.Success, "no lord skill reset in the bag's shop");
		m_pCity.Do("call ItemList_Item#" + pItem.Groups[1].Value + ".BuyItemBtn");
		m_pCity.Do("call Msg_Item_Use_2.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RESEARCH_SPOINT_INIT));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_RESEARCH_SPOINT_INIT(351) 1 B: 01"));
		m_pCity.Do("call Inter_Bag.CloseBtn");

		// An unlearned skill (slot 3, war skills) opens the lord's skill list on its tab.
		m_pCity.Do("call Inter_Base.UserSkillBtn");
		m_pCity.Do("call Msg_User_Skill.Select_Skill 3");
		m_pCity.Do("call Msg_User_Skill.StudyBtn");
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter > Inter_UserStudyList\n", strShow);
		Assert.Contains("Inter_UserStudyList(Clone)/m_txtLV: 459 : " + RESET_SKILL_POINT + "\n", strShow);
		m_pCity.Do("call Study_List_Item.Select");
		m_pCity.Do("call Msg_Study_Info.EtcBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RESEARCH_SET));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_RESEARCH_SET(343) 5 B: 01 00 01 00 00"));
		strShow = m_pCity.Do("show");
		Assert.Contains("Study_1(Clone)/IconList/Study_0/m_txtLV: 1/2\n", strShow);
		Assert.Contains("Inter_UserStudyList(Clone)/m_txtLV: 459 : " + (RESET_SKILL_POINT - 1) + "\n", strShow);

		// A second skill is learned from the points left.
		m_pCity.Do("call Study_List_Item#1.Select");
		m_pCity.Do("call Msg_Study_Info.EtcBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith("REQ_RESEARCH_SET(343) 5 B: 01 01 01 00 00")), 5.0f));
		m_pCity.Do("wait 0.5");
		Assert.Contains("Study_1(Clone)/IconList/Study_1/m_txtLV: 1/2\n", m_pCity.Do("show"));
		// The next start has the login's points again (none).
		m_pCity.m_pHost.Stop();
	}

	[Fact]
	public void StudyChecksShowTheirCentreMessages()
	{
		m_pCity.ToCity();
		int nTile = Open_StudyList();

		// Study 1 of the war tab needs study 0 at LV 1 first.
		m_pCity.Do("call Inter_BuildStudyList.View_StudyList 1");
		m_pCity.Do("call Study_List_Item#1.Start_Study_Build");
		Assert.Contains("centre message: 17\n", m_pCity.Do("show"));
		Assert.DoesNotContain(m_pCity.Requests(), s => s.StartsWith("REQ_RESEARCH_SET("));
		m_pCity.Do("call MsgPopup.NoBtn");

		// A busy research building starts nothing: the list opened from the corps limit notice
		// (Msg_CorpsMax.View_WarStudy) while a study runs.
		m_pCity.Do("call Study_List_Item.Start_Study_Build");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_RESEARCH_SET));
		m_pCity.Do("call MsgPopup.Set_Msg Msg_CorpsMax 47");
		m_pCity.Do("call Msg_CorpsMax.View_WarStudy");
		int nSet = m_pCity.Requests().Count(s => s.StartsWith("REQ_RESEARCH_SET("));
		m_pCity.Do("call Study_List_Item#1.Start_Study_Build");
		string strShow = m_pCity.Do("show");
		Assert.Contains("centre message: 17\n", strShow);
		Assert.Contains(" 156\n", strShow);						// the running study's row
		Assert.Equal(nSet, m_pCity.Requests().Count(s => s.StartsWith("REQ_RESEARCH_SET(")));
		m_pCity.Do("call MsgPopup.NoBtn");
		m_pCity.Do("call Inter_BuildStudyList.CloseBtn");
		Speed_Up(nTile);

		// A lord skill needs a skill point (the lord has none: the login sends none, a learning's
		// reply leaves none).
		m_pCity.Do("call Inter_Base.UserSkillBtn");
		m_pCity.Do("call Msg_User_Skill.Select_Skill 4");
		m_pCity.Do("call Msg_User_Skill.StudyBtn");
		m_pCity.Do("call Study_List_Item#1.Select");
		m_pCity.Do("call Msg_Study_Info.YesBtn");
		Assert.Contains("centre message: 63\n", m_pCity.Do("show"));
		m_pCity.Do("call MsgPopup.NoBtn");

		// While the research building is upgraded, the study's upgrade row speeds the upgrade up
		// for cash, and the study shows again.
		m_pCity.ToCity();
		Menu(nTile, EBuildBtnMenu.UPGRADE);
		m_pCity.Do("wait 1");
		m_pCity.Do("call Inter_Upgrade_Domestic.UpgradeBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => User_Data().m_listBuild.Find(b => b.m_nTileIdx == nTile).m_eState == EBuildState.UPGRADE, 10.0f));
		m_pCity.Do("call MsgPopup.Set_Msg Msg_CorpsMax 47");
		m_pCity.Do("call Msg_CorpsMax.View_WarStudy");
		m_pCity.Do("call Study_List_Item#1.Select");
		m_pCity.Do("call Study_Info_Limit_List_Item.SelectBtn");
		Assert.Contains("popup: Msg_YN #15", m_pCity.Do("show"));
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_ACCELERATE));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_ACCELERATE(285) 3 B: 01 {0:x2} 00", nTile)));
		m_pCity.Do("wait 0.3");
		Assert.Contains("popup: Msg_Study_Info #0", m_pCity.Do("show"));
		// The next start has the research building as the login sends it.
		m_pCity.m_pHost.Stop();
	}

	// The lord's skill points after a reset (GameServerStandIn_Research RESEARCH_RESET_POINT).
	const int RESET_SKILL_POINT = 5;

	static User_Data User_Data()
	{
		return ((GameMgr)UnityEngine.Object.FindObjectOfType(typeof(GameMgr))).m_pUserData;
	}

	// The research building's list, opened from its menu (the STUDY button); its plot.
	int Open_StudyList()
	{
		Build_Info pBuild = User_Data().m_listBuild.Find(b => b.m_lImgIdx == (int)EBuildName.STUDY_BUILD);
		Assert.True(pBuild != null, "no research building in the city (RES_BUILD_LIST)");
		Menu(pBuild.m_nTileIdx, EBuildBtnMenu.STUDY);
		Assert.Contains("> Inter_BuildStudyList\n", m_pCity.Do("show"));
		return pBuild.m_nTileIdx;
	}

	// The running study finished for cash: the menu's speed-up button, yes.
	void Speed_Up(int nTile)
	{
		int nSent = m_pCity.Requests().Count(s => s.StartsWith("REQ_RESEARCH_ACCELERATE("));
		Menu(nTile, EBuildBtnMenu.SPEED_UP_CASH);
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Count(s => s.StartsWith("REQ_RESEARCH_ACCELERATE(")) > nSent, 10.0f));
		m_pCity.Do("wait 0.3");
	}

	// A button of the building's menu (Inter_Sub_Base_Domestic selects the building on its plot).
	void Menu(int nTile, EBuildBtnMenu eMenu)
	{
		m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + nTile);
		object sBtn = PlayerScenes.Get_Field(UnityEngine.Object.FindObjectOfType(typeof(Inter_Sub_Base_Domestic)), "m_sBuildBtn");
		int nBtn = ((List<EBuildBtnMenu>)PlayerScenes.Get_Field(sBtn, "listBtnMenu")).IndexOf(eMenu);
		Assert.True(nBtn >= 0, eMenu + " not in the building's menu");
		m_pCity.Do("call BuildBtnMenu#" + nBtn + ".SelectBtn");
	}
}
