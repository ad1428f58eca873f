/*
 * Edits the player's guild settings: name, tag, notice, join type and nation. Set_Active copies
 * the join type and nation into local fields and calls OptionChange with final argument 3,
 * reloading those copies on success. Edit_End_Btn asks for confirmation when the name or tag
 * changed, then Set_GuildOption starts a chain. The chain applies the first changed group, and
 * each success callback starts the next one in the order name and tag, notice, then join type and
 * nation. The last completed step shows a center message and closes the screen.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Option : Mgr, IInterEvent
{
	///////////////////////////////////////////////////////////////////////////////
	//Unity UI
	[SerializeField] private SUI					m_sUI;
	
	[System.Serializable]
	private struct SCheckBox
	{
		public Text				txtLabel;
		public GameObject		objCheck;
	}
	
	[System.Serializable]
	private struct SInput
	{
		public Text				txtLabel;
		public InputField		pInput;
		public GameObject		objCheck;
	}
	
	[System.Serializable]
	private struct SNation
	{
		public Text				txtLabel;
		public Image			imgFlag;
	}
	
	[System.Serializable]
	private struct SUI
	{
		public UITItle			pTitle;
		
		public SInput			sName;
		public SInput			sTag;
		
		public SInput			sNotice;
		
		public Text				txtJoinLabel;
		
		public SCheckBox[]		asJoinOption;
		
		public SNation			sNation;
		
		public CustomText		ptxtBtn;
	}
	
	//-------------------------------------------------------------------------
	///////////////////////////////////////////////////////////////////////////////
	//Default Class
	private int										m_nJoinType;
	/// <summary>
	/// Pending nation, set from the selection popup.
	/// </summary>
	private int										m_nNation;
	
	//-------------------------------------------------------------------------
	public void Set_Active()
	{
		m_nJoinType									= m_pUser.m_pGuild.m_byJoinType;
		m_nNation									= m_pUser.m_pGuild.m_nNation;
		
		Set_UI();
		
		// Sends the current values with final argument 3. On success, both copies are reloaded and
		// the UI is redrawn; when edits are applied, the final argument is 0 instead.
		m_pUser.m_pGuild.OptionChange(m_nJoinType, m_nNation, delegate(int nCode) 
		{
			if(nCode == 0)
			{
				m_nJoinType							= m_pUser.m_pGuild.m_byJoinType;
				m_nNation							= m_pUser.m_pGuild.m_nNation;
				
				Set_UI();
			}
		}, 3);
		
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
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(248));
		
		m_sUI.sName.txtLabel.text					= m_pStr.Get_InterMsg(219);
		// Every Set_UI resets the inputs to the stored guild values, so BackCall and UI_Reset
		// discard unsaved text edits.
		m_sUI.sName.pInput.text						= m_pUser.m_pGuild.m_strName;
		// Character limits are 15 for the name, 3 for the tag and 180 for the notice.
		m_sUI.sName.pInput.characterLimit			= 15;
		
		m_sUI.sName.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.GUILD_NAME);
		
		m_sUI.sTag.txtLabel.text					= m_pStr.Get_InterMsg(220);
		m_sUI.sTag.pInput.text						= m_pUser.m_pGuild.m_strTag;
		m_sUI.sTag.pInput.characterLimit			= 3;
		
		m_sUI.sTag.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.GUILD_TAG);
		
		m_sUI.sNotice.txtLabel.text					= m_pStr.Get_InterMsg(221);
		m_sUI.sNotice.pInput.text					= m_pUser.m_pGuild.m_strNotice;
		m_sUI.sNotice.pInput.characterLimit			= 180;
		
		m_sUI.sNotice.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.GUILD_NOTICE);
		
		m_sUI.txtJoinLabel.text						= m_pStr.Get_InterMsg(257);
		
		m_sUI.asJoinOption[0].txtLabel.text			= m_pStr.Get_InterMsg(258);
		m_sUI.asJoinOption[1].txtLabel.text			= m_pStr.Get_InterMsg(259);
		
		Set_JoinOption();
		Set_Nation();
		
		m_sUI.sNation.txtLabel.text					= m_pStr.Get_InterMsg(260);
		
		Set_BtnUI();
	}
	//-------------------------------------------------------------------------
	private void Set_JoinOption()
	{
		// Exactly one box is checked when m_nJoinType is 0 or 1; any other value leaves both
		// unchecked.
		for(int i=0; i<2; i++)
		{
			m_sUI.asJoinOption[i].objCheck.SetActive(i == m_nJoinType);
		}
	}
	//-------------------------------------------------------------------------
	private void Set_Nation()
	{
		m_sUI.sNation.imgFlag.sprite				= m_pRes.Get_Icon(EIcon.NATION, m_nNation);
	}
	//-------------------------------------------------------------------------
	private void Set_BtnUI()
	{
		StringBuilder								pSB			= new StringBuilder().Append(m_pStr.Get_InterMsg(261));
		
		// A changed name or tag adds a second line to the button showing the comma-formatted value
		// of m_alEtcValue[38].
		if(m_sUI.sName.pInput.text.Equals(m_pUser.m_pGuild.m_strName) == false || m_sUI.sTag.pInput.text.Equals(m_pUser.m_pGuild.m_strTag) == false)
		{
			pSB.AppendFormat("\n</AC> {0}", m_pUtil.CommaValue(m_pTool.m_alEtcValue[38]));
		}
		
		m_sUI.ptxtBtn.text							= pSB.ToString();
		
		// The check marks show which of name and tag differ from the stored values.
		m_sUI.sName.objCheck.SetActive(m_sUI.sName.pInput.text.Equals(m_pUser.m_pGuild.m_strName) == false);
		m_sUI.sTag.objCheck.SetActive(m_sUI.sTag.pInput.text.Equals(m_pUser.m_pGuild.m_strTag) == false);
	}
	//-------------------------------------------------------------------------
	public void OnGuildNameEndEvent()
	{
		Set_BtnUI();
	}
	//-------------------------------------------------------------------------
	public void OnGuildTagEndEvent()
	{
		Set_BtnUI();
	}
	//-------------------------------------------------------------------------
	public void JoinTypeBtn(int nPos)
	{
		// The sound plays only when the selection changes; nothing is sent until Edit_End_Btn.
		if(m_nJoinType != nPos)
		{
			m_pSnd.PlayEffSound(1);
		}
		
		m_nJoinType									= nPos;
		
		Set_JoinOption();
	}
	//-------------------------------------------------------------------------
	public void Select_NationBtn()
	{
		m_pMsg.Set_Msg(EMsgPopup.Msg_Select_Nation, 37, null, delegate(EMsgBtn eBtn, object objMsg) 
		{
			if(eBtn == EMsgBtn.YES)
			{
				// objMsg is treated as the popup's GameObject, and its selected item supplies the
				// nation.
				GameObject pObj						= objMsg as GameObject;
				
				m_nNation							= pObj.GetComponent<Msg_Select_Nation>().m_pSelectItem.m_nNation;
				
				Set_Nation();
			}
		});
	}
	//-------------------------------------------------------------------------
	public void Edit_End_Btn()
	{
		// A name or tag change needs the popup's YES first. Set_GuildOption then also applies the
		// other changed groups through the chain.
		if(m_sUI.sName.pInput.text.Equals(m_pUser.m_pGuild.m_strName) == false || m_sUI.sTag.pInput.text.Equals(m_pUser.m_pGuild.m_strTag) == false)
		{
			m_pMsg.Set_Msg(EMsgPopup.Msg_YES, 36, null, delegate(EMsgBtn eBtn, object objMsg) 
			{
				if(eBtn == EMsgBtn.YES)
				{
					Set_GuildOption();
				}
			});
			
			return;
		}
		
		// Without a rename, any other change is applied directly; with no change at all, nothing
		// happens.
		if(m_sUI.sNotice.pInput.text.Equals(m_pUser.m_pGuild.m_strNotice) == false || m_nJoinType != m_pUser.m_pGuild.m_byJoinType || m_nNation != m_pUser.m_pGuild.m_nNation)
		{
			Set_GuildOption();
		}
	}
	//-------------------------------------------------------------------------
	private void NameChange()
	{
		// On success, the next pending change runs: the notice first, otherwise join type and
		// nation. The world-map name reset happens only in this chain's final branch.
		m_pUser.m_pGuild.NameChange(m_sUI.sName.pInput.text, m_sUI.sTag.pInput.text, delegate(int nCode) 
		{
			if(nCode == 0)
			{
				if(m_sUI.sNotice.pInput.text.Equals(m_pUser.m_pGuild.m_strNotice) == false)
				{
					NoticeChange();
				}
				else if(m_nJoinType != m_pUser.m_pGuild.m_byJoinType || m_nNation != m_pUser.m_pGuild.m_nNation)
				{
					JoinTypeChange();
				}
				else
				{
					m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(33));//길드가 변경되었습니다.
					
					if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
					{
						m_pWCObj.MyGuildAndUserNameReset();
					}
					
					CloseBtn();
				}
			}
		});
	}
	//-------------------------------------------------------------------------
	private void NoticeChange()
	{
		// Success hands off to JoinTypeChange when the join type or nation still differ.
		m_pUser.m_pGuild.NoticeChange(m_sUI.sNotice.pInput.text, delegate(int nCode) 
		{
			if(nCode == 0)
			{
				if(m_nJoinType != m_pUser.m_pGuild.m_byJoinType || m_nNation != m_pUser.m_pGuild.m_nNation)
				{
					JoinTypeChange();
				}
				else
				{
					m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(33));//길드가 변경되었습니다.
					
					CloseBtn();
				}
			}
		});
	}
	//-------------------------------------------------------------------------
	private void JoinTypeChange()
	{
		// Last step of the chain, sent with final argument 0. A nonzero code leaves the screen
		// open with no message from here.
		m_pUser.m_pGuild.OptionChange(m_nJoinType, m_nNation, delegate(int nCode) 
		{
			if(nCode == 0)
			{
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(33));//길드가 변경되었습니다.
				
				CloseBtn();
			}
		}, 0);
	}
	//-------------------------------------------------------------------------
	private void Set_GuildOption()
	{
		// Picks the first differing group in a fixed order: name and tag, then notice, then join
		// type and nation. Each handler continues with the later groups itself.
		if(m_sUI.sName.pInput.text.Equals(m_pUser.m_pGuild.m_strName) == false || m_sUI.sTag.pInput.text.Equals(m_pUser.m_pGuild.m_strTag) == false)
		{
			m_pSnd.PlayEffSound(1);
			
			NameChange();
		}
		else if(m_sUI.sNotice.pInput.text.Equals(m_pUser.m_pGuild.m_strNotice) == false)
		{
			m_pSnd.PlayEffSound(1);
			
			NoticeChange();
		}
		else if(m_nJoinType != m_pUser.m_pGuild.m_byJoinType || m_nNation != m_pUser.m_pGuild.m_nNation)
		{
			m_pSnd.PlayEffSound(1);
			
			JoinTypeChange();
		}
	}
}
