// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as it reaches
// Apple's Game Center, the sign-in GameCenterMgr uses; kept here with the other sign-in stand-ins.
// The local user's Authenticate answers at once with the stand-in's signed-in player
// (SignInStandIn.GAME_CENTER_ID); nothing is sent anywhere and no account is made.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }

		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public string id { get; private set; } = string.Empty;

			public void Authenticate(Action<bool> callback)
			{
				id = SignInStandIn.GAME_CENTER_ID;
				callback(true);
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();
	}
}
