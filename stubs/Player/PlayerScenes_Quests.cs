// Stands in for the prefab contents of the quest, daily-quest, event and tutorial screens (part of
// PlayerScenes): the rows each screen clones from its row prefab carry the row class the screen
// looks up on them; the slot machine's reels hold their item pictures; the stage event's rank
// panel holds its reward slots; the upper effect layer of the screen manager has the tutorial's
// pointing hand.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		QUESTS_INTER		= "UI/Inter/Prefabs/Inter/";
	const string		QUESTS_MSG			= "UI/Inter/Prefabs/Msg/";
	// Reels the slot machine turns (Inter_Event_Slot) and the item pictures on each reel (child 0
	// shows the result), one above the other: the reel's strip is as tall as its pictures.
	const int			QUESTS_SLOT_REELS	= 5;
	const int			QUESTS_REEL_ICONS	= 5;
	const float			QUESTS_ICON_SIZE	= 100.0f;
	// Reward slots of a rank panel (TEventRewardData holds 5 rewards).
	const int			QUESTS_RANK_REWARDS	= 5;

	static partial void Prefabs_Quests()
	{
		// Quests: the quest rows, the tip quest's reward rows; the detail screen's reward rows.
		Add_Row<Quest_List_Item>(QUESTS_INTER + "Inter_Quest", "m_rtfPrefab");
		Add_Row<Post_Detail_Info_List_Item>(QUESTS_INTER + "Inter_Quest", "m_sUI.sTip.rtfPrefab");
		Add_Row<Post_Detail_Info_List_Item>(QUESTS_INTER + "Inter_Quest_Detail_Info", "m_sUI.sReward.rtfPrefab");
		// Daily quests: the quest rows, the point rewards, the reward popup's item rows.
		Add_Row<Day_Quest_List_Item>(QUESTS_INTER + "Inter_Day_Quest", "m_sUI.rtfPrefab");
		Add_Row<Day_Quest_Reward>(QUESTS_INTER + "Inter_Day_Quest", "m_sUI.sReward.rtfPrefab");
		Add_Row<ItemPack_List_Item>(QUESTS_MSG + "Msg_Reward_Item_Get", "m_sUI.rtfPrefab");
		// Events: the event rows, the event screen's buttons, the stage event's point rewards, rank
		// reward slots and rank reward list rows, the slot machine's reels, its win popup's item rows.
		Add_Row<Event_List_Item>(QUESTS_INTER + "Inter_Event_List", "m_rtfPrefab");
		Add_Prefab(QUESTS_INTER + "Inter_Event_Detail_Base", Quests_EventButtons);
		Add_Row<Day_Quest_Reward>(QUESTS_INTER + "Inter_Event_Detail_Stage", "m_sUI.sReward.rtfPrefab");
		Add_Prefab(QUESTS_INTER + "Inter_Event_Detail_Stage", Quests_StageRank);
		Add_Prefab(QUESTS_MSG + "Msg_Stage_Event_Rank_Reward", Quests_RankRewardRow);
		Add_Prefab(QUESTS_INTER + "Inter_Event_Slot", Quests_SlotReels);
		Add_Row<ItemPack_List_Item>(QUESTS_MSG + "Msg_Luck_Win", "m_sUI.rtfPrefab");
	}

	// The tutorial's (and the quest guide's) pointing hand in the upper effect layer of the scene's
	// screen manager (Inter_EffMgr.m_atfPrefab by EInter_EffType), after each scene Build makes.
	static void Quests_Scene()
	{
		InterPopup pInter = UnityEngine.Object.FindObjectOfType(typeof(InterPopup)) as InterPopup;
		if (pInter == null)
			return;
		Transform[] atfPrefab = (Transform[])Get_Field(pInter.m_pUpEffMgr, "m_atfPrefab");
		if (atfPrefab[(int)EInter_EffType.TutoEff] != null)
			UnityEngine.Object.DestroyImmediate(atfPrefab[(int)EInter_EffType.TutoEff].gameObject, true);
		atfPrefab[(int)EInter_EffType.TutoEff] = New_Asset<TutoEff>(EInter_EffType.TutoEff.ToString()).transform;
	}

	// The stage event: the final rank text on its backing picture; the stage rank panel's fixed
	// reward slots.
	static void Quests_StageRank(GameObject objPrefab)
	{
		object sUI = Get_Field(objPrefab.GetComponent<Inter_Event_Detail_Stage>(), "m_sUI");
		Text txtFinalRank = (Text)Get_Field(Get_Field(sUI, "sReward"), "txtFinalRank");
		txtFinalRank.transform.SetParent(New_AssetChild<Image>(objPrefab, "FinalRankBG").transform);
		RectTransform rtfPanal = (RectTransform)Get_Field(Get_Field(sUI, "sStageReward"), "rtfPanal");
		for (int i = 0; i < QUESTS_RANK_REWARDS; ++i)
			New_AssetChild<Post_Detail_Info_List_Item>(rtfPanal.gameObject, "Reward_" + i);
	}

	// The rank reward list's row: the rank (child 0), the reward slots (child 1).
	static void Quests_RankRewardRow(GameObject objPrefab)
	{
		GameObject objRow = New_Asset<Image>("RankRewardRow").gameObject;
		New_AssetChild<Text>(objRow, "Rank");
		GameObject objRewards = New_AssetChild<Image>(objRow, "Rewards");
		for (int i = 0; i < QUESTS_RANK_REWARDS; ++i)
			New_AssetChild<Post_Detail_Info_List_Item>(objRewards, "Reward_" + i);
		Set_Path(objPrefab.GetComponent<Msg_Stage_Event_Rank_Reward>(), "m_sUI.rtfPrefab", objRow.transform);
	}

	// The item pictures on each reel.
	static void Quests_SlotReels(GameObject objPrefab)
	{
		SlotReel[] apReel = (SlotReel[])Get_Field(objPrefab.GetComponent<Inter_Event_Slot>(), "m_pSlot");
		for (int i = 0; i < QUESTS_SLOT_REELS; ++i)
		{
			for (int j = 0; j < QUESTS_REEL_ICONS; ++j)
				New_AssetChild<Image>(apReel[i].gameObject, "Icon_" + j);
			((RectTransform)apReel[i].transform).sizeDelta = new Vector2(QUESTS_ICON_SIZE, QUESTS_ICON_SIZE * QUESTS_REEL_ICONS);
		}
	}

	// The event's two buttons: a picture greyed while locked, a button enabled when unlocked.
	static void Quests_EventButtons(GameObject objPrefab)
	{
		object sUI = Get_Field(objPrefab.GetComponent<Inter_Event_Detail_Base>(), "m_sUI");
		foreach (string strButton in new string[] { "sBtnEventRight", "sBtnEventLeft" })
		{
			GameObject objButton = (GameObject)Get_Field(Get_Field(sUI, strButton), "objActive");
			Add<Image>(objButton);
			Add<Button>(objButton);
		}
	}
}
