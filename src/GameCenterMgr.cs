using UnityEngine;

/// <summary>
/// Game Center sign-in (ELoginMode.GAMECENTER), the sibling of NaverMgr, through Unity's Social
/// API: a signed-in player's id is kept and the callback gets ENetRetCode.SUCCESS, otherwise
/// ENetRetCode.CLIENT_CANCEL.
/// </summary>
public class GameCenterMgr : MgrClass
{
	NetDelegate		m_pLoginGCMCB = null;
	public string	m_strGameCenterId = string.Empty;

	public void LoginGCM( NetDelegate cb )
	{
		m_pLoginGCMCB		= cb;
		m_strGameCenterId	= string.Empty;

		Social.localUser.Authenticate( ( bool bSuccess ) =>
		{
			if( bSuccess )
				m_strGameCenterId = Social.localUser.id;

			if( m_pLoginGCMCB != null )
				m_pLoginGCMCB( bSuccess ? (int)ENetRetCode.SUCCESS : (int)ENetRetCode.CLIENT_CANCEL );
		});
	}

	public string Get_ID()
	{
		return m_strGameCenterId;
	}
}
