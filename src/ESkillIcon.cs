/// <summary>
/// World menu icons in the EIcon.SHOP_USERSKILL sheets (Select_ObjMenu).
/// </summary>
public enum ESkillIcon
{
    /// <summary>
    /// Each member has an explicit value, 0 to 25 without gaps, so reordering members does not
    /// change the number each one stands for.
    /// </summary>
    INFO = 0,
    CS_GATHER = 1,
    CS_ATTACK = 2,
    SCOUT = 3,
    RETURN = 4,
    SKILL_IDLE_005 = 5,
    SKILL_IDLE_006 = 6,
    GUILD_FLAG = 7,
    GUILD_BUILD = 8,
    SHOP = 9,
    SKILL_IDLE_01 = 10,
    GO_HOME = 11,
    TRANS = 12,
    CONGRUENCE_DEF = 13,
    CONGRUENCE_ATK = 14,
    DEF_ARMIES = 15,
    REZ = 16,
    KING_USERINFO = 17,
    KING_SIEGE_INFO = 18,
    KING_EMP_HISTORY = 19,
    KING_REQ = 20,
    RANK_INFO = 21,
    KINGSETTING = 22,
    KINGEXPULSION = 23,
    SETTING = 24,
    REBEL_INFO = 25,
}
