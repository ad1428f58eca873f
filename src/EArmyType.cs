/// <summary>
/// Army types. NONE is 0 (empty slot); the four types are 1 to 4, each one above its
/// EGeneralTroop value. NORMAL is the first real type.
/// </summary>
public enum EArmyType
{
    NONE = 0,
    NEAR_ARMY = 1,
    NORMAL = 1,
    CAVALRY = 2,
    ARCHER = 3,
    WIZARD = 4,
    MAX = 5
}
