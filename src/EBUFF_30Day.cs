/// <summary>
/// Slot of the 30-day item pack in User_Data.m_apBuff.
/// </summary>
public enum EBUFF
{
    USE30ITEM = 0
}
