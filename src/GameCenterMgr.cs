using UnityEngine;

/// <summary>
/// Game Center sign-in (ELoginMode.GAMECENTER), the sibling of NaverMgr. This build has no
/// sign-in service to call, so a login answers the way the service does when no account is
/// signed in: the callback gets ENetRetCode.CLIENT_CANCEL and no id is kept.
/// </summary>
public class GameCenterMgr : MgrClass
{
	NetDelegate		m_pLoginGCMCB = null;
	public string	m_strGameCenterId = string.Empty;

	public void LoginGCM( NetDelegate cb )
	{
		m_pLoginGCMCB		= cb;
		m_strGameCenterId	= string.Empty;

		if( Debug.isDebugBuild )
			Debug.Log( "LoginGCM : no sign-in service" );

		if( m_pLoginGCMCB != null )
			m_pLoginGCMCB( (int)ENetRetCode.CLIENT_CANCEL );
	}

	public string Get_ID()
	{
		return m_strGameCenterId;
	}
}
