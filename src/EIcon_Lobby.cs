/// <summary>
/// Login-provider icons in the EIcon.NORMAL sheet, shown on the account screen.
/// </summary>
public enum EIcon_Lobby
{
    IT_LOBBY_FACEBOOK = 0,
    IT_LOBBY_GOOGLEPLUS = 1,
    IT_LOBBY_APPLE = 2,
    IT_LOBBY_NAVER = 3,
}
