using UnityEngine;

/// <summary>
/// One building plot of the city map (PlayMap.m_atfTile[m_nPos]). It holds the building standing
/// on it, shows the building's model as a child object, and keeps the building's timer panel and
/// state icon on screen while the city screen is shown. A plot of type BLOCK is a locked area that
/// opens through Block_Open.
/// </summary>
public class TileInfo : Mgr
{
	/// <summary>
	/// Index of this plot in PlayMap.m_atfTile, the same as Build_Info.m_nTileIdx.
	/// </summary>
	public int				m_nPos;
	/// <summary>
	/// Which buildings fit here (TBuildData.ePosition); 0 is a plot without a building menu.
	/// </summary>
	public EBuildPosition	m_ePos;
	/// <summary>
	/// For a BLOCK plot: the area it unlocks, an index into User_Data.m_abTileOpen.
	/// </summary>
	[SerializeField]
	private int				m_nBlockNo;

	[HideInInspector]
	public Build_Info		m_pBuild;

	private GameObject		m_objBuild;
	private int				m_nLoadIdx;

	private Transform		m_tfTimeInfo;
	private Transform		m_tfStateIcon;
	private EBuildState		m_eViewState;
	private int				m_nViewLV;

	//--------------------------------------------------
	/// <summary>
	/// Places pInfo on this plot (null clears it) and redraws the plot.
	/// </summary>
	public void Set_Build(Build_Info pInfo)
	{
		m_pBuild = pInfo;
		LoadBuild(pInfo == null ? 0 : (int)pInfo.m_lImgIdx);
		Set_UI();
	}

	/// <summary>
	/// Builds building nIdx on this empty plot. nMode 0 pays the whole build with cash, nMode 1
	/// pays the resources and starts the build timer. pCB gets the result code; 0 is success.
	/// </summary>
	public void Set_Build(int nMode, int nIdx, NetDelegate pCB)
	{
		Build_Info pNew = new Build_Info();
		pNew.m_nTileIdx = m_nPos;
		pNew.m_lImgIdx = nIdx;
		pNew.m_nLV = 0;

		NetDelegate pEndCB = delegate (int nCode)
		{
			if (nCode == (int)eNetResult.OK)
			{
				m_pBuild = m_pUser.Set_BuildData(pNew, false);
				LoadBuild(nIdx);
				Set_UI();
			}

			if (pCB != null) pCB(nCode);
		};

		// Both paths check the level-1 price (apUpgrade[0]) and the build slot themselves and
		// explain a failure with a popup.
		if (nMode == 0)
			pNew.Build_Accelerate(0, pEndCB);
		else
			pNew.Set_Upgrade(pEndCB);
	}

	/// <summary>
	/// Starts demolishing the building on this plot.
	/// </summary>
	public void Set_Build_Remove(NetDelegate pCB)
	{
		if (m_pBuild == null) return;

		m_pBuild.Set_Remove(delegate (int nCode)
		{
			Set_UI();
			if (pCB != null) pCB(nCode);
		});
	}

	/// <summary>
	/// Re-reads the building of this plot from the user data, dropping any preview model.
	/// </summary>
	public void ReLoad()
	{
		Set_Build(m_pUser.Get_TileBuildInfo(m_nPos));
	}

	/// <summary>
	/// Shows the model of building nIdx on the plot; 0 shows none. The build screen uses it for
	/// its preview.
	/// </summary>
	public void LoadBuild(int nIdx)
	{
		if (m_objBuild != null && m_nLoadIdx == nIdx) return;

		if (m_objBuild != null)
		{
			Destroy(m_objBuild);
			m_objBuild = null;
		}

		m_nLoadIdx = nIdx;
		if (nIdx <= 0) return;

		TBuildData pData = m_pTool.m_apBuild[nIdx];
		m_objBuild = m_pUtil.LoadPrefab(string.Format("3D/Play/Build/b_{0}", pData.byImgNo), true, transform);
		if (m_objBuild == null) return;

		m_objBuild.transform.localPosition = Vector3.zero;
		Build_Controller pController = m_objBuild.GetComponent<Build_Controller>();
		if (pController != null && m_pBuild != null)
		{
			pController.Set_LVCheck(m_pBuild.m_nLV);
		}
	}

	//--------------------------------------------------
	/// <summary>
	/// Redraws the plot: building effects, timer panel and state icon.
	/// </summary>
	public void Set_UI()
	{
		Hide_Eff(ref m_tfTimeInfo);
		Hide_Eff(ref m_tfStateIcon);
		Check_UI();
	}

