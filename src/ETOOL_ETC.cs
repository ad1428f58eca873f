/// <summary>
/// Rows of Tool_Data.m_alEtcValue used by guild research, named after EEtcValue rows.
/// </summary>
public enum ETOOL_ETC
{
    ALLIANCE_TECHNOLOGY_RES_DAY_COUNT = EEtcValue.GUILD_STUDY_RES_CNT_MAX,
    ALLIANCE_TECHNOLOGY_COR_DAY_COUNT = EEtcValue.GUILD_STUDY_CASH_CNT_MAX,
    ALLIANCE_TECHNOLOGY_REFRESH = EEtcValue.GUILD_STUDY_INIT_CNT_CASH,
    ALI_APPLY = EEtcValue.GUILD_PLAY_TIME,
}
