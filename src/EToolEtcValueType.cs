/// <summary>
/// Rows of Tool_Data.m_alEtcValue read by User_Data, named after EEtcValue rows.
/// </summary>
public enum EToolEtcValueType
{
    ENABLE_BATTLE_MAIN_LV = EEtcValue.ATK_LIMIT_MAIN_BUILD_LV,
    ENABLE_BATTLE_QUEST = EEtcValue.SERVER_MOVE_USER_JOIN_TIME,
    RESPRODUCTIONTIME = EEtcValue.PRODUCE_MAX_TIME,
}
