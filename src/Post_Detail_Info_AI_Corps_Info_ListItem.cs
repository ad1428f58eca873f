using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills a table of six labelled unit statistics from five numbers passed in by the caller; every
/// label text comes from the message table.
/// </summary>
public class Post_Detail_Info_AI_Corps_Info_ListItem : Mgr
{
	[ Serializable ]
	private struct SInfo
	{
		public Text				txtLabel;
		public Text				txtValue;
	}
	[ Serializable ]
	private struct SUI
	{
		public Text				txtTitle;
		public SInfo			sPower;
		public SInfo			sArmyCnt;
		public SInfo			sKillPer;
		public SInfo			sDieCnt;
		public SInfo			sInjuryCnt;
		public SInfo			sServivalCnt;
	}
	[ SerializeField, Space(10), Header("-- UI --") ]
	private SUI				m_sUI;

	public void Set_Data ( int nPower, int nArmyCnt, int nKillPer, int nDieCnt, int nInjuryCnt )
	{
		m_sUI.txtTitle.text			= m_pStr.Get_InterMsg ( 325 );

		m_sUI.sPower.txtLabel.text	= m_pStr.Get_InterMsg ( 326 );
		m_sUI.sPower.txtValue.text	= m_pUtil.CommaValue ( nPower );

		m_sUI.sArmyCnt.txtLabel.text	= m_pStr.Get_InterMsg ( 316 );
		m_sUI.sArmyCnt.txtValue.text	= m_pUtil.CommaValue ( nArmyCnt );

		m_sUI.sKillPer.txtLabel.text	= m_pStr.Get_InterMsg ( 58 );
		// The kill value is shown as given with a percent sign and no comma grouping.
		m_sUI.sKillPer.txtValue.text	= new StringBuilder ().AppendFormat ( "{0}%", nKillPer ).ToString ();

		m_sUI.sDieCnt.txtLabel.text	= m_pStr.Get_InterMsg ( 317 );
		m_sUI.sDieCnt.txtValue.text	= m_pUtil.CommaValue ( nDieCnt );

		m_sUI.sInjuryCnt.txtLabel.text	= m_pStr.Get_InterMsg ( 318 );
		m_sUI.sInjuryCnt.txtValue.text	= m_pUtil.CommaValue ( nInjuryCnt );

		m_sUI.sServivalCnt.txtLabel.text	= m_pStr.Get_InterMsg ( 319 );
		// The survivor count is derived rather than passed in. Example: 1000 units with 120 dead
		// and 80 injured shows 800.
		m_sUI.sServivalCnt.txtValue.text	= m_pUtil.CommaValue ( nArmyCnt - nDieCnt - nInjuryCnt );
	}
}
