using UnityEngine;

/// <summary>
/// The in-app store of the shop (MgrClass.m_pStore). It is the same store handler as
/// OneStoreIapManager, which already collects the shop's products and sets their price labels
/// (InitializePurchasing), so it derives from it and adds the purchase call.
/// No billing service is reachable from this build: every purchase answers as not paid (a null
/// result, which TShopData.StoreBuy treats as "nothing bought"), so no item is ever credited.
/// </summary>
public class PurchaseHandler : OneStoreIapManager
{
	public void BuyItem(string strPid, string strTID, OneParamDelegate pBuyItemCB)
	{
		if (Debug.isDebugBuild)
			Debug.LogWarning(string.Format("PurchaseHandler BuyItem: no billing service, {0} ({1}) not bought", strPid, strTID));

		if (pBuyItemCB != null)
			pBuyItemCB(null);
	}
}
