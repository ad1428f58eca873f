/*
 * Describes one shop entry read from a DataParser and carries out its purchase. The constructor
 * reads the record and, for packs, merges a colon-separated code list and count list into
 * listPack. Price, affordability and per-use limits are worked out on each call from the user's
 * current counts through m_pUser and m_pMula. BuyItem either sends a shop-buy request directly or,
 * for real-money prices, first requests a transaction id, buys through the store and sends the
 * store receipt to the server. Server replies to these purchase requests go to BuyCB, which
 * applies the data and then calls the callback saved by BuyItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MiniJSON;
using System.Text;
using UnityEngine.Purchasing;

public class TShopData : MgrClass {
    public int nIdx;//인덱스
    public string strName;//이름
    public string strInfo;//인포
    public EPriceType ePriceType;//가격 타입
    public int nPriceBase;//구입가격
    public EItemKind eKind;//판매아이템 종류
    public int nGetIdx;//아이템 인덱스
    public int nSubValue;
    public int nCnt;//주는양
    public int nIcon;
    public int nSortNum;
    public bool bView;//보여줄지 표시 (팩일때 등급)    
    public bool bIS_ItemPack;//아이템팩, 리스트
    public List<TPack_Item> listPack;
    public EBagSub eTab;

    /// <summary>
    /// Store product whose strPid and strPrice are used for real-money purchases, unless IS_DisItem
    /// is true, in which case pDisInfo's product is used instead.
    /// </summary>
    public ProductInfo pProduct = new ProductInfo();
    public TItemDisInfo pDisInfo;
    public bool bIS_BestItem;
    public bool bIS_DomesticIcon;

    public TMoreItemData pMoreItem;
    public bool bIS_GuildReward;

    /// <summary>
    /// Set by each BuyItem call and invoked at the end of BuyCB, so a later purchase replaces the
    /// callback of an earlier one.
    /// </summary>
    private NetDelegate m_BuyItemCB;
    /// <summary>
    /// Static, so shared by every shop entry: the transaction id from the last successful
    /// REQ_TID_SET reply, passed to the store purchase.
    /// </summary>
    private static string m_strTID;

    /// <summary>
    /// Reads fields in the record's fixed order; reordering any read shifts every later field.
    /// </summary>
    public TShopData(int nIdx, DataParser pData) {
        this.nIdx = nIdx;
        strName = pData.ReadNameString();
        strInfo = pData.ReadInfoString();
        ePriceType = (EPriceType)pData.ReadInt8();
        eKind = (EItemKind)pData.ReadInt8();
        nGetIdx = pData.ReadInt32();
        nSubValue = pData.ReadInt32();
        nCnt = pData.ReadInt32();
        // A zero give-count is only logged; the entry is still built.
        if(nCnt == 0)
            Debug.Log(strName + " : 지급개수 0 ");
        nPriceBase = pData.ReadInt32();
        nIcon = pData.ReadInt32();
        nSortNum = pData.ReadInt32();
        bView = pData.ReadBoolean();
        bIS_ItemPack = pData.ReadBoolean();
        // The pack code and count strings are each prefixed by a 16-bit length and are read even
        // for non-pack entries, so that eTab is read from the right position.
        string strGetCode = pData.ReadString(pData.ReadInt16());
        string strGetCnt = pData.ReadString(pData.ReadInt16());
        // Created for every entry, so listPack is not null after construction even when the entry
        // is not a pack.
        listPack = new List<TPack_Item>();
        listPack.Clear();
        if (bIS_ItemPack)
            Set_PackItemList(strGetCode, strGetCnt);
        eTab = (EBagSub)pData.ReadInt8();
    }

    /// <summary>
    /// Recomputed on each read because Get_RealPrice depends on the user's current purchase counts.
    /// </summary>
    public int nPrice {
        get { return Get_RealPrice(); }
    }

    /// <summary>
    /// Pairs the i-th code with the i-th count, e.g. "3:5:3" with "10:1:2" gives item 3 with 12 and
    /// item 5 with 1. Both lists need at least two entries and equal length or nothing is added, so
    /// a single code with no colon is ignored; int.Parse throws on a part that is not a number.
    /// </summary>
    private void Set_PackItemList(string strListCode, string strListCnt) {
        if (strListCode.Length < 1)
            return;
        string[] astrCodeList = strListCode.Split(':');
        string[] astrCntList = strListCnt.Split(':');

        if (astrCodeList == null || astrCodeList.Length < 2)
            return;
        if (astrCntList == null || astrCntList.Length < 2)
            return;
        if (astrCntList.Length != astrCodeList.Length)
            return;

        for (int i = 0; i < astrCodeList.Length; i++) {
            Insert_PackItem(int.Parse(astrCodeList[i]), int.Parse(astrCntList[i]));
        }
    }

    /// <summary>
    /// Adds the count to an existing entry with the same code, otherwise appends a new one, so
    /// codes stay unique and keep first-seen order.
    /// </summary>
    private void Insert_PackItem(int nIdx, int nCnt) {
        for (int i = listPack.Count - 1; listPack != null && i > -1; --i) {
            if (listPack[i].m_nIdx == nIdx) {
                listPack[i].m_nCnt += nCnt;
                return;
            }
        }
        TPack_Item pPack = new TPack_Item();
        pPack.m_nIdx = nIdx;
        pPack.m_nCnt = nCnt;
        listPack.Add(pPack);
    }

    /// <summary>
    /// Only the slot-expansion expendables have a rising price; every other kind and index returns
    /// nPriceBase unchanged.
    /// </summary>
    public int Get_RealPrice() {
        int nCurChangeNum = 0;
        switch (eKind) {
            case EItemKind.EXPENDABILITYITEM:
                switch ((EExpendabilityItem)nGetIdx) {
                    case EExpendabilityItem.ADD_GEN:
                    case EExpendabilityItem.ADD_TREA:
                    case EExpendabilityItem.ADD_CP:
                        // Picks the purchase count for the item being priced; each expansion item
                        // has its own counter on the user.
                        if (nGetIdx == (int)EExpendabilityItem.ADD_CP)
                            nCurChangeNum = m_pUser.m_nAddCPBuyCnt;
                        else if (nGetIdx == (int)EExpendabilityItem.ADD_GEN)
                            nCurChangeNum = m_pUser.m_nAddGenBuyCnt;
                        else if (nGetIdx == (int)EExpendabilityItem.ADD_WARCP)
                            nCurChangeNum = m_pUser.m_nAddCorpsCPBuyCnt;
                        else nCurChangeNum = m_pUser.m_nAddTrBuyCnt;
                        // Base plus 10 per purchase, 100 more per 10 purchases and 500 more per
                        // 25, with integer division: base 100 and 25 purchases give 100 + 250 +
                        // 200 + 500 = 1050.
                        return nPriceBase + nCurChangeNum * 10 + nCurChangeNum / 10 * 100 + nCurChangeNum / 25 * 500;
                    case EExpendabilityItem.ADD_WARCP:
                        nCurChangeNum = m_pUser.m_nAddCorpsCPBuyCnt;
                        // Same shape with larger steps: base plus 30 per purchase, 300 per 10 and
                        // 800 per 25, so 10 purchases add 300 + 300.
                        return (nPriceBase + nCurChangeNum * 30 + nCurChangeNum / 10 * 300 + nCurChangeNum / 25 * 800);
                }
                break;
        }
        return nPriceBase;
    }

    public bool bSpecial {
        // True only for the entry whose index is 213.
        get { return nIdx == 213; }
    }

    /// <summary>
    /// True when this entry sells exactly the given item kind and item index.
    /// </summary>
    public bool IS_TwinsItem(EItemKind eItemKind, int nIdx) {
        if (eKind == eItemKind && nGetIdx == nIdx)
            return true;
        return false;
    }

    /// <summary>
    /// True only when discount info is attached and reports itself active; this also decides which
    /// store product id and price are used.
    /// </summary>
    public bool IS_DisItem() {
        if (pDisInfo == null)
            return false;
        if (pDisInfo.IS_DisItem() == false)
            return false;
        return true;
    }

    /// <summary>
    /// True only when more-item data is attached and reports itself active; Get_Info switches its
    /// text on this.
    /// </summary>
    public bool IS_MoreItem() {
        if (pMoreItem == null)
            return false;
        if (pMoreItem.IS_MoreItem() == false)
            return false;
        return true;
    }

    /// <summary>
    /// General and treasure entries and the listed shop indices are capped at one per use; every
    /// other entry allows up to nPossessCnt.
    /// </summary>
    public int OneUseMax(int nPossessCnt) {
        switch (eKind) {
            case EItemKind.GENERAL:
            case EItemKind.TREASURE:
                return 1;
            case EItemKind.SHOP: {
                    switch (nGetIdx) {
                        case 67:
                        case 68:
                        case 69:
                        case 70:
                        case 71:
                        case 72:
                        case 73:
                        case 74:
                        case 75:
                        case 76:
                        case 77:
                        case 78:
                        case 79:
                        case 80:
                        case 81:
                        case 82:
                        case 83:
                        case 84:
                        case 85:
                        case 86:
                        case 87:
                        case 88:
                        case 89:
                        case 90:
                        case 91:
                        case 92:
                        case 249:
                        return 1;
                    }
                }
                break;
        }
        return nPossessCnt;
    }

    /// <summary>
    /// Starts from OneUseMax and lowers it to how many uses still fit under the item's maximum, as
    /// returned by m_pMula.Get_UseCnt from the current holding, the maximum and the amount granted
    /// per use. Branches that set nothing, such as SPEED_UP_MOVE, leave nUseCnt at the OneUseMax
    /// value, so only that cap applies.
    /// </summary>
    public int Get_OneUseMaxCnt(int nPossessCnt) {
        long ushMax;
        int nOneMax = OneUseMax(nPossessCnt);
        int nUseCnt = nOneMax;
        Bag_Item_Data pItem;
        switch (eKind) {
            case EItemKind.RESITEM:
                ushMax = m_pMula.Get_ItemMax(eKind, nGetIdx);
                // For resource items the current holding is the user's m_alRes entry at the item
                // index.
                nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_alRes[nGetIdx], ushMax, nCnt);
                break;
            case EItemKind.EXPENDABILITYITEM:
                switch ((EExpendabilityItem)nGetIdx) {
                    case EExpendabilityItem.BLUE_BEAD:
                    case EExpendabilityItem.RED_BEAD:
                    case EExpendabilityItem.RAINBOW_BEAD:
                    case EExpendabilityItem.TREA_ENCHANT:
                        pItem = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, nGetIdx);
                        ushMax = m_pMula.Get_ItemMax(eKind, nGetIdx);
                        // A bead or enchant item not found in the bag counts as holding zero.
                        nUseCnt = m_pMula.Get_UseCnt(pItem == null ? 0 : pItem.m_nCnt, ushMax, nCnt);
                        break;
                    case EExpendabilityItem.ADD_GEN:
                        ushMax = m_pMula.Get_ItemMax(eKind, nGetIdx);
                        // Expansion items measure against the user's current expansion maximum
                        // rather than a bag count.
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_nAddGenMaxCnt, ushMax, nCnt);
                        break;
                    case EExpendabilityItem.ADD_TREA:
                        ushMax = m_pMula.Get_ItemMax(eKind, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_nAddTrMaxCnt, ushMax, nCnt);
                        break;
                    case EExpendabilityItem.ADD_CP:
                        ushMax = m_pMula.Get_ItemMax(eKind, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_nAddCPMax, ushMax, nCnt);
                        break;
                    case EExpendabilityItem.ADD_WARCP:
                        ushMax = m_pMula.Get_ItemMax(eKind, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_nAddCorpsCPMax, ushMax, nCnt);
                        break;
                    case EExpendabilityItem.SPEED_UP_MOVE:
                    case EExpendabilityItem.USER_EXP:
                        break;
                }
                break;
            case EItemKind.GENERAL:
                ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                // Generals count by the size of the user's general list, one granted per use.
                nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_listGen.Count, ushMax, 1);
                break;
            case EItemKind.TREASURE:
                ushMax = m_pMula.Get_ItemMax(EItemKind.TREASURE, nGetIdx);
                nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_listTr.Count, ushMax, 1);
                break;
            case EItemKind.BUFF:
                nUseCnt = 1;
                break;
            case EItemKind.SHOP:
                // Shop indices map to general or treasure capacity, with 1, 10 or 5 granted per
                // use passed as the last argument; unlisted indices keep the OneUseMax value.
                switch (nGetIdx) {
                    case 67:
                    case 69:
                    case 71:
                    case 73:
                    case 75:
                    case 76:
                    case 77:
                    case 78:
                    case 79:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_listGen.Count, ushMax, 1);
                        break;
                    case 68:
                    case 70:
                    case 72:
                    case 74:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_listGen.Count, ushMax, 10);
                        break;
                    case 249:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_listGen.Count, ushMax, 5);
                        break;
                    case 80:
                    case 82:
                    case 84:
                    case 86:
                    case 88:
                    case 89:
                    case 90:
                    case 91:
                    case 92:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.TREASURE, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_listTr.Count, ushMax, 1);
                        break;
                    case 81:
                    case 83:
                    case 85:
                    case 87:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.TREASURE, nGetIdx);
                        nUseCnt = m_pMula.Get_UseCnt(m_pUser.m_listTr.Count, ushMax, 10);
                        break;
                }
                break;
        }
        // The result is the smaller of the two limits, never above OneUseMax.
        if (nOneMax > nUseCnt)
            nOneMax = nUseCnt;
        return nOneMax;
    }

    /// <summary>
    /// Returns m_pMula's over-capacity check for entries that add to the general or treasure lists,
    /// using the same per-index amounts as Get_OneUseMaxCnt. Resource and expendable kinds return
    /// false, while any other kind or unlisted shop index falls through to true.
    /// </summary>
    public bool UseOverCheck(int nPossessCnt) {
        long ushMax;
        switch (eKind) {
            case EItemKind.RESITEM:
                return false;
            case EItemKind.GENERAL:
                ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                return m_pMula.Get_OverCheck(m_pUser.m_listGen.Count, ushMax, 1);
            case EItemKind.TREASURE:
                ushMax = m_pMula.Get_ItemMax(EItemKind.TREASURE, nGetIdx);
                return m_pMula.Get_OverCheck(m_pUser.m_listTr.Count, ushMax, 1);
            case EItemKind.EXPENDABILITYITEM:
                return false;
            case EItemKind.SHOP:
                switch (nGetIdx) {
                    case 67:
                    case 69:
                    case 71:
                    case 73:
                    case 75:
                    case 76:
                    case 77:
                    case 78:
                    case 79:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                        return m_pMula.Get_OverCheck(m_pUser.m_listGen.Count, ushMax, 1);
                    case 68:
                    case 70:
                    case 72:
                    case 74:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                        return m_pMula.Get_OverCheck(m_pUser.m_listGen.Count, ushMax, 10);
                    case 249:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.GENERAL, nGetIdx);
                        return m_pMula.Get_OverCheck(m_pUser.m_listGen.Count, ushMax, 5);
                    case 80:
                    case 82:
                    case 84:
                    case 86:
                    case 88:
                    case 89:
                    case 90:
                    case 91:
                    case 92:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.TREASURE, nGetIdx);
                        return m_pMula.Get_OverCheck(m_pUser.m_listTr.Count, ushMax, 1);
                    case 81:
                    case 83:
                    case 85:
                    case 87:
                        ushMax = m_pMula.Get_ItemMax(EItemKind.TREASURE, nGetIdx);
                        return m_pMula.Get_OverCheck(m_pUser.m_listTr.Count, ushMax, 10);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Compares the balance for the price type with the current nPrice: CASHPOINT_ALL uses the
    /// user's total cash and MONEY_AND_CASHPOINT checks plain cash points. Types not listed,
    /// including MONEY, return true.
    /// </summary>
    public bool Check_BuyPrice() {
        long lPoint = 0;
        switch (ePriceType) {
            case EPriceType.CASHPOINT_ALL:
                lPoint = m_pUser.Get_TotalCash();
                break;
            case EPriceType.REVERT_CASHPOINT:
                lPoint = m_pUser.m_alRes[(int)EResItem.REVERT_CASHPOINT];
                break;
            case EPriceType.CASHPOINT:
            case EPriceType.MONEY_AND_CASHPOINT:
                lPoint = m_pUser.m_alRes[(int)EResItem.CASHPOINT];
                break;
            case EPriceType.FOOD:
                lPoint = m_pUser.m_alRes[(int)EResItem.FOOD];
                break;
            case EPriceType.WOOD:
                lPoint = m_pUser.m_alRes[(int)EResItem.WOOD];
                break;
            case EPriceType.STONE:
                lPoint = m_pUser.m_alRes[(int)EResItem.STONE];
                break;
            case EPriceType.IRON:
                lPoint = m_pUser.m_alRes[(int)EResItem.IRON];
                break;
            default:
                return true;
        }
        // Equal balance is enough, e.g. 500 held against a price of 500 passes.
        return lPoint >= nPrice;
    }
    /// <summary>
    /// Deducts nPrice locally from the same balance Check_BuyPrice reads, passing a negative amount
    /// to Calc_ResItem; types not listed deduct nothing.
    /// </summary>
    public void Buy_Price() {
        switch (ePriceType) {
            case EPriceType.CASHPOINT_ALL:
                m_pUser.Calc_CashUse(nPrice);
                break;
            case EPriceType.REVERT_CASHPOINT:
                m_pUser.Calc_ResItem(EResItem.REVERT_CASHPOINT, -nPrice);
                break;
            case EPriceType.CASHPOINT:
            case EPriceType.MONEY_AND_CASHPOINT:
                m_pUser.Calc_ResItem(EResItem.CASHPOINT, -nPrice);
                break;
            case EPriceType.FOOD:
                m_pUser.Calc_ResItem(EResItem.FOOD, -nPrice);
                break;
            case EPriceType.WOOD:
                m_pUser.Calc_ResItem(EResItem.WOOD, -nPrice);
                break;
            case EPriceType.STONE:
                m_pUser.Calc_ResItem(EResItem.STONE, -nPrice);
                break;
            case EPriceType.IRON:
                m_pUser.Calc_ResItem(EResItem.IRON, -nPrice);
                break;
        }
    }
    /// <summary>
    /// All four cash types share one label and each resource has its own; other types return an
    /// empty string.
    /// </summary>
    public string Get_PriceName() {
        switch (ePriceType) {
            case EPriceType.CASHPOINT_ALL:
            case EPriceType.REVERT_CASHPOINT:
            case EPriceType.CASHPOINT:
            case EPriceType.MONEY_AND_CASHPOINT:
                return m_pStr.Get_InterMsg(5);
            case EPriceType.FOOD:
                return m_pStr.Get_InterMsg(1);
            case EPriceType.WOOD:
                return m_pStr.Get_InterMsg(2);
            case EPriceType.STONE:
                return m_pStr.Get_InterMsg(3);
            case EPriceType.IRON:
                return m_pStr.Get_InterMsg(4);
        }
        return string.Empty;
    }

    /// <summary>
    /// All four cash types collapse to CASHPOINT; types not listed give NONE.
    /// </summary>
    public EResItem Get_PriceResType() {
        switch (ePriceType) {
            case EPriceType.CASHPOINT_ALL:
            case EPriceType.REVERT_CASHPOINT:
            case EPriceType.CASHPOINT:
            case EPriceType.MONEY_AND_CASHPOINT:
                return EResItem.CASHPOINT;
            case EPriceType.FOOD:
                return EResItem.FOOD;
            case EPriceType.WOOD:
                return EResItem.WOOD;
            case EPriceType.STONE:
                return EResItem.STONE;
            case EPriceType.IRON:
                return EResItem.IRON;
        }
        return EResItem.NONE;
    }

    /// <summary>
    /// Chooses the bag tab; every path that does not return DA, WAR or BUFF ends at ETC, including
    /// unlisted kinds, expendables and shop indices.
    /// </summary>
    public EBagSub Get_BagSubType() {
        switch (eKind) {
            case EItemKind.RESITEM:
                return EBagSub.DA;
            case EItemKind.EXPENDABILITYITEM:
                switch ((EExpendabilityItem)nGetIdx) {
                    case EExpendabilityItem.ADD_TREA:
                    case EExpendabilityItem.BLUE_BEAD:
                    case EExpendabilityItem.RAINBOW_BEAD:
                    case EExpendabilityItem.RED_BEAD:
                    case EExpendabilityItem.TREA_ENCHANT:
                        return EBagSub.ETC;
                }
                break;
            case EItemKind.ARMY:
                return EBagSub.WAR;
            case EItemKind.GENERAL:
                return EBagSub.ETC;
            case EItemKind.TREASURE:
                return EBagSub.ETC;
            case EItemKind.BUFF:
                return EBagSub.BUFF;
            case EItemKind.SHOP: {
                    switch (nGetIdx) {
                        case 55:
                            return EBagSub.BUFF;
                        case 67:
                        case 68:
                        case 69:
                        case 70:
                        case 71:
                        case 72:
                        case 73:
                        case 74:
                        case 75:
                        case 76:
                        case 77:
                        case 78:
                        case 79:
                        case 80:
                        case 82:
                        case 83:
                        case 84:
                        case 85:
                        case 86:
                        case 87:
                        case 88:
                        case 89:
                        case 90:
                        case 91:
                        case 92:
                        case 249:
                            return EBagSub.ETC;
                    }
                }
                break;
        }
        return EBagSub.ETC;
    }

    /// <summary>
    /// Saves pCB first so every later step reports to it. MONEY prices, and MONEY_AND_CASHPOINT
    /// when bMoney is true, go to the store flow through Set_Tid; all others send REQ_SHOP_BUY.
    /// </summary>
    public void BuyItem(int nBuyCnt, NetDelegate pCB, bool bMoney = false) {
        m_BuyItemCB = pCB;
        switch (ePriceType) {
            case EPriceType.MONEY:
                Set_Tid();
                return;
            case EPriceType.MONEY_AND_CASHPOINT:
                if (bMoney) {
                    Set_Tid();
                    return;
                }
                break;
        }
        // Request payload is the entry index followed by the purchase count.
        object[] aobjData = new object[2];
        aobjData[0] = nIdx;
        aobjData[1] = nBuyCnt;
        switch (eKind) {
            case EItemKind.EXPENDABILITYITEM: {
                    EExpendabilityItem eItem = (EExpendabilityItem)nGetIdx;
                    switch (eItem) {
                        case EExpendabilityItem.USER_STUDY_INIT:
                            // USER_STUDY_INIT is handed to Study_Init with the saved callback and
                            // sends no shop request, so BuyCB does not run for it.
                            m_pUser.Study_Init(1, m_BuyItemCB);
                            return;
                    }
                }
                break;
        }
        // The reply is handled by BuyCB.
        m_pNet.PushCmd(EProtocol.REQ_SHOP_BUY, true, aobjData, BuyCB);
    }

    /// <summary>
    /// Requests a transaction id for this entry before any store purchase.
    /// </summary>
    void Set_Tid() {
        object[] aobjData = new object[1];
        aobjData[0] = nIdx;
        m_pNet.PushCmd(EProtocol.REQ_TID_SET, true, aobjData, (data, ushOutCode) => {
            switch (ushOutCode) {
                case ErrorManager.NO_ERROR:
                    // Reads a fixed 48-long id into the shared m_strTID, then starts the store
                    // purchase, which reads it.
                    m_strTID = data.m_pData.ReadString(48);
                    StoreBuy();
                    break;
                default:
                    // On failure only the base error message is shown; the saved callback is not
                    // called.
                    m_pNet.Start_ErrorMsg_Base();
                    break;
            }
        });
    }

    void StoreBuy() {
        // Buys the discount product while IS_DisItem is true, else the normal one, passing the
        // transaction id. A null store result is ignored; any other is cast to PurchaseEventArgs
        // and reported to the server.
        m_pStore.BuyItem(IS_DisItem() ? pDisInfo.pProduct.strPid : pProduct.strPid, m_strTID, pARG => {
            if (pARG != null)
                Store_ITemGet_GG((PurchaseEventArgs)pARG);
        });
    }

    /// <summary>
    /// Sends the entry index, store-specific product id and receipt as REQ_GG_CASH_BUY, with the
    /// reply going to BuyCB.
    /// </summary>
    void Store_ITemGet_GG(PurchaseEventArgs pArg) {
        object[] aobjData = new object[3];
        aobjData[0] = nIdx;
        aobjData[1] = pArg.purchasedProduct.definition.storeSpecificId;
        aobjData[2] = pArg.purchasedProduct.receipt;
        m_pNet.PushCmd(EProtocol.REQ_GG_CASH_BUY, true, aobjData, BuyCB);
    }

    void Store_ITemGet_Naver(PurchaseEventArgs pArg) {

    }

    /// <summary>
    /// Same three-value payload, but the product id and receipt arrive as strings; sent as
    /// REQ_ONE_CASH_BUY.
    /// </summary>
    void Store_ITemGet_One(string strPid, string receipt) {
        object[] aobjData = new object[3];
        aobjData[0] = nIdx;
        aobjData[1] = strPid;
        aobjData[2] = receipt;
        m_pNet.PushCmd(EProtocol.REQ_ONE_CASH_BUY, true, aobjData, BuyCB);
    }

    /// <summary>
    /// Same payload as Store_ITemGet_GG, sent as REQ_APPLE_CASH_BUY.
    /// </summary>
    void Store_ITemGet_iOS(PurchaseEventArgs pArg) {
        object[] aobjData = new object[3];
        aobjData[0] = nIdx;
        aobjData[1] = pArg.purchasedProduct.definition.storeSpecificId;
        aobjData[2] = pArg.purchasedProduct.receipt;
        m_pNet.PushCmd(EProtocol.REQ_APPLE_CASH_BUY, true, aobjData, BuyCB);
    }

    /// <summary>
    /// Reads the reply in the order the server wrote it, which depends on the result code. NO_ERROR
    /// loads cash, a count-prefixed list of bag items and a more-item count; 1 sets the GOMU buff
    /// times and use flag; 2 loads cash and a new maximum. Any other code shows the base error
    /// message.
    /// </summary>
    public void BuyCB(NetData data, ushort ushOutCode) {
        switch (ushOutCode) {
            case ErrorManager.NO_ERROR: {
                    m_pSnd.PlayEffSound(3);
                    int j;
                    m_pUser.Load_Cash(data.m_pData);
                    // The bag item count is a single signed byte, so at most 127 items are read
                    // per reply.
                    int nGetCnt = data.m_pData.ReadInt8();
                    for (j = 0; j < nGetCnt; ++j) {
                        m_pUser.Set_Bag_Item_Data(data.m_pData);
                    }
                    int nMoreCnt = data.m_pData.ReadInt8();
                    // The more-item count is stored only when positive and when more-item data is
                    // attached.
                    if (nMoreCnt > 0 && pMoreItem != null)
                        pMoreItem.nGetCnt = nMoreCnt;
                }
                break;
            case 1: { //버프
                    m_pSnd.PlayEffSound(3);
                    int nValue = data.m_pData.ReadInt32();
                    m_pUser.m_apBuff[EBuffPos.GOMU].Set_StartTime(nValue);
                    nValue = data.m_pData.ReadInt32();
                    m_pUser.m_apBuff[EBuffPos.GOMU].Set_EndTime(nValue);
                    m_pUser.m_apBuff[EBuffPos.GOMU].m_bUse = data.m_pData.ReadBoolean();
                    // The buff is already stored before the prompt; choosing yes moves the user to
                    // MITRA_BUILDING.
                    m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 74, null, (EMsgBtn eBtn, object objMsg) => {
                        if (eBtn == EMsgBtn.YES) {
                            m_pUser.Move_Build((int)EBuild.MITRA_BUILDING);
                        }
                    });
                }
                break;
            case 2: { //cp증치기
                    m_pSnd.PlayEffSound(3);
                    m_pUser.Load_Cash(data.m_pData);
                    // The new maximum is applied to whichever expansion item this entry sells;
                    // other kinds read it and discard it.
                    int nValue = data.m_pData.ReadInt32();
                    switch (eKind) {
                        case EItemKind.EXPENDABILITYITEM: {
                                switch ((EExpendabilityItem)nGetIdx) {
                                    case EExpendabilityItem.ADD_GEN:
                                        m_pUser.m_nAddGenMaxCnt = nValue;
                                        break;
                                    case EExpendabilityItem.ADD_TREA:
                                        m_pUser.m_nAddTrMaxCnt = nValue;
                                        break;
                                    case EExpendabilityItem.ADD_CP:
                                        m_pUser.m_nAddCPMax = nValue;
                                        break;
                                    case EExpendabilityItem.ADD_WARCP:
                                        m_pUser.m_nAddCorpsCPMax = nValue;
                                        break;
                                    case EExpendabilityItem.SPEED_UP_MOVE:
                                    case EExpendabilityItem.USER_EXP:
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
            default:
                m_pNet.Start_ErrorMsg_Base();
                break;
        }
        // Always called last; code 1 is reported as NO_ERROR, while code 2 and error codes pass
        // through unchanged.
        m_BuyItemCB(ushOutCode == 1 ? ErrorManager.NO_ERROR : ushOutCode);
    }

    /// <summary>
    /// Uses the more-item text while IS_MoreItem is true, otherwise the record's own info.
    /// </summary>
    public string Get_Info() {
        if (IS_MoreItem())
            return m_pStr.Get_MoreItemInfo(0);
        return strInfo;
    }
    /// <summary>
    /// Prefixes a currency tag for the price type, then the CommaValue text of price times nCnt.
    /// For example, CASHPOINT at 1500 with nCnt 3 gives "&lt;/C&gt; " followed by the text for
    /// 4500. MONEY returns the store's price string with no tag and ignores nCnt, and
    /// MONEY_AND_CASHPOINT gets no tag.
    /// </summary>
    public string Get_Price(int nCnt = 1) {
        StringBuilder strColor = new StringBuilder();
        switch (ePriceType) {
            case EPriceType.CASHPOINT:
                strColor.Append("</C> ");
                break;
            case EPriceType.CASHPOINT_ALL:
                strColor.Append("</AC> ");
                break;
            case EPriceType.REVERT_CASHPOINT:
                strColor.Append("</RC> ");
                break;
            case EPriceType.FOOD:
                strColor.Append("</F> ");
                break;
            case EPriceType.WOOD:
                strColor.Append("</W> ");
                break;
            case EPriceType.STONE:
                strColor.Append("</S> ");
                break;
            case EPriceType.IRON:
                strColor.Append("</I> ");
                break;
            case EPriceType.MONEY:
                return IS_DisItem() ? pDisInfo.pProduct.strPrice : pProduct.strPrice;
        }
        // Multiplying in long keeps large counts from overflowing int.
        strColor.Append(m_pUtil.CommaValue(nPrice * (long)nCnt));
        return strColor.ToString();
    }
}
