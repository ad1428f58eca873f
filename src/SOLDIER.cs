/// <summary>
/// Army levels; MAX is the level count of an army type, EArmyKind.MAX.
/// </summary>
public enum SOLDIER
{
    MAX = (int)EArmyKind.MAX,
}
