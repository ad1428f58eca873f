/// <summary>
/// Battle sides and results. DEF is side 0 and ATK side 1 (END and MAX count the two sides);
/// NONE is no side. The AI-battle results follow; HOME is the number of formation slots.
/// </summary>
public enum EAtkPos
{
    NONE = -1,
    DEF = 0,
    DEFENCE = 0,
    CORPS = 0,
    LEFT = 0,
    ATK = 1,
    MY_FIGHT = 1,
    END = 2,
    MAX = 2,
    EVENT_MON_DEF = 3,
    EVENT_MON_ATK = 4,
    FIRST_CONQUERE = 5,
    FIRST_KILL = 6,
    EXPLORE = 7,
    HOME = 12
}
