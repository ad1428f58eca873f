/*
 * Shows one shop entry as a pack with a best tag, icon, name, description and price, and switches
 * to an original and discount price pair when the entry is discounted. All data is read through
 * m_pTShop from the shop table at m_nShopIdx. Purchases go through BuyItemBtn, either directly or
 * after the pack content popup, and a successful purchase resets the interface.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class PackItem_30Day_Info : Mgr
{
    [System.Serializable] struct SDisUI
    {
        public GameObject objActive;
        public Text txtPrice;
        public Text txtDisPrice;
    }

    [System.Serializable] struct SUI
    {
        public GameObject objBest;
        public Image imgIcon;
        public Text txtTitle;
        public CustomText ptxtInfo;
        public SDisUI sDisUI;
        public Text txtPrice;
    }

    [SerializeField] SUI m_sUI;

    int m_nShopIdx;
    object[] m_aEffValue;

    public void Set_Data(int nShopIdx, Color colGet, Vector3 v3GetPos)
    {
        m_nShopIdx = nShopIdx;

        // m_nShopIdx is assigned before this point because reading nCnt already goes through
        // m_pTShop. The array holds the get position, a zero, the shop count and the color, in
        // that order.
        m_aEffValue = new object[4];
        m_aEffValue[0] = v3GetPos;
        m_aEffValue[1] = 0;
        m_aEffValue[2] = m_pTShop.nCnt;
        m_aEffValue[3] = colGet;

        Set_UI();
    }

    TShopData m_pTShop
    {
        get { return m_pTool.m_apShop[m_nShopIdx]; }
    }

    void Set_UI()
    {
        m_sUI.objBest.SetActive(m_pTShop.bIS_BestItem);

        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_pTShop.nIcon);
        m_sUI.txtTitle.text = new StringBuilder(string.Empty).Append(m_pTShop.strName).ToString();
        m_sUI.ptxtInfo.text = new StringBuilder(string.Empty).Append(m_pTShop.strInfo).ToString();

        // The plain price is shown and the discount block hidden by default, so a reused item that
        // is no longer discounted returns to the plain layout. A discounted entry then swaps the
        // two, showing its own price beside the price of the discount product.
        m_sUI.sDisUI.objActive.SetActive(false);
        m_sUI.txtPrice.gameObject.SetActive(true);
        m_sUI.txtPrice.text = new StringBuilder(string.Empty).Append(m_pTShop.pProduct.strPrice).ToString();

        if (m_pTShop.IS_DisItem())
        {
            m_sUI.sDisUI.objActive.SetActive(true);
            m_sUI.txtPrice.gameObject.SetActive(false);
            m_sUI.sDisUI.txtPrice.text = new StringBuilder(string.Empty).Append(m_pTShop.pProduct.strPrice).ToString();
            m_sUI.sDisUI.txtDisPrice.text = new StringBuilder(string.Empty).Append(m_pTShop.pDisInfo.pProduct.strPrice).ToString();
        }
    }

    // Button
    public void BuyItemBtn()
    {
        // Buys one unit of this entry and passes false as the last argument; only an OK code
        // resets the interface.
        m_pTool.m_apShop[m_nShopIdx].BuyItem(1, delegate (int nCode)
        {
            if (nCode == (int)ENetErrCode.OK)
            {
                m_pInter.Reset_UI();
            }
        }, false);
    }

    public void PackListInfoBtn()
    {
        object[] aArgs = new object[1];
        aArgs[0] = m_nShopIdx;

        m_pMsg.Set_Msg(EMsgPopup.Msg_ItemPack_Item_List, 0, aArgs, delegate (EMsgBtn eBtn, object objMsg)
        {
            // The popup's ETC_OBJ button buys this same entry; the popup's other buttons do
            // nothing here.
            if (eBtn == EMsgBtn.ETC_OBJ)
            {
                BuyItemBtn();
            }
        });
    }
}
