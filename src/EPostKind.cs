/// <summary>
/// Post kinds: USER is 0, SYSTEM through GATHER are 1-7, END is 8.
/// </summary>
public enum EPostKind
{
    USER = 0,
    SYSTEM,
    GUILD,
    WAR,
    SCOUT,
    SCOUT_ME,
    AI,
    GATHER,
    END,
}
