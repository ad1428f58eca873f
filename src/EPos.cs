/// <summary>
/// City tile areas (User_Data.m_abTileOpen). NOR is always open; the server sends one flag per
/// area from STEEL on. MAX, the count, also bounds the 12 formation slots in
/// Inter_Alarm_User_Detail_Info, like the literal 12 elsewhere.
/// </summary>
public enum EPos
{
    NOR = 0,
    STEEL = 1,
    MAX = 12,
}
