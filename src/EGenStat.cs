/// <summary>
/// General stats, as EGeneralStat.
/// </summary>
public enum EGenStat
{
    STRENGTH = 0,
    LEADERSHIP = 1,
    INTELLECT = 2
}
