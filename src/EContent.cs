namespace CUTE.Stg
{
    /// <summary>
    /// Slots of the General.VirtualLvUp result: level, experience, next level experience, gained
    /// experience, the three stats from ATK and the four resource costs; NULL is the last slot.
    /// </summary>
    public enum EContent
    {
        LV = 0,
        CUR_EXP = 1,
        NEXT_EXP = 2,
        OVER_EXP = 3,
        ATK = 4,
        NULL = 10
    }
}
