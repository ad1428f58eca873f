/*
 * Drives the VIP status screen: a header showing current and next VIP level with an experience
 * gauge, a timed VIP buff indicator, and a horizontal scroll list with one VipSkillInfo item per
 * VIP level. Set_Active builds the header and list and snaps the scroll to the user's VIP level.
 * Update then polls the IdxScrollMoveEvent each frame to refresh the buff timer, pause or resume
 * item scrolling, and relabel the level pair for whichever item is centred. The two item-list
 * buttons open Inter_ItemList; returning through BackCall re-centres on the user's level only
 * after the points list was opened.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_VipState : Mgr, IInterEvent
{
	[SerializeField]
	private RectTransform m_rtfListOneSize;
	[SerializeField]
	private RectTransform m_rtfList;
	[SerializeField]
	private RectTransform m_rtfPrefab;
	[SerializeField]
	private IdxScrollMoveEvent m_pScroll;

	/// <summary>
	/// Index of the item last reported by the scroll; Update compares it with Get_NowIdx to relabel
	/// only on change.
	/// </summary>
	private int m_nSelectIdx;

	[SerializeField]
	private Inter_VipState.SUI m_sUI;
	/// <summary>
	/// Cleared by Set_Active and by BackCall after use, set only by VipPointListBtn.
	/// </summary>
	private int m_nSelectVipLV;
	private bool m_bResetMyPos;
	private bool m_bMove;

	private List<VipSkillInfo> m_listSkillInfo = new List<VipSkillInfo>();

	/// <summary>
	/// Order matters: the list must be populated before SizeReset and Select_Pos, and bDirect true
	/// snaps without animation and labels the level at once.
	/// </summary>
	public void Set_Active()
	{
		this.gameObject.SetActive(true);
		this.Set_UI();
		this.Set_List();
		this.m_bResetMyPos = false;
		this.m_pScroll.SizeReset();
		this.Select_Pos(this.m_pUser.m_nVipLV, true);
	}

	/// <summary>
	/// Only rebuilds the header; the list built by Set_Active is kept as is.
	/// </summary>
	public void BackCall()
	{
		this.gameObject.SetActive(true);
		this.Set_UI();
		if (this.m_bResetMyPos)
		{
			this.Select_Pos(this.m_pUser.m_nVipLV, false);
			this.m_bResetMyPos = false;
		}
	}

	public void UI_Reset()
	{
		this.Set_UI();
	}

	public void CloseBtn()
	{
		this.m_pInter.Back_StateChange();
	}

	private void Set_UI()
	{
		this.m_sUI.pTitle.Set_Title("VIP");
		// Going through the setter with false calls Check_Scrool on every item if the flag was
		// set.
		this.m_bRectMove = false;
		long[] alExp = this.m_pUser.Get_VipExpData();
		// The header shows Get_VipExpData entries 3 and 4 as levels with entries 0 and 1 in small
		// text beneath.
		this.m_sUI.sState.txtNowLV.text = new StringBuilder(string.Empty).AppendFormat("VIP {0}\n<size=15>({1})</size>", alExp[3], alExp[0]).ToString();
		this.m_sUI.sState.txtNextLV.text = new StringBuilder(string.Empty).AppendFormat("VIP {0}\n<size=15>({1})</size>", alExp[4], alExp[1]).ToString();
		// Gauge fill is the progress between the current and next thresholds, e.g. alExp[0]=100,
		// alExp[1]=300, alExp[2]=150 gives (150-100)/(300-100) = 0.25.
		float value = (float)(alExp[2] - alExp[0]) / (float)(alExp[1] - alExp[0]);
		this.m_sUI.sState.sliGage.value = value;
		this.m_sUI.sState.txtValue.text = new StringBuilder(string.Empty).Append(alExp[2]).ToString();
		this.m_sUI.sState.objActiveBtn.GetComponent<Text>().text = this.m_pStr.Get_InterMsg(8);
		this.m_sUI.txtIncreasePoint.text = this.m_pStr.Get_InterMsg(9);
		this.Time_Check();
	}

	private void Time_Check()
	{
		// Remaining time of buff slot 2; any positive value counts as active.
		long lRemain = this.m_pUser.m_apBuff[2].m_pETime.Get_Time(true);
		if (lRemain > 0L)
		{
			// Visibility and the grey material change only on transitions, so calling this every
			// frame from Update just rewrites the timer text.
			if (this.m_sUI.sState.objActiveBtn.activeSelf)
			{
				this.m_sUI.sState.objActiveBtn.SetActive(false);
			}
			if (!this.m_sUI.sState.objTime.activeSelf)
			{
				this.m_sUI.sState.objTime.SetActive(true);
				this.m_sUI.sState.imgVipBtn.material = null;
			}
			this.m_sUI.sState.txtTime.text = new StringBuilder().AppendFormat("</T> {0}", this.m_pStr.Get_Time(0, lRemain)).ToString();
		}
		else
		{
			if (!this.m_sUI.sState.objActiveBtn.activeSelf)
			{
				this.m_sUI.sState.objActiveBtn.SetActive(true);
			}
			if (this.m_sUI.sState.objTime.activeSelf)
			{
				this.m_sUI.sState.imgVipBtn.material = this.m_pRes.m_matGray;
				this.m_sUI.sState.objTime.SetActive(false);
			}
		}
	}

	private void Set_SkillViewLv(int nLV)
	{
		this.m_sUI.txtViewLV.text = new StringBuilder(string.Empty).AppendFormat("VIP {0}", nLV).ToString();
		this.m_sUI.txtViewNextLV.text = new StringBuilder(string.Empty).AppendFormat("VIP {0}", nLV + 1).ToString();
	}

	private void Set_List()
	{
		// One item fewer than the m_apVip table, e.g. a table of 11 gives 10 items.
		int nCnt = this.m_pTool.m_apVip.Length - 1;
		this.m_pUtil.Load_Prefab_List(nCnt, this.m_rtfList, this.m_rtfPrefab);
		this.m_listSkillInfo.Clear();
		// Items are spaced one cell width apart and centred in each cell, e.g. width 200 with 10
		// items gives a 2000-wide list and item x positions 100, 300, 500 and so on.
		Vector3 vInterval = new Vector3(this.m_rtfListOneSize.rect.width, 0f, 0f);
		this.m_rtfList.sizeDelta = new Vector2(vInterval.x * (float)nCnt, this.m_rtfList.sizeDelta.y);
		Vector3 vPos = new Vector3(this.m_rtfListOneSize.rect.width * 0.5f, 0f, 0f);
		for (int i = 0; i < nCnt; i++)
		{
			RectTransform rtfItem = this.m_rtfList.GetChild(i).GetComponent<RectTransform>();
			rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;
			VipSkillInfo pInfo = rtfItem.GetComponent<VipSkillInfo>();
			this.m_listSkillInfo.Add(pInfo);
			// The loop index is passed as the item's data, matching the scroll index that Update
			// uses as the VIP level.
			pInfo.Set_Data(i);
			vPos += vInterval;
		}
	}

	/// <summary>
	/// Acts only on a change: going to true calls Stop_Scrool on every item, going to false calls
	/// Check_Scrool, so repeated per-frame writes of the same value do nothing.
	/// </summary>
	private bool m_bRectMove
	{
		set
		{
			if (this.m_bMove != value)
			{
				if (value)
				{
					int i = 0;
					int count = this.m_listSkillInfo.Count;
					while (i < count)
					{
						this.m_listSkillInfo[i].Stop_Scrool();
						i++;
					}
				}
				else
				{
					int i = 0;
					int count = this.m_listSkillInfo.Count;
					while (i < count)
					{
						this.m_listSkillInfo[i].Check_Scrool();
						i++;
					}
				}
				this.m_bMove = value;
			}
		}
	}

	private void Update()
	{
		this.Time_Check();
		this.m_bRectMove = this.m_pScroll.Get_MoveState();
		if (this.m_nSelectIdx != this.m_pScroll.Get_NowIdx())
		{
			this.m_nSelectIdx = this.m_pScroll.Get_NowIdx();
			this.Set_SkillViewLv(this.m_nSelectIdx);
		}
	}

	/// <summary>
	/// With bDirect false the selection index is not set here; Update picks it up from the scroll's
	/// Get_NowIdx.
	/// </summary>
	private void Select_Pos(int nLV, bool bDirect)
	{
		this.m_pScroll.Select_Pos(nLV, bDirect);
		if (bDirect)
		{
			this.m_nSelectIdx = nLV;
			this.Set_SkillViewLv(this.m_nSelectIdx);
		}
	}

	public void HelpBtn()
	{
		this.m_pMsg.Set_Msg(EMsgPopup.Msg_Help, 0, new object[]
		{
			EHelpInfo.VIPSTATE_INFO
		}, null);
	}

	public void VipActiveBtn()
	{
		this.m_pInter.State_Change(EInterState.Inter_ItemList, false);
		this.m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.BUFF, 2, 0L);
	}

	public void VipPointListBtn()
	{
		// Makes BackCall re-centre on the user's VIP level when this screen returns from the item
		// list.
		this.m_bResetMyPos = true;
		this.m_pInter.State_Change(EInterState.Inter_ItemList, false);
		this.m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.EXPENDABILITYITEM, 100, 0L);
	}

	[Serializable]
	private struct SUI
	{
		public UITItle pTitle;

		public Inter_VipState.SUserState sState;

		public Text txtViewLV;

		public Text txtViewNextLV;

		public Text txtIncreasePoint;
	}

	[Serializable]
	private struct SUserState
	{
		public GameObject objActiveBtn;

		public Image imgVipBtn;

		public GameObject objTime;

		public Text txtTime;

		public Text txtNowLV;

		public Text txtNextLV;

		public Slider sliGage;

		public Text txtValue;
	}
}
