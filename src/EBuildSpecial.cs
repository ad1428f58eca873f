namespace Brineto
{
    /// <summary>
    /// Slots of User_Data.m_alBuildValue / m_alBuildGenValue read by Mula, in the index space
    /// of EBuildValue. RES_GATHER_PRODUCT is a slot no building role fills.
    /// </summary>
    public enum EBuildSpecial
    {
        ARMY_CNT = 2,
        CAVALRY_CNT = 3,
        ARCHER_CNT = 4,
        WIZARD_CNT = 5,
        CURE_TIME = 12,
        INJURE_CNT = 13,
        TREA_CNT = 15,
        GEN_CNT = 16,
        RECRUIT_UNIT = 20,
        RECRUIT_TIME = 21,
        RES_GATHER_PRODUCT = 22
    }
}
