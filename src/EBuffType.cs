/// <summary>
/// Slot of the second build slot buff in User_Data.m_apBuff.
/// </summary>
public enum EBuffType
{
    PROMOTION_1 = 1
}
