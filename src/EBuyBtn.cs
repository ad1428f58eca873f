/// <summary>
/// Buy count passed to TShopData.BuyItem.
/// </summary>
public enum EBuyBtn
{
    BUY = 1
}
