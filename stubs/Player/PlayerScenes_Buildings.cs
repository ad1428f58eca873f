// Stands in for the prefab and scene contents of the city buildings (part of PlayerScenes): the
// models of the buildings (with their controller and animator), the building menu's button layouts,
// the effect prefabs of the screen manager's two effect layers (building timer and icon, harvest
// flying to the resource bar), and the locked areas of the city map, each a plot to tap.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		BUILDINGS_INTER			= "UI/Inter/Prefabs/Inter/";
	const string		BUILDINGS_BASE_INTER	= BUILDINGS_INTER + "Inter_BaseInter";
	const string		BUILDINGS_MSG			= "UI/Inter/Prefabs/Msg/";
	const string		BUILDINGS_MODEL			= "3D/Play/Build/b_";
	// The city's buildings that the jobs select (BuildData rows = model numbers): headquarters,
	// warehouse, castle wall, food farm, wood mill; war square, barracks, hospital (Army); research
	// building (Research); general hall, general market, treasury (Generals); port (Shop); affairs
	// building (Quests).
	static readonly int[] BUILDINGS_MODEL_ROWS	=
	{
		(int)EBuildName.MAIN, (int)EBuildName.WAREHOUSE, (int)EBuildName.CASTLE_GATE, (int)EBuildName.PRODUCT_FOOD, (int)EBuildName.PRODUCT_WOOD,
		(int)EBuildName.WAR_SQUARE, (int)EBuildName.BARRACKS, (int)EBuildName.HOSPITAL, (int)EBuildName.STUDY_BUILD,
		(int)EBuildName.GEN_MANAGE, (int)EBuildName.GEN_TRADE, (int)EBuildName.TR_MANAGE, (int)EBuildName.PORT, (int)EBuildName.AFFAIRS_BUILD,
	};
	// Layouts of the building menu: child i holds i + 1 buttons (Inter_Sub_Base_Domestic
	// .Set_BuildBtnList gives at most 8 entries).
	const int			BUILDINGS_MENU_MAX		= 8;
	// Size of one cell of the build screen's building list (a paged scroll).
	static readonly Vector2 BUILDINGS_CELL_SIZE	= new Vector2(200.0f, 200.0f);

	static partial void Prefabs_Buildings()
	{
		// The models carry their controller and the controller's animator (selecting a building,
		// Inter_Sub_Base_Domestic.Move_Cam_Build).
		foreach (int nRow in BUILDINGS_MODEL_ROWS)
		{
			s_dicPrefabType[BUILDINGS_MODEL + nRow] = typeof(Build_Controller);
			Add_Prefab(BUILDINGS_MODEL + nRow, obj => Add<Animator>(obj));
		}
		Add_Prefab(BUILDINGS_BASE_INTER, Buildings_Menu);
		Add_Prefab(BUILDINGS_INTER + "Inter_Build_Domestic", Buildings_BuildList);
		Add_Row<Build_LimitInfoList_Item>(BUILDINGS_INTER + "Inter_Build_Domestic", "m_sUI.sLimitInfo.rtfPrefab");
		Add_Row<Build_LimitInfoList_Item>(BUILDINGS_INTER + "Inter_Upgrade_Domestic", "m_sUI.sLimitInfo.rtfPrefab");
		Add_Row<SpeedUpMsg_List_Item>(BUILDINGS_MSG + "Msg_Speed_Up_Build", "m_rtfPrefab");
		// The wall screen's two buttons show their state in their picture.
		Add_Prefab(BUILDINGS_INTER + "Inter_Castle_Def_Info", objPrefab =>
		{
			foreach (object sBtn in (Array)Get_Field(Get_Field(objPrefab.GetComponent<Inter_Castle_Def_Info>(), "m_sUI"), "asBtn"))
				Add<Image>((GameObject)Get_Field(sBtn, "objActive"));
		});
		// The unlock popup's price rows: their icons, a level below what the engine stand-in fills.
		Add_Prefab(BUILDINGS_MSG + "Msg_OpenBlockTile", objPrefab =>
		{
			foreach (Post_Detail_Info_List_Item pItem in (Post_Detail_Info_List_Item[])Get_Field(Get_Field(objPrefab.GetComponent<Msg_OpenBlockTile>(), "m_sUI"), "apItem"))
				EngineLoop.FillFields((IconImg)Get_Field(Get_Field(pItem, "m_sUI"), "pIcon"));
		});
	}

	// The build screen's list of buildings: a paged scroll over the list, one cell wide; a row shows
	// the name (child 0's child 0) and the count built (child 1's child 0).
	static void Buildings_BuildList(GameObject objPrefab)
	{
		object sBuildUI = Get_Field(Get_Field(objPrefab.GetComponent<Inter_Build_Domestic>(), "m_sUI"), "sBuildUI");
		RectTransform rtfOneSize = (RectTransform)Get_Field(sBuildUI, "rtOneSize");
		rtfOneSize.sizeDelta = BUILDINGS_CELL_SIZE;
		IdxScrollMoveEvent pScrollEvent = (IdxScrollMoveEvent)Get_Field(sBuildUI, "pScrollEvent");
		((ScrollRect)Get_Field(pScrollEvent, "m_pScroll")).content = (RectTransform)Get_Field(sBuildUI, "rtflist");
		Set_Field(pScrollEvent, "m_rtfOneSize", rtfOneSize);
		GameObject objRow = ((RectTransform)Get_Field(sBuildUI, "rtfPrefab")).gameObject;
		New_AssetChild<Text>(New_AssetChild<RectTransform>(objRow, "Name"), "txtName");
		New_AssetChild<Text>(New_AssetChild<RectTransform>(objRow, "Possess"), "txtPossess");
	}

	// The building menu: layout i of tfMenuList holds i + 1 buttons; the menu's parts sit in
	// tfBtnList, which shows and hides the menu.
	static void Buildings_Menu(GameObject objPrefab)
	{
		GameObject[] aobjSub = (GameObject[])Get_Field(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
		object sBtn = Get_Field(aobjSub[(int)EMainState.PLAY].GetComponent<Inter_Sub_Base_Domestic>(), "m_sBuildBtn");
		Transform tfBtnList = (Transform)Get_Field(sBtn, "tfBtnList");
		Transform tfMenuList = (Transform)Get_Field(sBtn, "tfMenuList");
		tfMenuList.SetParent(tfBtnList);
		((Component)Get_Field(sBtn, "txtName")).transform.SetParent(tfBtnList);
		((Component)Get_Field(sBtn, "imgNameBG")).transform.SetParent(tfBtnList);
		for (int i = 0; i < BUILDINGS_MENU_MAX; ++i)
		{
			GameObject objLayout = New_AssetChild<RectTransform>(tfMenuList.gameObject, "Menu_" + (i + 1));
			for (int j = 0; j <= i; ++j)
				New_AssetChild<BuildBtnMenu>(objLayout, "Btn_" + j);
		}
	}

	// The city scene's parts beyond Build_Play's (Build calls it after Build_Play): the effect prefabs of both effect layers and a plot
	// (TileInfo of kind BLOCK) on each locked area, made after the plots so that these come last.
	static void Buildings_Scene()
	{
		InterPopup pInter = UnityEngine.Object.FindObjectOfType(typeof(InterPopup)) as InterPopup;
		foreach (Inter_EffMgr pEffMgr in new Inter_EffMgr[] { pInter.m_pEffMgr, pInter.m_pUpEffMgr })
		{
			Transform[] atfPrefab = (Transform[])Get_Field(pEffMgr, "m_atfPrefab");
			Buildings_Effect<Get_Res>(atfPrefab, EInter_EffType.Get_Res);
			Buildings_Effect<Get_Cnt>(atfPrefab, EInter_EffType.Get_Cnt);
			Buildings_Effect<Build_TimeInfo>(atfPrefab, EInter_EffType.Build_TimeInfo);
			Buildings_Effect<Build_StateIcon>(atfPrefab, EInter_EffType.Build_StateIcon);
		}

		PlayMap pPlay = UnityEngine.Object.FindObjectOfType(typeof(PlayMap)) as PlayMap;
		GameObject[] aobjBlock = (GameObject[])Get_Field(pPlay, "m_aobjBlock");
		for (int i = (int)EPos.STEEL; i < aobjBlock.Length; ++i)
		{
			TileInfo pTile = Add<TileInfo>(New_Child(aobjBlock[i], "Block_" + i));
			pTile.m_ePos = EBuildPosition.BLOCK;
			Set_Field(pTile, "m_nBlockNo", i);
		}
	}

	// The prefab of effect eType: an asset carrying T, filled, in place of the blank one.
	static void Buildings_Effect<T>(Transform[] atfPrefab, EInter_EffType eType) where T : Component
	{
		if (atfPrefab[(int)eType] != null)
			UnityEngine.Object.DestroyImmediate(atfPrefab[(int)eType].gameObject, true);
		atfPrefab[(int)eType] = New_Asset<T>(eType.ToString()).transform;
	}
}
