/// <summary>
/// Buff kinds. FISRT, PERCENT and LAST are the base, per-mille and flat slots of
/// Mula.Get_UserInfoEffValue; VIP and the others are buff slots of User_Data.m_apBuff.
/// </summary>
public enum EBuffKind
{
    FISRT = 2,
    PERCENT = 3,
    LAST = 4,
    VIP = 2,
    AUTO_REPAIR = 3,
    ATK_PLUS = 4,
    LUCK_PLUS = 5,
    CASTLE = 6,
    CHECK_SHOW = 7,
    WORLD = 8,
    TILE_MOVE = 9,
    FLAG_RESET = 10,
    GEN_ATK_UP = 11,
    GEN_LOYALY_UP = 12,
    GEN_LUCK_UP = 13
}
