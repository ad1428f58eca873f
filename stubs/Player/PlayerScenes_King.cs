// Stands in for the prefab contents of the king castle and ranking screens (part of PlayerScenes):
// the list rows each screen clones from its row prefab carry the row class the screen looks up on
// them, a package row's button picture carries its Button, and the king's screen holds as many
// tabs and labels as it names, each tab's label on its picture and each panel's parts under the
// panel the screen shows and hides.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		KING_INTER			= "UI/Inter/Prefabs/Inter/";
	const string		KING_MSG			= "UI/Inter/Prefabs/Msg/";
	// The king's screen: appoint, nation, rewards, tax (Inter_King_Manage.SUI.asTab); the nation
	// tab's titles (InterMsg 777..779) and notes (780..782), the tax tab's (786, 787 and 788, 789).
	const int			KING_TABS			= 4;
	const int			KING_MANAGE_LABELS	= 3;
	const int			KING_TAX_LABELS		= 2;
	// The nation flags' view (Msg_Select_Nation lays its flags out in a grid across it).
	static readonly Vector2 KING_FLAG_VIEW	= new Vector2(600.0f, 400.0f);

	static partial void Prefabs_King()
	{
		// 36: the grade holders, the packages (each listing its items), the royal gifts, the
		// nation flags (a grid), the search result, the past kings.
		Add_Prefab(KING_INTER + "Inter_King_Manage", objPrefab =>
		{
			MonoBehaviour pManage = objPrefab.GetComponent<MonoBehaviour>();
			King_Trim(pManage, "m_sUI.asTab", KING_TABS);
			King_Trim(pManage, "m_sUI.sManageInfo.txtTitle", KING_MANAGE_LABELS);
			King_Trim(pManage, "m_sUI.sManageInfo.txtInfo", KING_MANAGE_LABELS);
			King_Trim(pManage, "m_sUI.sTaxInfo.txtTitle", KING_TAX_LABELS);
			King_Trim(pManage, "m_sUI.sTaxInfo.txtInfo", KING_TAX_LABELS);
			foreach (object pTab in Get_Path<Array>(pManage, "m_sUI.asTab"))
				Get_Path<Text>(pTab, "txtLabel").transform.SetParent(Get_Path<Image>(pTab, "imgBG").transform);
			foreach (string strPanel in new string[] { "sSearchInfo", "sApoointInfo", "sManageInfo", "sRewardInfo", "sTaxInfo" })
				King_Panel(pManage, "m_sUI." + strPanel);
			Set_Row<ACUserGrade_List_Item>(pManage, "m_sUI.sApoointInfo.rtfPrefab");
			Set_Row<King_Manage_Package_Item>(pManage, "m_sUI.sRewardInfo.rtfPrefab", pRow =>
			{
				Get_Path<Image>(pRow, "m_sUI.imgBtnBg").gameObject.AddComponent<Button>();
				Set_Row<ItemPack_Small_ListItem>(pRow, "m_rtfListPrefab");
			});
			Set_Row<ItemPack_Small_ListItem>(pManage, "m_sUI.sTaxInfo.rtfPrefab");
		});
		Add_Prefab(KING_MSG + "Msg_Select_Nation", objPrefab =>
		{
			MonoBehaviour pNation = objPrefab.GetComponent<MonoBehaviour>();
			Set_Row<Nation_Flag_List_Item>(pNation, "m_sUI.rtfPrefab");
			Get_Path<RectTransform>(pNation, "m_sUI.rtfList").gameObject.AddComponent<GridLayoutGroup>();
			Get_Path<ScrollRect>(pNation, "m_sUI.pScroll").GetComponent<RectTransform>().sizeDelta = KING_FLAG_VIEW;
		});
		Add_Prefab(KING_MSG + "Msg_Search_User_List",
			objPrefab => Set_Row<UserList_Simple_Item>(objPrefab.GetComponent<MonoBehaviour>(), "m_rtfPrefab"));
		// The siege board on the city's and the world map's HUD (shown while a siege is on).
		Add_Prefab(KING_INTER + "Inter_BaseInter", objPrefab =>
		{
			GameObject[] aobjSub = Get_Path<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
			Add<Siege_Score>(Get_Path<GameObject>(aobjSub[(int)EMainState.PLAY].GetComponent<Inter_Sub_Base_Domestic>(), "m_objSiegeScore"));
			Add<Siege_Score>(Get_Path<GameObject>(aobjSub[(int)EMainState.WORLDMAP].GetComponent<Inter_Sub_WorldMap>(), "m_objSiegeScore"));
		});

		// The world map with the king (GAME_KING): the king castle, and the player's castle as the
		// king's (WorldMap_Object.Loading_User: Grade_0), its area pulsing under it.
		s_dicPrefabType["3D/World/King/King"] = typeof(WorldObj_KingTower);
		// The emperor's flag: its model (WorldObj_KingTower.Set_Flag_Mark takes child 0).
		s_dicPrefabType["3D/World/King/Flag"] = typeof(WorldObj_KingTower);
		Add_Prefab("3D/World/King/Flag", objPrefab => new GameObject("Flag").transform.SetParent(objPrefab.transform));
		s_dicPrefabType["3D/World/User/Grade/Grade_0"] = typeof(WorldObj_User);
		Add_Prefab("3D/World/User/Grade/Grade_0", objPrefab =>
		{
			GameObject objArea = Get_Path<GameObject>(objPrefab.GetComponent<WorldObj_User>(), "m_objArea");
			objArea.AddComponent<SpriteRenderer>();
			Add<Area_Block_Ani>(objArea);
		});
		Add_Prefab(KING_INTER + "Inter_King_History",
			objPrefab => Set_Row<King_History_List_Item>(objPrefab.GetComponent<MonoBehaviour>(), "m_sUI.rtfPrefab"));

		// 37: the statistics rows, the player and alliance ranking rows.
		Add_Prefab(KING_INTER + "Inter_User_GameInfo",
			objPrefab => Set_Row<UserGameInfoList_Item>(objPrefab.GetComponent<MonoBehaviour>(), "m_rtfPrefab"));
		Add_Prefab(KING_INTER + "Inter_Ranking", objPrefab =>
		{
			MonoBehaviour pRanking = objPrefab.GetComponent<MonoBehaviour>();
			Set_Row<RankUserList_Item>(pRanking, "m_artfPrefab[0]");
			Set_Row<RankGuildList_Item>(pRanking, "m_artfPrefab[1]");
		});
	}

	// The parts of the panel at strPanel (a struct with objActive) under its objActive, as the
	// screen shows and hides them with it.
	static void King_Panel(MonoBehaviour pScreen, string strPanel)
	{
		object pPanel = Get_Path<object>(pScreen, strPanel);
		King_Under(pPanel, pScreen.transform, Get_Path<GameObject>(pPanel, "objActive").transform);
	}

	// Puts the objects of pValue (a component, an object, or arrays and structs of them) that lie
	// right under tfRoot under tfActive.
	static void King_Under(object pValue, Transform tfRoot, Transform tfActive)
	{
		Transform tf = pValue is Component ? ((Component)pValue).transform : pValue is GameObject ? ((GameObject)pValue).transform : null;
		if (tf != null)
		{
			if (tf.parent == tfRoot && tf != tfActive)
				tf.SetParent(tfActive);
		}
		else if (pValue is Array)
		{
			foreach (object pElem in (Array)pValue)
				King_Under(pElem, tfRoot, tfActive);
		}
		else if (pValue != null && pValue.GetType().IsValueType && !pValue.GetType().IsPrimitive)
		{
			foreach (FieldInfo pField in pValue.GetType().GetFields())
				King_Under(pField.GetValue(pValue), tfRoot, tfActive);
		}
	}

	// The first nCnt of the array at strField; the objects of the rest (or of their parts) go.
	static void King_Trim(object pOwner, string strField, int nCnt)
	{
		Array aOld = Get_Path<Array>(pOwner, strField);
		Array aNew = Array.CreateInstance(aOld.GetType().GetElementType(), nCnt);
		Array.Copy(aOld, aNew, nCnt);
		for (int i = nCnt; i < aOld.Length; ++i)
		{
			object pElem = aOld.GetValue(i);
			object[] apPart = pElem is Component ? new object[] { pElem } : Array.ConvertAll(pElem.GetType().GetFields(), f => f.GetValue(pElem));
			foreach (object pPart in apPart)
			{
				if (pPart is Component)
					UnityEngine.Object.DestroyImmediate(((Component)pPart).gameObject, true);
			}
		}
		Set_Path(pOwner, strField, aNew);
	}
}
