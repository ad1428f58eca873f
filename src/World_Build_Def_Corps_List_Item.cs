/*
 * Shows one defending corps at a building: owner name, formation and troop count, with a return
 * button or, in emperor-rank mode, a change button. Set_UI chooses the labels and the visible
 * button from the rank, from whether the corps belongs to the signed-in user, and from the bReturn
 * flag. ReturnBtn recalls the user's own corps directly, or asks the server to send another user's
 * corps back, and refreshes the interface on success. ChangeBtn opens the corps screen for this
 * corps.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public class World_Build_Def_Corps_List_Item : Mgr 
{
	[SerializeField]
	private SUI m_sUI;

	private Union_Def_Corps_Data m_pDefUser;
	private bool m_bReturn;
	private int m_nEmperorRank;
	
	/// <summary>
	/// An nEmperorRank above 0 switches to rank display. The default -1, and 0, use the defender
	/// labels.
	/// </summary>
	public void Set_Data(Union_Def_Corps_Data pUser, int nEmperorRank = -1, bool bReturn = false)
	{
		m_pDefUser = pUser;
		m_bReturn = bReturn;
		m_nEmperorRank = nEmperorRank;
		Set_UI();
		
	}
	
	private void Set_UI()
	{
		// Both buttons start hidden, so a reused row shows only what the branches below turn on.
		m_sUI.sReturn.objActive.SetActive(false);
		m_sUI.sChange.objActive.SetActive(false);
		// In rank mode, only the signed-in user's own corps gets the change button, and the return
		// button stays hidden for every entry.
		if(0 < m_nEmperorRank)
		{
			m_sUI.txtLabel.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(877), m_nEmperorRank).ToString();
			if(m_pDefUser.m_lUID == m_pUser.m_lUID)
			{
				m_sUI.sChange.objActive.SetActive(true);
				m_sUI.sChange.txtLabel.text = m_pStr.Get_InterMsg(876);
			}
		}
		else
		{
			if(m_pDefUser.m_lUID == m_pUser.m_lUID)
			{
				m_sUI.sReturn.objActive.SetActive(true);
				m_sUI.sReturn.txtLabel.text = m_pStr.Get_InterMsg(501);
				m_sUI.txtLabel.text = m_pStr.Get_InterMsg(410);
			}
			else if(true == m_bReturn)
			{
				// Another user's corps gets the return button only when the caller set bReturn.
				m_sUI.sReturn.objActive.SetActive(true);
				m_sUI.sReturn.txtLabel.text = m_pStr.Get_InterMsg(501);
				m_sUI.txtLabel.text = m_pStr.Get_InterMsg(409);
			}
			else
			{
				m_sUI.sReturn.objActive.SetActive(false);
				m_sUI.txtLabel.text = m_pStr.Get_InterMsg(409);
			}
		}

		m_sUI.txtName.text = m_pDefUser.m_strName;
		m_sUI.txtFormation.text = m_pTool.m_apFormation[m_pDefUser.m_byFormation].strName;
		m_sUI.txtTotalArmy.text = new StringBuilder().AppendFormat("{0} :", m_pStr.Get_InterMsg(316)).ToString();
		m_sUI.txtTotalArmyValue.text = m_pUtil.CommaValue(m_pDefUser.m_nCnt).ToString();
	}

	public void ReturnBtn()
	{
		m_pSnd.PlayEffSound(1);
		// For the user's own corps, Return runs on the matching corps slot and code 0 resets the
		// UI. For anyone else, a send-back request goes out with the owner's UID; a non-zero
		// result shows the generic error and leaves the UI as it is.
		if(m_pDefUser.m_lUID == m_pUser.m_lUID)
		{
			m_pUser.m_apCorps[m_pDefUser.m_byCorpsNo].Return(2, 0, (nCode) => 
			{
				if(nCode == 0)
				{
					m_pInter.Reset_UI();
				}
			});
		}
		else
		{
			m_pNet.PushCmd(EProtocol.REQ_UNION_DEF_SEND_BACK, true, m_pDefUser.m_lUID, (data, ushout) =>
			{
				if(ushout != 0)
				{
					m_pNet.Start_ErrorMsg_Base();
					return;
				}

				else
				{
				
					m_pInter.Reset_UI();
				}
			});
		}
	}

	public void ChangeBtn()
	{
		m_pSnd.PlayEffSound(1);
		m_pInter.State_Change(EInterState.Inter_Battle_Corps);
		// Opens the corps screen targeted at the signed-in user's own position and passes this
		// entry's corps number.
		m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(ETarToType.GUILD_BUILD_CONGRUENCE, m_pMgr.Get_IDToType(m_pUser.m_lUID), m_pUser.m_nPosX, m_pUser.m_nPosY, false, m_pDefUser.m_byCorpsNo, EEventIdx.LORD_REBEL_EMPEROR);
	}

	[Serializable]
	private struct SBtnUI
	{
		public GameObject objActive;
		public Text txtLabel;
	}

	[Serializable]
	private struct SUI
	{
		public Text txtLabel;
		public Text txtName;
		public Text txtFormation;
		public Text txtTotalArmyValue;
		public Text txtTotalArmy;
		public SBtnUI sReturn;
		public SBtnUI sChange;	
	}
}
