using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one row of an AI post's exploration list: the count, the explorer's profile and name, and
/// a win or lose badge. Set_Data keeps the explorer record so that DetailBtn can later open a popup
/// about that explorer, so Set_Data must be called first.
/// </summary>
public class Post_Detail_Info_AI_Explore_LV_ListItem : Mgr
{
	[ Serializable ]
	private struct SUI
	{
		public Text				txtLV;
		public Image			imgProfile;
		public Text				txtName;
		public Image			imgWinBG;
		public Text				txtWin;
		public Text				txtDetailBtn;
	}
	[ SerializeField, Space(10), Header("-- UI --") ]
	private SUI					m_sUI;

	private Post_Scout_Corps	m_pExpUser;

	public void Set_Data ( Post_AI pPost, int nExpPos )
	{
		m_sUI.txtDetailBtn.text		= m_pStr.Get_InterMsg ( 353 );

		Post_AI_ExploreInfo		pExp	= pPost.m_listExplore[nExpPos];
		m_sUI.txtLV.text		= new StringBuilder ().AppendFormat ( m_pStr.Get_InterMsg ( 696 ), pExp.m_byCnt ).ToString ();

		// The explorer is resolved from the post by the UID in the exploration entry, and the
		// result is kept for DetailBtn.
		m_pExpUser				= pPost.Get_User ( pExp.m_lUID );
		m_pRes.Set_ProFileImg ( m_pExpUser.m_lProfileImg, false, m_sUI.imgProfile, null );
		m_sUI.txtName.text		= m_pExpUser.m_strName;

		// Only an ATK result counts as a win; any other value shows LOSE on blue.
		if ( pExp.m_eWin == EAtkPos.ATK )
		{
			m_sUI.imgWinBG.color	= Color.red;
			m_sUI.txtWin.text		= "WIN";
		}
		else
		{
			m_sUI.imgWinBG.color	= Color.blue;
			m_sUI.txtWin.text		= "LOSE";
		}
	}

	public void DetailBtn ()
	{
		object[]		aobj		= new object[1] { m_pExpUser };
		m_pMsg.Set_Msg ( EMsgPopup.Msg_Post_Exp_LV_Corps, 0, aobj );
	}
}
