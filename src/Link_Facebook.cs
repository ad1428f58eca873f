using UnityEngine;

/// <summary>
/// Facebook sign-in (ELoginMode.FACEBOOK), the sibling of NaverMgr; Init is the login. This build
/// has no sign-in service to call, so a login answers the way the service does when no account is
/// signed in: the callback gets ENetRetCode.CLIENT_CANCEL and no id is kept.
/// </summary>
public class Link_Facebook : MgrClass
{
	NetDelegate		m_pLoginCB = null;
	public string	m_strFacebookId = string.Empty;

	public void Init( NetDelegate cb )
	{
		m_pLoginCB		= cb;
		m_strFacebookId	= string.Empty;

		if( Debug.isDebugBuild )
			Debug.Log( "Link_Facebook Init : no sign-in service" );

		if( m_pLoginCB != null )
			m_pLoginCB( (int)ENetRetCode.CLIENT_CANCEL );
	}

	public string Get_ID()
	{
		return m_strFacebookId;
	}
}
