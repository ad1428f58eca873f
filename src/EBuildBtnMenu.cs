/// <summary>
/// Building menu buttons. The icon is SHOP_USERSKILL 361 + value, and the tutorial checks
/// the value (UPGRADE 1, CORPS_SET 7, MAKE_ARMY 8, STUDY 9, GEN_MANAGE 11, GEN_COMPOSE 12, TR_LVUP 15).
/// </summary>
public enum EBuildBtnMenu
{
    INFO,
    UPGRADE,
    SPEED_UP_CASH,
    SPEED_UP,
    CITY_INFO,
    BUFF_LIST,
    GEN_SET,
    CORPS_SET,
    MAKE_ARMY,
    STUDY,
    CURE_INJURY,
    GEN_MANAGE,
    GEN_COMPOSE,
    GEN_MARKET,
    TR_MANAGE,
    TR_LVUP,
    CASTLE_DEF,
    DEF_CORPS,
    SCOUT_INFO,
    PRODUCT_END,
    DAY_REWARD,
    ITEMPACK_DAY_30,
    PORT_SHOP,
    DAY_QUEST,
    EVENT,
    GEN_COLLECTION,
    INVITE,
    DEF_CORPS_LIST,
    ARMY_STATE
}
