/*
 * One row of an item list that shows either an owned bag item or a shop offer for it, and runs the
 * use and buy flows for that row. Set_Data stores the bag item, which may be null, and a shop
 * index, works out a needed count and prepares the argument array for the gain effect, which
 * Item_Use fills in later. m_pTShop takes shop data from the bag item when there is one and from
 * the shop table otherwise. UseItemBtn and BuyItemBtn deal with name-change and study-reset items
 * at once, send buff items through Use_BuffItemCheck and confirm counts with popups. A successful
 * purchase in UseBuyItem looks up the newly owned item and uses one of it with bShop set.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ItemList_Item : Mgr
{
    /// <summary>
    /// A null value makes the row show the shop layout. UseBuyItem sets it after a purchase, and
    /// Item_Use clears it again after a use that came from the shop.
    /// </summary>
    public Bag_Item_Data m_pItem;

    [SerializeField]
    private SBagUI m_sBagUI;

    [SerializeField]
    private SShopUI m_sShopUI;

    /// <summary>
    /// Index into m_pTool.m_apShop; m_pTShop uses it when m_pItem is null, and UseBuyItem uses it
    /// to find a bought SHOP item.
    /// </summary>
    private int m_nShopIdx;
    /// <summary>
    /// Result of CalcNeedItemCnt, passed as the second argument to the Msg_Item_Use popup.
    /// </summary>
    private int m_nNeedCnt;
    /// <summary>
    /// Effect arguments. [0] is the effect position, and Vector3.zero means no effect. [1] is 0, or
    /// 1 for buffs. [2] is the amount as a long, or for buffs a "+time" string. [3] is the color.
    /// </summary>
    private object[] m_aEffValue;
    /// <summary>
    /// Holds the callback so the popup answer inside Use_BuffItemCheck can call it after the method
    /// has returned.
    /// </summary>
    private NetDelegate m_Use_BuffItemCheckCB;

    private TShopData m_pTShop
    {
        get
        {
            // An owned item's shop entry takes priority over m_nShopIdx.
            if (m_pItem != null)
                return m_pItem.m_pShop;

            return m_pTool.m_apShop[m_nShopIdx];
        }
    }

    public void Set_Data(Bag_Item_Data pItem, int nShopIdx, Color colGet, Vector3 v3GetPos, long lNeedValue = 0)
    {
        m_pItem = pItem;
        m_nShopIdx = nShopIdx;
        // Must follow the assignment of m_pItem, because CalcNeedItemCnt reads it and returns 1
        // when it is null.
        m_nNeedCnt = CalcNeedItemCnt(lNeedValue);

        m_aEffValue = new object[4];
        m_aEffValue[0] = v3GetPos;
        m_aEffValue[1] = 0;
        // The default amount is one pack's count; Item_Use replaces it with pack count times the
        // number used.
        m_aEffValue[2] = (long)m_pTShop.nCnt;
        m_aEffValue[3] = colGet;

        Set_UI();
    }

    private void Set_UI()
    {
        // True means the action button is usable. For the four capacity-raising kinds it turns
        // false once the user's current extra maximum reaches the cap in the etc-value table;
        // every other kind stays true.
        bool bCntOverCheck = true;
        switch ((EExpendabilityItem)m_pTShop.nGetIdx)
        {
            case EExpendabilityItem.ADD_GEN: bCntOverCheck = m_pUser.m_nAddGenMaxCnt < m_pTool.m_alEtcValue[EEtcValue.GEN_ADD_CNT_MAX]; break;
            case EExpendabilityItem.ADD_TREA: bCntOverCheck = m_pUser.m_nAddTrMaxCnt < m_pTool.m_alEtcValue[EEtcValue.TR_ADD_CNT_MAX]; break;
            case EExpendabilityItem.ADD_CP: bCntOverCheck = m_pUser.m_nAddCPMax < m_pTool.m_alEtcValue[EEtcValue.ADD_CP_MAX]; break;
            case EExpendabilityItem.ADD_WARCP:
                bCntOverCheck = m_pUser.m_nAddCorpsCPMax < m_pTool.m_alEtcValue[EEtcValue.ADD_COPRSCP_MAX];
                break;
        }

        // A held item with a count of zero is shown the same way as a missing one, using the shop
        // layout.
        if (m_pItem == null || m_pItem.m_nCnt == 0)
        {
            m_sBagUI.objActive.SetActive(false);
            m_sShopUI.objActive.SetActive(true);

            m_sShopUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, m_pTShop.nIcon);
            m_sShopUI.txtName.text = m_pTShop.strName;
            m_sShopUI.txtInfo.text = m_pTShop.Get_Info();

            // Only the Button component is switched off, so the row stays visible; the gray
            // material below marks the disabled state.
            m_sShopUI.imgBtn.GetComponent<Button>().enabled = bCntOverCheck;
            m_sShopUI.txtBuyUse.text = m_pStr.Get_InterMsg(734);
            if (bCntOverCheck == false)
            {
                m_sShopUI.imgBtn.material = m_pRes.m_matGray;

                m_sShopUI.txtPrice.text = m_pStr.Get_InterMsg(427);
                // In both branches the price color shows affordability, white or red. At the cap
                // the price text is replaced by message 427.
                m_sShopUI.txtPrice.color = m_pTShop.Check_BuyPrice() ? Color.white : Color.red;
            }
            else
            {
                m_sShopUI.imgBtn.material = null;

                m_sShopUI.txtPrice.text = m_pTShop.Get_Price();
                m_sShopUI.txtPrice.color = m_pTShop.Check_BuyPrice() ? Color.white : Color.red;
            }

            m_sShopUI.objBest.SetActive(m_pTShop.bIS_BestItem);
        }
        else
        {
            m_sBagUI.objActive.SetActive(true);
            m_sShopUI.objActive.SetActive(false);

            m_sBagUI.imgIcon.sprite = m_pRes.Get_BagItemIcon(m_pItem);
            // For example, a count of 5 is shown as "x5".
            m_sBagUI.txtCnt.text = new StringBuilder(string.Empty).AppendFormat("x{0}", m_pItem.m_nCnt).ToString();
            m_sBagUI.txtName.text = m_pItem.Get_Name();
            m_sBagUI.txtInfo.text = m_pItem.Get_Info();
            

            m_sBagUI.txtBuyUse.text = m_pStr.Get_InterMsg(734);

            // Items that cannot be used from the bag hide the button entirely rather than graying
            // it.
            if (m_pItem.IS_BagUse() == false)
            {
                m_sBagUI.imgBtn.gameObject.SetActive(false);
            }
            else
            {
                m_sBagUI.imgBtn.gameObject.SetActive(true);
                m_sBagUI.imgBtn.GetComponent<Button>().enabled = bCntOverCheck;
                if (bCntOverCheck == false)
                {
                    m_sBagUI.imgBtn.material = m_pRes.m_matGray;
                    m_sBagUI.txtUse.text = m_pStr.Get_InterMsg(427);
                }
                else
                {
                    m_sBagUI.imgBtn.material = null;
                    m_sBagUI.txtUse.text = m_pStr.Get_InterMsg(378);
                }
            }
        }
    }

    /// <summary>
    /// A purchased item that cannot be used from the bag is not sent to the server. The code shows
    /// message 66, passes pack count times nCnt to the open item-list screen, clears m_pItem and
    /// resets the UI. The same item without bShop returns without doing anything.
    /// </summary>
    private void Item_Use(int nCnt, bool bShop)
    {
        if (m_pItem.IS_BagUse() == false)
        {
            if(bShop == true)
            {
                m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(66), m_pItem.Get_Name()).ToString());
                if(m_pInter.m_eState == EInterState.Inter_ItemList)
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_FillValue(m_pItem.m_pShop.nCnt * nCnt);
                }
                else if(m_pInter.m_eState == EInterState.Inter_Res_ItemList)
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().Set_FillValue(m_pItem.m_pShop.nCnt * nCnt);
                }

                m_pItem = null;
                m_pInter.Reset_UI();
            }

            return;
        }

        m_pItem.Use_Item(nCnt, (int nCode) =>
        {
            if (nCode == 0)
            {
                // Message 66 for an item just bought, 65 for a normal bag use.
                m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(bShop == true ? 66 : 65), m_pItem.Get_Name()).ToString());
                // The cast applies before the multiplication, so the product is computed as a
                // long; pack count 100 used 3 times gives 300.
                m_aEffValue[2] = (long)m_pItem.m_pShop.nCnt * nCnt;
                if (m_pItem.m_pShop.eKind == EItemKind.BUFF)
                {
                    m_aEffValue[1] = 1;
                    // For buffs the amount is turned into a time string, for example "+" followed
                    // by Get_Time's text for that amount.
                    m_aEffValue[2] = new StringBuilder(string.Empty).AppendFormat("+{0}", m_pStr.Get_Time(1, (long)m_aEffValue[2])).ToString(); 
                }

                // Callers that pass Vector3.zero as the position get no gain effect.
                if ((Vector3)m_aEffValue[0] != Vector3.zero)
                {
                    m_pInter.m_pUpEffMgr.Start_Eff(EInter_EffType.Get_Cnt, m_aEffValue);
                }

                if (m_pInter.m_eState == EInterState.Inter_ItemList)
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_FillValue(m_pItem.m_pShop.nCnt * nCnt);
                }
                else if (m_pInter.m_eState == EInterState.Inter_Res_ItemList)
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().Set_FillValue(m_pItem.m_pShop.nCnt * nCnt);
                }

                // After a shop-origin use the row drops the item, so m_pTShop falls back to
                // m_nShopIdx.
                if (bShop)
                    m_pItem = null;

                m_pInter.Reset_UI();
            }
            else
            {
                m_pInter.Reset_UI();
            }
        });
    }

    public void UseItemBtn()
    {
        // Name change and study reset skip the count popups; study reset gets 0 here, while
        // BuyItemBtn passes 1.
        if (m_pTShop.eKind == EItemKind.EXPENDABILITYITEM)
        {
            switch ((EExpendabilityItem)m_pTShop.nGetIdx)
            {
                case EExpendabilityItem.NICK_NAME_CHANGE:
                    m_pUser.Name_Change(0, (int nCode) =>
                    {
                        m_pInter.Reset_UI();
                    });
                    return;

                case EExpendabilityItem.USER_STUDY_INIT:
                    m_pUser.Study_Init(0, (int nCode) =>
                    {
                        m_pInter.Reset_UI();
                    });
                    return;
            }
        }

        // The same array holds first the item and needed count for the use popup, then the maximum
        // as a string for the over-limit popup.
        object[] objTemp = new object[2];

        long lMax = m_pItem.Get_MaxCnt();
        switch (m_pItem.m_pShop.eKind)
        {
            case EItemKind.BUFF:
                // Buffs are confirmed only after the duplicate-buff check answers 0. A YES then
                // uses exactly one, because the kind is BUFF.
                Use_BuffItemCheck((int nCode) =>
                {
                    if (nCode == 0)
                    {
                        objTemp[0] = m_pItem;
                        objTemp[1] = m_nNeedCnt;
                        m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use, 0, objTemp, (EMsgBtn eBtn, object objMsg) =>
                        {
                            if (eBtn == EMsgBtn.YES)
                            {
                                if (m_pItem.m_pShop.eKind == EItemKind.BUFF)
                                {
                                    Item_Use(1, false);
                                }
                                else
                                {
                                    Msg_ItemUse pItemUse = (objMsg as GameObject).GetComponent<Msg_ItemUse>();
                                    if (m_pItem.OverCheck(pItemUse.m_nCnt))
                                    {
                                        objTemp[0] = new StringBuilder().Append(m_pItem.Get_MaxCnt()).ToString();
                                        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 2, objTemp, (EMsgBtn eBtn2, object objMsg2) =>
                                        {
                                            if (eBtn2 == EMsgBtn.YES)
                                            {
                                                Item_Use(pItemUse.m_nCnt, false);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        Item_Use(pItemUse.m_nCnt, false);
                                    }
                                }
                            }
                        });
                    }
                });
                break;

            default:
                // When Get_OneUseMaxCnt returns 0 for the held count, a center message shows the
                // maximum and no popup opens.
                if (m_pItem.m_pShop.Get_OneUseMaxCnt(m_pItem.m_nCnt) == 0)
                {
                    objTemp[0] = new StringBuilder().Append(lMax).ToString();
                    m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg(3, objTemp));
                }
                else
                {
                    objTemp[0] = m_pItem;
                    objTemp[1] = m_nNeedCnt;
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use, 0, objTemp, (EMsgBtn eBtn, object objMsg) =>
                    {
                        if (eBtn == EMsgBtn.YES)
                        {
                            // The chosen count is read from the Msg_ItemUse component on the popup
                            // object.
                            Msg_ItemUse pItemUse = (objMsg as GameObject).GetComponent<Msg_ItemUse>();
                            if (m_pItem.m_pShop.eKind == EItemKind.BUFF)
                            {
                                return;
                            }

                            // When OverCheck reports the count too high, a second YES/NO popup
                            // shows the maximum, and only YES goes on to use the chosen count.
                            if (m_pItem.OverCheck(pItemUse.m_nCnt))
                            {
                                objTemp[0] = new StringBuilder().Append(m_pItem.Get_MaxCnt()).ToString();

                                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 2, objTemp, (EMsgBtn eBtn2, object objMsg2) =>
                                {
                                    if (eBtn2 == EMsgBtn.YES)
                                    {
                                        Item_Use(pItemUse.m_nCnt, false);
                                    }
                                });
                            }
                            else
                            {
                                Item_Use(pItemUse.m_nCnt, false);
                            }
                        }
                    });
                }
                break;
        }
    }
        
    public void BuyItemBtn()
    {
        if (m_pTShop.eKind == EItemKind.EXPENDABILITYITEM)
        {
            switch ((EExpendabilityItem)m_pTShop.nGetIdx)
            {
                case EExpendabilityItem.NICK_NAME_CHANGE:
                    m_pUser.Name_Change(0, (int nCode) =>
                    {
                        m_pInter.Reset_UI();
                    });
                    return;

                case EExpendabilityItem.USER_STUDY_INIT:
                    m_pUser.Study_Init(1, (int nCode) =>
                    {
                        m_pInter.Reset_UI();
                    });
                    return;
            }
        }

        object[] objTemp = new object[1];

        // Unlike UseItemBtn, the maximum comes from m_pMula by kind and get index, since there may
        // be no bag item.
        long lMax = m_pMula.Get_ItemMax(m_pTShop.eKind, m_pTShop.nGetIdx);
        // Zero means not even one more can be held, so the purchase is refused with the maximum
        // shown.
        if (m_pTShop.Get_OneUseMaxCnt(1) == 0)
        {
            objTemp[0] = new StringBuilder().Append(lMax).ToString();
            m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg(3, objTemp));
            return;
        }
        else if (m_pTShop.Check_BuyPrice() == false)
        {
            objTemp[0] = m_pTShop.Get_PriceName();
            m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, objTemp, (EMsgBtn eBtn, object objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                {
                    EResItem eType = m_pTShop.Get_PriceResType();
                    switch (eType)
                    {
                        case EResItem.FOOD:
                        case EResItem.WOOD:
                        case EResItem.STONE:
                        case EResItem.IRON:
                            m_pInter.State_Change(EInterState.Inter_Res_ItemList);
                            m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().List_ChangeBtn((int)eType);
                            break;

                        case EResItem.CASHPOINT:
                        case EResItem.REVERT_CASHPOINT:
                            m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
                            break;
                    }
                }
            });
        }
        else
        {
            objTemp[0] = m_pTShop;
            switch (m_pTShop.eKind)
	        {
                // Buffs get popup 5 after the duplicate check. Other kinds get popup 4 when
                // UseOverCheck(1) is true and popup 5 otherwise. A YES in any of them buys and
                // uses one item through UseBuyItem.
                case EItemKind.BUFF:
                    Use_BuffItemCheck((int nCode) =>
                    {
                        if (nCode == 0)
                        {
                            m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Buy, 5, objTemp, (EMsgBtn eBtn, object objMsg) =>
                            {
                                if (eBtn == EMsgBtn.YES)
                                {
                                    UseBuyItem();
                                }
                            });
                        }
                    });
                    break;

                default:
                    if (m_pTShop.UseOverCheck(1))
                    {
                        m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Buy, 4, objTemp, (EMsgBtn eBtn, object objMsg) =>
                        {
                            if (eBtn == EMsgBtn.YES)
                            {
                                UseBuyItem();
                            }
                        });
                    }
                    else
                    {
                        m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Buy, 5, objTemp, (EMsgBtn eBtn, object objMsg) =>
                        {
                            if (eBtn == EMsgBtn.YES)
                            {
                                UseBuyItem();
                            }
                        });
                    }
                    break;
	        }	
        }
    }


    /// <summary>
    /// 동시에 같은종류 버프를 받을 수 없다. 현재 보유중인 동일 종류 버프를 체크한다.
    /// </summary>
    private void Use_BuffItemCheck(NetDelegate pCB)
    {
        // Only get indexes 3 and 4 are checked. If the user's buff in that slot has time left, a
        // YES/NO popup shows its name and end time, and YES reports 0 while NO reports 0xFFFF.
        // Callers go on only on 0; every other index reports 0 at once.
        m_Use_BuffItemCheckCB = pCB;
        switch (m_pTShop.nGetIdx)
        {
            case 3:
            case 4:
                if (m_pUser.m_apBuff[m_pTShop.nGetIdx].m_pETime.Get_Time() > 0)
                {
                    object[] objData = new object[2];
                    objData[0] = m_pStr.Get_BagItemName(EItemKind.BUFF, m_pTShop.nGetIdx, 0);
                    objData[1] = m_pUser.m_apBuff[m_pTShop.nGetIdx].m_pETime;
                    m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 72, objData, (EMsgBtn eBtn, object objMsg) =>
                    {
                        if (eBtn == EMsgBtn.YES)
                        {
                            m_Use_BuffItemCheckCB.Invoke(0);
                        }
                        else
                        {
                            m_Use_BuffItemCheckCB.Invoke(0xFFFF);
                        }
                    });
                    return;
                }
                break;
        }

        m_Use_BuffItemCheckCB.Invoke(0);
    }

    private bool IS_BuyUse()
    {
        // Returns false only when the bag screen is open and the item is a buff; every other case
        // is true.
        switch (m_pInter.m_eState)
        {
            case EInterState.Inter_Bag:
                switch (m_pTShop.eKind)
                {
                    case EItemKind.BUFF: 
                        return false;
                }
                break;
        }

       return true;
    }

    private void UseBuyItem()
    {
        // Buys one item. Code 0 finds the new bag entry: expendable items with a get index below
        // 100 are found by that index, everything else as a SHOP item by m_nShopIdx. A found item
        // is used once with bShop true; otherwise a warning is logged and the UI reset. Codes 1
        // and 2 redraw the row and show message 66; other codes do nothing here.
        m_pTShop.BuyItem(1, (int nCode) =>
        {
            switch (nCode)
            {
                case 0:
                    if (m_pTShop.eKind == EItemKind.EXPENDABILITYITEM && m_pTShop.nGetIdx < 100)
                    {
                        m_pItem = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, m_pTShop.nGetIdx);
                    }
                    else
                    {
                        m_pItem = m_pUser.Search_Item(EItemKind.SHOP, m_nShopIdx);
                    }

                    if (m_pItem == null)
                    {
                        Debug.LogWarning("<----- m_pItem == null m_nShopIdx:" + m_nShopIdx);
                    }

                    if (m_pItem != null)
                        Item_Use(1, true);
                    else
                        m_pInter.Reset_UI();
                    break;

                case 1:
                case 2:
                    Set_UI();
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(66), m_pTShop.strName).ToString());
                    break;
            }
        }, false);
    }


    /// <summary>
    /// Adds one to the whole packs needed and never returns less than 1. Need 250 with 100 per pack
    /// gives 2 + 1 = 3. Need 0 gives 1. A negative need such as -150 gives -1 + 1 = 0, which is
    /// raised to 1.
    /// </summary>
    private int CalcNeedItemCnt(long lNeedValue)
    {
        if (m_pItem == null) return 1;

        int nValue = (int)(lNeedValue / m_pItem.m_pShop.nCnt) + 1;

        return nValue < 1 ? 1 : nValue;
    }

    void Update()
    {
    }


    /// <summary>
    /// Widgets for the owned-item layout; objActive switches this layout against SShopUI's.
    /// </summary>
    [System.Serializable]
    private struct SBagUI
    {
        public GameObject objActive;
        public Image imgIcon;
        public Text txtCnt;
        public Text txtName;
        public Text txtInfo;
        public Image imgBtn;
        public Text txtBuyUse;
        public Text txtUse;
    }

    [System.Serializable]
    private struct SShopUI
    {
        public GameObject objActive;
        public GameObject objBest;
        public Image imgIcon;
        public Text txtName;
        public Text txtInfo;
        public Image imgBtn;
        public CustomText txtPrice;
        public Text txtBuyUse;
    }
}
