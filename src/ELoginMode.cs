/// <summary>
/// Login modes: GUEST is 0, the four other modes are 1-4, END is 5.
/// </summary>
public enum ELoginMode
{
    GUEST,
    FACEBOOK,
    GPLUS,
    GAMECENTER,
    NAVER,

    END
}
