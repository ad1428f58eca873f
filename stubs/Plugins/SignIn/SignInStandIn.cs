// The signed-in player of each sign-in service stand-in in this folder. A stand-in makes no
// account: it answers every sign-in as a service does for a device with one player already signed
// in, with that player's fixed id.
public static class SignInStandIn
{
	public const string		GOOGLE_PLAY_ID	= "standin-googleplay-player";
	public const string		FACEBOOK_ID		= "standin-facebook-player";
	public const string		GAME_CENTER_ID	= "standin-gamecenter-player";
	public const string		NAVER_ID		= "standin-naver-player";
}
