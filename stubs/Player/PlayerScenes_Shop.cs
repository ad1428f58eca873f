// Stands in for the prefab contents of the bag, shop, package, port shop, VIP, buff (and the city
// HUD's buff icons) and daily reward screens (part of PlayerScenes): the list rows each screen
// clones from its row prefab (prefabs of their own, so that only the clones are found on the
// screen), the buttons the code reaches through an image, the grid layouts it sizes, and the paged
// scrolls' content.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		SHOP_INTER		= "UI/Inter/Prefabs/Inter/";
	const string		SHOP_MSG		= "UI/Inter/Prefabs/Msg/";

	static partial void Prefabs_Shop()
	{
		Add_Row<ItemList_Item>(SHOP_INTER + "Inter_Bag", "m_rtfItemPrefab", Shop_ItemRow);
		Add_Row<ItemList_Item>(SHOP_INTER + "Inter_ItemList", "m_rtfPrefab", Shop_ItemRow);
		Add_Prefab(SHOP_MSG + "Msg_Item_Use", objPrefab =>
		{
			Shop_Nest(objPrefab.GetComponent<Msg_ItemUse>(), "m_sUI.sNormal");
			Shop_Nest(objPrefab.GetComponent<Msg_ItemUse>(), "m_sUI.sSelectCnt");
		});

		Add_Row<Cash_ItemList_Item>(SHOP_INTER + "Inter_Cash_ItemList", "m_rtfItemPrefab");
		Add_Row<PackItem_30Day_Info>(SHOP_INTER + "Inter_Cash_ItemList", "m_rtf30DayPackPrefab");
		Add_Row<GridLayoutGroup>(SHOP_INTER + "Inter_Cash_ItemList", "m_sPackage.rtfItemGroupPrefab");
		Add_Row<Pack_Item_Info_2>(SHOP_INTER + "Inter_Cash_ItemList", "m_sPackage.rtfPrefab");
		Add_Prefab(SHOP_INTER + "Inter_Cash_ItemList", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_Cash_ItemList>();
			Shop_PagedScroll(Get_Path<IdxScrollMoveEvent>(pScreen, "m_sPackage.pScrollEvent"),
				Get_Path<RectTransform>(pScreen, "m_sPackage.rtfList"), Get_Path<RectTransform>(pScreen, "m_sPackage.rtfItemGroupPrefab"));
		});

		Add_Row<Msg_ItemPack_Item_List>(SHOP_MSG + "Msg_ItemPack_List", "m_rtfListPrefab", pCard =>
		{
			Set_Path(pCard, "m_rtfListPrefab", New_Asset<ItemPack_List_Item>("ItemPack_List_Item").transform);
			// The cash price sits on its button (GetComponentInParent<Image> / <Button>).
			Text pPrice = Get_Path<Text[]>(pCard, "m_sUI.sCashBtn.atxtPrice")[1];
			GameObject objBtn = New_AssetChild<Image>(pCard.gameObject, "CashBtn");
			Add<Button>(objBtn);
			pPrice.transform.SetParent(objBtn.transform);
		});

		Add_Row<Port_Shop_List_Item>(SHOP_INTER + "Inter_Port_Shop", "m_rtfPrefab", pRow =>
		{
			Add<Image>(Get_Path<Button>(pRow, "m_sUI.btnBuy").gameObject);
		});
		Add_Prefab(SHOP_INTER + "Inter_Port_Shop", objPrefab =>
		{
			Add<GridLayoutGroup>(Get_Path<RectTransform>(objPrefab.GetComponent<Inter_Port_Shop>(), "m_rtfList").gameObject);
		});

		Add_Row<VipSkillInfo>(SHOP_INTER + "Inter_VipState", "m_rtfPrefab", pInfo =>
		{
			Add<ScrollRect>(pInfo.gameObject);
			Set_Path(pInfo, "m_rtfPrefab", New_Asset<VipSkillList_Item>("VipSkillList_Item").transform);
		});
		Add_Prefab(SHOP_INTER + "Inter_VipState", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_VipState>();
			Add<Text>(Get_Path<GameObject>(pScreen, "m_sUI.sState.objActiveBtn"));
			Shop_PagedScroll(Get_Path<IdxScrollMoveEvent>(pScreen, "m_pScroll"),
				Get_Path<RectTransform>(pScreen, "m_rtfList"), Get_Path<RectTransform>(pScreen, "m_rtfListOneSize"));
		});

		Add_Row<BuffList_Item>(SHOP_INTER + "Inter_BuffList", "m_rtfPrefab");
		// The city HUD's icons of the buffs running (Inter_Sub_Base_Domestic.Set_BuffList).
		Add_Prefab(SHOP_INTER + "Inter_BaseInter", objPrefab =>
		{
			GameObject[] aobjSub = Get_Path<GameObject[]>(objPrefab.GetComponent<Inter_Base>(), "m_aobjSubInter");
			Set_Row<BuffList_Small_Item>(aobjSub[(int)EMainState.PLAY].GetComponent<Inter_Sub_Base_Domestic>(), "m_sBuffListUi.rtfPrefab");
		});

		Add_Prefab(SHOP_MSG + "Msg_DayJoinReward", objPrefab =>
		{
			Add<Button>(Get_Path<Image>(objPrefab.GetComponent<Msg_DayJoinReward>(), "m_sUI.sBtn.imgBg").gameObject);
		});

		Add_Row<ItemPack_30Day_Info_ListItem>(SHOP_MSG + "Msg_ItemPack_30Day_Info", "m_sUI.sList.rtfPrefab");
		Add_Prefab(SHOP_MSG + "Msg_ItemPack_30Day_Info", objPrefab =>
		{
			object pPopup = objPrefab.GetComponent<Msg_ItemPack_30Day_Info>();
			Add<GridLayoutGroup>(Get_Path<RectTransform>(pPopup, "m_sUI.sList.rtfList").gameObject);
			Add<Button>(Get_Path<Image>(pPopup, "m_sUI.sBtn.imgBg").gameObject);
		});
	}

	// The bag/shop row: its use and buy buttons are Buttons on their images, and each panel's parts
	// sit in the panel.
	static void Shop_ItemRow(ItemList_Item pRow)
	{
		foreach (string strPanel in new string[] { "m_sBagUI", "m_sShopUI" })
		{
			Add<Button>(Get_Path<Image>(pRow, strPanel + ".imgBtn").gameObject);
			Shop_Nest(pRow, strPanel);
		}
	}

	// The parts of a panel (a struct with objActive) sit in the panel, so only a shown panel's
	// texts show.
	static void Shop_Nest(object pOwner, string strPanel)
	{
		object pPanel = Get_Path<object>(pOwner, strPanel);
		Transform tfPanel = Get_Path<GameObject>(pPanel, "objActive").transform;
		foreach (FieldInfo pField in pPanel.GetType().GetFields())
		{
			Component pPart = pField.GetValue(pPanel) as Component;
			if (pPart != null)
				pPart.transform.SetParent(tfPanel);
		}
	}

	// A paged scroll (IdxScrollMoveEvent) moves the screen's list, one cell of rtfOneSize a page.
	static void Shop_PagedScroll(IdxScrollMoveEvent pScroll, RectTransform rtfList, RectTransform rtfOneSize)
	{
		Get_Path<ScrollRect>(pScroll, "m_pScroll").content = rtfList;
		Set_Path(pScroll, "m_rtfOneSize", rtfOneSize);
	}
}
