// Stands in for the prefab contents of the army screens (part of PlayerScenes): the models of the
// army buildings, the building menu's button layouts, the rows the training, army state, healing
// and corps screens clone from their row prefabs (prefabs of their own, so that only the clones are
// found on a screen), and the parts of these screens that the code reaches through another
// component, a parent or a child index.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		ARMY_INTER			= "UI/Inter/Prefabs/Inter/";
	// The army buildings (BuildData rows = model numbers): war square, barracks, hospital.
	static readonly int[] ARMY_BUILD_ROWS	= { (int)EBuildName.WAR_SQUARE, (int)EBuildName.BARRACKS, (int)EBuildName.HOSPITAL };
	// Layouts of the building menu: child i holds i + 1 buttons (Inter_Sub_Base_Domestic
	// .Set_BuildBtnList gives at most 7 entries).
	const int			ARMY_MENU_MAX		= 7;
	// Troop slots of a corps (its formation's 12 positions) and army types (icons of a slot).
	const int			ARMY_TROOP_SLOTS	= 12;
	const int			ARMY_TYPES			= (int)EArmyType.MAX - 1;
	// Levels of components the engine stand-in leaves blank below a prefab's own (it fills two).
	const int			ARMY_FILL_PASSES	= 3;
	// Size of a list row (the lists and paged scrolls place rows by it).
	static readonly Vector2 ARMY_ROW_SIZE	= new Vector2(100.0f, 100.0f);

	// Set once: the prefab tables outlive EngineLoop.Reset, so their additions are made once.
	static bool			s_bArmyAdded;

	static partial void Prefabs_Army()
	{
		if (s_bArmyAdded)
			return;
		s_bArmyAdded = true;
		foreach (int nRow in ARMY_BUILD_ROWS)
		{
			s_dicPrefabType["3D/Play/Build/b_" + nRow] = typeof(Build_Controller);
			Army_AddPrefab("3D/Play/Build/b_" + nRow, obj => Add<Animator>(obj));
		}
		Army_AddPrefab(ARMY_INTER + "Inter_BaseInter", Army_BuildMenu);

		Army_Row<ArmyIllust_Item_List>(ARMY_INTER + "Inter_Make_Army", "m_sUI.sArmy.rtfPrefab");
		Army_Row<MakeArmyPriceList_Item>(ARMY_INTER + "Inter_Make_Army", "m_sUI.sPrice.sPrice.rtfPrefab");
		Army_AddPrefab(ARMY_INTER + "Inter_Make_Army", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_Make_Army>();
			IdxScrollMoveEvent pScroll = Army_Get<IdxScrollMoveEvent>(pScreen, "m_sUI.sArmy.pScrollEvent");
			Army_Get<ScrollRect>(pScroll, "m_pScroll").content = Army_Get<RectTransform>(pScreen, "m_sUI.sArmy.rtfList");
			Army_Set(pScroll, "m_rtfOneSize", Army_Get<RectTransform>(pScreen, "m_sUI.sArmy.rtfPrefab"));
			foreach (object pBtn in Army_Get<Array>(pScreen, "m_sUI.sPrice.asStartBtn"))
				Add<Button>(Army_Get<Image>(pBtn, "imgBtn").gameObject);
		});

		Army_Row<Army_State_List_Item>(ARMY_INTER + "Inter_Army_State", "m_rtfPrefab");
		Army_Row<Cure_Injury_List_Item>(ARMY_INTER + "Inter_Cure_Injury", "m_sUI.rtfPrefab");

		// The corps screens show 12 troop slots; each slot's general name sits on a plate that
		// shows and hides it, the button of a slot is an image, the slots of an unset position show
		// one icon per army type.
		s_dicArraySize["SActive.asTroop"] = ARMY_TROOP_SLOTS;
		s_dicArraySize["SUI.asTroop"] = ARMY_TROOP_SLOTS;
		Army_Row<CorpsList_Item>(ARMY_INTER + "Inter_Corps_List", "m_rtfPrefab", pRow => Add<Image>(pRow.gameObject));
		Army_AddPrefab(ARMY_INTER + "Inter_Corps_List", objPrefab =>
		{
			foreach (object pTroop in Army_Get<Array>(objPrefab.GetComponent<Inter_Corps_List>(), "m_sUI.sActive.asTroop"))
			{
				Army_NamePlate(objPrefab, Army_Get<Text>(pTroop, "txtGenName"));
				Add<Image>(Army_Get<Button>(pTroop, "btnSelect").gameObject);
			}
		});
		Army_Row<FormationList_Item>(ARMY_INTER + "Inter_Select_Formation", "m_rtfPrefab", pRow => Add<Image>(pRow.gameObject));
		Army_AddPrefab(ARMY_INTER + "Inter_Select_Formation", objPrefab =>
		{
			foreach (object pTroop in Army_Get<Array>(objPrefab.GetComponent<Inter_Select_Formation>(), "m_sUI.asTroop"))
				Army_ArmyIcons(Army_Get<Image>(pTroop, "imgTroopPos").gameObject);
		});
		Army_AddPrefab(ARMY_INTER + "Inter_Troop_Setting", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_Troop_Setting>();
			foreach (object pTroop in Army_Get<Array>(pScreen, "m_sUI.asTroop"))
			{
				Army_NamePlate(objPrefab, Army_Get<Text>(pTroop, "txtGenName"));
				Army_ArmyIcons(Army_Get<Transform>(pTroop, "tfArmyList").gameObject);
			}
			Army_ArmyIcons(Army_Get<Transform>(pScreen, "m_sUI.sGen.tfArmyList").gameObject);
			Army_Fill(objPrefab);
		});
		Army_Row<GenCard>(ARMY_INTER + "Inter_Troop_GenSet", "m_sUI.sGen.rtfPrefab", pCard => Army_Fill(pCard.gameObject));
		Army_AddPrefab(ARMY_INTER + "Inter_Troop_GenSet", Army_Fill);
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
				if (Army_IsUnder(((Component)pObj).transform, objRoot.transform))
					EngineLoop.FillFields((Component)pObj);
			}
		}
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
		{
			GameObject objSelect = pObj is GenCard || pObj is TrList_Item ? Army_Get<GameObject>(pObj, "m_sUI.objSelect") : null;
			if (objSelect == null)
				continue;
			if (Army_IsUnder(objSelect.transform, objRoot.transform) && objSelect.GetComponent<SelectMark_Ani>() == null)
			{
				Add<Image>(objSelect);
				Add<SelectMark_Ani>(objSelect);
			}
		}
	}

	static bool Army_IsUnder(Transform tf, Transform tfRoot)
	{
		for (; tf != null; tf = tf.parent)
		{
			if (tf == tfRoot)
				return true;
		}
		return false;
	}

	// Adds fnAdd to what the prefab at strPath gets (after what is there already).
	static void Army_AddPrefab(string strPath, Action<GameObject> fnAdd)
	{
		Action<GameObject> fnPrev;
		if (s_dicPrefab.TryGetValue(strPath, out fnPrev))
			s_dicPrefab[strPath] = obj => { fnPrev(obj); fnAdd(obj); };
		else
			s_dicPrefab[strPath] = fnAdd;
	}

	// The building menu (unless another area made it): layout i of tfMenuList holds i + 1 buttons;
	// the layouts sit in tfBtnList, which shows and hides the menu.
	static void Army_BuildMenu(GameObject objPrefab)
	{
		GameObject[] aobjSub = Army_Get<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
		Inter_Sub_Base_Domestic pDomestic = aobjSub[(int)EMainState.PLAY].GetComponent<Inter_Sub_Base_Domestic>();
		Transform tfMenuList = Army_Get<Transform>(pDomestic, "m_sBuildBtn.tfMenuList");
		if (tfMenuList.childCount > 0)
			return;
		tfMenuList.SetParent(Army_Get<Transform>(pDomestic, "m_sBuildBtn.tfBtnList"));
		for (int i = 0; i < ARMY_MENU_MAX; ++i)
		{
			GameObject objLayout = New_AssetChild<RectTransform>(tfMenuList.gameObject, "Menu_" + (i + 1));
			for (int j = 0; j <= i; ++j)
				New_AssetChild<BuildBtnMenu>(objLayout, "Btn_" + j);
		}
	}

	// The row prefab at strField (a field path of the screen class): a prefab of its own carrying
	// component TRow, filled, of row size, then completed by fnRow.
	static void Army_Row<TRow>(string strPrefab, string strField, Action<TRow> fnRow = null) where TRow : Component
	{
		Army_AddPrefab(strPrefab, objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<MonoBehaviour>();
			Component pOld = Army_Get<Component>(pScreen, strField);
			if (pOld != null)
				UnityEngine.Object.DestroyImmediate(pOld.gameObject, true);
			TRow pRow = New_Asset<TRow>(typeof(TRow).Name);
			((RectTransform)pRow.transform).sizeDelta = ARMY_ROW_SIZE;
			if (fnRow != null)
				fnRow(pRow);
			Army_Set(pScreen, strField, pRow.transform);
		});
	}

	// The value at a field path ("m_sUI.sArmy.rtfList") below pTarget.
	static T Army_Get<T>(object pTarget, string strPath)
	{
		foreach (string strField in strPath.Split('.'))
			pTarget = Find_Field(pTarget.GetType(), strField).GetValue(pTarget);
		return (T)pTarget;
	}

	// Sets the field at a field path below pTarget, writing the structs on the way back.
	static void Army_Set(object pTarget, string strPath, object pValue)
	{
		int nDot = strPath.IndexOf('.');
		FieldInfo pField = Find_Field(pTarget.GetType(), nDot < 0 ? strPath : strPath.Substring(0, nDot));
		if (nDot < 0)
		{
			pField.SetValue(pTarget, pValue);
			return;
		}
		object pCur = pField.GetValue(pTarget);
		Army_Set(pCur, strPath.Substring(nDot + 1), pValue);
		pField.SetValue(pTarget, pCur);
	}
}
