/// <summary>
/// Icon image types RES through TEXT take values 0-7, and END is 8.
/// </summary>
public enum EIconImgType
{
    RES,
    EXPENDABILITYITEM,
    GEN,
    TR,
    BUFF,
    SHOP,
    ARMY,
    TEXT,

    END
}
