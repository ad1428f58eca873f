/// <summary>
/// Slots of User_Data.m_alStatistical, in the order of the ranking info reply. ALL is the count
/// (EStatistical.MAX).
/// </summary>
public enum ERankType
{
    R_PLAYUSE = 0,
    R_POWER = 1,
    R_VICTORY = 2,
    R_LOSE = 3,
    R_ATTENDANCE = 4,
    R_GIANT_KILL = 5,
    R_MONSTER_KILL = 6,
    R_RES_GET = 7,
    R_EMPEROR = 8,
    ALL = 9,
}
