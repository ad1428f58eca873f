/// <summary>
/// Troop stat slots of TArmyData.ashStat, in the order of ETroopStat.
/// </summary>
public enum EArmyStatSup
{
    HP = 0,
    ATK = 1,
    DEF_NEAR = 2,
    ATK_FAR = 3,
    DEF_FAR = 4,
    CRI_HIT_NEAR = 5,
    CRI_HIT_NEAR_PRE = 6,
    CRI_HIT_FAR = 7,
    CRI_HIT_FAR_PRE = 8
}
