/// <summary>
/// Market sale states run from SELL at 0 to CANCEL_IDLE at 3; END is 4.
/// </summary>
public enum EMarketState
{
    SELL,
    SELL_END,
    SELL_END_IDLE,
    CANCEL_IDLE,

    END,
}
