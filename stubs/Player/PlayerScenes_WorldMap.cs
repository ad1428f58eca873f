// Stands in for the prefab contents of the maps (part of PlayerScenes): the world map's objects
// (castles, resource sites, marching corps) and its selection menu, the region map's markers, the
// server globe, and the screens and popups of searching, bookmarks, marches, castle moves and
// scout alerts, where the code looks parts up by name, child index or another class.
using System;
using System.Reflection;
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
	// Size of a list row (the lists place rows by it).
	static readonly Vector2 WORLDMAP_ROW_SIZE	= new Vector2(100.0f, 100.0f);

	// Set once: the prefab tables outlive EngineLoop.Reset, so their additions are made once.
	static bool			s_bWorldMapAdded;

	static partial void Prefabs_WorldMap()
	{
		if (s_bWorldMapAdded)
			return;
		s_bWorldMapAdded = true;

		// 31: the region map's markers are MinimapObj rows; the server globe holds one marker per
		// server (ServerMap.List_Set loads it as an Earth).
		WorldMap_AddPrefab(WORLDMAP_INTER + "Inter_BaseInter", WorldMap_MiniMapRows);
		WorldMap_AddPrefab(WORLDMAP_INTER + "Inter_BaseInter", WorldMap_SelectMenu);
		s_dicPrefabType["Map/Server/Sun"] = typeof(Earth);
		WorldMap_AddPrefab("Map/Server/Sun", WorldMap_Globe);

		// The bookmark list's rows.
		WorldMap_Row<BookMarkList_Item>(WORLDMAP_INTER + "Inter_BookMarkList", "m_rtfPrefab");

		// 32: the march screen's corps rows (their select mark is an Image), its 12 troop slots, each
		// slot's general name on a plate that shows and hides it and its button an Image.
		s_dicArraySize["SActive.asTroop"] = WORLDMAP_TROOP_SLOTS;
		WorldMap_Row<CorpsList_Item>(WORLDMAP_INTER + "Inter_Battle_Corps", "m_rtfPrefab", pRow => Add<Image>(pRow.gameObject));
		WorldMap_AddPrefab(WORLDMAP_INTER + "Inter_Battle_Corps", objPrefab =>
		{
			foreach (object pTroop in WorldMap_Get<Array>(objPrefab.GetComponent<Inter_Battle_Corps>(), "m_sUI.sActive.asTroop"))
			{
				Text txtGenName = WorldMap_Get<Text>(pTroop, "txtGenName");
				txtGenName.transform.SetParent(New_AssetChild<RectTransform>(objPrefab, txtGenName.name + "_Plate").transform);
				Add<Image>(WorldMap_Get<Button>(pTroop, "btnSelect").gameObject);
			}
		});

		// The city info screen's rows of corps out (Corps_Link).
		WorldMap_Row<Corps_Link>(WORLDMAP_INTER + "Inter_City_Info", "m_rtfPrefab");

		// The recall and speed-up popups switch their buttons through each button's background.
		foreach (string strMsg in new string[] { "Msg_Corps_Return_ItemUse", "Msg_Coprs_MoveSpeedUP_ItemUse" })
		{
			WorldMap_AddPrefab(WORLDMAP_MSG + strMsg, objPrefab =>
			{
				foreach (object pBtn in WorldMap_Get<Array>(objPrefab.GetComponent<MonoBehaviour>(), "m_asBtn"))
					Add<Button>(WorldMap_Get<Image>(pBtn, "imgBg").gameObject);
			});
		}

		// 34: the city's watchtower model; the alert list's rows; the alert's troop slots (a
		// formation's 12 positions), each button an Image.
		s_dicPrefabType[WORLDMAP_TOWER_MODEL] = typeof(Build_Controller);
		WorldMap_AddPrefab(WORLDMAP_TOWER_MODEL, obj => Add<Animator>(obj));
		WorldMap_Row<Scout_Info_List_Item>(WORLDMAP_INTER + "Inter_Scout_Info", "m_rtfPrefab");
		s_dicArraySize["SCorpsInfo.asTroop"] = WORLDMAP_TROOP_SLOTS;
		WorldMap_AddPrefab(WORLDMAP_INTER + "Inter_Alarm_User_Detail_Info", objPrefab =>
		{
			foreach (object pTroop in WorldMap_Get<Array>(objPrefab.GetComponent<Inter_Alarm_User_Detail_Info>(), "m_sUI.sCorps.asTroop"))
				Add<Image>(WorldMap_Get<Button>(pTroop, "btnSelect").gameObject);
		});

		// The world map's objects the server stand-in sends: castles of level 1
		// (WorldMap_Object.Loading_User), the food site (Loading_Res: b_<BuildData picture>).
		s_dicPrefabType["3D/World/User/User_1"] = typeof(WorldObj_User);
		WorldMap_AddPrefab("3D/World/User/User_1", objPrefab => WorldMap_Area(objPrefab.GetComponent<WorldObj_User>()));
		s_dicPrefabType["3D/World/Res/b_22"] = typeof(WorldObj_Res);
		WorldMap_AddPrefab("3D/World/Corps/Corps", WorldMap_Corps);
		// A scout's figure (WorldObj_Corps.Char_Obj: picture 3) plays its walk.
		WorldMap_AddPrefab("2D/char/Army_3", obj => Add<Animator>(obj));
	}

	// The region map HUD's marker row (Inter_Sub_Minimap.Set_UI clones it into tfObjList).
	static void WorldMap_MiniMapRows(GameObject objPrefab)
	{
		GameObject[] aobjSub = WorldMap_Get<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
		Inter_Sub_Minimap pMini = aobjSub[(int)EMainState.MINIMAP].GetComponent<Inter_Sub_Minimap>();
		Transform tfOld = WorldMap_Get<Transform>(pMini, "m_sUI.tfObjPrefab");
		if (tfOld != null)
			UnityEngine.Object.DestroyImmediate(tfOld.gameObject, true);
		WorldMap_Set(pMini, "m_sUI.tfObjPrefab", New_Asset<MinimapObj>("MinimapObj").transform);
	}

	// The world map HUD: its selection menu with nothing selected in the prefab (m_pWorldObj is set
	// by a tap); the rows of its list of corps out (CorpsList_Item, select mark an Image).
	static void WorldMap_SelectMenu(GameObject objPrefab)
	{
		GameObject[] aobjSub = WorldMap_Get<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
		Inter_Sub_WorldMap pWorld = aobjSub[(int)EMainState.WORLDMAP].GetComponent<Inter_Sub_WorldMap>();
		Select_ObjMenu pMenu = WorldMap_Get<Select_ObjMenu>(pWorld, "m_pSelectMenu");
		if (pMenu.m_pWorldObj != null)
			UnityEngine.Object.DestroyImmediate(pMenu.m_pWorldObj.gameObject, true);
		pMenu.m_pWorldObj = null;
		// Each button and info line holds its own icon and texts (Set_Menu hides a button by its
		// objActive).
		foreach (string strList in new string[] { "m_sUI.sMenu", "m_sUI.sInfo" })
		{
			foreach (object pEntry in WorldMap_Get<Array>(pMenu, strList))
			{
				Transform tfEntry = WorldMap_Get<GameObject>(pEntry, "objActive").transform;
				foreach (string strPart in new string[] { "imgIcon", "txtLabel", "txtCnt", "objTutoEff" })
				{
					FieldInfo pPart = Find_Field(pEntry.GetType(), strPart);
					object pValue = pPart == null ? null : pPart.GetValue(pEntry);
					Transform tfPart = pValue is Component ? ((Component)pValue).transform : pValue is GameObject ? ((GameObject)pValue).transform : null;
					if (tfPart != null)
						tfPart.SetParent(tfEntry);
				}
			}
		}

		WorldCorpsListCheck pCorpsList = WorldMap_Get<WorldCorpsListCheck>(pWorld, "m_pWorldCorps");
		UnityEngine.Object.DestroyImmediate(WorldMap_Get<RectTransform>(pCorpsList, "m_rtfPrefab").gameObject, true);
		CorpsList_Item pRow = New_Asset<CorpsList_Item>("CorpsList_Item");
		Add<Image>(pRow.gameObject);
		((RectTransform)pRow.transform).sizeDelta = WORLDMAP_ROW_SIZE;
		WorldMap_Set(pCorpsList, "m_rtfPrefab", pRow.transform);
	}

	// A globe: its markers (children of m_tfList), each with the nation icon's own-server mark
	// (child 0).
	static void WorldMap_Globe(GameObject objPrefab)
	{
		Earth pEarth = objPrefab.GetComponent<Earth>();
		for (int i = 0; i < WORLDMAP_GLOBE_SERVERS; ++i)
		{
			GameObject objPos = New_AssetChild<ServerMap_ObjPos>(pEarth.m_tfList.gameObject, "Server_" + i);
			Image imgNation = WorldMap_Get<Image>(objPos.GetComponent<ServerMap_ObjPos>(), "m_sUI.imgNation");
			New_AssetChild<Image>(imgNation.gameObject, "Mine");
		}
	}

	// A march on the world map (WorldMap_Object.Loading_Corps): the corps below the prefab's root
	// (it places the root), its box and its route line, a mesh drawn with one material.
	static void WorldMap_Corps(GameObject objPrefab)
	{
		GameObject objCorps = New_AssetChild<WorldObj_Corps>(objPrefab, "Corps");
		objCorps.AddComponent<BoxCollider>();
		GameObject objLine = WorldMap_Get<WorldMap_MoveLine>(objCorps.GetComponent<WorldObj_Corps>(), "m_pMoveLine").gameObject;
		objLine.AddComponent<MeshFilter>();
		objLine.AddComponent<MeshRenderer>().materials = new Material[] { new Material((Shader)null) };
	}

	// The pulsing area under a world object (m_objArea: WorldObj_User.View_Area).
	static void WorldMap_Area(WorldObj pObj)
	{
		GameObject objArea = WorldMap_Get<GameObject>(pObj, "m_objArea");
		objArea.AddComponent<SpriteRenderer>().material = new Material((Shader)null);
		Add<Area_Block_Ani>(objArea);
	}

	#region 도구
	// The row prefab at strField (a field path of the screen class): a prefab of its own carrying
	// component TRow, filled, of row size, then completed by fnRow.
	static void WorldMap_Row<TRow>(string strPrefab, string strField, Action<TRow> fnRow = null) where TRow : Component
	{
		WorldMap_AddPrefab(strPrefab, objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<MonoBehaviour>();
			Component pOld = WorldMap_Get<Component>(pScreen, strField);
			if (pOld != null)
				UnityEngine.Object.DestroyImmediate(pOld.gameObject, true);
			TRow pRow = New_Asset<TRow>(typeof(TRow).Name);
			((RectTransform)pRow.transform).sizeDelta = WORLDMAP_ROW_SIZE;
			if (fnRow != null)
				fnRow(pRow);
			WorldMap_Set(pScreen, strField, pRow.transform);
		});
	}

	// Adds fnAdd to what the prefab at strPath gets (after what is there already).
	static void WorldMap_AddPrefab(string strPath, Action<GameObject> fnAdd)
	{
		Action<GameObject> fnPrev;
		if (s_dicPrefab.TryGetValue(strPath, out fnPrev))
			s_dicPrefab[strPath] = obj => { fnPrev(obj); fnAdd(obj); };
		else
			s_dicPrefab[strPath] = fnAdd;
	}

	// The value at a field path ("m_sUI.sArmy.rtfList") below pTarget.
	static T WorldMap_Get<T>(object pTarget, string strPath)
	{
		foreach (string strField in strPath.Split('.'))
			pTarget = Find_Field(pTarget.GetType(), strField).GetValue(pTarget);
		return (T)pTarget;
	}

	// Sets the field at a field path below pTarget, writing the structs on the way back.
	static void WorldMap_Set(object pTarget, string strPath, object pValue)
	{
		int nDot = strPath.IndexOf('.');
		FieldInfo pField = Find_Field(pTarget.GetType(), nDot < 0 ? strPath : strPath.Substring(0, nDot));
		if (nDot < 0)
		{
			pField.SetValue(pTarget, pValue);
			return;
		}
		object pCur = pField.GetValue(pTarget);
		WorldMap_Set(pCur, strPath.Substring(nDot + 1), pValue);
		pField.SetValue(pTarget, pCur);
	}
	#endregion
}
