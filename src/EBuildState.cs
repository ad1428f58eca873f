/// <summary>
/// Building state, read as one byte. States from UPGRADE on run a timer; NORMAL is IDLE.
/// </summary>
public enum EBuildState
{
    NONE = 0,
    IDLE = 1,
    NORMAL = 1,
    UPGRADE = 2,
    REMOVE = 3,
    PLAY = 4
}
