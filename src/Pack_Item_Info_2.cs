/*
 * A reduced pack entry that shows only a cleaned title and buys through the package content popup,
 * reading the shop entry at m_nIdx.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pack_Item_Info_2 : Mgr
{
    [SerializeField] SUI m_sUI;

    public int m_nIdx; // 반응 받은 팩 Idx

    object[] m_aEffValue;

    public void Set_Idx(int nIdx)
    {
        m_nIdx = nIdx;
        Set_UI();
    }

    TShopData m_pTShop
    {
        get { return m_pTool.m_apShop[m_nIdx]; }
    }

    public void ResetUI()
    {
        Set_UI();
    }

    void Set_UI()
    {
        // Removes every digit and hyphen from the shop name, e.g. Gold Pack 3-1 becomes Gold Pack
        // with its trailing space kept.
        string strActualItemName = System.Text.RegularExpressions.Regex.Replace(m_pTShop.strName, @"[\d-]", string.Empty);
        m_sUI.txtTitle.text = strActualItemName;
    }

    //BUTTON
    public void BuyItemBtn(int nBuyIdx)
    {
        m_pTool.m_apShop[nBuyIdx].BuyItem(1, delegate (int nCode)
        {
            if (nCode == (int)ENetErrCode.OK)
            {
                m_pInter.Reset_UI();
            }
        },
        true);
    }

    public void PackListInfoBtn()
    {
        object[] aArgs = new object[1];
        aArgs[0] = m_nIdx;

        m_pMsg.Set_Msg(EMsgPopup.Msg_ItemPack_Package_Item_List, 0, aArgs, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.ETC_OBJ)
            {
                // The popup returns the chosen shop index, which must be a boxed int. That index
                // is bought, and the interface resets on OK.
                BuyItemBtn((int)objMsg);
            }
        });

    }

    [System.Serializable] struct SUI
    {
        public Text txtTitle;
    }
}
