// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin for Unity), the sign-in
// GoogleMgr uses: Authenticate answers at once with the stand-in's signed-in player
// (SignInStandIn.GOOGLE_PLAY_ID); nothing is sent anywhere and no account is made.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform	s_pInstance;
		string						m_strUserId = string.Empty;

		public static PlayGamesPlatform Instance
		{
			get { return s_pInstance ?? (s_pInstance = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			m_strUserId = SignInStandIn.GOOGLE_PLAY_ID;
			callback(true);
		}

		public string GetUserId()
		{
			return m_strUserId;
		}

		public void SignOut()
		{
			m_strUserId = string.Empty;
		}
	}
}
