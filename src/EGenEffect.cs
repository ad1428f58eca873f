/// <summary>
/// General skill kinds that raise troop counts (ESkillKind values).
/// </summary>
public enum EGenEffect
{
    NEAR_ARMY_CNT_MAX = 32,
    CAVALRY_CNT_MAX = 33,
    ARCHER_CNT_MAX = 34,
    ARMY_CNT_UP = 35,
    WIZARD_CNT_MAX = 68
}
