/*
 * Popup listing the guilds of a resource area; choosing one loads its details and opens the guild
 * detail screen. Set_Active hides four slots and shows one per guild as "[tag]name". SelectBtn
 * builds a Guild_Data from the chosen guild's id, requests its info, and closes the popup at once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Res_Area_Guild_List : Mgr, IMsgEvent
{
	[Serializable]
	private struct SGuild
	{
		public GameObject objActive;

		public Text txtName;
	}

	[Serializable]
	private struct SUI
	{
		public Text txtTitle;

		public Msg_Res_Area_Guild_List.SGuild[] asGuild;
	}

	[SerializeField]
	private Msg_Res_Area_Guild_List.SUI m_sUI;

	private List<WC_Area_Guild> m_listGuild;

	public void Set_Active(int nMsgNo, object[] aobjValue)
	{
		this.m_listGuild = (List<WC_Area_Guild>)aobjValue[0];
		this.m_sUI.txtTitle.text = this.m_pStr.Get_InterMsg(0x167);
		// The list must hold no more guilds than asGuild has slots; all four slots are hidden
		// first so entries left from an earlier opening do not stay visible.
		for (int i = 0; i < 4; i++)
		{
			this.m_sUI.asGuild[i].objActive.SetActive(false);
		}
		int j = 0;
		int count = this.m_listGuild.Count;
		while (j < count)
		{
			this.m_sUI.asGuild[j].objActive.SetActive(true);
			this.m_sUI.asGuild[j].txtName.text = new StringBuilder().AppendFormat("[{0}]{1}", this.m_listGuild[j].strTag, this.m_listGuild[j].strName).ToString();
			j++;
		}
	}

	public void SelectBtn(int nPos)
	{
		Guild_Data pGuild = new Guild_Data();
		pGuild.m_nIdx = this.m_listGuild[nPos].nGID;
		// The detail screen opens only when the reply code is 0; the popup closes right after the
		// request is sent, without waiting for the reply.
		pGuild.Check_GuildInfo(0, true, delegate(int nCode)
		{
			if (nCode == 0)
			{
				this.m_pInter.State_Change(EInterState.Inter_GuildDetailInfo, false);
				this.m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(pGuild);
			}
		});
		this.m_pMsg.NoBtn();
	}

	public void YesBtn()
	{
		this.m_pMsg.YesBtn();
	}

	public void NoBtn()
	{
		this.m_pMsg.NoBtn();
	}
}
