/*
 * Drives the port shop screen, which has a buy tab and a sell tab, a paid reset button and a
 * countdown to the next free refresh. Load_Data requests the shop from the server, parses six buy
 * slots and four sell slots into Port_Shop_Item lists, stores the remaining reset time in m_pETime
 * and redraws the current tab. Update calls Set_Time every frame; it shows the countdown and,
 * through Check_Load, requests new data once the timer runs out. bLoadCheck is cleared while a
 * request is pending, so that per-frame check sends only one request at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 항구 상점 아이템 데이터
/// </summary>
public class Port_Shop_Item : MgrClass
{
    /// <summary>
    /// 모드: 사기(서버 값 x 2), 팔기(서버 값 x 2 + 1)
    /// </summary>
    public int m_nMode;
    /// <summary>
    /// 사기: 0~5, 팔기: 0~3
    /// </summary>
    public int m_nPos;
    /// <summary>
    /// 사기: 구입 가능 아이템 Idx, 판매: 슬롯 Idx
    /// </summary>
    public int m_nIdx;
    /// <summary>
    /// 수량
    /// </summary>
    public int m_nCnt;
    /// <summary>
    /// 가격
    /// </summary>
    public int m_nPrice;

    /// <summary>
    /// 사기: 유료 재화 여부
    /// </summary>
    public bool m_bCash;
}


/// <summary>
/// 항구 상점 View
/// </summary>
public class Inter_Port_Shop : Mgr, IInterEvent
{
    #region Struct
    [System.Serializable] private struct SUI
    {
        public UITItle pTitle;
        public SBtn[] asBtn;
        public SInitBtn sInitBtn;

        public Text txtInfo;
    }
    [System.Serializable]private struct SBtn
    {
        public Image imgBG;
        public Text txtLabel;
    }
    [System.Serializable] private struct SInitBtn
    {
        public Text txtLabel;
        public CustomText ptxtPrice;
        public CustomText ptxtTime;
    }
    #endregion

    #region Variable
    [SerializeField] private SUI m_sUI;
    /// <summary>
    /// Tab background sprites: index 1 for the selected tab and index 0 for the other.
    /// </summary>
    [SerializeField] private Sprite[] m_asprBtn;

    [SerializeField] private ScrollRect m_pScroll;
    [SerializeField] private RectTransform m_rtfList;
    [SerializeField] private RectTransform m_rtfPrefab;

    /// <summary>
    /// Selected tab: 0 shows the buy list and 1 shows the sell list.
    /// </summary>
    private int m_nBtnPos;
    private Sync_Time m_pETime = new Sync_Time(false);

    /// <summary>
    /// 구입 가능 아이템 목록
    /// </summary>
    private List<Port_Shop_Item> m_listBuyItem = new List<Port_Shop_Item>();
    /// <summary>
    /// 판매 가능 아이템 목록
    /// </summary>
    private List<Port_Shop_Item> m_listSellItem = new List<Port_Shop_Item>();

    /// <summary>
    /// Gates the per-frame auto reload in Check_Load; it is false from the start of Load_Data until
    /// a successful response.
    /// </summary>
    private bool bLoadCheck = true;
    #endregion

    #region Public Method
    public void Set_Active()
    {
        Set_UI();
        // Cleared before ChangeList so no frame can trigger Check_Load before the timer state is
        // decided below.
        bLoadCheck = false;

        // Always rebuilds the buy tab, even if it was already selected, because ChangeList redraws
        // unconditionally.
        ChangeList(0);

        // If the timer has already run out, data is fetched right away; otherwise Check_Load takes
        // over once it reaches zero.
        if (m_pETime.Get_Time(true) < 1)
        {
            Load_Data(0);
        }
        else
        {
            bLoadCheck = true;
        }

        gameObject.SetActive(true);
    }
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }
    public void UI_Reset() { Set_UI(); }
    private void Update() { Set_Time(); }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
    #endregion

    #region Core Method
    /// <summary>
    /// UI 설정
    /// </summary>
    private void Set_UI()
    {
        for (int i = 0; i < 2; ++i)
        {
            m_sUI.asBtn[i].txtLabel.text = m_pStr.Get_InterMsg(333 + i);
        }
        m_sUI.sInitBtn.txtLabel.text = m_pStr.Get_InterMsg(335);
        // The reset price comes from m_pTool.m_alEtcValue[46], comma-formatted after the currency
        // tag.
        m_sUI.sInitBtn.ptxtPrice.text = new StringBuilder().AppendFormat($"</AC> x {m_pUtil.CommaValue(m_pTool.m_alEtcValue[46])}").ToString();

        Set_BtnUI();
    }
    /// <summary>
    /// 버튼 UI 설정
    /// </summary>
    private void Set_BtnUI()
    {
        // Title and info text follow the tab index: ids 333 and 331 for buy, 334 and 332 for sell.
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(333 + m_nBtnPos));
        m_sUI.txtInfo.text = m_pStr.Get_InterMsg(331 + m_nBtnPos);

        for (int i = 0; i < 2; ++i)
        {
            m_sUI.asBtn[i].imgBG.sprite = m_asprBtn[i == m_nBtnPos ? 1 : 0];
            // The selected tab is raised by 5 units on y; the other goes back to 0.
            m_sUI.asBtn[i].imgBG.rectTransform.anchoredPosition = new Vector2(m_sUI.asBtn[i].imgBG.rectTransform.anchoredPosition.x, m_nBtnPos == i ? 5f : 0);
        }

        if (m_nBtnPos == 0)
        {
            Set_List_BuyItem();
        }
        else
        {
            Set_List_SellItem();
        }
    }
    /// <summary>
    /// 초기화 경과 시간
    /// </summary>
    private void Set_Time()
    {
        m_sUI.sInitBtn.ptxtTime.text = new StringBuilder().AppendFormat("</T>{0}", m_pStr.Get_Time(0, m_pETime.Get_Time(true))).ToString();

        Check_Load();
    }
    /// <summary>
    /// 구입 아이템 리스트 UI 설정
    /// </summary>
    private void Set_List_BuyItem()
    {
        int nPos;
        int nTotalCnt = m_listBuyItem.Count;

        m_pUtil.Load_Prefab_List(nTotalCnt, m_rtfList, m_rtfPrefab);

        GridLayoutGroup pGrid = m_rtfList.GetComponent<GridLayoutGroup>();
        // Each cell's height matches the list's height minus 4, so cards fill the list vertically.
        pGrid.cellSize = new Vector2(pGrid.cellSize.x, m_rtfList.rect.height - 4);
        pGrid.padding.left = 5;

        m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nTotalCnt, 10, 10, false, true);

        for (nPos = 0; nPos < nTotalCnt; ++nPos)
        {
            RectTransform rtfObj = m_rtfList.GetChild(nPos).GetComponent<RectTransform>();
            rtfObj.name = new StringBuilder(string.Empty).AppendFormat($"Item_{nPos}").ToString();
            rtfObj.localScale = Vector3.one;

            // Children were just created to match nTotalCnt, so index nPos always has a child to
            // bind.
            rtfObj.GetComponent<Port_Shop_List_Item>().Set_Data(m_listBuyItem[nPos]);
        }
    }
    /// <summary>
    /// 판매 아이템 리스트 UI 설정
    /// </summary>
    private void Set_List_SellItem()
    {
        int nPos;
        int nTotalCnt = m_listSellItem.Count;

        m_pUtil.Load_Prefab_List(nTotalCnt, m_rtfList, m_rtfPrefab);

        GridLayoutGroup pGrid = m_rtfList.GetComponent<GridLayoutGroup>();
        pGrid.cellSize = new Vector2(pGrid.cellSize.x, m_rtfList.rect.height - 4);
        pGrid.padding.left = 5;

        m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nTotalCnt, 10, 10, false, true);

        for (nPos = 0; nPos < nTotalCnt; ++nPos)
        {
            RectTransform rtfObj = m_rtfList.GetChild(nPos).GetComponent<RectTransform>();
            rtfObj.name = new StringBuilder(string.Empty).AppendFormat($"Item_{nPos}").ToString();
            rtfObj.localScale = Vector3.one;

            rtfObj.GetComponent<Port_Shop_List_Item>().Set_Data(m_listSellItem[nPos]);
        }
    }
    /// <summary>
    /// 버튼 리스트 전환
    /// </summary>
    /// <param name="nPos"></param>
    public void ChangeList(int nPos)
    {
        // The click sound plays only on an actual tab change, but the list is always redrawn.
        if (m_nBtnPos != nPos)
        {
            m_pSnd.PlayEffSound(1);
        }

        m_nBtnPos = nPos;
        Set_BtnUI();
    }

    /// <summary>
    /// 초기화 버튼
    /// 도토리로 초기화 버튼 클릭 시 확인
    /// </summary>
    public void Data_ReSetBtn()
    {
        // The same price string as the reset button is passed as the popup's argument; only YES
        // triggers the paid reload with mode 1.
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 81, new object[] { new StringBuilder().AppendFormat($"</AC> x {m_pUtil.CommaValue(m_pTool.m_alEtcValue[46])}").ToString() }, (eBtn, objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
            {
                m_pSnd.PlayEffSound(1);

                Load_Data(1);
            }
        });
    }

    /// <summary>
    /// 상점 정보 로딩 확인
    /// </summary>
    private void Check_Load()
    {
        if (!bLoadCheck)
        {
            return;
        }

        // Reloads when the countdown reaches zero, but only while bLoadCheck allows it.
        if (m_pETime.Get_Time(true) <= 0)
        {
            Load_Data(0);
        }
    }
    /// <summary>
    /// 서버로부터 상점 아이템 목록 불러오기
    /// </summary>
    /// <param name="nMode">일반 조회: 0, 도토리로 초기화: 1</param>
    public void Load_Data(int nMode)
    {
        object[] aobjData = new object[1];
        aobjData[0] = nMode;

        // Stops Check_Load from sending more requests while this one is in flight.
        bLoadCheck = false;
        m_pNet.PushCmd(EProtocol.REQ_PORT_SHOP_INFO, true/*msg box*/, aobjData, (data, ushOutCode) =>
        {
            // On error bLoadCheck stays false, so no automatic retry happens until Set_Active runs
            // again.
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }

            // The cash data is read from the stream first, and the shop fields must follow in
            // exactly the order read below.
            m_pUser.Load_Cash(data.m_pData);

            // Both lists are replaced entirely by each response.
            m_listBuyItem.Clear();
            m_listSellItem.Clear();

            #region Buy Item
            for (int i = 0; i < 6; ++i)
            {
                Port_Shop_Item pData = new Port_Shop_Item();

                pData.m_nPos = i;
                pData.m_bCash = data.m_pData.ReadBoolean();
                pData.m_nIdx = data.m_pData.ReadInt16();

                int nModeCount = data.m_pData.ReadInt8();
                // Buy modes are even; e.g. a read count of 3 becomes mode 6, while the same count
                // for a sell slot becomes 7.
                pData.m_nMode = nModeCount * 2;

                m_listBuyItem.Add(pData);
            }
            #endregion
            #region Sell Item
            for (int i = 0; i < 4; ++i)
            {
                Port_Shop_Item pData = new Port_Shop_Item();

                pData.m_nIdx = i;
                pData.m_nPos = i;

                // Each sell slot reads a 32-bit count, a 16-bit price and an 8-bit mode count in
                // that order; buy slots leave count and price at 0.
                pData.m_nCnt = data.m_pData.ReadInt32();
                pData.m_nPrice = data.m_pData.ReadInt16();
                int nModeCount = data.m_pData.ReadInt8();
                pData.m_nMode = 1 + (nModeCount * 2);

                m_listSellItem.Add(pData);
            }
            #endregion

            m_pUser.m_alRes[7] = data.m_pData.ReadInt32(); //보유 도토리 수

            int nTime = data.m_pData.ReadInt32(); //남은 초기화 시간
            // Resets the countdown that Set_Time shows and Check_Load watches.
            m_pETime.Set_Time(nTime);

            // Redraws whichever tab is open, then re-enables the automatic reload.
            Set_BtnUI();
            bLoadCheck = true;
        });
    }
    /// <summary>
    /// Cash Shop으로 이동
    /// </summary>
    public void Go_Cash()
    {
        m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
    }
    #endregion
}
