/// <summary>
/// Study value slots read by the transport popup. TRANS_MORE_RES is the trade tax slot that
/// Mula.Trans_Get_Real_Res subtracts (EStudy.TRADE_TAX).
/// </summary>
public enum EStudyValue
{
    TRANS_MORE_RES = EStudySkill.GUILD_TAX,
}
