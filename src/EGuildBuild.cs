/// <summary>
/// Alliance buildings (EBuildName rows) that unlock the alliance buffs.
/// </summary>
public enum EGuildBuild
{
    BARRACKS = 30,
    REMINISCENCE = 31,
    WARMACHINE = 32
}
