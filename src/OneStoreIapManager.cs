/*
 * Builds the list of sellable products from the shop table and gives each one a price string
 * looked up by product id. InitializePurchasing collects each shop entry's product and, if
 * present, its discount product, then fills strPrice through GetLocalPriceStringFromPid. Instance
 * creates the manager on first use and keeps it across scene loads.
 */
using UnityEngine;

using System.Collections.Generic;

public class OneStoreIapManager : Mgr
{
    /// <summary>
    /// Shared instance; stays null until Instance is first read.
    /// </summary>
    private static OneStoreIapManager m_pOneIapMgr = null;
    static OneParamDelegate m_pBuyItemCB = null;
    static OneParamDelegate m_pNaverCB = null;
    
    /// <summary>
    /// Rebuilt by InitializePurchasing; because strPrice is assigned through list elements,
    /// ProductInfo is a class, so prices land on the shop table's own product objects.
    /// </summary>
    private List<ProductInfo> m_listShopData = new List<ProductInfo>();

    public static OneStoreIapManager Instance
    {
        get
        {
            if (m_pOneIapMgr == null)
            {
                m_pOneIapMgr = UtilClass.SetInstance(typeof(OneStoreIapManager)) as OneStoreIapManager;
                // Keeps the object alive across scene loads, so later reads reuse it.
                DontDestroyOnLoad(m_pOneIapMgr.gameObject);
            }
            
            return m_pOneIapMgr;
        }
    }

    /// <summary>
    /// Matches ids exactly and returns a literal; for example "0910076550" yields a backslash
    /// followed by 6000. Any id not listed gets "$99.99", and a null pid throws.
    /// </summary>
    public string GetLocalPriceStringFromPid(string pid)
    {
        if (pid.Equals("0910076536")) return "\\1200";
        if (pid.Equals("0910076537")) return "\\3600";
        if (pid.Equals("0910076538")) return "\\6000";
        if (pid.Equals("0910076539")) return "\\12000";
        if (pid.Equals("0910076540")) return "\\24000";
        if (pid.Equals("0910076541")) return "\\60000";
        if (pid.Equals("0910076542")) return "\\120000";
        if (pid.Equals("0910076545")) return "\\120000";
        if (pid.Equals("0910076546")) return "\\24000";
        if (pid.Equals("0910076547") || pid.Equals("0910076550") || pid.Equals("0910076555") ||
            pid.Equals("0910076560") || pid.Equals("0910076565") || pid.Equals("0910076570")) return "\\6000";
        if (pid.Equals("0910076548") || pid.Equals("0910076551") || pid.Equals("0910076556") ||
            pid.Equals("0910076561") || pid.Equals("0910076566") || pid.Equals("0910076571")) return "\\12000";
        if (pid.Equals("0910076552") || pid.Equals("0910076557") || pid.Equals("0910076562") ||
            pid.Equals("0910076567") || pid.Equals("0910076572")) return "\\24000";
        if (pid.Equals("0910076549") || pid.Equals("0910076553") || pid.Equals("0910076558") || pid.Equals("0910076563") ||
            pid.Equals("0910076568") || pid.Equals("0910076573") || pid.Equals("0910076575")) return "\\60000";
        if (pid.Equals("0910076554") || pid.Equals("0910076559") || pid.Equals("0910076564") || pid.Equals("0910076569") ||
            pid.Equals("0910076574") || pid.Equals("0910076576") || pid.Equals("0910076650") || pid.Equals("0910076651") || pid.Equals("0910076652")) return "\\120000";
        return "$99.99";
    }

    public void InitializePurchasing()
    {
		// Clearing first stops repeated calls from adding duplicate entries.
		m_listShopData.Clear();
        // Walks the shop table from last index to first, so the list is in reverse table order,
        // each base product before its discount product.
        for (int i = m_pTool.m_apShop.Length - 1; i > -1; i--)
        {
            if (m_pTool.m_apShop[i].pProduct.strPid.Length > 0)
                m_listShopData.Add(m_pTool.m_apShop[i].pProduct);
            // Checks pDisInfo for null before reading its product id.
            if (m_pTool.m_apShop[i].pDisInfo != null && m_pTool.m_apShop[i].pDisInfo.pProduct.strPid.Length > 0)
                m_listShopData.Add(m_pTool.m_apShop[i].pDisInfo.pProduct);
        }
        for (int i = m_listShopData.Count - 1; i > -1; i--)
        {
            m_listShopData[i].strPrice = GetLocalPriceStringFromPid(m_listShopData[i].strPid);
        }
    }
}
