// Stands in for the prefab contents of the bag, shop, package, port shop, VIP, buff and daily
// reward screens (part of PlayerScenes): the list rows each screen clones from its row prefab
// (prefabs of their own, so that only the clones are found on the screen), the buttons the code
// reaches through an image, the grid layouts it sizes, the paged scrolls' content, and the port's
// model (its plot opens the port's building menu).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		SHOP_INTER		= "UI/Inter/Prefabs/Inter/";
	const string		SHOP_MSG		= "UI/Inter/Prefabs/Msg/";
	// The port's model (BuildData row = model number), for its plot's building menu.
	const string		SHOP_PORT_MODEL	= "3D/Play/Build/b_21";

	// Set once: the prefab tables outlive EngineLoop.Reset, so their additions are made once.
	static bool			s_bShopAdded;

	static partial void Prefabs_Shop()
	{
		if (s_bShopAdded)
			return;
		s_bShopAdded = true;
		s_dicPrefabType[SHOP_PORT_MODEL] = typeof(Build_Controller);
		Shop_AddPrefab(SHOP_PORT_MODEL, objPrefab => Add<Animator>(objPrefab));

		Shop_Row<ItemList_Item>(SHOP_INTER + "Inter_Bag", "m_rtfItemPrefab", Shop_ItemRow);
		Shop_Row<ItemList_Item>(SHOP_INTER + "Inter_ItemList", "m_rtfPrefab", Shop_ItemRow);
		Shop_AddPrefab(SHOP_MSG + "Msg_Item_Use", objPrefab =>
		{
			Shop_Nest(objPrefab.GetComponent<Msg_ItemUse>(), "m_sUI.sNormal");
			Shop_Nest(objPrefab.GetComponent<Msg_ItemUse>(), "m_sUI.sSelectCnt");
		});

		Shop_Row<Cash_ItemList_Item>(SHOP_INTER + "Inter_Cash_ItemList", "m_rtfItemPrefab");
		Shop_Row<PackItem_30Day_Info>(SHOP_INTER + "Inter_Cash_ItemList", "m_rtf30DayPackPrefab");
		Shop_Row<GridLayoutGroup>(SHOP_INTER + "Inter_Cash_ItemList", "m_sPackage.rtfItemGroupPrefab");
		Shop_Row<Pack_Item_Info_2>(SHOP_INTER + "Inter_Cash_ItemList", "m_sPackage.rtfPrefab");
		Shop_AddPrefab(SHOP_INTER + "Inter_Cash_ItemList", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_Cash_ItemList>();
			Shop_PagedScroll(Shop_Get<IdxScrollMoveEvent>(pScreen, "m_sPackage.pScrollEvent"),
				Shop_Get<RectTransform>(pScreen, "m_sPackage.rtfList"), Shop_Get<RectTransform>(pScreen, "m_sPackage.rtfItemGroupPrefab"));
		});

		Shop_Row<Msg_ItemPack_Item_List>(SHOP_MSG + "Msg_ItemPack_List", "m_rtfListPrefab", pCard =>
		{
			Shop_SetPath(pCard, "m_rtfListPrefab", New_Asset<ItemPack_List_Item>("ItemPack_List_Item").transform);
			// The cash price sits on its button (GetComponentInParent<Image> / <Button>).
			Text pPrice = Shop_Get<Text[]>(pCard, "m_sUI.sCashBtn.atxtPrice")[1];
			GameObject objBtn = New_AssetChild<Image>(pCard.gameObject, "CashBtn");
			Add<Button>(objBtn);
			pPrice.transform.SetParent(objBtn.transform);
		});

		Shop_Row<Port_Shop_List_Item>(SHOP_INTER + "Inter_Port_Shop", "m_rtfPrefab", pRow =>
		{
			Add<Image>(Shop_Get<Button>(pRow, "m_sUI.btnBuy").gameObject);
		});
		Shop_AddPrefab(SHOP_INTER + "Inter_Port_Shop", objPrefab =>
		{
			Add<GridLayoutGroup>(Shop_Get<RectTransform>(objPrefab.GetComponent<Inter_Port_Shop>(), "m_rtfList").gameObject);
		});

		Shop_Row<VipSkillInfo>(SHOP_INTER + "Inter_VipState", "m_rtfPrefab", pInfo =>
		{
			Add<ScrollRect>(pInfo.gameObject);
			Shop_SetPath(pInfo, "m_rtfPrefab", New_Asset<VipSkillList_Item>("VipSkillList_Item").transform);
		});
		Shop_AddPrefab(SHOP_INTER + "Inter_VipState", objPrefab =>
		{
			object pScreen = objPrefab.GetComponent<Inter_VipState>();
			Add<Text>(Shop_Get<GameObject>(pScreen, "m_sUI.sState.objActiveBtn"));
			Shop_PagedScroll(Shop_Get<IdxScrollMoveEvent>(pScreen, "m_pScroll"),
				Shop_Get<RectTransform>(pScreen, "m_rtfList"), Shop_Get<RectTransform>(pScreen, "m_rtfListOneSize"));
		});

		Shop_Row<BuffList_Item>(SHOP_INTER + "Inter_BuffList", "m_rtfPrefab");

		Shop_AddPrefab(SHOP_MSG + "Msg_DayJoinReward", objPrefab =>
		{
			Add<Button>(Shop_Get<Image>(objPrefab.GetComponent<Msg_DayJoinReward>(), "m_sUI.sBtn.imgBg").gameObject);
		});

		Shop_Row<ItemPack_30Day_Info_ListItem>(SHOP_MSG + "Msg_ItemPack_30Day_Info", "m_sUI.sList.rtfPrefab");
		Shop_AddPrefab(SHOP_MSG + "Msg_ItemPack_30Day_Info", objPrefab =>
		{
			object pPopup = objPrefab.GetComponent<Msg_ItemPack_30Day_Info>();
			Add<GridLayoutGroup>(Shop_Get<RectTransform>(pPopup, "m_sUI.sList.rtfList").gameObject);
			Add<Button>(Shop_Get<Image>(pPopup, "m_sUI.sBtn.imgBg").gameObject);
		});
	}

	// The bag/shop row: its use and buy buttons are Buttons on their images, and each panel's parts
	// sit in the panel.
	static void Shop_ItemRow(ItemList_Item pRow)
	{
		foreach (string strPanel in new string[] { "m_sBagUI", "m_sShopUI" })
		{
			Add<Button>(Shop_Get<Image>(pRow, strPanel + ".imgBtn").gameObject);
			Shop_Nest(pRow, strPanel);
		}
	}

	// The parts of a panel (a struct with objActive) sit in the panel, so only a shown panel's
	// texts show.
	static void Shop_Nest(object pOwner, string strPanel)
	{
		object pPanel = Shop_Get<object>(pOwner, strPanel);
		Transform tfPanel = Shop_Get<GameObject>(pPanel, "objActive").transform;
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
		Shop_Get<ScrollRect>(pScroll, "m_pScroll").content = rtfList;
		Shop_SetPath(pScroll, "m_rtfOneSize", rtfOneSize);
	}

	// The row prefab at strField (a field path of the prefab's screen class): a prefab of its own
	// carrying component TRow, filled, then completed by fnRow.
	static void Shop_Row<TRow>(string strPrefab, string strField, Action<TRow> fnRow = null) where TRow : Component
	{
		Shop_AddPrefab(strPrefab, objPrefab =>
		{
			TRow pRow = New_Asset<TRow>(typeof(TRow).Name);
			if (fnRow != null)
				fnRow(pRow);
			object pScreen = objPrefab.GetComponent<MonoBehaviour>();
			Component pOld = Shop_Get<Component>(pScreen, strField);
			if (pOld != null)
				UnityEngine.Object.DestroyImmediate(pOld.gameObject, true);
			Shop_SetPath(pScreen, strField, pRow.transform);
		});
	}

	// Several parts of one prefab: each action runs in turn.
	static void Shop_AddPrefab(string strPrefab, Action<GameObject> fnAdd)
	{
		Action<GameObject> fnOld;
		s_dicPrefab[strPrefab] = s_dicPrefab.TryGetValue(strPrefab, out fnOld) ? fnOld + fnAdd : fnAdd;
	}

	// The value at a field path ("m_sUI.sBtn.imgBg") below pTarget.
	static T Shop_Get<T>(object pTarget, string strPath)
	{
		foreach (string strField in strPath.Split('.'))
			pTarget = Find_Field(pTarget.GetType(), strField).GetValue(pTarget);
		return (T)pTarget;
	}

	// Sets the field at a field path below pTarget, writing the structs on the way back.
	static void Shop_SetPath(object pTarget, string strPath, object pValue)
	{
		int nDot = strPath.IndexOf('.');
		FieldInfo pField = Find_Field(pTarget.GetType(), nDot < 0 ? strPath : strPath.Substring(0, nDot));
		if (nDot < 0)
		{
			pField.SetValue(pTarget, pValue);
			return;
		}
		object pCur = pField.GetValue(pTarget);
		Shop_SetPath(pCur, strPath.Substring(nDot + 1), pValue);
		pField.SetValue(pTarget, pCur);
	}
}
