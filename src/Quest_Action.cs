using UnityEngine;

/// <summary>
/// Quest guide: for a normal quest (Quest_Check.NextAction) it takes the player to the building
/// that does the quest's work and marks which button to press there. The building screens read
/// the guide: m_nMode picks the highlighted button (BuildBtnMenu: 1 upgrade, 3 make army, 4 study),
/// m_nValue is the tile of the target building (Inter_Upgrade_Domestic ends the guide on another
/// tile) and m_nSubValue the building kind to build (Inter_Build_Domestic selects it).
/// m_nTempValue is a one-shot value passed between screens by the quest screens (the study tab)
/// and is not touched by the guide itself.
/// </summary>
public class Quest_Action : MgrClass
{
	public const int	MODE_NONE		= 0;
	public const int	MODE_UPGRADE	= 1;
	public const int	MODE_BUILD		= 2;
	public const int	MODE_ARMY		= 3;
	public const int	MODE_STUDY		= 4;

	// Buildings of the guides, as in the daily quests' moves (Quest_Check.NextAction).
	const int			BUILD_BARRACKS	= 4;
	const int			BUILD_STUDY		= 5;
	const int			BUILD_CURE		= 8;
	const int			BUILD_PRODUCT	= 15;		// 15..18: food, wood, stone, iron

	public int			m_nMode		= MODE_NONE;
	public int			m_nValue	= -1;
	public int			m_nSubValue	= 0;
	public int			m_nTempValue	= 0;

	private int			m_nStep		= 0;
	private Transform	m_tfEff		= null;

	public Quest_Action()
	{
	}

	public bool IS_Action()
	{
		return m_nMode != MODE_NONE;
	}

	/// <summary>
	/// Starts the guide of normal quest shIdx (an index into Tool_Data.m_apQuest).
	/// </summary>
	public void Start_Action(short shIdx)
	{
		End();

		if (m_pTool.m_apQuest == null || shIdx < 0 || shIdx >= m_pTool.m_apQuest.Length)
			return;

		TQuestData pTData = m_pTool.m_apQuest[shIdx];

		switch (pTData.eKind)
		{
			case EQuestKind.BUILD:
				Start_BuildAction(MODE_UPGRADE, pTData.ashValue[0]);
				break;

			case EQuestKind.PRODUCT_ARMY_ACC:
				Start_BuildAction(MODE_ARMY, BUILD_BARRACKS);
				break;

			case EQuestKind.STUDY:
				Start_BuildAction(MODE_STUDY, BUILD_STUDY);
				break;

			case EQuestKind.PRODUCT_RES_ONCE:
			case EQuestKind.PRODUCT_RES_ACC:
				{
					// ashValue[0] is the resource (EResItem FOOD..IRON).
					int nRes = pTData.ashValue[0];
					if (nRes < 0 || 3 < nRes)
						nRes = 0;
					Move_City(BUILD_PRODUCT + nRes);
				}
				break;

			case EQuestKind.CURE_ARMY:
				Move_City(BUILD_CURE);
				break;

			case EQuestKind.GATHER_RES_ACC:
			case EQuestKind.ATK_MONSTER_WIN:
			case EQuestKind.ATK_USER_WIN:
			case EQuestKind.LOSS_ARMY:
				// World quests: the world map around the player's castle.
				if (m_pMgr.m_eMainState != EMainState.WORLDMAP)
					m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (m_pUser.m_nPosX + 1) * (float)m_pMgr.m_nTileW, (m_pUser.m_nPosY + 1) * (float)m_pMgr.m_nTileH);
				break;
		}
	}

	/// <summary>
	/// Guide to a building of kind nBuild. With one built, its highest level copy is the target
	/// (the one User_Data.Move_Build shows) and nMode's button is marked; with none, the guide
	/// becomes a build guide for that kind.
	/// </summary>
	private void Start_BuildAction(int nMode, int nBuild)
	{
		// Outside the city the city is opened first; the quest is pressed again there.
		if (m_pMgr.m_eMainState != EMainState.PLAY)
		{
			m_pMgr.MainStateChange(EMainState.PLAY);
			return;
		}

		int nMaxLV = -1, nTileNo = -1;
		for (int i = m_pUser.m_listBuild.Count - 1; -1 < i; --i)
		{
			if (m_pUser.m_listBuild[i].m_lImgIdx == nBuild && nMaxLV < m_pUser.m_listBuild[i].m_nLV)
			{
				nMaxLV = m_pUser.m_listBuild[i].m_nLV;
				nTileNo = m_pUser.m_listBuild[i].m_nTileIdx;
			}
		}

		m_nStep		= 0;
		m_nSubValue	= nBuild;
		if (nTileNo < 0)
		{
			m_nMode		= MODE_BUILD;
			m_nValue	= -1;
		}
		else
		{
			m_nMode		= nMode;
			m_nValue	= nTileNo;
		}

		m_pUser.Move_Build(nBuild);
	}

	private void Move_City(int nBuild)
	{
		if (m_pMgr.m_eMainState != EMainState.PLAY)
		{
			m_pMgr.MainStateChange(EMainState.PLAY);
			return;
		}

		m_pUser.Move_Build(nBuild);
	}

	/// <summary>
	/// Records the step the player has reached while the guide runs (1: the target's button menu
	/// is open).
	/// </summary>
	public void Check(int nStep)
	{
		if (!IS_Action())
			return;

		if (m_nStep < nStep)
			m_nStep = nStep;
	}

	/// <summary>
	/// Called on every screen change (InterPopup.State_Change), after the screen's effects were
	/// cleared. The guide goes on only through the screens it leads to.
	/// </summary>
	public void NextCheck()
	{
		// InterPopup destroys the interface effects before this call.
		m_tfEff = null;

		if (!IS_Action())
			return;

		switch (m_pInter.m_eState)
		{
			case EInterState.Inter_BaseInter:
			case EInterState.Inter_Build_Domestic:
			case EInterState.Inter_Upgrade_Domestic:
			case EInterState.Inter_Make_Army:
			case EInterState.Inter_BuildStudyList:
			case EInterState.Inter_Quest:
			case EInterState.Inter_Quest_Detail_Info:
				break;

			default:
				End();
				break;
		}
	}

	public void End()
	{
		m_nMode		= MODE_NONE;
		m_nValue	= -1;
		m_nSubValue	= 0;
		m_nStep		= 0;

		End_TouchEff();
	}

	/// <summary>
	/// Shows the pointing hand (the tutorial's TutoEff) at screen position v3Pos with scale
	/// v3Scale, in the interface layer above the screens.
	/// </summary>
	public void StartTouchEFf(Vector3 v3Pos, Vector3 v3Scale)
	{
		End_TouchEff();

		if (m_pInter == null)
			return;

		// A null target makes TutoEff use the offset as its fixed position.
		object[] aobj = new object[2] { null, v3Pos };
		m_tfEff = m_pInter.m_pUpEffMgr.Start_Eff(EInter_EffType.TutoEff, aobj);
		if (m_tfEff != null)
			m_tfEff.localScale = v3Scale;
	}

	private void End_TouchEff()
	{
		if (m_tfEff != null)
		{
			m_tfEff.gameObject.SetActive(false);
			m_tfEff = null;
		}
	}
}
