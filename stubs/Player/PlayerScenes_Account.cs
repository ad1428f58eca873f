// Stands in for the prefab contents of the account, profile, option, player and invitation screens
// (part of PlayerScenes): the list rows each screen clones from its row prefab (held as assets,
// outside the screen) carrying the row class the screen looks up on them, the parts of a panel or
// button under the object the screen shows or hides, the preset profile pictures, the gallery's
// thumbnails and the photo frame's image, the push option rows, and the sizes the language picker
// lays its flags out by.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		ACCOUNT_INTER		= "UI/Inter/Prefabs/Inter/";
	const string		ACCOUNT_MSG			= "UI/Inter/Prefabs/Msg/";
	// Preset profile pictures of the picture screen (Inter_Change_ProfileImg.m_sUI.tfBaseImgList).
	const int			ACCOUNT_PROFILE_CNT	= 8;
	// The language picker's lists: the size of their views (the flags are laid out by its width).
	const float			ACCOUNT_LIST_WIDTH	= 600.0f;
	const float			ACCOUNT_LIST_HEIGHT	= 400.0f;
	// Thumbnails of a gallery page (Inter_Gallery_list.m_sUI.tfPhtoList).
	const int			ACCOUNT_GALLERY_CNT	= 10;
	// Friend LV reward tiers of the invitation screen (Inter_Invite_Friend.m_sUI.asLVReward).
	const int			ACCOUNT_FRIEND_LV_TIERS	= 2;

	static partial void Prefabs_Account()
	{
		// 1: the guest and linked panels hold their parts under the object the screen shows or
		// hides; the linked game accounts.
		s_dicPrefab[ACCOUNT_INTER + "Inter_Account_Info"] = objPrefab =>
		{
			Inter_Account pScreen = objPrefab.GetComponent<Inter_Account>();
			Account_Nest(Get_Path<object>(pScreen, "m_sUI.sNone"));
			Account_Nest(Get_Path<object>(pScreen, "m_sUI.sAccount"));
		};
		Add_Row<Msg_AccountList_Item>(ACCOUNT_MSG + "Msg_AccountList", "m_sUI.rtfPrefab");

		// 38: the preset pictures (each shows its picture in child 0); the language and nation
		// flags in their grids.
		s_dicPrefab[ACCOUNT_INTER + "Inter_Change_ProfileImg"] = objPrefab =>
		{
			Transform tfList = Get_Path<Transform>(objPrefab.GetComponent<Inter_Change_ProfileImg>(), "m_sUI.tfBaseImgList");
			for (int i = 0; i < ACCOUNT_PROFILE_CNT; ++i)
				New_AssetChild<Image>(New_AssetChild<Image>(tfList.gameObject, "Profile_" + i), "Img");
		};
		// The gallery's thumbnails; the photo screen's frame shows its mask, its price is a button.
		s_dicPrefab[ACCOUNT_INTER + "Inter_Gallery_list"] = objPrefab =>
		{
			Transform tfList = Get_Path<Transform>(objPrefab.GetComponent<Inter_Gallery_list>(), "m_sUI.tfPhtoList");
			for (int i = 0; i < ACCOUNT_GALLERY_CNT; ++i)
				New_AssetChild<Image>(tfList.gameObject, "Photo_" + i);
		};
		s_dicPrefab[ACCOUNT_INTER + "Inter_MakeProfile_Img"] = objPrefab =>
		{
			Inter_MakeProfile_Img pScreen = objPrefab.GetComponent<Inter_MakeProfile_Img>();
			Get_Path<RectTransform>(pScreen, "m_sUI.rtfArea").gameObject.AddComponent<Image>();
			Get_Path<Image>(pScreen, "m_sUI.imgBg").gameObject.AddComponent<Button>();
		};
		Add_Row<Nation_Flag_List_Item>(ACCOUNT_MSG + "Msg_Select_Language", "m_rtfPrefab");
		s_dicPrefab[ACCOUNT_MSG + "Msg_Select_Language"] += objPrefab =>
		{
			Msg_Select_Language pMsg = objPrefab.GetComponent<Msg_Select_Language>();
			foreach (string strList in new string[] { "m_sUI.sLanguage", "m_sUI.sNation" })
			{
				Get_Path<RectTransform>(pMsg, strList + ".rtfList").gameObject.AddComponent<GridLayoutGroup>();
				Get_Path<ScrollRect>(pMsg, strList + ".pScroll").GetComponent<RectTransform>().sizeDelta = new Vector2(ACCOUNT_LIST_WIDTH, ACCOUNT_LIST_HEIGHT);
			}
		};

		// 39: one row per push setting.
		s_dicArraySize["Inter_PushOption.m_asUI"] = (int)EPush.END_OPTION;

		// 40: the search's player and alliance rows, the blocked players.
		s_dicPrefab[ACCOUNT_INTER + "Inter_SearchUser"] = objPrefab => Set_Field(objPrefab.GetComponent<Inter_SearchUser>(), "m_artfPrefab",
			new RectTransform[] { (RectTransform)New_Asset<UserList_Item>("UserList_Item").transform, (RectTransform)New_Asset<GuildList_Item>("GuildList_Item").transform });
		Add_Row<BlockUserList_Item>(ACCOUNT_INTER + "Inter_BlockUserList", "m_rtfPrefab");
		// A player's details: the block and unblock labels under the button the screen shows.
		s_dicPrefab[ACCOUNT_INTER + "Inter_UserDetailInfo"] = objPrefab =>
		{
			Inter_User_DetailInfo pScreen = objPrefab.GetComponent<Inter_User_DetailInfo>();
			GameObject[] aobjBlock = Get_Path<GameObject[]>(pScreen, "m_sUI.objBlockBtn");
			Get_Path<Text>(pScreen, "m_sUI.txtBtnBlock").transform.SetParent(aobjBlock[0].transform);
			Get_Path<Text>(pScreen, "m_sUI.txtBtnBlockCancel").transform.SetParent(aobjBlock[1].transform);
		};

		// 42: the friend LV reward tiers (InviteReward_1 has a row each), the invited friends.
		s_dicArraySize["SUI.asLVReward"] = ACCOUNT_FRIEND_LV_TIERS;
		Add_Row<Invite_FriendList_Item>(ACCOUNT_MSG + "Msg_Invite_FriendList", "m_rtfPrefab");
	}

	// The parts of a panel (a struct with objActive) moved under its objActive.
	static void Account_Nest(object pPanel)
	{
		Transform tfActive = ((GameObject)Get_Field(pPanel, "objActive")).transform;
		foreach (FieldInfo pField in pPanel.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			Component pPart = pField.GetValue(pPanel) as Component;
			if (pPart != null)
				pPart.transform.SetParent(tfActive);
		}
	}
}
