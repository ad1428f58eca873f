/*
 * Shows the rebel alliance event board with two views that Change_BoardState toggles: a play view
 * listing the alliance's flag data sorted by HP, and a ranking view of guild user data with ranks.
 * Set_Active resets to the play view, fills the fixed texts and the flag counter, and requests the
 * rebel info from m_pAllianceEventInfo; the reply fills the flag list. Switching to the ranking
 * view sends its own request each time. Update closes the popup as soon as the event state leaves
 * HWANG_REBEL, and otherwise refreshes the timer every frame.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Rebel_Info : Mgr, IMsgEvent
{
	[Serializable]
	private struct STtile
	{
		public Text txtTitle;

		public Text txtInfo;

		public CustomText ptxtTimer;
	}

	[Serializable]
	private struct SPlayInfo
	{
		public Text txtMoninfo;

		public Text txtDefinfo;

		public Text txtFlaginfo;

		public Text txtPosinfo;

		public ScrollRect pScroll;

		public RectTransform rtfList;

		public RectTransform m_rtfPrefab;
	}

	[Serializable]
	private struct SRankingInfo
	{
		public Text txtRankEmpty;

		public Text txtTotalRank;

		public ScrollRect pScroll;

		public RectTransform rtfList;

		public RectTransform m_rtfPrefab;
	}

	[Serializable]
	private struct SUI
	{
		/// <summary>
		/// Index 0 is the play panel and index 1 the ranking panel; Set_BoardState toggles these
		/// two.
		/// </summary>
		public GameObject[] objBoardState;

		public Msg_Rebel_Info.STtile sTitle;

		public Msg_Rebel_Info.SPlayInfo sPlayInfo;

		public Msg_Rebel_Info.SRankingInfo sRankingInfo;

		public Text txtHwangCount;

		public Text txtStateChange;
	}

	[SerializeField]
	private Msg_Rebel_Info.SUI m_sUI;

	/// <summary>
	/// Count of guild buildings with the WORLD_GUILD_ADD_SIZE role, shown as the limit in the flag
	/// counter.
	/// </summary>
	private int m_nMaxFlagCount;

	/// <summary>
	/// 0 for the play view, 1 for the ranking view.
	/// </summary>
	private int m_nBoardState;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		// Opening the board clears the manager's rebel alarm flag.
		this.m_pMgr.m_isRebelAlarmOn = false;
		this.m_nBoardState = 0;
		this.Set_BoardState(this.m_nBoardState);
		this.Set_Ui();
		this.m_pMgr.m_pAllianceEventInfo.Load_HwangRebelInfo(delegate(int nCode)
		{
			if (nCode != 0)
			{
				return;
			}
			// Unity's overloaded null check is true once this component is destroyed, so a reply
			// that arrives after the popup is gone is dropped.
			if (this == null)
			{
				return;
			}
			this.Set_PlayList();
		});
		base.gameObject.SetActive(true);
	}

	private void Update()
	{
		if (this.m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState != EAllianceEventState.HWANG_REBEL)
		{
			// Leaving the event state closes the popup from inside Update.
			this.m_pMsg.NoBtn();
			return;
		}
		this.Set_Timer();
	}

	private void Set_Ui()
	{
		this.m_sUI.sTitle.txtTitle.text = this.m_pStr.Get_InterMsg(0x351);
		this.m_sUI.sTitle.txtInfo.text = new StringBuilder().AppendFormat("{0}", this.m_pStr.Get_InterMsg(0x352)).ToString();
		int nBoardState = this.m_nBoardState;
		if (nBoardState != 0)
		{
			if (nBoardState == 1)
			{
				this.Set_RankingUi();
			}
		}
		else
		{
			this.Set_PlayUi();
		}
		// Recounted on every Set_Ui so the limit follows the guild's current build list.
		// Set_PlayList reuses this value, and Set_Active calls Set_Ui before it sends the request
		// that leads to Set_PlayList.
		this.m_nMaxFlagCount = 0;
		for (int i = this.m_pUser.m_pGuild.m_listBuild.Count - 1; i > -1; i--)
		{
			WC_GuildBuild wC_GuildBuild = this.m_pUser.m_pGuild.m_listBuild[i];
			if (wC_GuildBuild.pTBuild.eRole == EBuildRole.WORLD_GUILD_ADD_SIZE)
			{
				this.m_nMaxFlagCount++;
			}
		}
		this.m_sUI.txtHwangCount.text = new StringBuilder().AppendFormat("{0} : {1}/{2}", this.m_pStr.Get_InterMsg(0x358), this.m_pMgr.m_pAllianceEventInfo.m_apHwangFlagData.Count, this.m_nMaxFlagCount).ToString();
	}

	private void Set_PlayUi()
	{
		this.m_sUI.sPlayInfo.txtMoninfo.text = this.m_pStr.Get_InterMsg(0x353);
		this.m_sUI.sPlayInfo.txtDefinfo.text = this.m_pStr.Get_InterMsg(0x354);
		this.m_sUI.sPlayInfo.txtFlaginfo.text = this.m_pStr.Get_InterMsg(0x355);
		this.m_sUI.sPlayInfo.txtPosinfo.text = this.m_pStr.Get_InterMsg(0x356);
		this.m_sUI.txtStateChange.text = this.m_pStr.Get_InterMsg(0x360);
	}

	private void Set_RankingUi()
	{
		this.m_pMgr.m_pAllianceEventInfo.Load_EventUserInfo(delegate(int nCode)
		{
			if (nCode != 0)
			{
				return;
			}
			if (this == null)
			{
				return;
			}
			this.Set_RankingList();
			// The InterMsg entry is used as a format string, with the guild rank as argument 0.
			this.m_sUI.sRankingInfo.txtTotalRank.text = new StringBuilder().AppendFormat(this.m_pStr.Get_InterMsg(0x35D), this.m_pMgr.m_pAllianceEventInfo.m_nGuildRank).ToString();
			if (this.m_pMgr.m_pAllianceEventInfo.m_apHwangGuildUserData.Count == 0)
			{
				this.m_sUI.sRankingInfo.txtRankEmpty.text = this.m_pStr.Get_InterMsg(0x35E);
			}
			else
			{
				this.m_sUI.sRankingInfo.txtRankEmpty.text = string.Empty;
			}
		});
		// This text is set while the request is pending; the list and rank texts fill only when
		// the reply code is 0.
		this.m_sUI.txtStateChange.text = this.m_pStr.Get_InterMsg(0x35F);
	}

	private void Set_Timer()
	{
		// A negative value is negated and formatted as a time after the "</T>" tag; zero or above
		// shows message 0x1E6 instead.
		if (this.m_pMgr.m_pAllianceEventInfo.m_pSTime.Get_Time(true) < 0L)
		{
			this.m_sUI.sTitle.ptxtTimer.text = new StringBuilder().AppendFormat("</T> {0}", this.m_pStr.Get_Time(0, -this.m_pMgr.m_pAllianceEventInfo.m_pSTime.Get_Time(true))).ToString();
		}
		else
		{
			this.m_sUI.sTitle.ptxtTimer.text = new StringBuilder().AppendFormat("{0}", this.m_pStr.Get_InterMsg(0x1E6)).ToString();
		}
	}

	private void Set_PlayList()
	{
		int count = this.m_pMgr.m_pAllianceEventInfo.m_apHwangFlagData.Count;
		// Set_List_Size returns the step between items; rows start at y -5 and move down by that
		// step.
		Vector3 vector = this.m_pUtil.Set_List_Size(this.m_sUI.sPlayInfo.pScroll, this.m_sUI.sPlayInfo.rtfList, this.m_sUI.sPlayInfo.m_rtfPrefab, count, 10, 5, false, true);
		Vector3 vector2 = new Vector3(0f, -5f, 0f);
		this.m_pUtil.Load_Prefab_List(count, this.m_sUI.sPlayInfo.rtfList, this.m_sUI.sPlayInfo.m_rtfPrefab);
		// The sort works in place, so the flag list held by m_pAllianceEventInfo stays ordered
		// lowest HP first for every other reader too.
		this.m_pMgr.m_pAllianceEventInfo.m_apHwangFlagData.Sort(new Comparison<HwangFlagState_Data>(this.HwangFlag_CompareToHp));
		for (int i = 0; i < count; i++)
		{
			RectTransform component = this.m_sUI.sPlayInfo.rtfList.GetChild(i).GetComponent<RectTransform>();
			component.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			component.anchoredPosition = vector2;
			component.localScale = Vector3.one;
			component.GetComponent<Rebel_Def_Info_ListItem>().Set_Data(this.m_pMgr.m_pAllianceEventInfo.m_apHwangFlagData[i]);
			vector2 -= vector;
		}
		// Refreshes the counter with the flag count from the reply.
		this.m_sUI.txtHwangCount.text = new StringBuilder().AppendFormat("{0} : {1}/{2}", this.m_pStr.Get_InterMsg(0x358), this.m_pMgr.m_pAllianceEventInfo.m_apHwangFlagData.Count, this.m_nMaxFlagCount).ToString();
	}

	private void Set_RankingList()
	{
		int count = this.m_pMgr.m_pAllianceEventInfo.m_apHwangGuildUserData.Count;
		Vector3 vector = this.m_pUtil.Set_List_Size(this.m_sUI.sRankingInfo.pScroll, this.m_sUI.sRankingInfo.rtfList, this.m_sUI.sRankingInfo.m_rtfPrefab, count, 10, 5, false, true);
		Vector3 vector2 = new Vector3(0f, -5f, 0f);
		this.m_pUtil.Load_Prefab_List(count, this.m_sUI.sRankingInfo.rtfList, this.m_sUI.sRankingInfo.m_rtfPrefab);
		for (int i = 0; i < count; i++)
		{
			RectTransform component = this.m_sUI.sRankingInfo.rtfList.GetChild(i).GetComponent<RectTransform>();
			component.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			component.anchoredPosition = vector2;
			component.localScale = Vector3.one;
			// Ranks are list positions counted from 1, and the list is used in the order it was
			// received.
			component.GetComponent<Rebel_Rank_Info_ListItem>().Set_Data(this.m_pMgr.m_pAllianceEventInfo.m_apHwangGuildUserData[i], i + 1);
			vector2 -= vector;
		}
	}

	public void YesBtn()
	{
		this.m_pMsg.YesBtn();
	}

	public void NoBtn()
	{
		this.m_pMsg.NoBtn();
	}

	/// <summary>
	/// Orders flags by ascending nHP.
	/// </summary>
	private int HwangFlag_CompareToHp(HwangFlagState_Data pBefore, HwangFlagState_Data pNext)
	{
		return pBefore.nHP.CompareTo(pNext.nHP);
	}

	/// <summary>
	/// The 1 - state flip alternates between 0 and 1; the new view's texts are set before its panel
	/// is switched on.
	/// </summary>
	public void Change_BoardState()
	{
		this.m_nBoardState = 1 - this.m_nBoardState;
		int nBoardState = this.m_nBoardState;
		if (nBoardState != 0)
		{
			if (nBoardState == 1)
			{
				this.Set_RankingUi();
			}
		}
		else
		{
			this.Set_PlayUi();
		}
		this.Set_BoardState(this.m_nBoardState);
	}

	/// <summary>
	/// Shows panel nState and hides panel 1 - nState, calling SetActive only on a panel whose state
	/// must change.
	/// </summary>
	private void Set_BoardState(int nState)
	{
		if (!this.m_sUI.objBoardState[nState].activeSelf)
		{
			this.m_sUI.objBoardState[nState].SetActive(true);
		}
		if (this.m_sUI.objBoardState[1 - nState].activeSelf)
		{
			this.m_sUI.objBoardState[1 - nState].SetActive(false);
		}
	}
}
