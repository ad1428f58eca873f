/// <summary>
/// Reply codes. NONE and NO_ERROR are both success, 0.
/// </summary>
public enum ENetError
{
    NONE = 0,
    NO_ERROR = 0,
    NODATA = 1,
}
