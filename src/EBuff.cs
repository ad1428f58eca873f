/// <summary>
/// Slots of User_Data.m_apBuff, the same index space as EUserBuffIdx. MAX is the slot count.
/// </summary>
public enum EBuff
{
    THIRTYBAG = 0,
    MULBUILD = 1,
    VIP = 2,
    GATHER = 5,
    ARMY_CNT = 6,
    ARMY_ATK = 7,
    ARMY_HP = 8,
    PROD_FOOD = 9,
    PROD_WOOD = 10,
    PROD_STONE = 11,
    PROD_IRON = 12,
    MAX = 13
}