	/// <summary>
	/// A tap on the plot. Returns true when the plot handled it itself (the build screen of an
	/// empty plot, or collecting a finished timer), so no building menu opens.
	/// </summary>
	public bool ClickEvent()
	{
		if (m_pBuild == null)
		{
			if (m_ePos == 0) return false;

			m_pInter.State_Change(EInterState.Inter_Build_Domestic, false);
			m_pInter.m_tfNowInter.GetComponent<Inter_Build_Domestic>().Init(this);
			return true;
		}

		if (IS_StateEnd())
		{
			PlayStateEnd();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Collects the finished timer of the building: upgrade, demolition, training, healing,
	/// research or production.
	/// </summary>
	public void PlayStateEnd()
	{
		if (m_pBuild == null) return;

		Build_Info pBuild = m_pBuild;
		switch (pBuild.m_eState)
		{
			case EBuildState.REMOVE:
				{
					if (!pBuild.IS_PlayEnd()) return;

					pBuild.Set_UpgradeComplate(delegate (int nCode)
					{
						if (nCode != (int)eNetResult.OK) return;

						m_pUser.Remove_Build(pBuild);
						m_pUser.Calc_BuildSkillValue();
						m_pUser.Calc_UserPower();
						if (m_pBuild == pBuild) Set_Build(null);
					});
				}
				break;

			case EBuildState.UPGRADE:
				{
					pBuild.Complete(delegate (int nCode)
					{
						if (nCode != (int)eNetResult.OK) return;

						pBuild.BuildEnd();
						BuildUpgradeEnd();
					});
				}
				break;

			case EBuildState.PLAY:
				{
					bool bProduct = pBuild.m_pTData.eRole == EBuildRole.PRODUCT;
					pBuild.Complete(delegate (int nCode)
					{
						if (nCode != (int)eNetResult.OK) return;

						// A collected production shows the amount flying to the resource bar.
						if (bProduct) BuildItemGet(1, true);
						Set_UI();
					});
				}
				break;
		}
	}

	/// <summary>
	/// After an upgrade has finished: plays the building's finish effect and redraws the plot.
	/// </summary>
	public void BuildUpgradeEnd()
	{
		if (m_pBuild != null && m_nLoadIdx != (int)m_pBuild.m_lImgIdx)
		{
			LoadBuild((int)m_pBuild.m_lImgIdx);
		}

		Build_Controller pController = GetComponentInChildren<Build_Controller>();
		if (pController != null && m_pBuild != null)
		{
			pController.UpgradeEnd();
			pController.Set_LVCheck(m_pBuild.m_nLV);
		}

		Set_UI();
	}

	/// <summary>
	/// Production pick-up effect from this building to the resource bar. nMode 0 shows the icon
	/// only; nMode 1 also shows the collected amount (m_nValue3). bEff false skips the effect.
	/// </summary>
	public void BuildItemGet(int nMode, bool bEff = true)
	{
		if (m_pBuild == null || m_pBuild.m_pTData.eRole != EBuildRole.PRODUCT) return;
		if (!bEff || m_pInter.m_tfNowInter == null) return;

		Inter_Base pBase = m_pInter.m_tfNowInter.GetComponent<Inter_Base>();
		if (pBase == null) return;

		EResItem eItem = (EResItem)m_pBuild.m_pTNValue.anValue[0];
		pBase.BuildResItemGet(transform, eItem);
		if (nMode == 1 && m_pBuild.m_nValue3 > 0)
		{
			pBase.BuildResItemGet_Value(transform, eItem, m_pBuild.m_nValue3);
		}
	}

	/// <summary>
	/// Asks the guild for help with the running timer.
	/// </summary>
	public void CallHelp()
	{
		if (m_pBuild == null) return;

		m_pBuild.CallHelp(delegate (int nCode)
		{
			Set_UI();
		});
	}

	/// <summary>
	/// A tap on a locked area: offers to open it when the headquarters level allows it.
	/// </summary>
	public void Block_Open()
	{
		if (m_nBlockNo < 0 || m_nBlockNo >= m_pUser.m_abTileOpen.Length) return;
		if (m_pUser.m_abTileOpen[m_nBlockNo]) return;

		// The same allowance as PlayMap.Block_OpenCheck: an HQ value of 36 opens areas up to 4.
		int nHQLV = m_pUser.Get_PossessBuildLV((int)EBuild.HQ);
		int nAvailable = (m_pTool.m_apBuild[(int)EBuild.HQ].apUpgrade[nHQLV].anValue[0] - 12) / 6;
		if (m_nBlockNo > nAvailable)
		{
			m_pMsg.Set_CenterMsg(string.Format("[{0}]{1}", m_pTool.m_apBuild[(int)EBuild.HQ].strName, m_pStr.Get_CenterMsg(ECenterStr_1._5)));
			return;
		}

		m_pMsg.Set_Msg(EMsgPopup.Msg_OpenBlockTile, 0, new object[] { m_nBlockNo }, null);
	}

	//--------------------------------------------------
	void Update()
	{
		if (m_pBuild == null)
		{
			Hide_Eff(ref m_tfTimeInfo);
			Hide_Eff(ref m_tfStateIcon);
			return;
		}

		Build_Controller pController = GetComponentInChildren<Build_Controller>();
		if (pController != null)
		{
			pController.Check_Eff(m_pBuild);
		}

		// A new state or level needs new panel contents, so both are restarted.
		if (m_eViewState != m_pBuild.m_eState || m_nViewLV != m_pBuild.m_nLV)
		{
			Set_UI();
			return;
		}

		Check_UI();
	}

	/// <summary>
	/// Shows or hides the timer panel and the state icon for the current building state. They are
	/// shown only on the city screen; the screen manager hides all of them when a screen opens.
	/// </summary>
	private void Check_UI()
	{
		bool bView = m_pBuild != null && m_pMgr.m_eMainState == EMainState.PLAY
			&& m_pInter != null && m_pInter.m_pEffMgr != null && m_pInter.m_eState == EInterState.Inter_BaseInter;

		if (m_pBuild != null)
		{
			m_eViewState = m_pBuild.m_eState;
			m_nViewLV = m_pBuild.m_nLV;
		}

		Show_Eff(ref m_tfTimeInfo, EInter_EffType.Build_TimeInfo, bView && IS_TimeState());
		Show_Eff(ref m_tfStateIcon, EInter_EffType.Build_StateIcon, bView && IS_IconState());
	}

	private void Show_Eff(ref Transform tfEff, EInter_EffType eType, bool bShow)
	{
		if (!bShow)
		{
			Hide_Eff(ref tfEff);
			return;
		}

		if (tfEff != null && tfEff.gameObject.activeSelf) return;

		// The effect manager keeps one instance per plot and kind, so this plot gets back its own.
		tfEff = m_pInter.m_pEffMgr.Start_Eff(eType, new object[] { this });
	}

	private void Hide_Eff(ref Transform tfEff)
	{
		if (tfEff != null && tfEff.gameObject.activeSelf)
		{
			tfEff.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A timer that is still running: building, demolishing, or training, healing and research.
	/// </summary>
	private bool IS_TimeState()
	{
		if (IS_StateEnd()) return false;

		switch (m_pBuild.m_eState)
		{
			case EBuildState.UPGRADE:
			case EBuildState.REMOVE:
				return true;

			case EBuildState.PLAY:
				switch (m_pBuild.m_pTData.eRole)
				{
					case EBuildRole.MAKE_ARMY:
					case EBuildRole.STUDY:
					case EBuildRole.CURE_INJURY:
						return true;
				}
				break;
		}
		return false;
	}

	/// <summary>
	/// The cases Build_StateIcon draws: a finished timer, a help request, the port's daily reward
	/// and the affairs building's quest reward or events.
	/// </summary>
	private bool IS_IconState()
	{
		if (IS_StateEnd() || m_pBuild.IS_CallHelp()) return true;

		switch ((EBuildName)m_pBuild.m_lImgIdx)
		{
			case EBuildName.PORT:
				return !m_pUser.m_pDayReward.m_bGet || m_pUser.m_apBuff[(int)EBuff.THIRTYBAG].IS_DayCheck();

			case EBuildName.AFFAIRS_BUILD:
				return m_pUser.m_pDayQuest.IS_RewardItem() || m_pMgr.m_listEvent.Count > 0;
		}
		return false;
	}

	/// <summary>
	/// A timer ready to collect. IS_PlayEnd alone also holds for idle buildings, so the state is
	/// checked first.
	/// </summary>
	private bool IS_StateEnd()
	{
		switch (m_pBuild.m_eState)
		{
			case EBuildState.UPGRADE:
			case EBuildState.REMOVE:
			case EBuildState.PLAY:
				return m_pBuild.IS_PlayEnd();
		}
		return false;
	}
}
