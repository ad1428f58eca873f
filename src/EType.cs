/// <summary>
/// Tabs of Inter_Guild_Build in screen order. MAX is the count.
/// </summary>
public enum EType
{
    BUILD = 0,
    FLAG = 1,
    WORK = 2,
    RES = 3,
    MAX = 4,
}
