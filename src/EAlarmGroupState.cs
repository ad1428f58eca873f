/// <summary>
/// Kind of an incoming attack or scout alarm group, read as one byte.
/// </summary>
public enum EAlarmGroupState
{
    SCOUT,
    ATK,
    RALLY_ATK,
    EVENT_MON_ATK,
    RALLY_DEF,
    SCOUT_DEF
}
