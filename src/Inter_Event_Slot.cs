/*
 * Runs a slot-machine event screen. Set_Active fills the labels and asks the server for luck info;
 * the reply fills the jackpot total and up to three rank rows. StartSlot refuses while reels turn,
 * checks for a coupon or enough cash, and sends a start request. Its reply stores the result in
 * m_nLuckItemIdx, m_nLuckCnt and m_nWinMoney, and SetRotateSlot picks the five reel targets.
 * Update polls the reels each frame and, once all have stopped, re-reads the luck info and shows a
 * win popup when three or more reels match.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Event_Slot : Mgr, IInterEvent
{
    [SerializeField]
    private SUI m_sUI;
    [SerializeField]
    private SlotReel[] m_pSlot;
    [SerializeField]
    private Image m_imgBG;
    [SerializeField]
    private Image m_imgHandle_Idle;
    [SerializeField]
    private Image m_imgHandle_Play;
    private Sprite m_sprBG_Slot;
    private Sprite m_sprBG_SlotWin;

    // 슬롯 굴리는 중 쿠폰을 다른 아이템으로 변경 못하는 버그때문에 슬롯을 굴릴수 없게하기 위한 체크
    private bool m_bSlotRotateEndCheck = false;
    /// <summary>
    /// Number of reels that show the won item, taken from the start reply; Update treats a value
    /// above 2 as a win.
    /// </summary>
    private int m_nLuckCnt;
    /// <summary>
    /// Item index chosen by the start reply; it is the target on matching reels and the popup
    /// reward when no money was won.
    /// </summary>
    private int m_nLuckItemIdx;

    // 슬롯에서 100원을 얻을경우 100원을 돌려주는 연출을 해야하는 문제.
    private int m_nWinMoney;
    // 버튼 연출 타이머
    private short shTimer;

    /// <summary>
    /// One rank row; strInfo holds the text after the time so Set_Timer can rebuild the line each
    /// frame with a fresh time.
    /// </summary>
    [System.Serializable]
    private struct SRankUI
    {
        public Image imgRankBG;
        public Image imgProfile;
        public Text txtNum;
        public Text txtName;
        public Sync_Time pSTime;
        public string strInfo;
    }

    [System.Serializable]
    private struct SUI
    {
        public UITItle      pTitle;
        public Text         txtWinTitle;
        public Text         txtJackTitle;
        public Text         txtJackPot;
        public Text         txtJackInfo;
        public Image        imgCouponIcon;
        public Text         txtCouponCnt;
        public Text         txtCouponPrice;
        public Text         txtBtnLabel;

        public SRankUI[]    m_asRank;
    }

    /// <summary>
    /// Set_UI runs first so the coupon area is filled before the asynchronous luck request returns.
    /// The background sprites are loaded again on every activation.
    /// </summary>
    public void Set_Active()
    {
        Set_UI();
        ReadEventLuck();

        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(880));
        m_sUI.txtWinTitle.text = m_pStr.Get_InterMsg(884);
        m_sUI.txtJackTitle.text = m_pStr.Get_InterMsg(885);
        m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(883);

        m_sprBG_Slot = m_pUtil.LoadSprite("Etc/BG_Slot");
        m_sprBG_SlotWin = m_pUtil.LoadSprite("Etc/BG_SlotWin");

        m_imgBG.sprite = m_sprBG_Slot;
        m_imgHandle_Idle.gameObject.SetActive(true);
        m_imgHandle_Play.gameObject.SetActive(false);
    }

    private void ReadEventLuck()
    {
        // The jackpot info line shows a message index picked at random from the given range on
        // every refresh.
        m_sUI.txtJackInfo.text = m_pStr.Get_InterMsg(m_pUtil.GetRandomM(886, 888));

        // The request has no payload, and the reply is read strictly in order: cash, then four
        // fixed-size records.
        m_pNet.PushCmd(EProtocol.REQ_EVENT_LUCK_INFO, true, null,
        delegate (NetData data, ushort ushOutCode)
        {
            // On a nonzero code only the generic error is shown, and the jackpot and rank texts
            // keep their previous values.
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }

            m_pUser.Load_Cash(data.m_pData);

            //0번은 전체 아이템중에서 가장 높은 목록, 
            for (int i = 0; i < 4; i++)
            {
                // All seven fields are read before any row is skipped, including for record 0 and
                // hidden rows, so the stream stays aligned for the next record.
                int nRank = data.m_pData.ReadInt32();
                int nTotal = data.m_pData.ReadInt32();
                int nMyBuy = data.m_pData.ReadInt32();
                int nRemainTime = data.m_pData.ReadInt32();
                // A timer is created lazily, only for rank records with time left; a slot whose
                // first reply has no time keeps a null timer and shows no time.
                if (i > 0 && nRemainTime > 0)
                {
                    if (m_sUI.m_asRank[i - 1].pSTime == null)
                        m_sUI.m_asRank[i - 1].pSTime = new Sync_Time(true);
                    m_sUI.m_asRank[i - 1].pSTime.Set_Time(nRemainTime);
                }
                long lGuid = data.m_pData.ReadInt64();
                string strGuild = data.m_pData.ReadString(3);
                string strNick = data.m_pData.ReadString(48);

                // Record 0 feeds only the jackpot total; records 1 to 3 fill rank rows 0 to 2.
                if (i == 0)
                {
                    m_sUI.txtJackPot.text = new StringBuilder().AppendFormat("</C> {0}", m_pUtil.CommaValue(nTotal)).ToString();
                }
                else
                {
                    // A record with no purchase of the player's own hides its row; its timer, if
                    // one was set above, still exists.
                    if (nMyBuy == 0)
                    {
                        m_sUI.m_asRank[i - 1].imgRankBG.gameObject.SetActive(false);
                        continue;
                    }
                    m_sUI.m_asRank[i - 1].imgRankBG.gameObject.SetActive(true);
                    m_pRes.Set_ProFileImg(lGuid, false, m_sUI.m_asRank[i - 1].imgProfile);
                    m_sUI.m_asRank[i - 1].txtNum.text = new StringBuilder().AppendFormat("{0}{1}", nRank, m_pStr.Get_InterMsg(889)).ToString();
                    if (strGuild.Length > 0)
                        m_sUI.m_asRank[i - 1].strInfo = new StringBuilder().AppendFormat("\n</C> {0}\n[{1}]{2}", nTotal / 2, strGuild, strNick).ToString();
                    else
                        m_sUI.m_asRank[i - 1].strInfo = new StringBuilder().AppendFormat("\n</C> {0}\n{1}", nTotal / 2, strNick).ToString();
                    // A record that never carried remaining time has no timer, so no time is shown.
                    Sync_Time pSTime = m_sUI.m_asRank[i - 1].pSTime;
                    m_sUI.m_asRank[i - 1].txtName.text = new StringBuilder().AppendFormat("</T> {0}{1}", (pSTime == null) ? string.Empty : m_pStr.Get_Time(0, pSTime.Get_Time()), m_sUI.m_asRank[i - 1].strInfo).ToString();
                }
            }
        });
    }

    /// <summary>
    /// The coupon count or price is refreshed before the screen is shown again, since cash or items
    /// may have changed elsewhere.
    /// </summary>
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// Item 16 of the expendable kind is the coupon, and shop entry 250 gives its name and price.
    /// If the player owns one, the count is shown as "name xN" and the price is hidden. Otherwise
    /// the price is shown, in red when it exceeds cash; for example, a price of 300 with 200 cash
    /// shows red.
    /// </summary>
    private void Set_UI()
    {
        Bag_Item_Data pCoupon = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 16);
        TShopData pShopCoupon = m_pTool.m_apShop[250];
        int nCouponCnt = 0;
        if (pCoupon != null)
        {
            nCouponCnt = pCoupon.m_nCnt;

            m_sUI.imgCouponIcon.gameObject.SetActive(true);
            m_sUI.txtCouponCnt.text = new StringBuilder().AppendFormat("{0} x{1}", pShopCoupon.strName, nCouponCnt).ToString();
            m_sUI.txtCouponPrice.gameObject.SetActive(false);
        }
        else
        {
            m_sUI.imgCouponIcon.gameObject.SetActive(false);
            if(pShopCoupon.nPrice > m_pUser.m_alRes[(int)EInvenType.CASH])
                m_sUI.txtCouponPrice.text = new StringBuilder().AppendFormat("</C> <color=red>{0}</color>", pShopCoupon.nPrice).ToString();
            else
                m_sUI.txtCouponPrice.text = new StringBuilder().AppendFormat("</C> {0}", pShopCoupon.nPrice).ToString();
            m_sUI.txtCouponPrice.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// UI관련 타이머
    /// </summary>
    private void Set_Timer()
    {
        // The loop stops at the first row with no timer, so rows after it are not refreshed that
        // frame.
        for (int i = 1; i < 4; i++)
        {
            if (m_sUI.m_asRank[i - 1].pSTime == null)
                return;
            m_sUI.m_asRank[i - 1].txtName.text = new StringBuilder().AppendFormat("</T> {0}{1}", m_pStr.Get_Time(0, m_sUI.m_asRank[i - 1].pSTime.Get_Time()), m_sUI.m_asRank[i - 1].strInfo).ToString();
        }
    }

    private void Update()
    {
        Set_Timer();

        // The play handle is shown by SetRotateSlot. The counter rises once per frame to 100 and
        // resets on the next frame while swapping back to the idle handle, so timing depends on
        // frame rate.
        if (m_imgHandle_Play.IsActive())
        {
            if (shTimer < 100)
                shTimer++;
            else
            {
                shTimer = 0;
                m_imgHandle_Idle.gameObject.SetActive(true);
                m_imgHandle_Play.gameObject.SetActive(false);
            }
        }

        // The flag is set at the end of SetRotateSlot; this block waits until none of the five
        // reels reports m_bStart.
        if (m_bSlotRotateEndCheck)
        {
            bool Check_Play = false;
            for (int i = 0; i < 5; i++)
            {
                if (m_pSlot[i].m_bStart)
                {
                    Check_Play = true;
                    break;
                }
            }
            if (!Check_Play)
            {
                // Clearing the flag makes this block run once per spin; the luck info is read
                // again so rankings reflect the spin.
                ReadEventLuck();
                m_bSlotRotateEndCheck = false;
                // Only 3, 4 or 5 matching reels reach the popup.
                if (m_nLuckCnt > 2)
                {
                    object[] ao = new object[2];
                    ao[0] = m_pStr.Get_InterMsg(890);
                    List<Post_Item> apItem = new List<Post_Item>();
                    for (int i = 0; i < 1; i++)
                    {
                        Post_Item pItem = new Post_Item();
                        pItem.m_eKind = EItemKind.SHOP;
                        // A money win is sent as shop item 43 with the money amount as count.
                        // Otherwise the won item is sent with count 1, 2 or 5 for 3, 4 or 5
                        // matches; for example, 4 matches and no money give the won item x2.
                        if (m_nWinMoney > 0)
                            pItem.m_nIdx = 43;
                        else
                            pItem.m_nIdx = m_nLuckItemIdx;
                        pItem.m_nSubValue = 0;
                        if (m_nWinMoney > 0)
                            pItem.m_nCnt = m_nWinMoney;
                        else if (m_nLuckCnt == 3)
                            pItem.m_nCnt = 1;
                        else if (m_nLuckCnt == 4)
                            pItem.m_nCnt = 2;
                        else if (m_nLuckCnt == 5)
                            pItem.m_nCnt = 5;

                        apItem.Add(pItem);
                    }
                    ao[1] = apItem;
                    // The popup receives a title message and the one-item reward list.
                    m_pMsg.Set_Msg(EMsgPopup.Msg_Luck_Win, 0, ao, null);
                }
            }
        }
    }

    /// <summary>
    /// A spin is refused while any reel is still turning. The cash check runs only when no coupon is
    /// owned, against the coupon shop price.
    /// </summary>
    public void StartSlot()
    {
        for (int i = 0; i < 5; i++)
        {
            if (m_pSlot[i].m_bStart)
                return;
        }

        TShopData pShopCoupon = m_pTool.m_apShop[250];
        Bag_Item_Data pCoupon = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 16);
        if (pCoupon == null && pShopCoupon.nPrice > m_pUser.m_alRes[(int)EInvenType.CASH])
        {
            object[] apObj_Msg = new object[1];
            apObj_Msg[0] = m_pStr.Get_InterMsg(5);

            m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, (short)EMsg_MoveResBuy.CASH, apObj_Msg,
                delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
                    }
                });
            return;
        }


        // The payload flag is 1 when no coupon is owned and 0 when one is.
        object[] ao = new object[1] { (pCoupon == null) ? 1 : 0 };

        int nType = 0;
        // The previous spin's result is cleared before the request, so an error reply leaves no
        // stale win values.
        m_nLuckCnt = 0;
        m_nLuckItemIdx = 0;
        m_nWinMoney = 0;
        m_pNet.PushCmd(EProtocol.REQ_EVENT_LUCK_START, true, ao,
        delegate (NetData data, ushort ushOutCode)
        {
            switch (ushOutCode)
            {
                case 0:
                    // A code 0 reply carries two bag item records and refreshes the coupon
                    // display. A code 1 reply carries cash and one bag record, and the display is
                    // not refreshed.
                    nType = data.m_pData.ReadInt8();
                    m_pUser.Set_Bag_Item_Data(data.m_pData);
                    m_pUser.Set_Bag_Item_Data(data.m_pData);
                    m_nLuckItemIdx = data.m_pData.ReadInt16();
                    m_nLuckCnt = data.m_pData.ReadInt8();
                    m_nWinMoney = data.m_pData.ReadInt32();
                    Set_UI();
                    SetRotateSlot(m_nLuckItemIdx, m_nLuckCnt);
                    break;
                case 1:
                    nType = data.m_pData.ReadInt8();
                    m_pUser.Load_Cash(data.m_pData);
                    m_pUser.Set_Bag_Item_Data(data.m_pData);
                    m_nLuckItemIdx = data.m_pData.ReadInt16();
                    m_nLuckCnt = data.m_pData.ReadInt8();
                    m_nWinMoney = data.m_pData.ReadInt32();
                    SetRotateSlot(m_nLuckItemIdx, m_nLuckCnt);
                    break;
                // On any other code the reels are not started and the rotate-end check stays off.
                default:
                    m_pNet.Start_ErrorMsg_Base(null);
                    break;
            }
        });
    }

    /// <summary>
    /// nItemIdx is the won item and nCnt is how many reels must show it. The handle swaps to its
    /// play image here and Update swaps it back.
    /// </summary>
    private void SetRotateSlot(int nItemIdx, int nCnt)
    {
        m_imgHandle_Idle.gameObject.SetActive(false);
        m_imgHandle_Play.gameObject.SetActive(true);
        // 5 - nCnt reels get other random items and nCnt reels get the won item; for example, nCnt
        // 3 gives 2 random reels and 3 matching reels.
        if (nCnt > 0)
        {
            //3개 미만 3개 ~ 4개 ~ 5개
            int nNoItemIdx = (5 - nCnt);
            //nItemIdx중복 나오면 안됨
            m_pTool.m_anLuckNoItemIdx[0] = nItemIdx;
            // Slots 1 to 4 are cleared to -1 so the indices written at the end of the previous
            // spin are not in the array for this draw.
            m_pTool.m_anLuckNoItemIdx[1] = -1;
            m_pTool.m_anLuckNoItemIdx[2] = -1;
            m_pTool.m_anLuckNoItemIdx[3] = -1;
            m_pTool.m_anLuckNoItemIdx[4] = -1;
            // The random indices are drawn from the range 0 to the shop table length, with the
            // array passed in as the last argument.
            int[] nRandomNo = m_pUtil.GetRandomNo(nNoItemIdx, 0, m_pTool.m_apShop.Length, m_pTool.m_anLuckNoItemIdx);

            int[] anItemIdxList = new int[5];
            int i;
            for (i = 0; i < nNoItemIdx; i++)
            {
                anItemIdxList[i] = nRandomNo[i];
            }
            for (i = nNoItemIdx; i < 5; i++)
            {
                anItemIdxList[i] = nItemIdx;
            }

            //셔플
            int[] anSuffle = m_pUtil.GetRandomNo(5, 0, 5);
            int[] anShuffItemIdx = new int[5];
            for (i = 0; i < 5; i++)
            {
                anShuffItemIdx[i] = anItemIdxList[anSuffle[i]];
            }

            for (i = 0; i < anShuffItemIdx.Length; i++)
            {
                // The final per-reel targets are written into the shared array, which every reel
                // also receives.
                m_pTool.m_anLuckNoItemIdx[i] = anShuffItemIdx[i];
            }
            for (i = 0; i < 5; i++)
            {
                m_pSlot[i].StartSlot(anShuffItemIdx[i], m_pTool.m_anLuckNoItemIdx);
            }
        }
        else
        {
            //nItemIdx중복 나오면 안됨
            m_pTool.m_anLuckNoItemIdx[0] = -1;
            m_pTool.m_anLuckNoItemIdx[1] = -1;
            m_pTool.m_anLuckNoItemIdx[2] = -1;
            m_pTool.m_anLuckNoItemIdx[3] = -1;
            m_pTool.m_anLuckNoItemIdx[4] = -1;
            int[] nRandomNo = m_pUtil.GetRandomNo(5, 0, m_pTool.m_apShop.Length, m_pTool.m_anLuckNoItemIdx);

            for (int i = 0; i < nRandomNo.Length; i++)
            {
                m_pTool.m_anLuckNoItemIdx[i] = nRandomNo[i];
            }
            for (int i = 0; i < 5; i++)
            {
                m_pSlot[i].StartSlot(nRandomNo[i], m_pTool.m_anLuckNoItemIdx);
            }
        }

        // Update polls the reels while this flag is set.
        m_bSlotRotateEndCheck = true;
    }
}
