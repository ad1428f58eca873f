/// <summary>
/// Slots of Guild_Data.m_anSyncCnt.
/// </summary>
public enum EGuildSyncCnt
{
    WAR,
    SKILL,
    BUILD
}
