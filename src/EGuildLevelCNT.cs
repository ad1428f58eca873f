/// <summary>
/// Load modes of Guild_Data.Check_GuildInfo (0 all, 1 basic, 2 detail).
/// </summary>
public enum EGuildLevelCNT
{
    INFO = 0
}
