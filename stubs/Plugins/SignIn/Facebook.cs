// Stand-in for the Facebook SDK for Unity (Facebook.Unity), the sign-in Link_Facebook uses: Init
// calls back at once, LogInWithReadPermissions answers with the stand-in's signed-in player
// (SignInStandIn.FACEBOOK_ID); nothing is sent anywhere and no account is made.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult
	{
		bool		Cancelled	{ get; }
		string		Error		{ get; }
		AccessToken	AccessToken	{ get; }
	}

	public class AccessToken
	{
		public string UserId { get; private set; }

		public AccessToken(string strUserId)
		{
			UserId = strUserId;
		}
	}

	public static class FB
	{
		class LoginResult : ILoginResult
		{
			public bool			Cancelled	{ get { return false; } }
			public string		Error		{ get { return null; } }
			public AccessToken	AccessToken	{ get; set; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			callback(new LoginResult() { AccessToken = new AccessToken(SignInStandIn.FACEBOOK_ID) });
		}
	}
}
