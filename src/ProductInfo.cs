/// <summary>
/// A store product of a shop row: the store's product id (36-character field of RES_SHOP_INFO)
/// and the price label shown for it, which the purchase handler fills in.
/// </summary>
public class ProductInfo
{
	public string strPid	= string.Empty;
	public string strPrice	= string.Empty;
}
