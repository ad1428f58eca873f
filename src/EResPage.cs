/// <summary>
/// Slots of User_Data.m_alRes; CASH_PAG is the paid-currency slot, EResItem.CASHPOINT.
/// </summary>
public enum EResPage
{
    CASH_PAG = (int)EResItem.CASHPOINT,
}
