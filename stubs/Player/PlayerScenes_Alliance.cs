// Stands in for the alliance screens' prefab contents (part of PlayerScenes): the list rows each
// screen clones from its row prefab carry the row class the screen looks up on them, and buttons
// whose Button or Image the code takes from the same object carry both.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		ALLIANCE_INTER	= "UI/Inter/Prefabs/Inter/";
	const string		ALLIANCE_MSG	= "UI/Inter/Prefabs/Msg/";
	// The model of the guild's main building (b_<picture>, the picture number of building 30 in
	// BuildData).
	static readonly string ALLIANCE_MAIN_BUILD = "3D/World/Guild/b_" + (int)EBuildName.WORLD_GUILD_MAIN;

	static partial void Prefabs_Alliance()
	{
		// 24: guild lists; another guild's member list.
		Alliance_Row<GuildList_Item>(ALLIANCE_INTER + "Inter_JoinGuild", "m_rtfPrefab");
		Alliance_Row<GuildList_Item>(ALLIANCE_INTER + "Inter_SearchGuild", "m_sUI.rtfPrefab");
		Alliance_Row<GuildMemberList_Item>(ALLIANCE_INTER + "Inter_GuildMemberInfo", "m_rtfPrefab");

		// 25: member lists (the manage button's label is its child 0), invite and join request
		// lists (the invite button greys its own Image), the member and grade popups (their button
		// pictures carry the Button the code switches).
		Alliance_Row<My_Guild_Member_List_Item>(ALLIANCE_INTER + "Inter_My_GuildMemberInfo", "m_rtfPrefab",
			pRow => New_AssetChild<Text>(Alliance_Get<GameObject>(pRow, "m_sUI.objBtn"), "Label"));
		Alliance_Row<Invite_UserList_Item>(ALLIANCE_INTER + "Inter_Guild_Invite", "m_rtfPrefab",
			pRow => Alliance_Get<Button>(pRow, "m_sUI.btnInvite").gameObject.AddComponent<Image>());
		Alliance_Row<Guild_Application_List_Item>(ALLIANCE_INTER + "Inter_Guild_Join_List", "m_rtfPrefab");
		Alliance_AddPrefab(ALLIANCE_MSG + "Msg_Guild_Member_Manage", objPrefab =>
		{
			foreach (Image pImg in Alliance_Get<Image[]>(objPrefab.GetComponent<MonoBehaviour>(), "m_sUI.aimgBtnBG"))
				pImg.gameObject.AddComponent<Button>();
		});
		Alliance_AddPrefab(ALLIANCE_MSG + "Msg_Guild_Grade_Manage", objPrefab =>
		{
			foreach (object pGrade in Alliance_Get<Array>(objPrefab.GetComponent<MonoBehaviour>(), "m_sUI.asGrade"))
				Alliance_Get<Image>(pGrade, "imgBtnBG").gameObject.AddComponent<Button>();
		});

		// 26: help requests.
		Alliance_Row<Guild_Help_List_Item>(ALLIANCE_INTER + "Inter_Guild_Help", "m_rtfPrefab");

		// 27: research donations.
		Alliance_Row<Guild_Study_List_Item>(ALLIANCE_INTER + "Inter_Guild_StudyList", "m_rtfPrefab");

		// 28: the buildings tab (EType.BUILD) of the guild building screen; the model of the guild's
		// main building placed on the world map (WorldMap_Object.Load_Guild_Build_Obj, b_<picture>).
		Alliance_Row<Guild_Build_Main_List_Item>(ALLIANCE_INTER + "Inter_Guild_Build", "m_asList[0].rtfPrefab");
		s_dicPrefabType[ALLIANCE_MAIN_BUILD] = typeof(WorldObj_Guild);
		Alliance_AddPrefab(ALLIANCE_MAIN_BUILD, objPrefab =>
		{
			// The building's mesh (child 0 of m_tfBuild) draws the flag with materials 1 and 2; the
			// area under it pulses with its own sprite.
			WorldObj_Guild pBuild = objPrefab.GetComponent<WorldObj_Guild>();
			GameObject objMesh = New_AssetChild<SkinnedMeshRenderer>(Alliance_Get<Transform>(pBuild, "m_tfBuild").gameObject, "Mesh");
			objMesh.GetComponent<SkinnedMeshRenderer>().materials = new Material[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
			GameObject objArea = Alliance_Get<GameObject>(pBuild, "m_objArea");
			objArea.AddComponent<SpriteRenderer>().material = new Material((Shader)null);
			Add<Area_Block_Ani>(objArea);
		});

		// 29: the shop (the buy button greys its own Image), the donation rank.
		Alliance_Row<Guild_Shop_List_Item>(ALLIANCE_INTER + "Inter_Guild_Shop", "m_rtfPrefab",
			pRow => Alliance_Get<Button>(pRow, "m_sUI.btnBuy").gameObject.AddComponent<Image>());
		Alliance_Row<Guild_Give_Rank_List_Item>(ALLIANCE_INTER + "Inter_Guild_Give_Rank", "m_sUI.sList.rtfPrefab");

		// 30: the war list and the war's two sides (their lists lay their slots out in a grid); a
		// player's troops line shows its text on the object itself, or one slot per troop
		// (Guild_War_User_List_Item.SUser.asTroop).
		Alliance_Row<Guild_War_List_Item>(ALLIANCE_INTER + "Inter_Guild_War", "m_sUI.rtfPrefab", pRow =>
		{
			foreach (object pSide in Alliance_Get<Array>(pRow, "m_sUI.asUser"))
				Add<Text>(Alliance_Get<GameObject[]>(pSide, "sUser.aObjTroopActive")[0]);
		});
		s_dicArraySize["SUser.asTroop"] = SDEF.TROOP_ARMY_MAX;
		Alliance_Row<Guild_War_User_List_Item>(ALLIANCE_INTER + "Inter_Guild_War_DetatilInfo", "m_sUI.rtfPrefab",
			pRow => Add<Text>(Alliance_Get<GameObject[]>(pRow, "m_sUI.sUser.aObjTroopActive")[0]));
		Alliance_AddPrefab(ALLIANCE_INTER + "Inter_Guild_War_DetatilInfo", objPrefab =>
		{
			foreach (string strList in new string[] { "m_sUI.sAtkList.rtfList", "m_sUI.sDefList.rtfList" })
				Alliance_Get<RectTransform>(objPrefab.GetComponent<MonoBehaviour>(), strList).gameObject.AddComponent<GridLayoutGroup>();
		});
	}

	// The row prefab at strField (a field path of the screen's class, e.g. "m_sUI.rtfPrefab"): a
	// prefab of its own (outside the screen, as rows are not found among the screen's objects)
	// carrying component TRow, filled, with the parts fnParts adds.
	static void Alliance_Row<TRow>(string strPrefab, string strField, Action<TRow> fnParts = null) where TRow : Component
	{
		Alliance_AddPrefab(strPrefab, objPrefab =>
		{
			TRow pRow = New_Asset<TRow>(typeof(TRow).Name);
			if (fnParts != null)
				fnParts(pRow);
			Alliance_SetPath(objPrefab.GetComponent<MonoBehaviour>(), strField.Split('.'), 0, pRow.gameObject);
		});
	}

	// Several parts of one prefab: each action runs in turn.
	static void Alliance_AddPrefab(string strPrefab, Action<GameObject> fnAdd)
	{
		Action<GameObject> fnOld;
		s_dicPrefab[strPrefab] = s_dicPrefab.TryGetValue(strPrefab, out fnOld) ? fnOld + fnAdd : fnAdd;
	}

	// The value at a field path ("m_sUI.objBtn") below pTarget.
	static T Alliance_Get<T>(object pTarget, string strField)
	{
		foreach (string strName in strField.Split('.'))
			pTarget = Get_Field(pTarget, strName);
		return (T)pTarget;
	}

	// Sets the field at astrPath[nAt..] ("m_sUI.rtfPrefab", "m_asList[0].rtfPrefab") below pTarget
	// to obj (or its transform), writing structs back on the way; the blank object the field held
	// goes.
	static void Alliance_SetPath(object pTarget, string[] astrPath, int nAt, GameObject obj)
	{
		string strName = astrPath[nAt];
		int nIndex = -1;
		if (strName.EndsWith("]"))
		{
			int nBracket = strName.IndexOf('[');
			nIndex = int.Parse(strName.Substring(nBracket + 1, strName.Length - nBracket - 2));
			strName = strName.Substring(0, nBracket);
		}
		FieldInfo pField = Find_Field(pTarget.GetType(), strName);
		object pCur = pField.GetValue(pTarget);
		if (nAt + 1 < astrPath.Length)
		{
			object pPart = nIndex < 0 ? pCur : ((Array)pCur).GetValue(nIndex);
			Alliance_SetPath(pPart, astrPath, nAt + 1, obj);
			if (nIndex < 0)
				pField.SetValue(pTarget, pPart);
			else
				((Array)pCur).SetValue(pPart, nIndex);
			return;
		}
		Component pOld = pCur as Component;
		if (pOld != null)
			UnityEngine.Object.DestroyImmediate(pOld.gameObject, true);
		pField.SetValue(pTarget, pField.FieldType == typeof(GameObject) ? (object)obj : obj.transform);
	}
}
