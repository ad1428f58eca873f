/// <summary>
/// Build slots of User_Data.m_anBuildSlot; BUY is the extra slot.
/// </summary>
public enum EBuildSlot
{
    NORMAL = 0,
    BUY = 1,
    MAX = 2
}
