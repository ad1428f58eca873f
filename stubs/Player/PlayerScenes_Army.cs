// Stands in for the prefab contents of the army screens (part of PlayerScenes): the rows the
// training, army state, healing and corps screens clone from their row prefabs (prefabs of their own, so that only the clones are
// found on a screen), and the parts of these screens that the code reaches through another
// component, a parent or a child index.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		ARMY_INTER			= "UI/Inter/Prefabs/Inter/";
	// Troop slots of a corps (its formation's 12 positions) and army types (icons of a slot).
	const int			ARMY_TROOP_SLOTS	= 12;
	const int			ARMY_TYPES			= (int)EArmyType.MAX - 1;
	// Levels of components the engine stand-in leaves blank below a prefab's own (it fills two).
	const int			ARMY_FILL_PASSES	= 3;
	// Size of a list row (the lists and paged scrolls place rows by it).
	static readonly Vector2 ARMY_ROW_SIZE	= new Vector2(100.0f, 100.0f);

	static partial void Prefabs_Army()
	{
		// The trained troops' march on the city (PlayMap.Start_ArmyMove).
		// The trained troops' march on the city (PlayMap.Start_ArmyMove): soldiers of the army
		// figures (2D/char/Army_<ArmyData picture>, as many as the city's crowds) that play a walk.
		s_dicPrefabType["Map/Play/ArmyMove"] = typeof(MakeArmyMove);
		for (int i = 0; i < ARMY_DRAW_CNT; ++i)
		{
			Add_Prefab("2D/char/Army_" + i, obj =>
			{
				if (obj.GetComponent<Animator>() == null)
					Add<Animator>(obj);
			});
		}
		Army_Row<ArmyIllust_Item_List>(ARMY_INTER + "Inter_Make_Army", "m_sUI.sArmy.rtfPrefab");
		Army_Row<MakeArmyPriceList_Item>(ARMY_INTER + "Inter_Make_Army", "m_sUI.sPrice.sPrice.rtfPrefab");
		Add_Prefab(ARMY_INTER + "Inter_Make_Army", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_Make_Army>();
			IdxScrollMoveEvent pScroll = Get_Path<IdxScrollMoveEvent>(pScreen, "m_sUI.sArmy.pScrollEvent");
			Get_Path<ScrollRect>(pScroll, "m_pScroll").content = Get_Path<RectTransform>(pScreen, "m_sUI.sArmy.rtfList");
			Set_Path(pScroll, "m_rtfOneSize", Get_Path<RectTransform>(pScreen, "m_sUI.sArmy.rtfPrefab"));
			foreach (object pBtn in Get_Path<Array>(pScreen, "m_sUI.sPrice.asStartBtn"))
				Add<Button>(Get_Path<Image>(pBtn, "imgBtn").gameObject);
		});

		Army_Row<Army_State_List_Item>(ARMY_INTER + "Inter_Army_State", "m_rtfPrefab");
		Army_Row<Cure_Injury_List_Item>(ARMY_INTER + "Inter_Cure_Injury", "m_sUI.rtfPrefab");

		// The corps screens show 12 troop slots; each slot's general name sits on a plate that
		// shows and hides it, the button of a slot is an image, the slots of an unset position show
		// one icon per army type.
		s_dicArraySize["SActive.asTroop"] = ARMY_TROOP_SLOTS;
		s_dicArraySize["SUI.asTroop"] = ARMY_TROOP_SLOTS;
		Army_Row<CorpsList_Item>(ARMY_INTER + "Inter_Corps_List", "m_rtfPrefab", pRow => Add<Image>(pRow.gameObject));
		Add_Prefab(ARMY_INTER + "Inter_Corps_List", objPrefab =>
		{
			foreach (object pTroop in Get_Path<Array>(objPrefab.GetComponent<Inter_Corps_List>(), "m_sUI.sActive.asTroop"))
			{
				Army_NamePlate(objPrefab, Get_Path<Text>(pTroop, "txtGenName"));
				Add<Image>(Get_Path<Button>(pTroop, "btnSelect").gameObject);
			}
		});
		Army_Row<FormationList_Item>(ARMY_INTER + "Inter_Select_Formation", "m_rtfPrefab", pRow => Add<Image>(pRow.gameObject));
		Add_Prefab(ARMY_INTER + "Inter_Select_Formation", objPrefab =>
		{
			foreach (object pTroop in Get_Path<Array>(objPrefab.GetComponent<Inter_Select_Formation>(), "m_sUI.asTroop"))
				Army_ArmyIcons(Get_Path<Image>(pTroop, "imgTroopPos").gameObject);
		});
		Add_Prefab(ARMY_INTER + "Inter_Troop_Setting", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_Troop_Setting>();
			foreach (object pTroop in Get_Path<Array>(pScreen, "m_sUI.asTroop"))
			{
				Army_NamePlate(objPrefab, Get_Path<Text>(pTroop, "txtGenName"));
				Army_ArmyIcons(Get_Path<Transform>(pTroop, "tfArmyList").gameObject);
			}
			Army_ArmyIcons(Get_Path<Transform>(pScreen, "m_sUI.sGen.tfArmyList").gameObject);
			Army_Fill(objPrefab);
		});
		Army_Row<GenCard>(ARMY_INTER + "Inter_Troop_GenSet", "m_sUI.sGen.rtfPrefab", pCard => Army_Fill(pCard.gameObject));
		Add_Prefab(ARMY_INTER + "Inter_Troop_GenSet", Army_Fill);
	}

	// The general's name of a troop slot on a plate of its own.
	static void Army_NamePlate(GameObject objPrefab, Text txtGenName)
	{
		txtGenName.transform.SetParent(New_AssetChild<RectTransform>(objPrefab, txtGenName.name + "_Plate").transform);
	}

	// One icon per army type below objSlot (child i: army type i + 1).
	static void Army_ArmyIcons(GameObject objSlot)
	{
		for (int i = 0; i < ARMY_TYPES; ++i)
			New_AssetChild<Image>(objSlot, "Army_" + i);
	}

	// Fills the components below objRoot that the engine stand-in left blank (it fills two
	// levels); the selection mark of a general's or a treasure's card is an animated image.
	static void Army_Fill(GameObject objRoot)
	{
		for (int nPass = 0; nPass < ARMY_FILL_PASSES; ++nPass)
		{
			foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
			{
				if (Is_Under(((Component)pObj).transform, objRoot.transform))
					EngineLoop.FillFields((Component)pObj);
			}
		}
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
		{
			GameObject objSelect = pObj is GenCard || pObj is TrList_Item ? Get_Path<GameObject>(pObj, "m_sUI.objSelect") : null;
			if (objSelect == null)
				continue;
			if (Is_Under(objSelect.transform, objRoot.transform) && objSelect.GetComponent<SelectMark_Ani>() == null)
			{
				Add<Image>(objSelect);
				Add<SelectMark_Ani>(objSelect);
			}
		}
	}

	// The row prefab at strField (Add_Row) of row size, then completed by fnRow.
	static void Army_Row<TRow>(string strPrefab, string strField, Action<TRow> fnRow = null) where TRow : Component
	{
		Add_Row<TRow>(strPrefab, strField, pRow =>
		{
			((RectTransform)pRow.transform).sizeDelta = ARMY_ROW_SIZE;
			if (fnRow != null)
				fnRow(pRow);
		});
	}
}
