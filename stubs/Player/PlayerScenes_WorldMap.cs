// Stands in for the prefab contents of the maps (part of PlayerScenes): the world map's objects
// (castles, resource sites, marching corps) and its selection menu, the region map's markers, the
// server globe, and the screens and popups of searching, bookmarks, marches, castle moves and
// scout alerts, where the code looks parts up by name, child index or another class.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		WORLDMAP_INTER		= "UI/Inter/Prefabs/Inter/";
	const string		WORLDMAP_MSG		= "UI/Inter/Prefabs/Msg/";
	// Markers of the server globe (ServerMap: 100 servers a globe).
	const int			WORLDMAP_GLOBE_SERVERS	= 100;
	// The watchtower's model (BuildData row = model number).
	static readonly string WORLDMAP_TOWER_MODEL	= "3D/Play/Build/b_" + (int)EBuildName.SCOUT_TOWER;
	// Troop slots of a corps (its formation's 12 positions).
	const int			WORLDMAP_TROOP_SLOTS	= 12;
	// A castle's or site's box (what a tap meets): its model in the middle of its 2x2 tiles (10 wide,
	// GameMgr.m_nTileW), so the corners of the tiles are bare ground.
	static readonly Vector3 WORLDMAP_OBJ_CENTER	= new Vector3(10.0f, 2.5f, 10.0f);
	static readonly Vector3 WORLDMAP_OBJ_SIZE	= new Vector3(10.0f, 5.0f, 10.0f);
	// A marching corps' box: its figures around its point.
	static readonly Vector3 WORLDMAP_CORPS_CENTER	= new Vector3(0.0f, 1.0f, 0.0f);
	static readonly Vector3 WORLDMAP_CORPS_SIZE	= new Vector3(3.0f, 2.0f, 3.0f);
	// Size of a list row (the lists place rows by it).
	static readonly Vector2 WORLDMAP_ROW_SIZE	= new Vector2(100.0f, 100.0f);

	static partial void Prefabs_WorldMap()
	{
		// 31: the region map's markers are MinimapObj rows; the server globe holds one marker per
		// server (ServerMap.List_Set loads it as an Earth).
		Add_Prefab(WORLDMAP_INTER + "Inter_BaseInter", WorldMap_MiniMapRows);
		Add_Prefab(WORLDMAP_INTER + "Inter_BaseInter", WorldMap_SelectMenu);
		s_dicPrefabType["Map/Server/Sun"] = typeof(Earth);
		Add_Prefab("Map/Server/Sun", WorldMap_Globe);

		// The site info's rows of gatherers.
		WorldMap_Row<World_Res_Info_User_ListItem>(WORLDMAP_INTER + "Inter_World_Res_Info", "m_sUI.rtfPrefab");

		// The bookmark list's rows.
		WorldMap_Row<BookMarkList_Item>(WORLDMAP_INTER + "Inter_BookMarkList", "m_rtfPrefab");

		// 32: the march screen's corps rows (their select mark is an Image), its 12 troop slots, each
		// slot's general name on a plate that shows and hides it and its button an Image.
		s_dicArraySize["SActive.asTroop"] = WORLDMAP_TROOP_SLOTS;
		WorldMap_Row<CorpsList_Item>(WORLDMAP_INTER + "Inter_Battle_Corps", "m_rtfPrefab", pRow => Add<Image>(pRow.gameObject));
		Add_Prefab(WORLDMAP_INTER + "Inter_Battle_Corps", objPrefab =>
		{
			foreach (object pTroop in Get_Path<Array>(objPrefab.GetComponent<Inter_Battle_Corps>(), "m_sUI.sActive.asTroop"))
			{
				Text txtGenName = Get_Path<Text>(pTroop, "txtGenName");
				txtGenName.transform.SetParent(New_AssetChild<RectTransform>(objPrefab, txtGenName.name + "_Plate").transform);
				Add<Image>(Get_Path<Button>(pTroop, "btnSelect").gameObject);
			}
		});

		// The city info screen's rows of corps out (Corps_Link).
		WorldMap_Row<Corps_Link>(WORLDMAP_INTER + "Inter_City_Info", "m_rtfPrefab");

		// The recall and speed-up popups switch their buttons through each button's background.
		foreach (string strMsg in new string[] { "Msg_Corps_Return_ItemUse", "Msg_Coprs_MoveSpeedUP_ItemUse" })
		{
			Add_Prefab(WORLDMAP_MSG + strMsg, objPrefab =>
			{
				foreach (object pBtn in Get_Path<Array>(objPrefab.GetComponent<MonoBehaviour>(), "m_asBtn"))
					Add<Button>(Get_Path<Image>(pBtn, "imgBg").gameObject);
			});
		}

		// 34: the city's watchtower model; the alert list's rows; the alert's troop slots (a
		// formation's 12 positions), each button an Image.
		s_dicPrefabType[WORLDMAP_TOWER_MODEL] = typeof(Build_Controller);
		Add_Prefab(WORLDMAP_TOWER_MODEL, obj => Add<Animator>(obj));
		WorldMap_Row<Scout_Info_List_Item>(WORLDMAP_INTER + "Inter_Scout_Info", "m_rtfPrefab");
		s_dicArraySize["SCorpsInfo.asTroop"] = WORLDMAP_TROOP_SLOTS;
		Add_Prefab(WORLDMAP_INTER + "Inter_Alarm_User_Detail_Info", objPrefab =>
		{
			foreach (object pTroop in Get_Path<Array>(objPrefab.GetComponent<Inter_Alarm_User_Detail_Info>(), "m_sUI.sCorps.asTroop"))
				Add<Image>(Get_Path<Button>(pTroop, "btnSelect").gameObject);
		});

		// The world map's objects the server stand-in sends, each with its box: castles of level 1
		// (WorldMap_Object.Loading_User), the food site (Loading_Res: b_<BuildData picture>).
		s_dicPrefabType["3D/World/User/User_1"] = typeof(WorldObj_User);
		Add_Prefab("3D/World/User/User_1", objPrefab => WorldMap_Area(objPrefab.GetComponent<WorldObj_User>()));
		s_dicPrefabType["3D/World/Res/b_22"] = typeof(WorldObj_Res);
		foreach (string strObj in new string[] { "3D/World/User/User_1", "3D/World/Res/b_22" })
			Add_Prefab(strObj, objPrefab => Add_Box(objPrefab, WORLDMAP_OBJ_CENTER, WORLDMAP_OBJ_SIZE));
		Add_Prefab("3D/World/Corps/Corps", WorldMap_Corps);
		// A scout's figure (WorldObj_Corps.Char_Obj: picture 3) plays its walk.
		Add_Prefab("2D/char/Army_3", obj => Add<Animator>(obj));
	}

	// The region map HUD's marker row (Inter_Sub_Minimap.Set_UI clones it into tfObjList).
	static void WorldMap_MiniMapRows(GameObject objPrefab)
	{
		GameObject[] aobjSub = Get_Path<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
		Inter_Sub_Minimap pMini = aobjSub[(int)EMainState.MINIMAP].GetComponent<Inter_Sub_Minimap>();
		Set_Row<MinimapObj>(pMini, "m_sUI.tfObjPrefab");
	}

	// The world map HUD: its selection menu with nothing selected in the prefab (m_pWorldObj is set
	// by a tap); the rows of its list of corps out (CorpsList_Item, select mark an Image).
	static void WorldMap_SelectMenu(GameObject objPrefab)
	{
		GameObject[] aobjSub = Get_Path<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
		Inter_Sub_WorldMap pWorld = aobjSub[(int)EMainState.WORLDMAP].GetComponent<Inter_Sub_WorldMap>();
		Select_ObjMenu pMenu = Get_Path<Select_ObjMenu>(pWorld, "m_pSelectMenu");
		if (pMenu.m_pWorldObj != null)
			UnityEngine.Object.DestroyImmediate(pMenu.m_pWorldObj.gameObject, true);
		pMenu.m_pWorldObj = null;
		// Each button and info line holds its own icon and texts (Set_Menu hides a button by its
		// objActive).
		foreach (string strList in new string[] { "m_sUI.sMenu", "m_sUI.sInfo" })
		{
			foreach (object pEntry in Get_Path<Array>(pMenu, strList))
			{
				Transform tfEntry = Get_Path<GameObject>(pEntry, "objActive").transform;
				foreach (string strPart in new string[] { "imgIcon", "txtLabel", "txtCnt", "objTutoEff" })
				{
					object pValue = Get_Path<object>(pEntry, strPart);
					Transform tfPart = pValue is Component ? ((Component)pValue).transform : pValue is GameObject ? ((GameObject)pValue).transform : null;
					if (tfPart != null)
						tfPart.SetParent(tfEntry);
				}
			}
		}

		Set_Row<CorpsList_Item>(Get_Path<WorldCorpsListCheck>(pWorld, "m_pWorldCorps"), "m_rtfPrefab", pRow =>
		{
			((RectTransform)pRow.transform).sizeDelta = WORLDMAP_ROW_SIZE;
			Add<Image>(pRow.gameObject);
		});
	}

	// A globe: its markers (children of m_tfList), each with the nation icon's own-server mark
	// (child 0).
	static void WorldMap_Globe(GameObject objPrefab)
	{
		Earth pEarth = objPrefab.GetComponent<Earth>();
		for (int i = 0; i < WORLDMAP_GLOBE_SERVERS; ++i)
		{
			GameObject objPos = New_AssetChild<ServerMap_ObjPos>(pEarth.m_tfList.gameObject, "Server_" + i);
			Image imgNation = Get_Path<Image>(objPos.GetComponent<ServerMap_ObjPos>(), "m_sUI.imgNation");
			New_AssetChild<Image>(imgNation.gameObject, "Mine");
		}
	}

	// A march on the world map (WorldMap_Object.Loading_Corps): the corps below the prefab's root
	// (it places the root), moving itself (m_tfCorps: its children are its figures) with its box;
	// its fight effect and route line under the root, the line a mesh drawn with one material.
	static void WorldMap_Corps(GameObject objPrefab)
	{
		GameObject objCorps = New_AssetChild<WorldObj_Corps>(objPrefab, "Corps");
		Add_Box(objCorps, WORLDMAP_CORPS_CENTER, WORLDMAP_CORPS_SIZE);
		WorldObj_Corps pCorps = objCorps.GetComponent<WorldObj_Corps>();
		UnityEngine.Object.DestroyImmediate(Get_Path<Transform>(pCorps, "m_tfCorps").gameObject, true);
		Set_Field(pCorps, "m_tfCorps", objCorps.transform);
		pCorps.m_objFightEff.transform.SetParent(objPrefab.transform);
		GameObject objLine = Get_Path<WorldMap_MoveLine>(pCorps, "m_pMoveLine").gameObject;
		objLine.transform.SetParent(objPrefab.transform);
		objLine.AddComponent<MeshFilter>();
		objLine.AddComponent<MeshRenderer>().materials = new Material[] { new Material((Shader)null) };
	}

	// The pulsing area under a world object (m_objArea: WorldObj_User.View_Area).
	static void WorldMap_Area(WorldObj pObj)
	{
		GameObject objArea = Get_Path<GameObject>(pObj, "m_objArea");
		objArea.AddComponent<SpriteRenderer>().material = new Material((Shader)null);
		Add<Area_Block_Ani>(objArea);
	}

	// A row prefab (Add_Row) of row size: the lists place their rows by it.
	static void WorldMap_Row<TRow>(string strPrefab, string strField, Action<TRow> fnParts = null) where TRow : Component
	{
		Add_Row<TRow>(strPrefab, strField, pRow =>
		{
			((RectTransform)pRow.transform).sizeDelta = WORLDMAP_ROW_SIZE;
			if (fnParts != null)
				fnParts(pRow);
		});
	}
}
