using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// City buildings (jobs 2, 3, 4 and 8 and the city info screen): building on an empty plot and
// unlocking an area, upgrading, speeding up, cancelling and demolishing, collecting a harvest, and
// the wall's fire and repair, through the player's commands against the server stand-in (whose
// city has the headquarters, a warehouse, a farm with its harvest ready and the castle wall).
[Collection("Game")]
public class BuildingsTests
{
	// The farm's harvest shows as ready this long after its last collection (EtcValue 17, 10 s).
	const float			FARM_READY_TIME	= 20.0f;
	// Labels of the building menu's buttons (BuildBtnMenu.Set_UI: InterMsg ids).
	const string		UPGRADE_LABEL	= "/txtName: 126\n";
	const string		SPEED_UP_LABEL	= "/txtName: 127\n";

	readonly CitySession m_pCity;

	public BuildingsTests(CitySession pCity)
	{
		m_pCity = pCity;
	}

	[Fact]
	public void BuildOnAnEmptyPlotAndUnlockAnArea()
	{
		m_pCity.ToCity();
		int nTile = Find_Plot(EBuildPosition.SUB);
		m_pCity.Do("call TileInfo#" + nTile + ".ClickEvent");
		Assert.Contains("> Inter_Build_Domestic\n", m_pCity.Do("show"));
		m_pCity.Do("call Inter_Build_Domestic.Select_Pos PRODUCT_WOOD");
		m_pCity.Do("call Inter_Build_Domestic.BuildBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_CONSTRUCT));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_CONSTRUCT(275) 4 B: {0:x2} 00 10 00", nTile)));
		// The new building stands on the plot under construction: its menu offers the speed-up.
		Assert.Contains(SPEED_UP_LABEL, Open_Menu(nTile));
		// Sped up with cash, its timer is over: a tap collects it, and the plot has the wood mill.
		Select_Menu(nTile, EBuildBtnMenu.SPEED_UP_CASH);
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_ACCELERATE));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_ACCELERATE(285) 3 B: 01 {0:x2} 00", nTile)));
		m_pCity.Do("call TileInfo#" + nTile + ".ClickEvent");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_COMPLETE));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_COMPLETE(283) 2 B: {0:x2} 00", nTile)));
		Assert.Contains(UPGRADE_LABEL, Open_Menu(nTile));
		Assert.Equal((int)EBuildName.PRODUCT_WOOD, Build_On(nTile).m_lImgIdx);
		Assert.Equal(1, Build_On(nTile).m_nLV);

		// Upgraded, sped up with cash and collected: level 2; then upgraded at once with cash
		// (REQ_BUILD_ACCELERATE 0): level 3.
		Select_Menu(nTile, EBuildBtnMenu.UPGRADE);
		m_pCity.Do("wait 2");
		m_pCity.Do("call Inter_Upgrade_Domestic.UpgradeBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => Build_On(nTile).m_eState == EBuildState.UPGRADE, 10.0f));
		Select_Menu(nTile, EBuildBtnMenu.SPEED_UP_CASH);
		m_pCity.Do("call MsgPopup.YesBtn");
		m_pCity.Do("wait 0.5");
		m_pCity.Do("call TileInfo#" + nTile + ".ClickEvent");
		Assert.True(m_pCity.m_pHost.RunUntil(() => Build_On(nTile).m_nLV == 2, 10.0f), string.Join("\n", m_pCity.Requests()));
		Select_Menu(nTile, EBuildBtnMenu.UPGRADE);
		m_pCity.Do("wait 2");
		m_pCity.Do("call Inter_Upgrade_Domestic.CashUpgradeBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => Build_On(nTile).m_nLV == 3, 10.0f), string.Join("\n", m_pCity.Requests()));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_ACCELERATE(285) 5 B: 00 {0:x2} 00", nTile)));
		m_pCity.Do("call Inter_Upgrade_Domestic.CloseBtn");

		// The first locked area costs what the player has: it opens, and the next one is the plot.
		int nBlock = Find_Plot(EBuildPosition.BLOCK);
		m_pCity.Do("call TileInfo#" + nBlock + ".Block_Open");
		Assert.Contains("popup: Msg_OpenBlockTile", m_pCity.Do("show"));
		m_pCity.Do("call Msg_OpenBlockTile.Open");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_DEVELOP));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_DEVELOP(273) 1 B: 00"));
		Assert.True(User_Data().m_abTileOpen[(int)EPos.STEEL]);

		// The second costs more than that: the popup says so and nothing is sent.
		m_pCity.Do("call TileInfo#" + nBlock + ".Block_Open");
		m_pCity.Do("call Msg_OpenBlockTile.Open");
		Assert.Contains("centre message: 58\n", m_pCity.Do("show"));
		Assert.Single(m_pCity.Requests().FindAll(s => s.StartsWith("REQ_BUILD_DEVELOP(")));
		m_pCity.Do("call MsgPopup.NoBtn");
	}

	[Fact]
	public void UpgradeTheHeadquartersAndSpeedItUp()
	{
		m_pCity.ToCity();
		Select_Menu(0, EBuildBtnMenu.UPGRADE);
		Assert.Contains("> Inter_Upgrade_Domestic\n", m_pCity.Do("show"));
		m_pCity.Do("call Inter_Upgrade_Domestic.UpgradeBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_CONSTRUCT));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_CONSTRUCT(275) 4 B: 00 00 01 00"));
		Assert.Equal(EBuildState.UPGRADE, Build_On(0).m_eState);

		// One speed-up item of the bag (ShopData 124, construction, 300 s) takes 300 s off the
		// hour: still upgrading, one item fewer.
		int nHeld = User_Data().Search_Item(EItemKind.SHOP, 124).m_nCnt;
		Select_Menu(0, EBuildBtnMenu.SPEED_UP);
		Assert.Contains("m_rtfList/Item_0/txtName: 124\n", m_pCity.Do("show"));
		m_pCity.Do("set Msg_Speed_Up_Build.m_sUI.pInput 1");
		m_pCity.Do("call Msg_Speed_Up_Build.Value_ChangeEnd");
		m_pCity.Do("call Msg_Speed_Up_Build.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_ACCELERATE));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_ACCELERATE(285) 9 B: 02 00 00 7c 00 01 00 00 00"));
		m_pCity.Do("wait 0.3");
		Assert.Equal(EBuildState.UPGRADE, Build_On(0).m_eState);
		Assert.InRange(Build_On(0).m_pETime.Get_Time(), 3300 - 10, 3300);
		Assert.Equal(nHeld - 1, User_Data().Search_Item(EItemKind.SHOP, 124).m_nCnt);
		// The rest with cash (the picker's other button); a tap collects it: the menu offers the
		// upgrade again.
		m_pCity.Do("call Msg_Speed_Up_Build.EtcBtn");
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().Any(s => s.StartsWith("REQ_BUILD_ACCELERATE(285) 3 B: 01 00 00")), 10.0f));
		m_pCity.Do("call TileInfo#0.ClickEvent");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_COMPLETE));
		Assert.Contains(UPGRADE_LABEL, Open_Menu(0));
	}

	[Fact]
	public void CancelAnUpgradeDemolishAndNoUpgradePastTheTopLevel()
	{
		m_pCity.ToCity();
		// Cancel: the headquarters' upgrade, from its info screen.
		Select_Menu(0, EBuildBtnMenu.UPGRADE);
		// The upgrade button ignores a press within 1.5 s of the last (InterPopup.SetTimeCount).
		m_pCity.Do("wait 2");
		m_pCity.Do("call Inter_Upgrade_Domestic.UpgradeBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_CONSTRUCT));
		Select_Menu(0, EBuildBtnMenu.INFO);
		m_pCity.Do("call Inter_Build_Info_Domestic.EtcBtn");
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_CANCEL));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith("REQ_BUILD_CANCEL(281) 2 B: 00 00"));
		Assert.Equal(EBuildState.IDLE, Build_On(0).m_eState);

		// Demolish the warehouse; the demolition ends at once and its icon completes it.
		int nTile = Find_Build(EBuildName.WAREHOUSE).m_nTileIdx;
		Select_Menu(nTile, EBuildBtnMenu.INFO);
		m_pCity.Do("call Inter_Build_Info_Domestic.EtcBtn");
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_DEL));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_DEL(279) 2 B: {0:x2} 00", nTile)));
		Assert.True(m_pCity.m_pHost.RunUntil(() => Find_Icon(nTile) >= 0, 1.0f), "the demolition shows no icon");
		m_pCity.Do("call Build_StateIcon#" + Find_Icon(nTile) + ".IconEndBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_COMPLETE));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_COMPLETE(283) 2 B: {0:x2} 00", nTile)));
		Assert.Null(Build_On(nTile));

		// The farm is at its top level: its upgrade button says there is none.
		int nFarm = Find_Build(EBuildName.PRODUCT_FOOD).m_nTileIdx;
		m_pCity.Do("call TileInfo#" + nFarm + ".ClickEvent");
		m_pCity.Do("wait 1");
		Select_Menu(nFarm, EBuildBtnMenu.UPGRADE);
		string strShow = m_pCity.Do("show");
		Assert.Contains("screens: Inter_BaseInter\n", strShow);
		Assert.Contains("centre message: 98\n", strShow);
	}

	[Fact]
	public void CollectTheFarmsHarvestAndNotTooSoon()
	{
		m_pCity.ToCity();
		Build_Info pFarm = Find_Build(EBuildName.PRODUCT_FOOD);
		Assert.True(m_pCity.m_pHost.RunUntil(() => Find_Icon(pFarm.m_nTileIdx) >= 0, FARM_READY_TIME), "the farm's harvest shows no icon");
		long lFood = User_Data().m_alRes[(int)EResItem.FOOD];
		m_pCity.Do("call Build_StateIcon#" + Find_Icon(pFarm.m_nTileIdx) + ".IconEndBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_RESOURCE_GET));
		Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_RESOURCE_GET(289) 2 B: {0:x2} 00", pFarm.m_nTileIdx)));
		Assert.Contains(" food " + (lFood + 100) + " ", m_pCity.Do("show"));

		// All producers at once (the shake).
		m_pCity.Do("call Inter_Base.GetAll");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_RESOURCE_GET_ALL));

		// The harvest was just taken: the menu's collect button says it is too soon.
		Select_Menu(pFarm.m_nTileIdx, EBuildBtnMenu.PRODUCT_END);
		Assert.Contains("centre message: 20\n", m_pCity.Do("show"));
		Assert.Single(m_pCity.Requests().FindAll(s => s.StartsWith("REQ_BUILD_RESOURCE_GET(")));
	}

	[Fact]
	public void PutOutTheWallsFireAndRepairIt()
	{
		m_pCity.ToCity();
		Select_Menu(Find_Build(EBuildName.CASTLE_GATE).m_nTileIdx, EBuildBtnMenu.CASTLE_DEF);
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CASTLE_DEF_INFO));
		Assert.Contains("> Inter_Castle_Def_Info\n", m_pCity.Do("show"));

		// While it burns the wall cannot be repaired.
		m_pCity.Do("call Inter_Castle_Def_Info.Cure_CastleDef_Btn");
		Assert.Contains("centre message: 83\n", m_pCity.Do("show"));

		m_pCity.Do("call Inter_Castle_Def_Info.Extinguish_Fire_Btn");
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CASTLE_DEF_EXTINGUISH));
		Assert.Contains("centre message: 81\n", m_pCity.Do("show"));

		m_pCity.Do("call Inter_Castle_Def_Info.Cure_CastleDef_Btn");
		m_pCity.Do("call MsgPopup.YesBtn");
		Assert.True(m_pCity.WaitRequest(EProtocol.REQ_CASTLE_DEF_REPAIR));
		string strShow = m_pCity.Do("show");
		Assert.Contains("centre message: 82\n", strShow);
		Assert.Contains("txtDefValue: 118 1,000 / 1,000\n", strShow);

		// Opened again, the wall stays repaired.
		m_pCity.Do("call Inter_Castle_Def_Info.CloseBtn");
		Select_Menu(Find_Build(EBuildName.CASTLE_GATE).m_nTileIdx, EBuildBtnMenu.CASTLE_DEF);
		Assert.True(m_pCity.m_pHost.RunUntil(() => m_pCity.Requests().FindAll(s => s.StartsWith("REQ_CASTLE_DEF_INFO(")).Count == 2, 10.0f));
		m_pCity.Do("wait 0.5");
		Assert.Contains("txtDefValue: 118 1,000 / 1,000\n", m_pCity.Do("show"));
	}

	[Fact]
	public void CityInfoOpensFromTheHeadquartersMenu()
	{
		m_pCity.ToCity();
		Select_Menu(0, EBuildBtnMenu.CITY_INFO);
		Assert.Contains("screens: Inter_BaseInter > Inter_City_Info\n", m_pCity.Do("show"));
		m_pCity.Do("call Inter_City_Info.CloseBtn");
		Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
	}

	// Moving a building (job 3), by taps on the plots: from the headquarters' info screen, a side
	// building cannot go to the headquarters' kind of plot (centre message 6); the warehouse goes to
	// an empty side plot. The run ends after it, since the server stand-in's city stays as it was.
	[Fact]
	public void MoveTheWarehouseByTapsButNotOntoAnotherKindOfPlot()
	{
		m_pCity.ToCity();
		try
		{
			int nFrom = Find_Build(EBuildName.WAREHOUSE).m_nTileIdx;
			int nTo = Find_Plot(EBuildPosition.SUB);
			Select_Menu(0, EBuildBtnMenu.INFO);
			m_pCity.Do("call Inter_Build_Info_Domestic.EtcBtn");
			Assert.Contains("Inter_Build_Move(Clone)/m_txtInfo: 41\n", m_pCity.Do("show"));

			m_pCity.Tap(Active<TileInfo>()[0]);
			m_pCity.Tap(Active<TileInfo>()[nTo]);
			Assert.Contains("centre message: 6\n", m_pCity.Do("show"));
			// Tapping the headquarters again lets it go.
			m_pCity.Tap(Active<TileInfo>()[0]);

			m_pCity.Tap(Active<TileInfo>()[nFrom]);
			m_pCity.Tap(Active<TileInfo>()[nTo]);
			Assert.Contains("popup: Msg_Move_Build #7", m_pCity.Do("show"));
			m_pCity.Do("call Msg_Move_Build.YesBtn");
			Assert.True(m_pCity.WaitRequest(EProtocol.REQ_BUILD_INFO_CHANGE));
			// Bought (1), from the warehouse's plot to the empty one.
			Assert.Contains(m_pCity.Requests(), s => s.StartsWith(string.Format("REQ_BUILD_INFO_CHANGE(277) 5 B: 01 {0:x2} 00 {1:x2} 00", nFrom, nTo)));
			m_pCity.Do("wait 0.5");
			Assert.Contains("screens: Inter_BaseInter\n", m_pCity.Do("show"));
			Assert.Equal((int)EBuildName.WAREHOUSE, Active<TileInfo>()[nTo].m_pBuild.m_lImgIdx);
			Assert.Null(Active<TileInfo>()[nFrom].m_pBuild);

			// On its new plot, upgraded at once, it is the warehouse one level up.
			Select_Menu(nTo, EBuildBtnMenu.UPGRADE);
			m_pCity.Do("call Inter_Upgrade_Domestic.CashUpgradeBtn");
			Assert.True(m_pCity.m_pHost.RunUntil(() => Build_On(nTo).m_nLV == 2, 10.0f), string.Join("\n", m_pCity.Requests()));
			Assert.Equal((int)EBuildName.WAREHOUSE, Build_On(nTo).m_lImgIdx);
		}
		finally
		{
			m_pCity.m_pHost.Stop();
		}
	}

	#region 도구
	static User_Data User_Data()
	{
		return GameMgr.Instance.m_pUserData;
	}

	static Build_Info Find_Build(EBuildName eBuild)
	{
		Build_Info pBuild = User_Data().m_listBuild.Find(b => b.m_lImgIdx == (int)eBuild);
		Assert.True(pBuild != null, "no " + eBuild + " in the city (RES_BUILD_LIST)");
		return pBuild;
	}

	static Build_Info Build_On(int nTile)
	{
		return User_Data().m_listBuild.Find(b => b.m_nTileIdx == nTile);
	}

	// The first empty plot of kind ePos (a side plot, or a locked area), as the player's TileInfo#
	// counts it: the city's plots come first, so a city plot's number is its index.
	static int Find_Plot(EBuildPosition ePos)
	{
		int nPlot = Active<TileInfo>().FindIndex(p => p.m_pBuild == null && p.m_ePos == ePos);
		Assert.True(nPlot >= 0, "no empty plot of kind " + ePos);
		return nPlot;
	}

	// The Build_StateIcon# over the plot (-1: none shown).
	static int Find_Icon(int nTile)
	{
		List<Build_StateIcon> listIcon = Active<Build_StateIcon>();
		return listIcon.FindIndex(p => PlayerScenes.Get_Field(p, "m_pTile") == (object)Build_On(nTile).m_pTile);
	}

	// The active objects of class T in the scene, in the order the player's "Class#n" counts them.
	static List<T> Active<T>() where T : Component
	{
		FieldInfo pInScene = typeof(GameObject).GetField("m_bInScene", BindingFlags.Instance | BindingFlags.NonPublic);
		List<T> listFound = new List<T>();
		foreach (Object pObj in Resources.FindObjectsOfTypeAll(typeof(T)))
		{
			T pComp = (T)pObj;
			if (pComp.gameObject.activeInHierarchy && (bool)pInScene.GetValue(pComp.gameObject))
				listFound.Add(pComp);
		}
		return listFound;
	}

	// Taps the building on the plot (its menu opens) and returns what the screen shows.
	string Open_Menu(int nTile)
	{
		m_pCity.Do("call Inter_Sub_Base_Domestic.Move_Cam_Build " + nTile);
		return m_pCity.Do("show");
	}

	// Taps the building on the plot and the menu's button eMenu.
	void Select_Menu(int nTile, EBuildBtnMenu eMenu)
	{
		Open_Menu(nTile);
		object sBtn = PlayerScenes.Get_Field(Object.FindObjectOfType(typeof(Inter_Sub_Base_Domestic)), "m_sBuildBtn");
		int nBtn = ((List<EBuildBtnMenu>)PlayerScenes.Get_Field(sBtn, "listBtnMenu")).IndexOf(eMenu);
		Assert.True(nBtn >= 0, "no " + eMenu + " in the menu of plot " + nTile);
		m_pCity.Do("call BuildBtnMenu#" + nBtn + ".SelectBtn");
	}

	#endregion
}
