using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the win or loss header of a normal AI post and can replay the battle. Set_Data stores the
/// war UID and sync-time object that View_War later passes to Load_Simul, so Set_Data must run
/// first.
/// </summary>
public class Post_Detail_Info_AI_Normal_Title_ListItem : Mgr
{
	[ Serializable ]
	private struct SUI
	{
		public Image			imgBox;
		public Text				txtTitle;
		public Text				txtInfo;
		public GameObject		objPlayBtn;
		public Sprite[]			asprTitleBG;
	}
	[ SerializeField, Space(10), Header("-- UI --") ]
	private SUI				m_sUI;

	private long			m_lWarUID;
	private Sync_Time		m_pSTime;

	public void Set_Data ( string strInfo, bool bWin, bool bPlayBtn, long lWarUID, Sync_Time pSTime )
	{
		m_lWarUID			= lWarUID;
		m_pSTime			= pSTime;
		m_sUI.imgBox.color	= ( bWin == true ) ? Color.blue : Color.red;
		// asprTitleBG needs two sprites, one for a win and one for a loss, matching the blue or
		// red box colour.
		m_sUI.imgBox.sprite	= ( bWin == true ) ? m_sUI.asprTitleBG[0] : m_sUI.asprTitleBG[1];
		m_sUI.objPlayBtn.SetActive ( bPlayBtn );
		m_sUI.txtTitle.text	= m_pStr.Get_InterMsg ( ( bWin == true ) ? 328 : 327 );
		m_sUI.txtInfo.text	= strInfo;
	}

	public void View_War ()
	{
		// The time is read from the sync object when clicked, not when Set_Data ran.
		m_pMgr.Load_Simul ( m_lWarUID, m_pSTime.m_nTime );
	}
}
