/// <summary>
/// Effect sound numbers (snd/e{n}). FX_BUY is the purchase sound, 3 as in TShopData.BuyCB.
/// </summary>
public enum ESndFX
{
    FX_BUY = 3,
    FX_BUILD = 14,
}
