using UnityEngine;

/// <summary>
/// Google Play sign-in (ELoginMode.GPLUS), the sibling of NaverMgr. This build has no sign-in
/// service to call, so a login answers the way the service does when no account is signed in:
/// the callback gets ENetRetCode.CLIENT_CANCEL and no id is kept.
/// </summary>
public class GoogleMgr : MgrClass
{
	NetDelegate		m_pLoginGPGSCB = null;
	int				m_nLoginMode = 0;
	public string	m_strGoogleId = string.Empty;

	/// <summary>
	/// nMode is 1 while the game has not reached PLAY (sign-in from the login screen) and 0 after.
	/// </summary>
	public void LoginGPGS( NetDelegate cb, int nMode )
	{
		m_pLoginGPGSCB	= cb;
		m_nLoginMode	= nMode;

		m_strGoogleId	= string.Empty;

		if( Debug.isDebugBuild )
			Debug.Log( "LoginGPGS : no sign-in service, mode " + m_nLoginMode );

		if( m_pLoginGPGSCB != null )
			m_pLoginGPGSCB( (int)ENetRetCode.CLIENT_CANCEL );
	}

	public void LogoutGPGS()
	{
		m_strGoogleId = string.Empty;
	}

	public string Get_ID()
	{
		return m_strGoogleId;
	}
}
