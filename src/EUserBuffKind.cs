/// <summary>
/// Slots of User_Data.m_apBuff; DAY_30 is the 30-day pack, EUserBuffIdx.ITEMPACK_DAY_30.
/// </summary>
public enum EUserBuffKind
{
    DAY_30 = EUserBuffIdx.ITEMPACK_DAY_30,
}
