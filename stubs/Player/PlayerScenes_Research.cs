// Stand-in for the research screens' prefab contents (Unity player): the parts of Inter_BuildStudyList,
// Inter_UserStudyList, the research trees (UI/Inter/Prefabs/Study_{EStudyKind}), Msg_Study_Info,
// Msg_User_Skill and the reset's Msg_Item_Use_2 that the code looks up by child index or through
// another class.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	// Items of each research tree, one per study (twin) of its kind: the rows gen.py writes for
	// StudyData_0..3 (lord skills domestic/war, research building domestic/war).
	static readonly int[] s_anStudyTreeItems = { 3, 3, 2, 2 };
	// A tree item's prerequisite lines (Study_List_Item.m_aobjOpenLine): one, as each study has at
	// most one prerequisite (TStudyDataValue holds four).
	const int STUDY_OPEN_LINES = 1;
	// Msg_User_Skill's skill slots: the seven active skills (Tool_Data.m_aeActiveKind).
	const int ACTIVE_SKILL_CNT = 7;
	// Msg_Study_Info's buttons: cash, time, skill point (asBtn[0..2]).
	const int STUDY_INFO_BTNS = 3;

	static partial void Prefabs_Research()
	{
		s_dicArraySize["Study_List_Item.m_aobjOpenLine"] = STUDY_OPEN_LINES;
		s_dicArraySize["SUI.asSkill"] = ACTIVE_SKILL_CNT;

		// The lists put the loaded tree into their ScrollRect.
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_BuildStudyList"] = obj => Add_StudyScroll<Inter_BuildStudyList>(obj);
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_UserStudyList"] = obj => Add_StudyScroll<Inter_UserStudyList>(obj);
		for (int i = 0; i < s_anStudyTreeItems.Length; ++i)
		{
			int nItems = s_anStudyTreeItems[i];
			s_dicPrefab["UI/Inter/Prefabs/Study_" + i] = obj => Prefab_StudyTree(obj, nItems);
		}
		s_dicPrefab["UI/Inter/Prefabs/Msg/Msg_Study_Info"] = Prefab_Msg_Study_Info;
		// The reset's popup (User_Data.Study_Init) turns its button on and off.
		Add_Prefab("UI/Inter/Prefabs/Msg/Msg_Item_Use_2", obj =>
		{
			Image imgBg = (Image)Get_Field(Get_Field(obj.GetComponent<Msg_Item_Use_2>(), "m_sBtn"), "imgBg");
			imgBg.gameObject.AddComponent<Button>();
		});
	}

	static void Add_StudyScroll<T>(GameObject objPrefab) where T : Component
	{
		Transform tfList = (Transform)Get_Field(objPrefab.GetComponent<T>(), "m_tfStudyList");
		tfList.gameObject.AddComponent<ScrollRect>();
	}

	// A research tree: its items (Study_List_Item, one per twin in order) under child 2.
	static void Prefab_StudyTree(GameObject objPrefab, int nItems)
	{
		New_AssetChild<Transform>(objPrefab, "0");
		New_AssetChild<Transform>(objPrefab, "1");
		GameObject objIcons = New_AssetChild<Transform>(objPrefab, "IconList");
		for (int i = 0; i < nItems; ++i)
			New_AssetChild<Study_List_Item>(objIcons, "Study_" + i);
	}

	// The limit rows are copies of the row prefab rtfPrefab (Study_Info_Limit_List_Item, not in the
	// popup itself); the buttons' images carry their Button.
	static void Prefab_Msg_Study_Info(GameObject objPrefab)
	{
		Msg_Study_Info pMsg = objPrefab.GetComponent<Msg_Study_Info>();
		object sUI = Get_Field(pMsg, "m_sUI");
		object sActive = Get_Field(sUI, "sActive");
		UnityEngine.Object.DestroyImmediate(((RectTransform)Get_Field(sActive, "rtfPrefab")).gameObject, true);
		Set_Field(sActive, "rtfPrefab", New_Asset<Study_Info_Limit_List_Item>("Study_Info_Limit_List_Item").transform);
		Set_Field(sUI, "sActive", sActive);
		Set_Field(pMsg, "m_sUI", sUI);
		Array asBtn = (Array)Get_Field(sUI, "asBtn");
		for (int i = 0; i < STUDY_INFO_BTNS; ++i)
			((Image)Get_Field(asBtn.GetValue(i), "imgBtn")).gameObject.AddComponent<Button>();
	}
}
