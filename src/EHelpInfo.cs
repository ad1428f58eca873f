/// <summary>
/// Help info kinds: READ_INFO_DATA is -1, the two info entries are 0 and 1.
/// </summary>
public enum EHelpInfo
{
    READ_INFO_DATA = -1,

    VIPSTATE_INFO = 0,
    WAR_CP_INFO = 1,

    END
}
