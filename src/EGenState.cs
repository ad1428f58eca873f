/// <summary>
/// General states: REMOVE is -1, IDLE/BUILD/MARKET 0-2, CORPS0-CORPS7 run 10-17.
/// </summary>
public enum EGenState
{
    REMOVE = -1,

    IDLE = 0,
    BUILD = 1,
    MARKET = 2,

    CORPS0 = 10,
    CORPS1,
    CORPS2,
    CORPS3,
    CORPS4,
    CORPS5,
    CORPS6,
    CORPS7,
    END
}
