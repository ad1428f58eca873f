// Stands in for the alliance screens' prefab contents (part of PlayerScenes): the list rows each
// screen clones from its row prefab carry the row class the screen looks up on them, and buttons
// whose Button or Image the code takes from the same object carry both.
using System;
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
		Add_Row<GuildList_Item>(ALLIANCE_INTER + "Inter_JoinGuild", "m_rtfPrefab");
		Add_Row<GuildList_Item>(ALLIANCE_INTER + "Inter_SearchGuild", "m_sUI.rtfPrefab");
		Add_Row<GuildMemberList_Item>(ALLIANCE_INTER + "Inter_GuildMemberInfo", "m_rtfPrefab");

		// 25: member lists (the manage button's label is its child 0), invite and join request
		// lists (the invite button greys its own Image), the member and grade popups (their button
		// pictures carry the Button the code switches).
		Add_Row<My_Guild_Member_List_Item>(ALLIANCE_INTER + "Inter_My_GuildMemberInfo", "m_rtfPrefab",
			pRow => New_AssetChild<Text>(Get_Path<GameObject>(pRow, "m_sUI.objBtn"), "Label"));
		Add_Row<Invite_UserList_Item>(ALLIANCE_INTER + "Inter_Guild_Invite", "m_rtfPrefab",
			pRow => Get_Path<Button>(pRow, "m_sUI.btnInvite").gameObject.AddComponent<Image>());
		Add_Row<Guild_Application_List_Item>(ALLIANCE_INTER + "Inter_Guild_Join_List", "m_rtfPrefab");
		Add_Prefab(ALLIANCE_MSG + "Msg_Guild_Member_Manage", objPrefab =>
		{
			foreach (Image pImg in Get_Path<Image[]>(objPrefab.GetComponent<MonoBehaviour>(), "m_sUI.aimgBtnBG"))
				pImg.gameObject.AddComponent<Button>();
		});
		Add_Prefab(ALLIANCE_MSG + "Msg_Guild_Grade_Manage", objPrefab =>
		{
			foreach (object pGrade in Get_Path<Array>(objPrefab.GetComponent<MonoBehaviour>(), "m_sUI.asGrade"))
				Get_Path<Image>(pGrade, "imgBtnBG").gameObject.AddComponent<Button>();
		});

		// 26: help requests.
		Add_Row<Guild_Help_List_Item>(ALLIANCE_INTER + "Inter_Guild_Help", "m_rtfPrefab");

		// 27: research donations (the donate buttons grey their own Image).
		Add_Row<Guild_Study_List_Item>(ALLIANCE_INTER + "Inter_Guild_StudyList", "m_rtfPrefab", pRow =>
		{
			Get_Path<Button>(pRow, "m_sUI.sResBtn.btnObj").gameObject.AddComponent<Image>();
			Get_Path<Button>(pRow, "m_sUI.sCashBtn.btnObj").gameObject.AddComponent<Image>();
		});

		// 28: the buildings tab (EType.BUILD) of the guild building screen; the model of the guild's
		// main building placed on the world map (WorldMap_Object.Load_Guild_Build_Obj, b_<picture>).
		Add_Row<Guild_Build_Main_List_Item>(ALLIANCE_INTER + "Inter_Guild_Build", "m_asList[0].rtfPrefab");
		s_dicPrefabType[ALLIANCE_MAIN_BUILD] = typeof(WorldObj_Guild);
		Add_Prefab(ALLIANCE_MAIN_BUILD, objPrefab =>
		{
			// The building's mesh (child 0 of m_tfBuild) draws the flag with materials 1 and 2; the
			// area under it pulses with its own sprite.
			WorldObj_Guild pBuild = objPrefab.GetComponent<WorldObj_Guild>();
			GameObject objMesh = New_AssetChild<SkinnedMeshRenderer>(Get_Path<Transform>(pBuild, "m_tfBuild").gameObject, "Mesh");
			objMesh.GetComponent<SkinnedMeshRenderer>().materials = new Material[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
			GameObject objArea = Get_Path<GameObject>(pBuild, "m_objArea");
			objArea.AddComponent<SpriteRenderer>().material = new Material((Shader)null);
			Add<Area_Block_Ani>(objArea);
		});

		// The info screen of a placed building (the repair buttons grey their own Image).
		Add_Prefab(ALLIANCE_INTER + "Inter_World_Build_Info_Guild", objPrefab =>
		{
			foreach (object pBtn in Get_Path<Array>(objPrefab.GetComponent<MonoBehaviour>(), "m_sUI.sBtnUI"))
				Get_Path<Button>(pBtn, "btn").gameObject.AddComponent<Image>();
		});

		// 29: the shop (the buy button greys its own Image), the donation rank, the records and the
		// relations.
		Add_Row<Guild_Shop_List_Item>(ALLIANCE_INTER + "Inter_Guild_Shop", "m_rtfPrefab",
			pRow => Get_Path<Button>(pRow, "m_sUI.btnBuy").gameObject.AddComponent<Image>());
		Add_Row<Guild_Give_Rank_List_Item>(ALLIANCE_INTER + "Inter_Guild_Give_Rank", "m_sUI.sList.rtfPrefab");
		Add_Row<Guild_History_List_Item>(ALLIANCE_INTER + "Inter_Guild_History", "m_sUI.rtfPrefab");
		Add_Row<Tax_History_List_Item>(ALLIANCE_INTER + "Inter_Tax_History", "m_rtfPrefab");
		Add_Row<Guild_Friendship_State_List_Item>(ALLIANCE_INTER + "Inter_Guild_Friendship_State", "m_sList.rtfPrefab");

		// 30: the war list and the war's two sides (their lists lay their slots out in a grid); a
		// player's troops line shows its text on the object itself, or one slot per troop
		// (Guild_War_User_List_Item.SUser.asTroop).
		Add_Row<Guild_War_List_Item>(ALLIANCE_INTER + "Inter_Guild_War", "m_sUI.rtfPrefab", pRow =>
		{
			foreach (object pSide in Get_Path<Array>(pRow, "m_sUI.asUser"))
				Add<Text>(Get_Path<GameObject[]>(pSide, "sUser.aObjTroopActive")[0]);
		});
		s_dicArraySize["SUser.asTroop"] = SDEF.TROOP_ARMY_MAX;
		Add_Row<Guild_War_User_List_Item>(ALLIANCE_INTER + "Inter_Guild_War_DetatilInfo", "m_sUI.rtfPrefab",
			pRow => Add<Text>(Get_Path<GameObject[]>(pRow, "m_sUI.sUser.aObjTroopActive")[0]));
		Add_Prefab(ALLIANCE_INTER + "Inter_Guild_War_DetatilInfo", objPrefab =>
		{
			foreach (string strList in new string[] { "m_sUI.sAtkList.rtfList", "m_sUI.sDefList.rtfList" })
				Get_Path<RectTransform>(objPrefab.GetComponent<MonoBehaviour>(), strList).gameObject.AddComponent<GridLayoutGroup>();
		});
	}
}
