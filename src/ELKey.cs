/// <summary>
/// Login request kind passed to NaverMgr.LoginNaver.
/// </summary>
public enum ELKey
{
    Login = 0,
}
