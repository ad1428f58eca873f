/*
 * Shows the same user row as the full list, but its button passes the selected user to the
 * callback given to Set_Data instead of opening a detail screen. Choosing the signed-in user's own
 * entry shows a center message and does not call the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UserList_Simple_Item : Mgr
{
	[SerializeField]
	private SUI m_sUI;

	private Default_User_Data m_pData;

	private EUserList_Item_Info m_eInfo;

	/// <summary>
	/// Receives the chosen Default_User_Data. Each Set_Data call replaces it, and it must be
	/// non-null before DetailInfoBtn is pressed.
	/// </summary>
	private OneParamDelegate m_SelectCB;

	public void Set_Data(Default_User_Data pUser, EUserList_Item_Info eInfo, OneParamDelegate pCB)
	{
		m_pData = pUser;
		m_eInfo = eInfo;
		m_SelectCB = pCB;
		Set_UI();
	}

	private void Set_UI()
	{
		m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);
		m_sUI.txtName.text = m_pData.m_strName;
		// Guild fields are cleared for users with no guild grade, so a reused row shows no stale
		// guild text.
		if(EGuildMemberGrade.NONE != m_pData.m_eGrade)
		{
			m_sUI.txtGuildTag.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_strGuildTag).ToString();
			m_sUI.txtGuildName.text = m_pData.m_strGuildName;
		}
		else
		{
			m_sUI.txtGuildTag.text = string.Empty;
			m_sUI.txtGuildName.text = string.Empty;
		}

		// Values other than these four cases leave the stat label and value unchanged.
		switch(m_eInfo)
		{
			case EUserList_Item_Info.POWER:
				m_sUI.txtPower.text = m_pStr.Get_InterMsg(27);
				m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_lPower).ToString();
				break;
			case EUserList_Item_Info.ENEMY_USER:
				m_sUI.txtPower.text = m_pStr.Get_InterMsg(58);
				m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_lKillCnt).ToString();
				break;
			case EUserList_Item_Info.MAIN_BUILD_LV:
				m_sUI.txtPower.text = m_pStr.Get_InterMsg(38);
				m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_nBuildLV).ToString();
				break;
			case EUserList_Item_Info.USER_LV:
				m_sUI.txtPower.text = m_pStr.Get_InterMsg(28);
				m_sUI.txtPowerValue.text = m_pUtil.CommaValue(m_pData.m_nLV).ToString();
				break;
		}

		m_sUI.imgNation.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pData.m_nNation);
		m_sUI.imgNation.SetNativeSize();
	}

	public void DetailInfoBtn()
	{
		// Matching is by UID against m_pUser, so the signed-in user's own entry is never passed
		// on.
		if(m_pData.m_lUID == m_pUser.m_lUID)
		{
			m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(121)).ToString());
		}
		else
		{
			m_SelectCB(m_pData);
		}
	}

	[System.Serializable]
	private struct SUI
	{
		public Image imgProfile;
		public Text txtName;
		public Text txtGuildTag;
		public Text txtGuildName;
		public Text txtPower;
		public Text txtPowerValue;
		public Image imgNation;
	}

}
