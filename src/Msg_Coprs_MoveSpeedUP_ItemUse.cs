/*
 * Offers two shop items for one corps and sends the chosen one to that corps' SpeedUP call. Each
 * item is either used from the bag, bought with a non-money currency, or shown disabled.
 * Set_Active stores the corps position and builds both buttons through Set_UI. The click handlers
 * look the bag up again and confirm the popup through m_pMsg.YesBtn when the request answers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Coprs_MoveSpeedUP_ItemUse : Mgr, IMsgEvent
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
        /// Shop table index for this button, fixed by Set_UI.
        /// </summary>
        [HideInInspector] public int eIdx;
    }
    /// <summary>
    /// Corps slot. Below 10 it indexes m_apCorps; from 10 up it indexes m_apEtcCorps at m_nPos -
    /// 10, so 12 means m_apEtcCorps[2].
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

        m_asBtn[0].eIdx = 164;
        m_asBtn[1].eIdx = 165;

        int nBagCnt = 0;
        for (int n = 0; n < 2; n++)
        {
            
            m_asBtn[n].pBag = m_pUser.Search_Item(EItemKind.SHOP, m_asBtn[n].eIdx);

            m_asBtn[n].pShop = m_pTool.m_apShop[m_asBtn[n].eIdx];

            // Reset for each button, so the first button's bag count never shows on the second.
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
            // the icon's scale. A 60-wide icon with a 100-wide label, both at scale 1, gives (30 +
            // 100 + 5) * 0.5 = 67.5, so x becomes -67.5 and y is kept.
            float fX = (m_asBtn[n].imgIcon.rectTransform.sizeDelta.x * 0.5f + m_asBtn[n].txtCnt.preferredWidth * m_asBtn[n].txtCnt.rectTransform.localScale.x + 5) * m_asBtn[n].imgIcon.rectTransform.localScale.x * 0.5f;
            m_asBtn[n].imgIcon.rectTransform.anchoredPosition = new Vector2(-fX, m_asBtn[n].imgIcon.rectTransform.anchoredPosition.y);

        }        
    }
    /// <summary>
    /// Looks the bag item up again at click time. The first argument is 1 only when no bag entry
    /// exists, and 0 otherwise. The result code is ignored, and the popup is confirmed whatever the
    /// answer.
    /// </summary>
    public void ItemUse_25Per()
    {
        Bag_Item_Data pBag = m_pUser.Search_Item(EItemKind.SHOP, m_asBtn[0].eIdx);

        if (m_nPos < 10)
        {
            m_pUser.m_apCorps[m_nPos].SpeedUP(pBag == null ? 1 : 0, m_asBtn[0].eIdx, m_pUser.m_lUID, (nCode) => 
            {
                m_pMsg.YesBtn();
                
            });
        }
        else
        {
            m_pUser.m_apEtcCorps[m_nPos - 10].SpeedUP(pBag == null ? 1 : 0, m_asBtn[0].eIdx, m_pUser.m_lUID, (nCode) =>
            {
                m_pMsg.YesBtn();
                
            } );
        }
    }

    /// <summary>
    /// Same as ItemUse_25Per, for the second button's shop index.
    /// </summary>
    public void ItemUse_50Per()
    {
        Bag_Item_Data pBag = m_pUser.Search_Item(EItemKind.SHOP, m_asBtn[1].eIdx);

        if (m_nPos < 10)
        {
            m_pUser.m_apCorps[m_nPos].SpeedUP(pBag == null ? 1 : 0, m_asBtn[1].eIdx, m_pUser.m_lUID, (nCode) =>
            {
                m_pMsg.YesBtn();

            });
        }
        else
        {
            m_pUser.m_apEtcCorps[m_nPos - 10].SpeedUP(pBag == null ? 1 : 0, m_asBtn[1].eIdx, m_pUser.m_lUID, (nCode) =>
            {
                m_pMsg.YesBtn();

            });
        }
    }
}
