/// <summary>
/// Reply codes seen by User_Data callbacks. SUCCESS is 0. CASH_SHOP is the success reply paid
/// with cash instead of an item. R_NO_RESULT and R_NO_ENOUGH reach the shop buy callbacks, so
/// they skip 1 and 2, which TShopData.BuyCB treats as success layouts. CLIENT_CANCEL is never
/// sent by the server; the client passes it when the player cancels.
/// </summary>
public enum ENetRetCode
{
    SUCCESS = 0,
    CASH_SHOP = 1,
    NOT_FOUND = 2,
    R_NO_RESULT = 3,
    R_NO_ENOUGH = 4,
    R_NEG_REWARD_GIVE = 5,
    CLIENT_CANCEL = 6,
}
