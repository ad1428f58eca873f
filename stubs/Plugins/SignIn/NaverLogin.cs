// Stand-in for the Naver login SDK's native side (Android), which NaverMgr starts and which answers
// through NaverMgr.LoginCallBackNaver with the signed-in id ("F" or "" when the sign-in fails). The
// SDK's own names are not in the game's code, so only this one call is named. It answers at once
// with the stand-in's signed-in player (SignInStandIn.NAVER_ID); nothing is sent anywhere and no
// account is made.
using System;

public static class NaverLogin
{
	public static void Login(Action<object> fnCallBack)
	{
		fnCallBack(SignInStandIn.NAVER_ID);
	}
}
