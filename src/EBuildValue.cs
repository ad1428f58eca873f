/// <summary>
/// Slots of User_Data.m_alBuildValue / m_alBuildGenValue, filled per building role; MAX is the
/// array size. PRODUCT_RES, PRODUCT_VALUE, ARMY_VALUE and ARMY_LEVEL index an upgrade row anValue.
/// </summary>
public enum EBuildValue
{
    POPULATION = 0,
    BUILD = 1,
    T_FOOT = 2,
    T_RIDER = 3,
    T_ARCH = 4,
    T_MECHANICS = 5,
    RES_SILVER = 6,
    RES_LABOR = 7,
    RES_STEEL = 8,
    RES_SALT = 9,
    GUILD_CNT = 10,
    GUILD_POINTMAX = 11,
    CURE_VALUE = 12,
    CURE_INJURY = 13,
    GATHER_ARMY = 14,
    TR_MANAGE = 15,
    GEN_MANAGE = 16,
    GEN_TRADE = 17,
    CASTLE_GATE_VALUE = 18,
    SCOUT_LV = 19,
    TRANING_VALUE = 20,
    T_ARMY_MAKE_SPEED = 21,
    MAX = 23,
    PRODUCT_RES = 0,
    PRODUCT_VALUE = 1,
    ARMY_VALUE = 0,
    ARMY_LEVEL = 1
}
