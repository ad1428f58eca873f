using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in (ELoginMode.FACEBOOK), the sibling of NaverMgr; Init is the login, through the
/// Facebook SDK: a signed-in player's id is kept and the callback gets ENetRetCode.SUCCESS,
/// otherwise (cancelled or failed) ENetRetCode.CLIENT_CANCEL.
/// </summary>
public class Link_Facebook : MgrClass
{
	NetDelegate		m_pLoginCB = null;
	public string	m_strFacebookId = string.Empty;

	public void Init( NetDelegate cb )
	{
		m_pLoginCB		= cb;
		m_strFacebookId	= string.Empty;

		FB.Init( () => FB.LogInWithReadPermissions( new List<string>() { "public_profile" }, LoginResult ) );
	}

	void LoginResult( ILoginResult pResult )
	{
		bool bSuccess = !pResult.Cancelled && string.IsNullOrEmpty( pResult.Error );
		if( bSuccess )
			m_strFacebookId = pResult.AccessToken.UserId;

		if( m_pLoginCB != null )
			m_pLoginCB( bSuccess ? (int)ENetRetCode.SUCCESS : (int)ENetRetCode.CLIENT_CANCEL );
	}

	public string Get_ID()
	{
		return m_strFacebookId;
	}
}
