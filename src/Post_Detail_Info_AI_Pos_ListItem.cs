using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills a position and experience row, showing coordinates as "[x:y]" and experience with a plus
/// sign and comma grouping, under labels from the message table.
/// </summary>
public class Post_Detail_Info_AI_Pos_ListItem : Mgr
{
	[ Serializable ]
	private struct SUI
	{
		public Text				txtPosLabel;
		public CustomText			ptxtPos;
		public Text				txtExpLabel;
		public Text				txtExp;
	}
	[ SerializeField, Space(10), Header("-- UI --") ]
	private SUI				m_sUI;

	public void Set_Data ( int nPosX, int nPosY, int nExp )
	{
		m_sUI.txtPosLabel.text	= m_pStr.Get_InterMsg ( 202 );
		m_sUI.ptxtPos.text		= new StringBuilder () .AppendFormat ( "[{0}:{1}]", nPosX, nPosY ).ToString ();
		m_sUI.txtExpLabel.text	= m_pStr.Get_InterMsg ( 324 );
		m_sUI.txtExp.text		= new StringBuilder () .AppendFormat ( "+{0}", m_pUtil.CommaValue ( nExp ) ).ToString ();
	}
}
