/// <summary>
/// Market modes: NOT is 0, the four other modes are 1-4, END is 5.
/// </summary>
public enum EMarketMode
{
    NOT,
    ONE,
    GOOGLE,
    NAVER,
    APPLE,

    END
}
