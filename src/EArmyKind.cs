/// <summary>
/// Army table bounds. ARMY_INFTY is the first army type, ARMY_TYPECNT the number of
/// army tables (dat/{k}_ArmyData), MAX the number of unit levels per type (1 to 10 are used).
/// </summary>
public enum EArmyKind
{
    ARMY_INFTY = 1,
    ARMY_TYPECNT = 5,
    MAX = 11
}
