/*
 * Shows the player's own guild summary and the management buttons that match the player's grade.
 * Set_UI fills the mark, name, master, member count, power and area from m_pUser.m_pGuild and
 * activates one of four button groups. Update runs every frame and, for that same group, drives
 * the badges and counts from m_anSyncCnt. Click_Btn maps button numbers to interface states;
 * number 8 asks for confirmation before leaving the guild.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Manage : Mgr, IInterEvent
{
	[SerializeField] private SUI							m_sUI;
	/// <summary>
	/// Join-application badge for each button group, indexed by the same grade-derived index as
	/// aobjBtnList.
	/// </summary>
	[SerializeField] private SMenuEff[]						m_asJoinEff;
	/// <summary>
	/// Friendship badge for each button group, indexed the same way.
	/// </summary>
	[SerializeField] private SMenuEff[]						m_asFriendshipEff;
	
	[System.Serializable]
	private struct SGuildMark
	{
		public Image				imgBg;
		public Image				imgMark;
		public RectTransform		rtfEff;
	}
	
	[System.Serializable]
	private struct SInfo
	{
		public SGuildMark			sMark;
		
		public Text					txtName;
		public Image				imgNation;
		public Text					txtMasterLabel;
		public Text					txtMasterName;
		
		public CustomText			pMemberCnt;
		public CustomText			pPower;
		public CustomText			pSize;
	}
	
	[System.Serializable]
	private struct SMenuEff
	{
		public GameObject			objEff;
		public Count_Check			pCnt;
	}
	
	[System.Serializable]
	private struct SUI
	{
		public UITItle				pTitle;
		
		public SInfo				sInfo;
		
		public GameObject[]			aobjBtnList;
	}
	//-------------------------------------------------------------------------
	public void Set_Active()
	{
		Set_UI();
		
		// Sent without a callback, so nothing here waits for its reply.
		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_COUNT, false);
		
		gameObject.SetActive(true);
	}
	//-------------------------------------------------------------------------
	public void BackCall()
	{
		Set_UI();
		
		gameObject.SetActive(true);
	}
	//-------------------------------------------------------------------------
	public void UI_Reset()
	{
		Set_UI();
	}
	//-------------------------------------------------------------------------
	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}
	//-------------------------------------------------------------------------
	private void Set_UI()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(228));
		
		m_pRes.Set_ProFileImg(m_pUser.m_pGuild.m_lMark, true, m_sUI.sInfo.sMark.imgBg, m_sUI.sInfo.sMark.imgMark, m_sUI.sInfo.sMark.rtfEff);
		
		// The name reads as "[tag] name".
		m_sUI.sInfo.txtName.text					= new StringBuilder().AppendFormat("[{0}] {1}", m_pUser.m_pGuild.m_strTag, m_pUser.m_pGuild.m_strName).ToString();
		m_sUI.sInfo.txtMasterLabel.text				= m_pStr.Get_GuildGradeName(EGuildMemberGrade.HEAD_MASTER);
		m_sUI.sInfo.txtMasterName.text				= m_pUser.m_pGuild.Get_HeadMaster().m_strName;
		m_sUI.sInfo.imgNation.sprite				= m_pRes.Get_Icon(EIcon.NATION, m_pUser.m_pGuild.m_nNation);
		m_sUI.sInfo.imgNation.SetNativeSize();
		
		// Member count shows as current/max, for example "12/30". Power and area use
		// comma-formatted values after their prefix tokens.
		m_sUI.sInfo.pMemberCnt.text					= new StringBuilder().AppendFormat("</POP> {0}/{1}",  m_pUser.m_pGuild.m_nMemberCnt, m_pUser.m_pGuild.m_nMaxMemberCnt).ToString();
		m_sUI.sInfo.pPower.text						= new StringBuilder().AppendFormat("</POW> {0}",  m_pUtil.CommaValue(m_pUser.m_pGuild.m_lPower)).ToString();
		m_sUI.sInfo.pSize.text						= new StringBuilder().AppendFormat("</AREA> {0}",  m_pUtil.CommaValue(m_pUser.m_pGuild.m_nSize)).ToString();
		
		// The group index is the grade value minus one, except for HEAD_MASTER, which uses group
		// 3. For example, a grade value of 2 selects group 1. An index outside 0 to 3 leaves every
		// group hidden.
		int 						nBtnIdx			= (int)m_pUser.m_pGuild.m_eGrade - 1;
		
		if(m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.HEAD_MASTER)
		{
			nBtnIdx		= 3;
		}
		
		for(int i=0; i<4; i++)
		{
			m_sUI.aobjBtnList[i].SetActive(i == nBtnIdx);
		}
	}
	//-------------------------------------------------------------------------
	private void Update()
	{
		// Same index rule as Set_UI, recomputed each frame so the badges follow the current grade.
		int							nBtnIdx			= (int)m_pUser.m_pGuild.m_eGrade - 1;
		
		if(m_pUser.m_pGuild.m_eGrade == EGuildMemberGrade.HEAD_MASTER)
		{
			nBtnIdx		= 3;
		}
		
		// A negative index (grade value 0 or lower) skips all badge updates.
		if(nBtnIdx > -1)
		{
			// Sync slot 0 drives the join badge. Slots 1 and 2 together drive the friendship
			// badge, so values 2 and 3 show a count of 5.
			bool					bEff			= m_pUser.m_pGuild.m_anSyncCnt[0] > 0;	
			
			// SetActive is called only when the state differs, which avoids a call every frame.
			if(m_asJoinEff[nBtnIdx].objEff != null && m_asJoinEff[nBtnIdx].objEff.activeSelf != bEff)
			{
				m_asJoinEff[nBtnIdx].objEff.SetActive(bEff);
			}
			
			if(m_asJoinEff[nBtnIdx].pCnt != null)
			{
				m_asJoinEff[nBtnIdx].pCnt.Set_Value(m_pUser.m_pGuild.m_anSyncCnt[0]);
			}
			
			bEff				= m_pUser.m_pGuild.m_anSyncCnt[1] > 0 || m_pUser.m_pGuild.m_anSyncCnt[2] > 0;
			
			if(m_asFriendshipEff[nBtnIdx].objEff != null && m_asFriendshipEff[nBtnIdx].objEff.activeSelf != bEff)
			{
				m_asFriendshipEff[nBtnIdx].objEff.SetActive(bEff);
			}
			
			if(m_asFriendshipEff[nBtnIdx].pCnt != null)
			{
				m_asFriendshipEff[nBtnIdx].pCnt.Set_Value(m_pUser.m_pGuild.m_anSyncCnt[1] + m_pUser.m_pGuild.m_anSyncCnt[2]);
			}
		}
	}
	//-------------------------------------------------------------------------
	public void Click_Btn(int nNo)
	{
		// Numbers 0 to 7 each switch to a screen with false as the second argument. Number 8 asks
		// before quitting, and any other number does nothing.
		switch(nNo)
		{
			case 0:	m_pInter.State_Change(EInterState.Inter_Guild_Option, false);	break;
			case 1:	m_pInter.State_Change(EInterState.Inter_Guild_Invite, false);	break;
			case 2:	m_pInter.State_Change(EInterState.Inter_Guild_Join_List, false);break;
			case 3:	m_pInter.State_Change(EInterState.Inter_Guild_Flag_Change, false);break;
			case 4:	m_pInter.State_Change(EInterState.Inter_Guild_WareHouse, false);break;
			case 5:	m_pInter.State_Change(EInterState.Inter_Guild_Give_Rank, false);break;
			case 6:	m_pInter.State_Change(EInterState.Inter_Guild_Friendship_State, false);break;
			case 7:	m_pInter.State_Change(EInterState.Inter_SearchGuild, false);break;
			
			case 8:	 
			{
				// Quits only after YES. A zero code from Quit returns to the base interface; any
				// other code stays on this screen.
				m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 41, null, delegate(EMsgBtn eBtn, object objMsg) 
				{
					if(eBtn == EMsgBtn.YES)
					{
						m_pUser.m_pGuild.Quit(delegate(int nCode) 
						{
							if(nCode == 0)
							{
								m_pInter.State_Change(EInterState.Inter_BaseInter, false);
							}
						});
					}
				});
				
				break;
			}
		}
	}
}
