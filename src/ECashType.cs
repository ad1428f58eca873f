/// <summary>
/// Slot of the VIP buff in User_Data.m_apBuff.
/// </summary>
public enum ECashType
{
    VIP = 2
}
