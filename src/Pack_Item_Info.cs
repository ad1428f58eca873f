/*
 * Shows one shop pack: a discount badge, the title, a guild-reward note, the money price and, for
 * entries that can also be paid in cash points, a cash price button. Everything reads the shop
 * entry at m_nIdx through m_pTShop, and ResetUI redraws it. Money purchases go through BuyItemBtn,
 * either directly or with an index chosen in the package content popup. Cash purchases go through
 * BuyItemCashBtn, which checks capacity and price before a yes/no popup leads to UseBuyItem.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class Pack_Item_Info : Mgr
{
    [System.Serializable]
    struct SDisUI
    {
        public GameObject objActive;
        public Text txtPrice;
        public Text txtDisPrice;
    }

    [System.Serializable]
    struct STime
    {
        public GameObject objActive;
        public Text txtTime;
    }

    [System.Serializable]
    struct SUI
    {
        public GameObject objDisIcon;
        public Text txtDisValue;
        public Image imgItemIcon;
        public CustomText ptxtTitle;
        public Text txtGuildMoreInfo;
        public Text txtPrice;
        public Text txtCashPrice;
    }

    [SerializeField] SUI m_sUI;

    public int m_nIdx; // 반응 받은 팩 Idx

    object[] m_aEffValue;
    bool m_bTimeCheck;

    public void Set_Idx(int nIdx, Color colGet, Vector3 v3GetPos)
    {
        m_nIdx = nIdx;

        m_aEffValue = new object[4];
        m_aEffValue[0] = v3GetPos;
        m_aEffValue[1] = 0;
        m_aEffValue[3] = colGet;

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

    void Update()
    {
        if (!m_bTimeCheck)
        {
            return;
        }
    }

    void Set_UI()
    {
        m_bTimeCheck = false;

        // For an item pack, strInfo is shown as a percentage in the badge, e.g. strInfo 30 shows
        // 30%; other entries hide the badge.
        if (m_pTShop.bIS_ItemPack)
        {
            m_sUI.objDisIcon.SetActive(true);
            m_sUI.txtDisValue.text = new StringBuilder().AppendFormat("{0}%", m_pTShop.strInfo).ToString();
        }
        else
        {
            m_sUI.objDisIcon.SetActive(false);
        }

        m_sUI.imgItemIcon.gameObject.SetActive(true);
        m_sUI.txtPrice.gameObject.SetActive(true);
        m_sUI.txtPrice.text = m_pTShop.pProduct.strPrice;

        m_sUI.txtCashPrice.gameObject.SetActive(true);
        // Only MONEY_AND_CASHPOINT entries get a working cash button: the gray material is
        // cleared, a parent Button is enabled if there is one, and the price turns red when
        // Check_BuyPrice fails. Other types show 0 with the gray material and a disabled Button. A
        // parent Image is required, while a parent Button is optional.
        if (m_pTShop.ePriceType == EPriceType.MONEY_AND_CASHPOINT)
        {
            m_sUI.txtCashPrice.GetComponentInParent<Image>().material = null;
            if (m_sUI.txtCashPrice.GetComponentInParent<Button>() != null)
            {
                m_sUI.txtCashPrice.GetComponentInParent<Button>().enabled = true;
            }
            m_sUI.txtCashPrice.text = new StringBuilder(string.Empty).AppendFormat("</C> {0}", m_pUtil.CommaValue(m_pTShop.nPrice)).ToString();
            m_sUI.txtCashPrice.color = m_pTShop.Check_BuyPrice() ? Color.white : Color.red;
        }
        else
        {

            m_sUI.txtCashPrice.GetComponentInParent<Image>().material = m_pRes.m_matGray;
            m_sUI.txtCashPrice.text = new StringBuilder(string.Empty).AppendFormat("</C> {0}", 0).ToString();
            if (m_sUI.txtCashPrice.GetComponentInParent<Button>() != null)
            {
                m_sUI.txtCashPrice.GetComponentInParent<Button>().enabled = false;
            }

        }

        m_sUI.ptxtTitle.text = m_pTShop.strName;

        // A guild-reward entry adds the localized extra line after a plus sign; other entries
        // clear the text.
        m_sUI.txtGuildMoreInfo.text = m_pTShop.bIS_GuildReward ? new StringBuilder().AppendFormat("+ {0}", m_pStr.Get_InterMsg(768)).ToString() : string.Empty;

        m_bTimeCheck = true;
    }

    //BUTTON
    public void BuyItemBtn()
    {
        // The overload without parameters buys this item's own index.
        BuyItemBtn(m_nIdx);
    }

    /// <summary>
    /// nBuyIdx can differ from m_nIdx when it comes from the package list popup. This path passes
    /// true as the last argument, while UseBuyItem passes false.
    /// </summary>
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
                // The popup returns the chosen shop index as objMsg, which must be a boxed int for
                // this cast.
                BuyItemBtn((int)objMsg);
            }
        });

    }

    public void BuyItemCashBtn()
    {
        // Presses on entries that are not MONEY_AND_CASHPOINT are ignored.
        if (m_pTShop.ePriceType == EPriceType.MONEY_AND_CASHPOINT)
        {
            object[] aArgs = new object[1];

            // 땅 용량 초과시 가방 구매 막아줌.
            long lLandMax = m_pMula.Get_ItemMax(m_pTShop.eKind, m_pTShop.nGetIdx);

            // Checks run in order. If Get_OneUseMaxCnt(1) is 0, the capacity limit is shown as a
            // message. Next, an unaffordable price opens a popup whose YES goes back one state.
            // Only then does a yes/no popup lead to UseBuyItem.
            if (m_pTShop.Get_OneUseMaxCnt(1) == 0)
            {
                // aArgs is reused: it holds the capacity as text here, the price name for the
                // resource popup, and the entry itself for the final confirmation.
                aArgs[0] = new StringBuilder().Append(lLandMax).ToString();
                m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg(3, aArgs));
                return;
            }

            if (!m_pTShop.Check_BuyPrice())
            {
                aArgs[0] = m_pTShop.Get_PriceName();

                m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aArgs, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pInter.Back_StateChange();
                    }
                });
                return;
            }

            aArgs[0] = m_pTShop;

            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 5, aArgs, delegate (EMsgBtn eBtn, object objMsg)
            {
                if (eBtn == EMsgBtn.YES)
                {
                    UseBuyItem();
                }
            });
        }
    }


    void UseBuyItem()
    {
        m_pTShop.BuyItem(1, delegate (int nCode)
        {
            // OK resets the interface. A count or resource error redraws the item from current
            // data and names it in a center message; any other code is ignored.
            switch (nCode)
            {
                case (int)ENetErrCode.OK:
                    {
                        m_pInter.Reset_UI();
                    }
                    break;

                case (int)ENetErrCode.ERR_BUY_NOT_MORE_CNT: // 양에 맞지 않는 Buy_Msg
                case (int)ENetErrCode.ERR_NEED_RES: // 가격이 맞지 않는 거
                    {
                        Set_UI(); // 정보 다시 체크
                        m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(66), m_pTShop.strName).ToString());
                    }
                    break;

            }
        }, false);
    }
}
