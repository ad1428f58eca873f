/// <summary>
/// Login progress states NONE, MNG_LOAD, CHECK_DOWN_DATA, LOADING are 0-3; END is 4.
/// </summary>
public enum ELoginState
{
    NONE,
    MNG_LOAD,
    CHECK_DOWN_DATA,
    LOADING,

    END
}
