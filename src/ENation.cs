/// <summary>
/// Nations: NONE is 0, the four other entries are 1-4, END is 5.
/// </summary>
public enum ENation
{
    NONE = 0,
    WEE,
    CHOC,
    OH,
    ETC,

    END
}
