/*
 * Shows one user's profile image, name, guild tag and guild name, nation icon and one chosen
 * statistic. Its button opens that user's detail screen. Set_Data stores the user and the
 * statistic kind, then Set_UI refreshes every field from them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UserList_Item : Mgr
{
	[SerializeField]
	private SUI m_sUI;

	private Default_User_Data m_pData;

	private EUserList_Item_Info m_eInfo;

	public void Set_Data(Default_User_Data pUser, EUserList_Item_Info eInfo)
	{
		m_pData = pUser;
		m_eInfo = eInfo;
		Set_UI();
	}

	private void Set_UI()
	{
		m_pRes.Set_ProFileImg(m_pData.m_lImgIdx, false, m_sUI.imgProfile);
		m_sUI.txtName.text = m_pData.m_strName;
		// Guild text appears only for a guild grade other than NONE. Otherwise both fields are
		// cleared, so a reused row keeps no earlier user's guild.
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

		// Picks the label and value to show. An EUserList_Item_Info outside these four cases
		// leaves both texts as they were.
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
		// Check_UserInfo reports a code to this callback, and only code 0 continues. State_Change
		// must run first, because the detail component is then taken from m_tfNowInter.
		m_pData.Check_UserInfo(0, (int nCode) =>
        {
	        if(nCode == 0)
	        {
				m_pInter.State_Change(EInterState.Inter_UserDetailInfo);
				m_pInter.m_tfNowInter.GetComponent<Inter_User_DetailInfo>().Set_User(m_pData);
			}
        });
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
