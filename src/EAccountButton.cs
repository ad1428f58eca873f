/// <summary>
/// Buttons of the account screen, indices into its button array.
/// </summary>
public enum EAccountButton
{
    FACEBOOK,
    GPLUS,
    GAMECENTER,
    TRANSFER,
    SERVER_NEW,
    ACCOUNT_CANCEL
}
