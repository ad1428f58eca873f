// Stands in for the battle replay's scene and prefab contents (job 35, WAR scene 6): the screen
// manager of the scene, the twelve troop slots of each side and of the screen's troop icons, the
// effect prefab of each kind with the script War.Start_Eff drives, the battle log's row, the
// soldier models, and the position row of the mail's AI fight report the replay starts from.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayerScenes
{
	// Troop slots of a corps (War_Corps, War_BaseInter's icons).
	const int			BATTLE_TROOP_SLOTS		= (int)EAtkPos.HOME;
	// Soldier models "3D/War/Army_{TArmyData.byImgIdx}": two pictures per army type.
	const int			BATTLE_ARMY_IMAGES		= 2 * ((int)EArmyType.MAX - 1);

	// The script of each effect kind that War.Start_Eff sets up (the other kinds only move).
	static readonly Dictionary<EWarEffKind, Type> s_dicBattleEff = new Dictionary<EWarEffKind, Type>()
	{
		{ EWarEffKind.FAR_ATK,					typeof(TailRange) },
		{ EWarEffKind.DAMAGE,					typeof(Damage) },
		{ EWarEffKind.TALK,						typeof(War_Talk) },
		{ EWarEffKind.TARGETTING,				typeof(Targetting) },
		{ EWarEffKind.NEAR_ARMY_0_FAR_ATK,		typeof(Far_Atk) },
		{ EWarEffKind.CAVALRY_0_FAR_ATK,		typeof(Far_Atk) },
		{ EWarEffKind.CAVALRY_1_FAR_ATK,		typeof(Far_Atk) },
		{ EWarEffKind.ARCHER_0_FAR_ATK,			typeof(Far_Atk) },
		{ EWarEffKind.NEAR_ARMY_1_NEAR_ATK,		typeof(DelayPlay) },
		{ EWarEffKind.NEAR_ARMY_1_FAR_ATK_0,	typeof(DelayPlay) },
		{ EWarEffKind.CAVALRY_0_NEAR_ATK,		typeof(DelayPlay) },
		{ EWarEffKind.CAVALRY_0_NEAR_ATK_DUST,	typeof(DelayPlay) },
		{ EWarEffKind.CAVALRY_1_NEAR_ATK_0,		typeof(DelayPlay) },
		{ EWarEffKind.CAVALRY_1_NEAR_ATK_1,		typeof(DelayPlay) },
		{ EWarEffKind.CAVALRY_1_NEAR_ATK_1_DUST, typeof(DelayPlay) },
		{ EWarEffKind.CAVALRY_1_FAR_ATK_IDLE,	typeof(DelayPlay) },
		{ EWarEffKind.ARCHER_0_NEAR_ATK,		typeof(DelayPlay) },
		{ EWarEffKind.ARCHER_0_FAR_HIT,			typeof(DelayPlay) },
		{ EWarEffKind.ARCHER_1_NEAR_ATK,		typeof(DelayPlay) },
		{ EWarEffKind.WIZARD_0_NEAR_ATK,		typeof(DelayPlay) },
		{ EWarEffKind.WIZARD_0_FAR_ATK_IDLE_0,	typeof(DelayPlay) },
		{ EWarEffKind.WIZARD_0_FAR_ATK_IDLE_1,	typeof(DelayPlay) },
		{ EWarEffKind.WIZARD_0_FAR_HIT,			typeof(DelayPlay) },
		{ EWarEffKind.WIZARD_1_NEAR_ATK,		typeof(DelayPlay) },
		{ EWarEffKind.WIZARD_1_FAR_ATK_IDLE,	typeof(DelayPlay) },
		{ EWarEffKind.WIZARD_1_FAR_HIT,			typeof(DelayPlay) },
		{ EWarEffKind.GOMU,						typeof(DelayPlay) },
		{ EWarEffKind.DEBUFF,					typeof(DelayPlay) },
		{ EWarEffKind.NEAR_ARMY_1_FAR_ATK_1,	typeof(Far_Straight_Atk) },
		{ EWarEffKind.ARCHER_1_FAR_ATK,			typeof(Far_Straight_Atk) },
		{ EWarEffKind.WIZARD_0_FAR_ATK,			typeof(Far_Straight_Atk) },
		{ EWarEffKind.WIZARD_1_FAR_ATK,			typeof(Far_Straight_Atk) },
		{ EWarEffKind.ACE,						typeof(Ace) },
	};

	static partial void Prefabs_Battle()
	{
		s_dicArraySize["War.m_apCorps"]			= (int)EAtkPos.END;
		s_dicArraySize["War.m_atfEffList"]		= (int)EWarEffKind.END;
		s_dicArraySize["War.m_atfEffPrefab"]	= (int)EWarEffKind.END;
		s_dicArraySize["War_Corps.m_apTroop"]	= BATTLE_TROOP_SLOTS;
		s_dicArraySize["SUser.asTroop"]			= BATTLE_TROOP_SLOTS;

		for (int i = 0; i < BATTLE_ARMY_IMAGES; ++i)
		{
			Add_Prefab("3D/War/Army_" + i, objPrefab =>
			{
				objPrefab.AddComponent<Animator>();
				Add<War_Soldier>(objPrefab);
			});
		}

		// The mail's AI report: a fight's title is followed by its position row.
		Add_Row<Post_Detail_Info_AI_Pos_ListItem>("UI/Inter/Prefabs/Inter/Inter_Post_Detail_Info_AI", "m_sUI.rtfPosPrefab");
	}

	// The WAR scene's content under its root (Build_War): the screen manager SceneChange reports
	// to, the interface shown once the battle is read (War.State_Change), the effect prefabs and
	// the battle log's row.
	static void Scene_Battle(GameObject objWar)
	{
		Build_InterPopup().SetActive(true);
		objWar.transform.GetChild(0).gameObject.SetActive(false);

		Transform[] atfPrefab = (Transform[])Get_Field(objWar.GetComponent<War>(), "m_atfEffPrefab");
		for (int i = 0; i < atfPrefab.Length; ++i)
		{
			UnityEngine.Object.DestroyImmediate(atfPrefab[i].gameObject, true);
			GameObject objEff = (GameObject)s_pAssetCtor.Invoke(new object[] { ((EWarEffKind)i).ToString(), true, false });
			Type tEff;
			if (s_dicBattleEff.TryGetValue((EWarEffKind)i, out tEff))
				EngineLoop.FillFields(objEff.AddComponent(tEff));
			atfPrefab[i] = objEff.transform;
		}

		Set_Row<WarLog_ListItem>(objWar.transform.GetChild(0).GetComponent<War_BaseInter>(), "m_pLog.m_sUI.sList.rtfPrefab");
	}
}
