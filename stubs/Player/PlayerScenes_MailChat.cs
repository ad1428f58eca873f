// Stands in for the prefab contents of the mail and chat screens (jobs 22 Mail, 23 Chat): the row
// prefabs each screen clones (held as assets, outside the scene, as a prefab's row template is)
// with the parts the rows look up by component or child, and the panels whose parts sit under the
// object the code shows or hides.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	static partial void Prefabs_MailChat()
	{
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Post_List"]					= MailChat_PostList;
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Post_Detail_Info_Msg"]		= MailChat_DetailMsg;
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Post_Detail_Info_Guild"]		= MailChat_DetailGuild;
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Post_Detail_Info_War"]		= MailChat_DetailWar;
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Post_Detail_Info_Scout"]		= MailChat_DetailScout;
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Post_Detail_Info_AI"]			= MailChat_DetailAI;
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Chatting"]					= MailChat_Chatting;
		s_dicPrefab["UI/Inter/Prefabs/Inter/Inter_Post_Chatting"]				= MailChat_PostChatting;
		s_dicPrefab["UI/Inter/Prefabs/Msg/Msg_ChatRoom_Invite"]					= MailChat_ChatRoomInvite;
		// The list of items gained (mail attachments); other jobs show it too.
		if (!s_dicPrefab.ContainsKey("UI/Inter/Prefabs/Msg/Msg_Item_List"))
			s_dicPrefab["UI/Inter/Prefabs/Msg/Msg_Item_List"]					= MailChat_ItemList;
	}

	// The mailbox's row: the chat and the other layout each under the object Set_UI turns on,
	// icon 0 clipping the profile picture with a Mask.
	static void MailChat_PostList(GameObject objPrefab)
	{
		Post_List_Item pRow = New_Asset<Post_List_Item>("Post_List_Item");
		foreach (string strPart in new string[] { "m_sUI.sChat", "m_sUI.sEtc" })
		{
			MailChat_NestPanel(pRow, strPart);
			Get_Path<Image[]>(pRow, strPart + ".aimgIcon")[0].gameObject.AddComponent<Mask>();
		}
		Set_Field(objPrefab.GetComponent<Inter_Post_List>(), "m_rtfPrefab", pRow.transform);
	}

	// A system mail: the message and the item panel, the item rows, the claim button (slot 2).
	static void MailChat_DetailMsg(GameObject objPrefab)
	{
		Inter_Post_Detail_Info_Msg pScreen = objPrefab.GetComponent<Inter_Post_Detail_Info_Msg>();
		MailChat_NestPanel(pScreen, "m_sUI.sMsg");
		MailChat_NestPanel(pScreen, "m_sUI.sItem");
		Set_Field(pScreen, "m_rtfItemPrefab", MailChat_NewItemRow());
		foreach (object sBtn in Get_Path<Array>(pScreen, "m_sUI.asBtn"))
			Get_Path<Image>(sBtn, "imgBg").gameObject.AddComponent<Button>();
	}

	// A guild mail: as the system mail; an invitation's two buttons carry their label as child 0.
	static void MailChat_DetailGuild(GameObject objPrefab)
	{
		Inter_Post_Detail_Info_Guild pScreen = objPrefab.GetComponent<Inter_Post_Detail_Info_Guild>();
		foreach (GameObject objBtn in Get_Path<GameObject[]>(pScreen, "m_sUI.sMsg.aobjBtn"))
			New_AssetChild<Text>(objBtn, "txtLabel");
		MailChat_NestPanel(pScreen, "m_sUI.sMsg");
		MailChat_NestPanel(pScreen, "m_sUI.sItem");
		Set_Field(pScreen, "m_rtfItemPrefab", MailChat_NewItemRow());
		Get_Path<Image>(pScreen, "m_sUI.sItem.imgBtnBg").gameObject.AddComponent<Button>();
	}

	// A war report: the plunder (item rows), defence and battle sections.
	static void MailChat_DetailWar(GameObject objPrefab)
	{
		Inter_Post_Detail_Info_War pScreen = objPrefab.GetComponent<Inter_Post_Detail_Info_War>();
		Post_Detail_Info_War_Res_ListItem pPlunder = New_Asset<Post_Detail_Info_War_Res_ListItem>("Post_Detail_Info_War_Res_ListItem");
		Set_Field(pPlunder, "m_rtfPrefab", MailChat_NewItemRow());
		Set_Path(pScreen, "m_sUI.rtfPlunderPrefab", pPlunder.transform);
		Set_Path(pScreen, "m_sUI.rtfDefPrefab", New_Asset<Post_Detail_Info_War_Def_ListItem>("Post_Detail_Info_War_Def_ListItem").transform);
		Post_Detail_Info_War_Vs_ListItem pVs = New_Asset<Post_Detail_Info_War_Vs_ListItem>("Post_Detail_Info_War_Vs_ListItem");
		Get_Path<GameObject>(pVs, "m_sUI.objVsBtn").AddComponent<Image>();
		Set_Path(pScreen, "m_sUI.rtfWarPrefab", pVs.transform);
	}

	// A scout report: the resource section (scout LV 1 shows no more), whose item rows hold their
	// icon's pictures.
	static void MailChat_DetailScout(GameObject objPrefab)
	{
		Inter_Post_Detail_Info_Scout pScreen = objPrefab.GetComponent<Inter_Post_Detail_Info_Scout>();
		Post_Detail_Info_Scout_Res_ListItem pRes = New_Asset<Post_Detail_Info_Scout_Res_ListItem>("Post_Detail_Info_Scout_Res_ListItem");
		foreach (string strList in new string[] { "m_sUI.apRes", "m_sUI.apStandRes" })
		{
			foreach (Post_Detail_Info_List_Item pItem in Get_Path<Post_Detail_Info_List_Item[]>(pRes, strList))
				EngineLoop.FillFields(Get_Path<IconImg>(pItem, "m_sUI.pIcon"));
		}
		Set_Path(pScreen, "m_sUI.rtfResPrefab", pRes.transform);
	}

	// An AI battle report: the title of a fight (0) or an exploration (1), and the corps section.
	static void MailChat_DetailAI(GameObject objPrefab)
	{
		Inter_Post_Detail_Info_AI pScreen = objPrefab.GetComponent<Inter_Post_Detail_Info_AI>();
		RectTransform[] artfTitle = Get_Path<RectTransform[]>(pScreen, "m_sUI.artfTitlePrefab");
		artfTitle[0] = (RectTransform)New_Asset<Post_Detail_Info_AI_Normal_Title_ListItem>("Post_Detail_Info_AI_Normal_Title_ListItem").transform;
		artfTitle[1] = (RectTransform)New_Asset<Post_Detail_Info_AI_Explore_Title_ListItem>("Post_Detail_Info_AI_Explore_Title_ListItem").transform;
		Set_Path(pScreen, "m_sUI.rtfCorpsPrefab", New_Asset<Post_Detail_Info_AI_Corps_Info_ListItem>("Post_Detail_Info_AI_Corps_Info_ListItem").transform);
	}

	// World and guild chat: the line and day-line rows, the scroll view over the list.
	static void MailChat_Chatting(GameObject objPrefab)
	{
		Inter_Chatting pScreen = objPrefab.GetComponent<Inter_Chatting>();
		Set_Field(pScreen, "m_rtfPrefab", New_Asset<ChatList_Item>("ChatList_Item").transform);
		Set_Field(pScreen, "m_rtfDayLine", New_Asset<ChatDayLine_Item>("ChatDayLine_Item").transform);
		((RectTransform)Get_Field(pScreen, "m_rtfMask")).gameObject.AddComponent<ScrollRect>();
	}

	// A group chat room: the line and day-line rows.
	static void MailChat_PostChatting(GameObject objPrefab)
	{
		Inter_Post_Chatting pScreen = objPrefab.GetComponent<Inter_Post_Chatting>();
		Set_Field(pScreen, "m_rtfPrefab", New_Asset<Post_ChetList_Item>("Post_ChetList_Item").transform);
		Set_Field(pScreen, "m_rtfDayLine", New_Asset<ChatDayLine_Item>("ChatDayLine_Item").transform);
	}

	// The chat room invitation: one row per guild member.
	static void MailChat_ChatRoomInvite(GameObject objPrefab)
	{
		Set_Field(objPrefab.GetComponent<Msg_ChatRoom_Invite>(), "m_rtfPrefab",
			New_Asset<ChatRoom_Invite_Member_List_Item>("ChatRoom_Invite_Member_List_Item").transform);
	}

	// The popup of items gained: one row per item.
	static void MailChat_ItemList(GameObject objPrefab)
	{
		Set_Path(objPrefab.GetComponent<Msg_Item_List>(), "m_sUI.rtfPrefab", New_Asset<ItemPack_List_Item>("ItemPack_List_Item").transform);
	}

	// The row of an item list (icon, name, value).
	static Transform MailChat_NewItemRow()
	{
		return New_Asset<Post_Detail_Info_List_Item>("Post_Detail_Info_List_Item").transform;
	}

	// Puts the parts of a panel struct (its components and objects, nested structs and arrays
	// included) under the panel's objActive, so that they show and hide with it.
	static void MailChat_NestPanel(object pOwner, string strPanel)
	{
		object sPanel = Get_Path<object>(pOwner, strPanel);
		MailChat_NestParts(sPanel, Get_Path<GameObject>(sPanel, "objActive").transform);
	}

	static void MailChat_NestParts(object pValue, Transform tfPanel)
	{
		if (pValue is Component || pValue is GameObject)
		{
			Transform tf = pValue is Component ? ((Component)pValue).transform : ((GameObject)pValue).transform;
			if (tf != tfPanel)
				tf.SetParent(tfPanel);
		}
		else if (pValue is Array)
		{
			foreach (object pElem in (Array)pValue)
				MailChat_NestParts(pElem, tfPanel);
		}
		else if (pValue != null && pValue.GetType().IsValueType && !pValue.GetType().IsPrimitive && !pValue.GetType().IsEnum)
		{
			foreach (FieldInfo pField in pValue.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				MailChat_NestParts(pField.GetValue(pValue), tfPanel);
		}
	}

	// Kept for the Battle area, which calls it.
	static void MailChat_SetPath(object pTarget, string strPath, object pValue)
	{
		Set_Path(pTarget, strPath, pValue);
	}
}
