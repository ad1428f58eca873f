/*
 * Offers two return items for one corps and sends the chosen one to that corps' Return call. Each
 * item is either used from the bag, bought with a non-money currency, or shown disabled.
 * Set_Active stores the corps position and builds both buttons. The click handlers reuse what
 * Set_UI cached and confirm the popup through m_pMsg.YesBtn when the request answers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Corps_Return_ItemUse : Mgr, IMsgEvent
{
    [SerializeField] Text    m_txtTitle;
    [SerializeField] CustomText    m_pTxtMsg;
    [SerializeField] SBtn[] m_asBtn;
    [System.Serializable]
    public struct SBtn
    {
        public Image imgBg;
        public Image imgIcon;
        public Text txtCnt;
        public Text txtPrice;

        [HideInInspector] public TShopData pShop;
        [HideInInspector] public Bag_Item_Data pBag;
        /// <summary>
        /// Item kind for this button; Set_UI maps it to a shop entry.
        /// </summary>
        [HideInInspector] public EExpendabilityItem eIdx;
    }
    /// <summary>
    /// Corps slot. Below 10 it indexes m_apCorps; from 10 up it indexes m_apEtcCorps at m_nPos -
    /// 10.
    /// </summary>
    int m_nPos;
    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_nPos = (int)aobjValue[0];
        m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);

        Set_UI();
        gameObject.SetActive(true);
    }       

    void Set_UI()
    {
        if (m_nPos < 10)
        {
            m_txtTitle.text = new StringBuilder().AppendFormat("[{0}] {1}", m_pUser.m_apCorps[m_nPos].Get_Name(), m_pStr.Get_InterMsg(393)).ToString();
        }
        else
        {
            m_txtTitle.text = m_pStr.Get_InterMsg(394);
        }

        m_asBtn[0].eIdx = EExpendabilityItem.CORPS_RETURN;
        m_asBtn[1].eIdx = EExpendabilityItem.CORPS_RETURN_3SEC;

        int nBagCnt = 0;
        for (int n = 0; n < 2; n++)
        {
            // The bag is searched by the item enum's value, while the shop entry comes from the
            // separate index chosen just below.
            m_asBtn[n].pBag = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, (int)m_asBtn[n].eIdx);

            int idx = 0;
            // CORPS_RETURN maps to shop entry 162 and CORPS_RETURN_3SEC to 163. Any other value
            // leaves idx at 0.
            switch (m_asBtn[n].eIdx)
            {
                case EExpendabilityItem.CORPS_RETURN:       idx = 162; break;
                case EExpendabilityItem.CORPS_RETURN_3SEC:  idx = 163; break;
            }

            m_asBtn[n].pShop = m_pTool.m_apShop[idx];

            nBagCnt = 0;

            if(m_asBtn[n].pBag != null && m_asBtn[n].pBag.m_nCnt > 0)
            {
                nBagCnt = m_asBtn[n].pBag.m_nCnt;

                m_asBtn[n].imgBg.GetComponent<Button>().enabled = true;
                m_asBtn[n].imgBg.material = null;
                m_asBtn[n].txtPrice.text = m_pStr.Get_InterMsg(378);
            }
            else if (m_asBtn[n].pShop.bView && m_asBtn[n].pShop.ePriceType < EPriceType.MONEY)
            {                
                m_asBtn[n].imgBg.GetComponent<Button>().enabled = true;
                m_asBtn[n].imgBg.material = null;
                m_asBtn[n].txtPrice.text = new StringBuilder().AppendFormat("</AC> {0}", m_asBtn[n].pShop.nPrice).ToString();
                m_asBtn[n].txtPrice.color = (m_asBtn[n].pShop.nPrice > m_pUser.Get_TotalCash()) ? Color.red : Color.white;
            }
            else
            {                
                m_asBtn[n].imgBg.GetComponent<Button>().enabled = false;
                m_asBtn[n].imgBg.material = m_pRes.m_matGray;
                m_asBtn[n].txtPrice.text = m_pStr.Get_InterMsg(378);
            }

            m_asBtn[n].imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_asBtn[n].pShop.nIcon);
            m_asBtn[n].imgIcon.SetNativeSize();

            m_asBtn[n].txtCnt.text = new StringBuilder().AppendFormat("{0} x{1}", m_asBtn[n].pShop.strName, nBagCnt).ToString();
            // Moves the icon left by half of (half the icon width + scaled label width + 5), times
            // the icon's scale. A 40-wide icon and a 120-wide label, both at scale 1, give (20 +
            // 120 + 5) * 0.5 = 72.5, so x becomes -72.5.
            float fX = (m_asBtn[n].imgIcon.rectTransform.sizeDelta.x * 0.5f + m_asBtn[n].txtCnt.preferredWidth * m_asBtn[n].txtCnt.rectTransform.localScale.x + 5) * m_asBtn[n].imgIcon.rectTransform.localScale.x * 0.5f;
            m_asBtn[n].imgIcon.rectTransform.anchoredPosition = new Vector2(-fX, m_asBtn[n].imgIcon.rectTransform.anchoredPosition.y);

        }        
    }
    /// <summary>
    /// Uses the pBag cached by Set_UI, not a fresh lookup. The first argument is 1 when no bag
    /// entry was found then, and 0 otherwise; the shop entry's nIdx follows. The result code is
    /// ignored.
    /// </summary>
    public void ItemUse_Normal()
    {
        if (m_nPos < 10)
        {
            m_pUser.m_apCorps[m_nPos].Return(m_asBtn[0].pBag == null ? 1 : 0, m_asBtn[0].pShop.nIdx, (nCode) => 
            {
                m_pMsg.YesBtn();
                
            } );
        }
        else
        {
            m_pUser.m_apEtcCorps[m_nPos - 10].Return(m_asBtn[0].pBag == null ? 1 : 0, m_asBtn[0].pShop.nIdx, (nCode) =>
            {
                m_pMsg.YesBtn();
                
            } );
        }
    }

    /// <summary>
    /// Same as ItemUse_Normal, for the second button.
    /// </summary>
    public void ItemUse_3Sec()
    {
        if (m_nPos < 10)
        {
            m_pUser.m_apCorps[m_nPos].Return(m_asBtn[1].pBag == null ? 1 : 0, m_asBtn[1].pShop.nIdx, (nCode) =>
            {
                m_pMsg.YesBtn();

            });
        }
        else
        {
            m_pUser.m_apEtcCorps[m_nPos - 10].Return(m_asBtn[1].pBag == null ? 1 : 0, m_asBtn[1].pShop.nIdx, (nCode) =>
            {
                m_pMsg.YesBtn();

            });
        }
    }
}
