/// <summary>
/// Study kinds (rows of Tool_Data.m_apStudy) that the simulation walks from LEADER down to
/// STRENGTH.
/// </summary>
public enum ETreasureUser
{
    STRENGTH = 0,
    LEADER = 1,
}
