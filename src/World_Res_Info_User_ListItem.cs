/*
 * Fills one row of the list of users gathering at a world resource. The user's army, amount
 * gathered and gathering speed are shown only when the row belongs to the local user or, if a
 * guild tag is given, to the local user's guild; other rows show "???". For visible rows, Update
 * refreshes the gathered amount every frame.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class World_Res_Info_User_ListItem : Mgr
{
	[Serializable]
	private struct SInfo
	{
		public UnityEngine.UI.Text	txtLabel;
		public UnityEngine.UI.Text	txtValue;
	}

	[Serializable]
	private struct SUI
	{
		public UnityEngine.UI.Image	imgProfile;
		public UnityEngine.UI.Text	txtName;
		public SInfo			sArmy;
		public SInfo			sGatherCnt;
		public SInfo			sGatherSpeed;
	}

	[SerializeField]
	private SUI				m_sUI;

	private WC_Res_User		m_pResUser;

	private	EGatherKind		m_eResKind;

	private bool			m_bView = false;
	
	public void Set_Data( string strTag, EGatherKind eResKind, WC_Res_User pUser )
	{
		m_pResUser = pUser;
		m_eResKind = eResKind;

		m_bView = (pUser.lUID == m_pUser.m_lUID);

		StringBuilder	stb = new StringBuilder();
		if( strTag.Length > 0 )
		{
			// A non-empty tag replaces the own-user test, so visibility then depends only on the
			// guild tags matching.
			m_bView = strTag.Equals(m_pUser.m_pGuild.m_strTag);

			stb.AppendFormat("[{0}]\n", strTag);
		}

		m_sUI.txtName.text = stb.Append(pUser.strName).ToString();

		m_pRes.Set_ProFileImg(pUser.lImgIdx, false, m_sUI.imgProfile);

		m_sUI.sArmy.txtLabel.text = m_pStr.Get_InterMsg(357);
		m_sUI.sGatherCnt.txtLabel.text = m_pStr.Get_InterMsg(289);
		m_sUI.sGatherSpeed.txtLabel.text = m_pStr.Get_InterMsg(358);
		if( m_bView )
		{
			m_sUI.sArmy.txtValue.text = m_pUtil.CommaValue(pUser.nArmyCnt);
			m_sUI.sGatherCnt.txtValue.text = m_pUtil.CommaValue(pUser.Get_GatherCnt(m_eResKind));
			// Speed is the base hourly rate for the resource kind plus the user's bonus, so a base
			// of 1000 and an nSpeed of 200 give 1200 per hour.
			m_sUI.sGatherSpeed.txtValue.text = new StringBuilder().AppendFormat("{0}/h", m_pUtil.CommaValue((long)(m_pMula.GATHER_PER_HOUR[(int)eResKind] + pUser.nSpeed))).ToString();
		}
		else
		{
			m_sUI.sArmy.txtValue.text = "???";
			m_sUI.sGatherCnt.txtValue.text = "???";
			m_sUI.sGatherSpeed.txtValue.text = "???";
		}
	}

	private void Update()
	{
		// m_bView starts false, so nothing refreshes before Set_Data.
		if( m_bView )
			m_sUI.sGatherCnt.txtValue.text = m_pUtil.CommaValue(m_pResUser.Get_GatherCnt(m_eResKind));
	}
}
