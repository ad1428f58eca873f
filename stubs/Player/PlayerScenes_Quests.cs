// Stands in for the prefab contents of the quest, daily-quest, event and tutorial screens (part of
// PlayerScenes): the rows each screen clones from its row prefab carry the row class the screen
// looks up on them; the slot machine's reels hold their item pictures; the stage event's rank
// panel holds its reward slots; the upper effect layer of the screen manager has the tutorial's
// pointing hand.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class PlayerScenes
{
	const string		QUESTS_INTER		= "UI/Inter/Prefabs/Inter/";
	const string		QUESTS_MSG			= "UI/Inter/Prefabs/Msg/";
	static readonly string	QUESTS_AFFAIRS_MODEL	= "3D/Play/Build/b_" + (int)EBuildName.AFFAIRS_BUILD;
	// Reels the slot machine turns (Inter_Event_Slot) and the item pictures on each reel (child 0
	// shows the result), one above the other: the reel's strip is as tall as its pictures.
	const int			QUESTS_SLOT_REELS	= 5;
	const int			QUESTS_REEL_ICONS	= 5;
	const float			QUESTS_ICON_SIZE	= 100.0f;
	// Reward slots of a rank panel (TEventRewardData holds 5 rewards).
	const int			QUESTS_RANK_REWARDS	= 5;

	// Set once: the prefab tables outlive EngineLoop.Reset.
	static bool			s_bQuestsAdded;

	static partial void Prefabs_Quests()
	{
		// Install sets the scene builder anew each time.
		Action<int> fnBuild = EngineLoop.SceneBuilder;
		EngineLoop.SceneBuilder = nIndex =>
		{
			fnBuild(nIndex);
			Quests_Scene();
		};

		if (s_bQuestsAdded)
			return;
		s_bQuestsAdded = true;

		// Quests: the quest rows, the tip quest's reward rows; the detail screen's reward rows.
		Quests_Row<Quest_List_Item>(QUESTS_INTER + "Inter_Quest", "m_rtfPrefab");
		Quests_Row<Post_Detail_Info_List_Item>(QUESTS_INTER + "Inter_Quest", "m_sUI.sTip.rtfPrefab");
		Quests_Row<Post_Detail_Info_List_Item>(QUESTS_INTER + "Inter_Quest_Detail_Info", "m_sUI.sReward.rtfPrefab");
		// The affairs building's model (BuildData row = model number), with its controller and
		// animator, so that selecting it opens its menu (daily quests, events).
		s_dicPrefabType[QUESTS_AFFAIRS_MODEL] = typeof(Build_Controller);
		Quests_AddPrefab(QUESTS_AFFAIRS_MODEL, obj => Add<Animator>(obj));
		// Daily quests: the quest rows, the point rewards, the reward popup's item rows.
		Quests_Row<Day_Quest_List_Item>(QUESTS_INTER + "Inter_Day_Quest", "m_sUI.rtfPrefab");
		Quests_Row<Day_Quest_Reward>(QUESTS_INTER + "Inter_Day_Quest", "m_sUI.sReward.rtfPrefab");
		Quests_Row<ItemPack_List_Item>(QUESTS_MSG + "Msg_Reward_Item_Get", "m_sUI.rtfPrefab");
		// Events: the event rows, the event screen's buttons, the stage event's point rewards, rank
		// reward slots and rank reward list rows, the slot machine's reels, its win popup's item rows.
		Quests_Row<Event_List_Item>(QUESTS_INTER + "Inter_Event_List", "m_rtfPrefab");
		Quests_AddPrefab(QUESTS_INTER + "Inter_Event_Detail_Base", Quests_EventButtons);
		Quests_Row<Day_Quest_Reward>(QUESTS_INTER + "Inter_Event_Detail_Stage", "m_sUI.sReward.rtfPrefab");
		Quests_AddPrefab(QUESTS_INTER + "Inter_Event_Detail_Stage", Quests_StageRank);
		Quests_AddPrefab(QUESTS_MSG + "Msg_Stage_Event_Rank_Reward", Quests_RankRewardRow);
		Quests_AddPrefab(QUESTS_INTER + "Inter_Event_Slot", Quests_SlotReels);
		Quests_Row<ItemPack_List_Item>(QUESTS_MSG + "Msg_Luck_Win", "m_sUI.rtfPrefab");
	}

	// The tutorial's (and the quest guide's) pointing hand in the upper effect layer of the scene's
	// screen manager (Inter_EffMgr.m_atfPrefab by EInter_EffType).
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
		Quests_SetPath(objPrefab.GetComponent<Msg_Stage_Event_Rank_Reward>(), new string[] { "m_sUI", "rtfPrefab" }, 0, objRow);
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

	// The row prefab at strField (a field path of the screen's class, e.g. "m_sUI.rtfPrefab"): a
	// prefab of its own (not among the screen's objects) carrying component TRow, filled.
	static void Quests_Row<TRow>(string strPrefab, string strField) where TRow : Component
	{
		Quests_AddPrefab(strPrefab, objPrefab =>
		{
			GameObject objRow = New_Asset<TRow>(typeof(TRow).Name).gameObject;
			Quests_SetPath(objPrefab.GetComponent<MonoBehaviour>(), strField.Split('.'), 0, objRow);
		});
	}

	// Adds to what other areas add to the same prefab.
	static void Quests_AddPrefab(string strPrefab, Action<GameObject> fnAdd)
	{
		Action<GameObject> fnOld;
		s_dicPrefab[strPrefab] = s_dicPrefab.TryGetValue(strPrefab, out fnOld) ? fnOld + fnAdd : fnAdd;
	}

	// Sets the field at astrPath[nAt..] below pTarget to obj (its component of the field's type),
	// writing structs back on the way up.
	static void Quests_SetPath(object pTarget, string[] astrPath, int nAt, GameObject obj)
	{
		FieldInfo pField = Find_Field(pTarget.GetType(), astrPath[nAt]);
		if (nAt + 1 < astrPath.Length)
		{
			object pCur = pField.GetValue(pTarget);
			Quests_SetPath(pCur, astrPath, nAt + 1, obj);
			pField.SetValue(pTarget, pCur);
			return;
		}
		pField.SetValue(pTarget, pField.FieldType == typeof(GameObject) ? (object)obj : obj.GetComponent(pField.FieldType));
	}
}
