// Part of the sign-in stand-ins in this folder (not a service's API): the signed-in player of each.
// A stand-in makes no account: it answers every sign-in as its service does on a device where one
// player is signed in, with that player's fixed id.
public static class SignInStandIn
{
	public const string		GOOGLE_PLAY_ID	= "standin-googleplay-player";
	public const string		FACEBOOK_ID		= "standin-facebook-player";
	public const string		GAME_CENTER_ID	= "standin-gamecenter-player";
	public const string		NAVER_ID		= "standin-naver-player";
}
