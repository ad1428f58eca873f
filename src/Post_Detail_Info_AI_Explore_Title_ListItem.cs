using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the header of an exploration report: a win or loss box with its title, plus info,
/// position, gained experience and level lines. The bWin flag selects the colour, the sprite and
/// the title message together.
/// </summary>
public class Post_Detail_Info_AI_Explore_Title_ListItem : Mgr
{
	[ Serializable ]
	private struct SInfo
	{
		public Text				txtTitle;
		public Text				txtInfo;
	}
	[ Serializable ]
	private struct SUI
	{
		public Image			imgBox;
		public SInfo			sTitle;
		public SInfo			sPos;
		public SInfo			sExp;
		public Text				txtLV;
	}
	[ SerializeField, Space(10), Header("-- UI --") ]
	private SUI				m_sUI;
	[ SerializeField, Space(5) ]
	private Sprite[]		m_asprTitleBG;

	public void Set_Data ( string strInfo, string strPos, long lExp, int nLV, bool bWin )
	{
		m_sUI.imgBox.color	= ( bWin == true ) ? Color.blue : Color.red;
		m_sUI.imgBox.sprite	= ( bWin == true ) ? m_asprTitleBG[0] : m_asprTitleBG[1];
		m_sUI.sTitle.txtTitle.text	= m_pStr.Get_InterMsg ( ( bWin == true ) ? 328 : 327 );
		m_sUI.sTitle.txtInfo.text	= strInfo;

		m_sUI.sPos.txtTitle.text	= m_pStr.Get_InterMsg ( 202 );
		m_sUI.sPos.txtInfo.text		= strPos;

		m_sUI.sExp.txtTitle.text		= m_pStr.Get_InterMsg ( 324 );
		// Experience always gets a leading plus sign, so a negative value would show as "+-".
		m_sUI.sExp.txtInfo.text		= new StringBuilder ().AppendFormat ( "+{0}", m_pUtil.CommaValue ( lExp ) ).ToString ();

		m_sUI.txtLV.text		= new StringBuilder ().AppendFormat ( m_pStr.Get_InterMsg ( 695 ), nLV ).ToString ();
	}
}
