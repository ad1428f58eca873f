using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Google Play sign-in (ELoginMode.GPLUS), the sibling of NaverMgr, through the Google Play Games
/// plugin: a signed-in player's id is kept and the callback gets ENetRetCode.SUCCESS, otherwise
/// ENetRetCode.CLIENT_CANCEL.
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
			Debug.Log( "LoginGPGS : mode " + m_nLoginMode );

		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Instance.Authenticate( ( bool bSuccess ) =>
		{
			if( bSuccess )
				m_strGoogleId = PlayGamesPlatform.Instance.GetUserId();

			if( m_pLoginGPGSCB != null )
				m_pLoginGPGSCB( bSuccess ? (int)ENetRetCode.SUCCESS : (int)ENetRetCode.CLIENT_CANCEL );
		});
	}

	public void LogoutGPGS()
	{
		PlayGamesPlatform.Instance.SignOut();
		m_strGoogleId = string.Empty;
	}

	public string Get_ID()
	{
		return m_strGoogleId;
	}
}
