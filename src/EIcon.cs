/// <summary>
/// Icon categories NORMAL through GUILD_BUILDING take values 0-8, with MAX at 9.
/// </summary>
public enum EIcon
{
    NORMAL,
    SHOP_USERSKILL,
    TR,
    USER_PROFILE,
    GUILD_MARK_BG,
    GUILD_MARK,
    NATION,
    BUILDING,
    GUILD_BUILDING,


    MAX,
}
