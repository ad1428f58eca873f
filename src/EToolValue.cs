/// <summary>
/// Rows of Tool_Data.m_alEtcValue; FOOD_RECEIVABLE is the food cap, EEtcValue.FOOD_MAX.
/// </summary>
public enum EToolValue
{
    FOOD_RECEIVABLE = EEtcValue.FOOD_MAX,
}
