// Stands in for the prefab contents of the general and treasure screens (part of PlayerScenes): the
// rows the general and treasure lists clone, and the parts of these screens and popups that the
// code reaches through another component or more levels down than the engine stand-in fills.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		GENERALS_INTER		= "UI/Inter/Prefabs/Inter/";
	const string		GENERALS_MSG		= "UI/Inter/Prefabs/Msg/";
	// Levels of components the engine stand-in leaves blank below a prefab's own (it fills two).
	const int			GENERALS_FILL_PASSES = 3;
	// Size of a list row and of a list's viewport.
	static readonly Vector2 GENERALS_ROW_SIZE = new Vector2(150.0f, 200.0f);
	static readonly Vector2 GENERALS_VIEW_SIZE = new Vector2(1000.0f, 500.0f);
	// Material slots of the training screen (Inter_Gen_LvUp.Set_UI shows ten).
	const int			GENERALS_LVUP_SLOTS	= 10;
	// Troop filters of the market search (Inter_Gen_Market.SetInitList, REQ_GEN_MARKET_LIST).
	const int			GENERALS_MARKET_ARMY = 4;
	// Bead slots per stat (General.m_abyBead).
	const int			GENERALS_BEAD_SLOTS	= 5;

	static partial void Prefabs_Generals()
	{
		s_dicArraySize["SUI.paSelectInfo"] = GENERALS_LVUP_SLOTS;
		Add_Prefab(GENERALS_INTER + "Inter_Gen_Manage", obj => Generals_List<GenCard>(obj, "m_sUI.sGen"));
		Add_Prefab(GENERALS_INTER + "Inter_Gen_LvUp", obj => Generals_List<GenCard>(obj, "m_sUI.sGenList"));
		Add_Prefab(GENERALS_INTER + "Inter_Gen_OverLimit", obj => Generals_List<GenCard>(obj, "m_sUI.sGenList"));
		Add_Prefab(GENERALS_INTER + "Inter_Gen_Compose", obj => Generals_List<GenCard>(obj, "m_sUI.sGen"));
		s_dicArraySize["SStatUI.asBead"] = GENERALS_BEAD_SLOTS;
		Add_Prefab(GENERALS_INTER + "Inter_Gen_AddStat", Generals_AddStat);
		Add_Prefab(GENERALS_INTER + "Inter_Build_GenSet", obj => Generals_List<GenCard>(obj, "m_sUI.sGen"));
		Add_Prefab(GENERALS_INTER + "Inter_Market_GenSet", obj => Generals_List<GenCard>(obj, "m_sUI.sGen"));
		s_dicArraySize["SBuyUI.asStar"] = (int)EGrade.MAX;
		s_dicArraySize["SBuyUI.asArmy"] = GENERALS_MARKET_ARMY;
		Add_Prefab(GENERALS_INTER + "Inter_Gen_Market", Generals_Market);
		Add_Prefab(GENERALS_INTER + "Inter_Gen_Collection", obj => Generals_List<Collection_Gen_List_Item>(obj, "m_sUI"));
		Add_Prefab(GENERALS_INTER + "Inter_Tr_Manage", Generals_TrList);
		Add_Prefab(GENERALS_INTER + "Inter_Tr_LvUp", Generals_TrList);
		Add_Prefab(GENERALS_INTER + "Inter_Tr_Set", Generals_TrSet);
		// The illustration's background is its own picture (GenIllust.SreenshotSet).
		Add_Prefab("UI/Inter/Prefabs/GenIllust", obj => obj.AddComponent<Image>());
		foreach (string strMsg in new string[] { "Msg_BuyBead", "Msg_Market_Buy_Gen", "Msg_Market_Cash", "Msg_Market_Sell_Cancel",
			"Msg_Market_Gen_Sell_End", "Msg_Tr_LvUp", "Msg_Tr_Disassemble" })
			Add_Prefab(GENERALS_MSG + strMsg, Generals_Fill);
		Add_Prefab(GENERALS_MSG + "Msg_TrList", obj => Generals_List<Get_TrItem>(obj, null));
	}

	// The stat screen: each bead is a button (Inter_Gen_AddStat.SetState).
	static void Generals_AddStat(GameObject objPrefab)
	{
		Generals_Fill(objPrefab);
		foreach (object pStat in Get_Path<Array>(Generals_Screen(objPrefab), "m_sUI.asStat"))
		{
			foreach (object pBead in Get_Path<Array>(pStat, "asBead"))
				Get_Path<Image>(pBead, "imgIcon").gameObject.AddComponent<Button>();
		}
	}

	// The market: its tabs are buttons (Inter_Gen_Market.BuyUI), its list shows through a mask.
	static void Generals_Market(GameObject objPrefab)
	{
		Generals_List<GenCard_Market>(objPrefab, "m_sUI.sList");
		Component pScreen = Generals_Screen(objPrefab);
		foreach (object pTab in Get_Path<Array>(pScreen, "m_sUI.asBtn"))
			Get_Path<Image>(pTab, "imgBg").gameObject.AddComponent<Button>();
		Get_Path<RectTransform>(pScreen, "m_sUI.sList.rtfMask").sizeDelta = GENERALS_VIEW_SIZE;
	}

	// The treasure lists: a row's skill spot is a picture (Tr_Manage_List_Item.Set_UI).
	static void Generals_TrList(GameObject objPrefab)
	{
		Generals_List<Tr_Manage_List_Item>(objPrefab, null);
		Transform tfRow = (Transform)Get_Field(Generals_Screen(objPrefab), "m_rtfPrefab");
		Get_Path<RectTransform>(tfRow.GetComponent<Tr_Manage_List_Item>(), "m_sUI.rtfSkillInfoPos").gameObject.AddComponent<Image>();
	}

	// The equip screen: its release button has a picture (Inter_Tr_Set.Set_UI).
	static void Generals_TrSet(GameObject objPrefab)
	{
		Generals_List<TrList_Item>(objPrefab, "m_sUI.sTr");
		Get_Path<Button>(Generals_Screen(objPrefab), "m_sUI.btnRelease").gameObject.AddComponent<Image>();
	}

	// A screen with a list: every level filled, the list's row (at strList + ".rtfPrefab", or the
	// screen's own m_rtfPrefab) an asset carrying TRow, the viewport sized.
	static void Generals_List<TRow>(GameObject objPrefab, string strList) where TRow : Component
	{
		Generals_Fill(objPrefab);
		Component pScreen = Generals_Screen(objPrefab);
		string strPrefix = strList == null ? "m_" : strList + ".";
		TRow pRow = New_Asset<TRow>(typeof(TRow).Name);
		Generals_Fill(pRow.gameObject);
		((RectTransform)pRow.transform).sizeDelta = GENERALS_ROW_SIZE;
		Set_Path(pScreen, strPrefix + "rtfPrefab", pRow.transform);

		ScrollRect pScroll = Get_Path<ScrollRect>(pScreen, strPrefix + "pScroll");
		if (pScroll != null)
			((RectTransform)pScroll.transform).sizeDelta = GENERALS_VIEW_SIZE;
	}

	// The screen or popup component of a prefab (the one named like it).
	static Component Generals_Screen(GameObject objPrefab)
	{
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
		{
			Component pComp = (Component)pObj;
			if (pComp.gameObject == objPrefab && pComp.GetType().Name == objPrefab.name)
				return pComp;
		}
		return objPrefab.GetComponent<MonoBehaviour>();
	}

	// Fills the components under objRoot that the engine stand-in left blank (it fills two levels),
	// and gives the selection marks of cards and treasure rows their picture and animation.
	static void Generals_Fill(GameObject objRoot)
	{
		for (int nPass = 0; nPass < GENERALS_FILL_PASSES; ++nPass)
		{
			foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
			{
				Component pComp = (Component)pObj;
				if (Is_Under(pComp.transform, objRoot.transform))
					EngineLoop.FillFields(pComp);
			}
		}
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
		{
			Component pComp = (Component)pObj;
			if (!Is_Under(pComp.transform, objRoot.transform))
				continue;
			foreach (FieldInfo pField in pComp.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				Generals_Nest(pComp.transform, pField.GetValue(pComp));
			// A slot's label is its empty view and its card its card view (Select_Gen_List_Item.Set_Gen:
			// aobjActive[0] and [1]).
			if (pComp is Select_Gen_List_Item)
			{
				GameObject[] aobjView = Get_Path<GameObject[]>(pComp, "m_sUI.aobjActive");
				Generals_Reparent(Get_Path<object>(pComp, "m_sUI.txtNoneLabel"), pComp.transform, aobjView[0].transform);
				Generals_Reparent(Get_Path<object>(pComp, "m_sUI.pCard"), pComp.transform, aobjView[1].transform);
			}
			GameObject objSelect = pComp is GenCard || pComp is TrList_Item ? Get_Path<GameObject>(pComp, "m_sUI.objSelect") : null;
			if (objSelect != null && objSelect.GetComponent<SelectMark_Ani>() == null)
			{
				Image imgSelect = objSelect.AddComponent<Image>();
				Set_Field(objSelect.AddComponent<SelectMark_Ani>(), "m_img", imgSelect);
			}
		}
	}

	// A panel (a struct with objActive) holds its parts under objActive, as the screens' prefabs do,
	// so that a hidden panel hides them: its parts made as children of the component go there.
	static void Generals_Nest(Transform tfOwner, object pValue)
	{
		if (!Generals_IsStruct(pValue))
			return;
		FieldInfo pActive = Find_Field(pValue.GetType(), "objActive");
		GameObject objActive = pActive == null ? null : pActive.GetValue(pValue) as GameObject;
		foreach (FieldInfo pField in pValue.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (objActive != null && pField != pActive)
				Generals_Reparent(pField.GetValue(pValue), tfOwner, objActive.transform);
			Generals_Nest(tfOwner, pField.GetValue(pValue));
		}
	}

	static void Generals_Reparent(object pValue, Transform tfOwner, Transform tfPanel)
	{
		Transform tf = pValue is Component ? ((Component)pValue).transform : pValue is GameObject ? ((GameObject)pValue).transform : null;
		if (tf != null)
		{
			if (tf.parent == tfOwner)
				tf.SetParent(tfPanel);
		}
		else if (pValue is Array)
		{
			foreach (object pElem in (Array)pValue)
				Generals_Reparent(pElem, tfOwner, tfPanel);
		}
		else if (Generals_IsStruct(pValue))
		{
			foreach (FieldInfo pField in pValue.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				Generals_Reparent(pField.GetValue(pValue), tfOwner, tfPanel);
		}
	}

	// A struct of the game's own (the screens' UI groups).
	static bool Generals_IsStruct(object pValue)
	{
		return pValue != null && pValue.GetType().IsValueType && !pValue.GetType().IsPrimitive && !pValue.GetType().IsEnum
			&& pValue.GetType().Assembly == typeof(GenCard).Assembly;
	}
}
