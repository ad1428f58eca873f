/// <summary>
/// Alliance event state, read as one byte. NONE, None and IDLE are all 0, no event running.
/// </summary>
public enum EAllianceEventState
{
    NONE = 0,
    None = 0,
    IDLE = 0,
    HWANG_REBEL = 1,
    LORD_REBEL = 2
}
