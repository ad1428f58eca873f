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

		// The world map's objects the server stand-in sends: castles of level 1
		// (WorldMap_Object.Loading_User), the food site (Loading_Res: b_<BuildData picture>).
		s_dicPrefabType["3D/World/User/User_1"] = typeof(WorldObj_User);
		WorldMap_AddPrefab("3D/World/User/User_1", objPrefab => WorldMap_Area(objPrefab.GetComponent<WorldObj_User>()));
		s_dicPrefabType["3D/World/Res/b_22"] = typeof(WorldObj_Res);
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

	// The world map's selection menu: nothing selected in the prefab (m_pWorldObj is set by a tap).
	static void WorldMap_SelectMenu(GameObject objPrefab)
	{
		GameObject[] aobjSub = WorldMap_Get<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
		Select_ObjMenu pMenu = WorldMap_Get<Select_ObjMenu>(aobjSub[(int)EMainState.WORLDMAP].GetComponent<Inter_Sub_WorldMap>(), "m_pSelectMenu");
		if (pMenu.m_pWorldObj != null)
			UnityEngine.Object.DestroyImmediate(pMenu.m_pWorldObj.gameObject, true);
		pMenu.m_pWorldObj = null;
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

	// The pulsing area under a world object (m_objArea: WorldObj_User.View_Area).
	static void WorldMap_Area(WorldObj pObj)
	{
		GameObject objArea = WorldMap_Get<GameObject>(pObj, "m_objArea");
		objArea.AddComponent<SpriteRenderer>();
		Add<Area_Block_Ani>(objArea);
	}

	#region 도구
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
