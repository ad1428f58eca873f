/// <summary>
/// Slots of User_Data.m_alRes; CASH is the paid-currency slot, EResItem.CASHPOINT.
/// </summary>
public enum EInvenType
{
    CASH = (int)EResItem.CASHPOINT,
}
