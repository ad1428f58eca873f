/*
 * Report popup where the user picks one reason from a check list. Set_Active resets the choice to
 * the first box, labels each box from consecutive InterMsg entries starting at 0x342, and fills
 * the info text from the popup message. EtcBtn hands the chosen index to the message manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Report_User : Mgr, IMsgEvent
{
	[Serializable]
	private struct SCheckBox
	{
		public Image imgCheck;

		public Text txtLabel;
	}

	[Serializable]
	private struct SUI
	{
		public Text txtTitle;

		public Text txtInfo;

		public Text txtReport;

		public Msg_Report_User.SCheckBox[] asCheckList;
	}

	[SerializeField]
	private Msg_Report_User.SUI m_sUI;

	private int m_nPos;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		this.m_nPos = 0;
		this.Set_UI();
		this.m_sUI.txtInfo.text = this.m_pStr.Get_PopupMsg(nMsgNo, aobjValue);
		base.gameObject.SetActive(true);
	}

	private void Set_UI()
	{
		this.m_sUI.txtTitle.text = this.m_pStr.Get_InterMsg(0x349);
		this.m_sUI.txtReport.text = this.m_pStr.Get_InterMsg(0x34A);
		for (int i = 0; i < this.m_sUI.asCheckList.Length; i++)
		{
			this.m_sUI.asCheckList[i].txtLabel.text = this.m_pStr.Get_InterMsg(0x342 + i);
			// Only the box at m_nPos starts checked.
			this.m_sUI.asCheckList[i].imgCheck.enabled = ((this.m_nPos != i) ? false : true);
		}
		// Since nPos equals m_nPos here, this returns at once; the check marks were already set in
		// the loop above.
		this.Set_CheckBtn(this.m_nPos);
	}

	public void Set_CheckBtn(int nPos)
	{
		// Choosing the box that is already checked changes nothing.
		if (this.m_nPos == nPos)
		{
			return;
		}
		for (int i = 0; i < this.m_sUI.asCheckList.Length; i++)
		{
			this.m_sUI.asCheckList[i].imgCheck.enabled = ((nPos != i) ? false : true);
		}
		this.m_nPos = nPos;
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
	/// Passes the chosen box position, counted from 0, to m_pMsg.EtcObj.
	/// </summary>
	public void EtcBtn()
	{
		this.m_pMsg.EtcObj(this.m_nPos);
	}
}
