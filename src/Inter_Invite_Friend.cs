/*
 * Shows the invite-a-friend screen: an invite-rank reward tier chosen from how many users have
 * been invited, and a row per friend-level reward. It also offers an invite link and a list of
 * invited friends. The invited list m_plist is fetched by Load_FriendList, and the tier shown
 * depends on its count. For that reason Set_UI runs once with the current list and again after
 * each fetch. InviteBtn asks the server for a link, then builds a share text that is both copied
 * to the clipboard and sent.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Invite_User : MgrClass
{
	public long lUID;
	public short shServerNo;
	public sbyte byLV;
	public string strName;
	public string strTag;

	/// <summary>
	/// Reads one record from the stream in a fixed order: id, server number, a 48-unit name, a
	/// 3-unit tag, then level. This order must match the server's layout, because each read
	/// advances the shared parser.
	/// </summary>
	public void Load_Data(DataParser pData)
	{
		lUID = pData.ReadInt32();
		shServerNo = pData.ReadInt16();
		strName = pData.ReadString(48);
		strTag = pData.ReadString(3);
		byLV = pData.ReadInt8();
	}
}

public class Inter_Invite_Friend : Mgr, IInterEvent
{
	[SerializeField] SUI m_sUI;

	[System.Serializable]
	struct SRankReward
	{
		public Text txtTitle;
		public Text txtInfo;
		public RectTransform rtfPanal;
	}

	[System.Serializable]
	struct SUI
	{
		public UITItle pTitle;
		public Text txtInfo;
		public Text atxtInviteBtnLabel;
		public Text txtFriendListBtnLabel;
		public Text txtInvite_Title;
		public Text txtInvite_Info;
		public SRankReward sInviteReward;
		public Text txtLV_Title;
		public SRankReward[] asLVReward;
	}

	/// <summary>
	/// This is the list of invited users from the last successful record request; it is empty until
	/// that reply arrives.
	/// </summary>
	private List<Invite_User> m_plist = new List<Invite_User>();

	public void Set_Active()
	{
		Set_UI();
		Load_FriendList();
		gameObject.SetActive(true);
	}

	public void BackCall()
	{
		Set_UI();

		gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
		Set_UI();
	}

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	void Set_UI()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(445));
		m_sUI.atxtInviteBtnLabel.text = m_pStr.Get_InterMsg(446);
		m_sUI.txtFriendListBtnLabel.text = m_pStr.Get_InterMsg(447);

		m_sUI.txtInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(820)).ToString();
		m_sUI.txtInvite_Title.text = m_pStr.Get_InterMsg(448);
		m_sUI.txtInvite_Info.text = m_pStr.Get_InterMsg(449);

		TEventRewardData pData = null;
		int nSize = m_plist.Count;
		// pData ends on the first INVITE_RANK_TYPE tier whose nStartRank exceeds the invite count,
		// or on the last tier if none does. For example, with tiers starting at 1, 5 and 10 and 3
		// invites, the tier starting at 5 is shown.
		for (int i = 0; i < m_pTool.m_apInviteReward[(int)EInviteRewardType.INVITE_RANK_TYPE].Length; i++)
		{
			pData = m_pTool.m_apInviteReward[(int)EInviteRewardType.INVITE_RANK_TYPE][i];
			if (m_pTool.m_apInviteReward[(int)EInviteRewardType.INVITE_RANK_TYPE][i].nStartRank > nSize)
			{
				break;
			}
		}

		m_sUI.sInviteReward.txtTitle.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(448)).ToString();	// 초대 순위 보상
		m_sUI.sInviteReward.txtInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(450), pData.nStartRank).ToString();

		int nSubCount = pData.apReward.Count;
		int nCount = m_sUI.sInviteReward.rtfPanal.childCount;
		// The panel's child slots are reused: the first nSubCount slots show rewards and the rest
		// are hidden. Rewards beyond the number of slots are not displayed.
		for (int i = 0; i < nCount; ++i)
		{
			Post_Detail_Info_List_Item pInfo = m_sUI.sInviteReward.rtfPanal.GetChild(i).GetComponent<Post_Detail_Info_List_Item>();
			if (i < nSubCount)
			{
				pInfo.gameObject.SetActive(true);
				pInfo.Set_Data(pData.apReward[i].m_eKind, pData.apReward[i].m_nIdx, pData.apReward[i].m_nSubValue, new StringBuilder().AppendFormat("x{0}", pData.apReward[i].m_nCnt).ToString());
			}
			else
			{
				pInfo.gameObject.SetActive(false);
			}
		}

		m_sUI.txtLV_Title.text = m_pStr.Get_InterMsg(451);	// 듣보잡 주의보 보상

		nCount = m_sUI.asLVReward.Length;
		// Row j shows FRIEND_LV_TYPE tier j, so the tier table needs at least as many entries as
		// asLVReward has rows.
		for (int j = 0; j < nCount; j++)
		{
			pData = m_pTool.m_apInviteReward[(int)EInviteRewardType.FRIEND_LV_TYPE][j];

			m_sUI.asLVReward[j].txtTitle.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(451)).ToString();	// 듣보잡 주의보 보상
			m_sUI.asLVReward[j].txtInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(452), pData.nStartRank).ToString();

			nSubCount = pData.apReward.Count;
			int nCount2 = m_sUI.asLVReward[j].rtfPanal.childCount;

			for (int i = 0; i < nCount2; ++i)
			{
				Post_Detail_Info_List_Item pInfo = m_sUI.asLVReward[j].rtfPanal.GetChild(i).GetComponent<Post_Detail_Info_List_Item>();
				if (i < nSubCount)
				{
					pInfo.gameObject.SetActive(true);
					pInfo.Set_Data(pData.apReward[i].m_eKind, pData.apReward[i].m_nIdx, pData.apReward[i].m_nSubValue, new StringBuilder().AppendFormat("x{0}", pData.apReward[i].m_nCnt).ToString());
				}
				else
				{
					pInfo.gameObject.SetActive(false);
				}
			}
		}
	}

	public void InviteBtn()
	{
		string m_strLinkUrl;
		m_pNet.PushCmd(EProtocol.REQ_USER_INVITE_LINK, true, null, delegate (NetData data, ushort ushOutCode)
		{
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}

			// The link is captured by the popup callback below and reused when the share text is
			// built.
			m_strLinkUrl = data.m_pData.ReadNameString();

			m_pMsg.Set_Msg(EMsgPopup.Msg_Invite, 0, new object[] { m_strLinkUrl }, delegate (EMsgBtn eBtn, object objMsg)
			{
				if (EMsgBtn.YES == eBtn)
				{
					string m_strTemp;

					// Guild members get their guild tag in brackets before their name, for example
					// "[ABC]Name"; users with no guild get the bare name.
					if (EGuildMemberGrade.NONE == m_pUser.m_pGuild.m_eGrade)
					{
						m_strTemp = m_pUser.m_strName;
					}
					else
					{
						m_strTemp = new StringBuilder().AppendFormat("[{0}]{1}", m_pUser.m_pGuild.m_strTag, m_pUser.m_strName).ToString();
					}

					string strText = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(453), m_strTemp, m_strLinkUrl).ToString();
					m_pUtil.CopyClipboard(strText);
					m_pUtil.Send_Msg(strText);
				}
			});
		});
	}

	public void FriendListBtn()
	{
		// The popup receives the live list object, so a later Load_FriendList reply changes what
		// it holds.
		object[] args = { m_plist };
		m_pMsg.Set_Msg(EMsgPopup.Msg_Invite_FriendList, 0, args, null);
	}

	public void Set_Code()
	{
		object[] args = { "" };
		m_pNet.PushCmd(EProtocol.REQ_USER_INVITE_CHUCHEON, true, args, delegate (NetData data, ushort ushOutCode)
		{
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}
		});
	}
	public void Load_FriendList()
	{
		m_pNet.PushCmd(EProtocol.REQ_USER_INVITE_RECORD, true, null, delegate (NetData data, ushort ushOutCode)
		{
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}
			// The list is cleared only after a successful reply, so a failed request keeps the
			// previous entries.
			m_plist.Clear();

			// The reply holds a record count followed by that many records, each parsed by
			// Invite_User.Load_Data.
			int Count = data.m_pData.ReadInt32();
			for (int i = 0; i < Count; i++)
			{
				Invite_User invite_User = new Invite_User();
				invite_User.Load_Data(data.m_pData);
				m_plist.Add(invite_User);
			}
			Set_UI();
		});
	}
}
