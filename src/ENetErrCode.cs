/// <summary>
/// Reply codes of the package purchases. OK is 0. The errors skip 1 and 2, which the shop reply
/// uses for its two other success layouts (TShopData.BuyCB).
/// </summary>
public enum ENetErrCode
{
    OK = 0,
    ERR_BUY_NOT_MORE_CNT = 3,
    ERR_NEED_RES = 4,
    ERR_ATK_CASTLE_PACKAGE_CNT = 5,
}
