/*
 * Shows a purchase confirmation for one shop item, passed as a TShopData in the first value. The
 * popup shows the item's name, icon and info, then the price with a tag chosen by its price type.
 * Yes and No go to the popup manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_ItemBuy : Mgr, IMsgEvent
{
    #region UI
    [System.Serializable]
    public struct SUI
    {
        public Text         txtName;
        public Image        imgIcon;
        public CustomText   ptxtInfo;
        public Text         txtMsg;
        public CustomText   ptxtPrice;
    }

    [SerializeField]
    private SUI m_sUI;
    #endregion

    private TShopData       m_pTShop;


    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        // Stored before Set_UI, which reads every field from it.
        m_pTShop = (TShopData)aobjValue[0];

        m_sUI.txtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

        Set_UI();

        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.txtName.text = m_pTShop.strName;
        m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_pTShop.nIcon);
        // The icon is shown at the sprite's own pixel size rather than the image's layout size.
        m_sUI.imgIcon.SetNativeSize();
        m_sUI.ptxtInfo.text = m_pTShop.strInfo;

        System.Text.StringBuilder   sb = new System.Text.StringBuilder();
        // The tag prefix depends on the price type, and REVERT_CASHPOINT shares the tag of
        // CASHPOINT_ALL. A price type not listed here gets no tag, so only the number is shown.
        switch (m_pTShop.ePriceType)
        {
            case EPriceType.REVERT_CASHPOINT:
            case EPriceType.CASHPOINT_ALL: sb.Append("</AC>"); break;
            case EPriceType.CASHPOINT: sb.Append("</C>"); break;
            case EPriceType.FOOD: sb.Append("</F>"); break;
            case EPriceType.WOOD: sb.Append("</W>"); break;
            case EPriceType.STONE: sb.Append("</S>"); break;
            case EPriceType.IRON: sb.Append("</I>"); break;
        }

        // The prefix and the comma-formatted price share one builder, so the tag always comes
        // before the number.
        m_sUI.ptxtPrice.text = sb.Append(m_pUtil.CommaValue(m_pTShop.nPrice)).ToString();
    }

    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
}
