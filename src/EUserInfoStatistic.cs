namespace Brineto
{
    /// <summary>
    /// Slots of User_Data.m_alStatistical read by Mula, numbered like EStatistical
    /// (Inter_Ranking shows slot 1 on its enemy-kill tab).
    /// </summary>
    public enum EUserInfoStatistic
    {
        POWER_RANK = (int)EStatistical.POWER_RANK,
        ENEMY_USER_DAMAGE = (int)EStatistical.KILLCNT,
        MY_USER_DAMAGE = (int)EStatistical.DAMAGE,
        SIEGE_WIN = (int)EStatistical.SIEGE_WIN,
        SIEGE_LOSE = (int)EStatistical.SIEGE_LOSE,
        DEF_SIEGE_WIN = (int)EStatistical.DEF_SIEGE_WIN,
    }
}
