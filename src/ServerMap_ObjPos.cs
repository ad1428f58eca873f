/*
 * Draws a server label that orbits its parent and fills it from a ServerMap_ObjData. Set_Data
 * shows the label only when byState is 1 and then fills the nation icon, message, user name and
 * server number. Select sends the stored server number to the manager's world view.
 * ExecuteInEditMode makes Update position the label in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

[ExecuteInEditMode]
public class ServerMap_ObjPos : Mgr 
{
	//==============================================================================
	//< SUI >
	//==============================================================================
	[System.Serializable] private struct SText
	{
		public Image	imgBG;
		public Text		txtLabel;
		public float	fMaxW;
	};
	
	[System.Serializable] private struct SUI
	{
		public Image	imgNation;
		public SText	sGuildName;
		public SText	sUserName;
		public Text		txtServerNo;
	};
	
	[SerializeField] private SUI	m_sUI;
	
	//==============================================================================
	//< private Variable >
	//==============================================================================
	[SerializeField] private float 				m_fFar;
	
	public int m_nPos;
	private ServerMap_ObjData m_pData;
	
	//==============================================================================
	//< public Method >
	//==============================================================================
	void Update () 
	{
		// LookAt the parent position, then move to m_fFar from the parent against forward, keeping
		// the label at a fixed distance from the parent facing toward it.
		gameObject.transform.LookAt( gameObject.transform.position-(gameObject.transform.position-gameObject.transform.parent.position) );
		// Mathf.Abs makes a negative m_fFar behave the same as its positive value.
		gameObject.transform.position = gameObject.transform.parent.position - gameObject.transform.forward * Mathf.Abs( m_fFar );
	}

	public void Set_Data( ServerMap_ObjData pData )
	{
		m_pData = pData;
		// A null entry or any byState other than 1 hides the label, and Set_UI is skipped.
		if( pData != null && pData.byState == 1 )
		{
			Set_UI();
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	private void Set_UI()
	{

		// The nation image's first child is shown only when the entry's server is the player's
		// own.
		m_sUI.imgNation.transform.GetChild(0).gameObject.SetActive(m_pUser.m_shServerNo==m_pData.shServerNo);

		// A negative nation number hides the icon instead of looking one up.
		if( m_pData.shNation > -1 )
		{
			m_sUI.imgNation.enabled = true;
			m_sUI.imgNation.sprite = m_pRes.Get_Icon(EIcon.NATION, m_pData.shNation);
		}
		else
		{
			m_sUI.imgNation.enabled = false;
		}
		// The guild-name slot shows strMsg, not strGuildName.
		m_sUI.sGuildName.txtLabel.text = m_pData.strMsg;

		StringBuilder sb = new StringBuilder().Append(m_pStr.Get_InterMsg(643));
		sb.Append(":");

		// With a tag the result is "<msg 643>:[TAG]Name", and without one it is "<msg 643>:Name".
		if( m_pData.strTag.Length>0 )
		{
			sb.AppendFormat("[{0}]{1}", m_pData.strTag, m_pData.strName);
		}
		else
		{
			sb.Append(m_pData.strName);
		}
		m_sUI.sUserName.txtLabel.text = sb.ToString();
				
		// For example, server 12 shows as "#12".
		m_sUI.txtServerNo.text = new StringBuilder().AppendFormat("#{0}",  m_pData.shServerNo).ToString();
	}
	
	public void Select()
	{
		// The view target is 600 times the manager's tile width and height, along with the server
		// number.
		m_pMgr.Set_WorldView( m_pData.shServerNo, 600 * m_pMgr.m_nTileW, 600 * m_pMgr.m_nTileH);
	}
}
