/*
 * Runs the general market screen with two tabs: tab 0 browses listings from the server and buys
 * them, and tab 1 shows the player's own listings and puts a chosen general up for sale. TabBtn is
 * the entry point for both tabs. It clears the shared m_plistGen, resets the inputs and, on tab 1,
 * requests the player's listings. Each successful network reply edits or refills m_plistGen and
 * then redraws through Set_UI, which re-sorts by price and lays the cards out two per column. The
 * buy tab loads further pages as the panel scrolls to its end, guarded by m_nPage, m_nMaxCnt and
 * m_nLoadPage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

//젠장터
public class Inter_Gen_Market : Mgr, IInterEvent
{
    //##################################################
    //Variable
    //##################################################
    [Serializable]
    struct SBtnUI
    {
        public Image imgBg;
        public Text txtLabel;
    }

    [Serializable]
    private struct SBuyUI
    {
        public GameObject objActive;
        public InputField pInputName;
        /// <summary>
        /// One entry per grade filter; SelectGrade keeps exactly one of them on, and Search_Gen
        /// sends the index of that entry as an EGrade.
        /// </summary>
        public SCheckUI[] asStar;
        public SCheckUI[] asArmy;
    }

    /// <summary>
    /// This is a value type held in arrays, so flags must be written through the array element
    /// (asStar[i].bIsOn = ...); changing a local copy would leave the array unchanged.
    /// </summary>
    [Serializable]
    private struct SCheckUI
    {
        public Image imgBg;
        public bool bIsOn;
    }

    [Serializable]
    private struct SGenListUI
    {
        public RectTransform rtfMask;
        public RectTransform rtfPanal;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
        public RectTransform rtfLoading;
    }

    [Serializable]
    private struct SSellUI
    {
        public GameObject objActive;
        public General pGen;
        public Select_Gen_List_Item pGenUI;
        public InputField pInputPrice;
    }

    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SBtnUI[] asBtn;
        public SBuyUI sBuy;
        public SSellUI sSell;
        public SGenListUI sList;
    }

    /// <summary>
    /// Because SUI and its members are structs, nested fields such as m_sUI.sSell.pGen are edited
    /// in place through this field chain.
    /// </summary>
    [SerializeField]
    private SUI m_sUI;
    /// <summary>
    /// Holds either the buy-tab search results or the player's own listings, depending on m_nTabNo;
    /// it is created lazily by TabBtn, which must run before anything reads it.
    /// </summary>
    List<Gen_MarketInfo> m_plistGen;
    /// <summary>
    /// 0 is the buy tab and 1 is the sell tab; any value other than 0 is treated as the sell tab.
    /// </summary>
    int m_nTabNo;
    [SerializeField]
    private Sprite[] m_aspBtnBg;
    /// <summary>
    /// Index 0 is the sprite for a checked army toggle and index 1 the sprite for an unchecked one.
    /// </summary>
    [SerializeField]
    private Sprite[] m_aspCheckBtnBg;
    /// <summary>
    /// Last page whose reply was applied; 0 after a fresh search.
    /// </summary>
    int m_nPage;
    /// <summary>
    /// Read from each market-list reply and compared against m_nPage to stop further page requests.
    /// </summary>
    int m_nMaxCnt;
    /// <summary>
    /// Page number of the request still in flight, so the same page is not requested twice; reset
    /// to 0 when a reply is applied.
    /// </summary>
    int m_nLoadPage;

    //##################################################
    //함수
    //##################################################
    public void Set_Active()
    {
        // Resetting the page first makes the searches that SetInitList triggers start from page 0.
        m_nPage = 0;
        SetInitList();
        gameObject.SetActive(true);
    }
    public void BackCall()
    {
        // Only re-shows the object; the list and filters keep their earlier state.
        gameObject.SetActive(true);
    }
    //초기화
    public void SetInitList()
    {
        // Opens the buy tab first, which creates and clears m_plistGen before any search uses it.
        TabBtn(0);
        for(int _i=0; _i<4; _i ++)
        {
            // SelectArmy toggles rather than sets, so each of the first four army flags ends up
            // flipped from its previous state.
            SelectArmy(_i);
        }

        for(int _i=0; _i<=4; _i ++)
        {
            // Each pass turns on only grade _i, so after the loop grade 4 is the one selected, and
            // each pass also fires a fresh page-0 search.
            SelectGrade(_i);
            Search_Gen(0);
        }
    }
    //판매젠 선택
    public void SelectSellGen(General pGen)
    {
        // The general is stored before TabBtn(1) so SellUI can show it; passing null clears the
        // sell slot.
        m_sUI.sSell.pGen = pGen;
        TabBtn(1);
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }
    //뒤로가기
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    //UI 보여주기
    private void Set_UI()
    {
        //타이틀, 리스트
        m_sUI.pTitle.Set_Title(m_pStr.Get_BaseMenuTitle(4));
        Set_List();

        //버튼
        m_sUI.asBtn[0].imgBg.material = m_pRes.m_matGray;
        // The selected tab is raised 5 units and drawn with its normal material, and every other
        // tab is lowered to 0 and drawn gray.
        for (int _i=0; _i<m_sUI.asBtn.Length; _i++)
        {
            RectTransform _rtf = m_sUI.asBtn[_i].imgBg.rectTransform;
            _rtf.anchoredPosition = new Vector2(_rtf.anchoredPosition.x, m_nTabNo==_i ? 5f : 0f);
            m_sUI.asBtn[_i].imgBg.material = m_nTabNo == _i ? null : m_pRes.m_matGray;
        }
        //구매, 판매
        if (m_nTabNo == 0) BuyUI();
        else SellUI();
    }
    //구매창 UI
    private void BuyUI()
    {
        m_sUI.sBuy.objActive.SetActive(true);
        m_sUI.sSell.objActive.SetActive(false);
        // The button of the tab already shown is disabled so it cannot be pressed again, and the
        // other tab's button stays clickable.
        m_sUI.asBtn[0].imgBg.GetComponent<Button>().enabled = false;
        m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(171);
        m_sUI.asBtn[1].imgBg.GetComponent<Button>().enabled = true;
        m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(172);

        // Repaints the filters from their stored flags, so they match state set earlier by
        // SelectGrade and SelectArmy.
        for (int _i=m_sUI.sBuy.asStar.Length-1; _i>-1; --_i)
        {
            m_sUI.sBuy.asStar[_i].imgBg.material = m_sUI.sBuy.asStar[_i].bIsOn ? null : m_pRes.m_matGray;
        }
        for (int _i=m_sUI.sBuy.asArmy.Length-1; _i>-1; --_i)
        {
            m_sUI.sBuy.asArmy[_i].imgBg.sprite = m_aspCheckBtnBg[m_sUI.sBuy.asArmy[_i].bIsOn ? 0 : 1];
        }
    }
    //판매창 UI
    private void SellUI()
    {
        m_sUI.sBuy.objActive.SetActive(false);
        m_sUI.sSell.objActive.SetActive(true);
        m_sUI.asBtn[0].imgBg.GetComponent<Button>().enabled = true;
        m_sUI.asBtn[0].txtLabel.text = m_pStr.Get_InterMsg(171);
        m_sUI.asBtn[1].imgBg.GetComponent<Button>().enabled = false;
        m_sUI.asBtn[1].txtLabel.text = m_pStr.Get_InterMsg(172);

        // Shows the chosen general, or an empty slot when pGen is null, with no click callback.
        m_sUI.sSell.pGenUI.Set_Gen(m_sUI.sSell.pGen, null);
    }
    //젠장터 리스트 정렬
    private void Set_List()
    {
        // Creates or trims card instances to match m_plistGen.Count, so every list entry has a
        // child under rtfList to fill.
        Load_List();
        m_plistGen.Sort(delegate (Gen_MarketInfo pDest, Gen_MarketInfo pSour)
        {
            // Ascending by price, so the cheapest listing takes the first slot at the top of the
            // first column.
            if (pDest.m_nPrice > pSour.m_nPrice) return 1;
            else if (pDest.m_nPrice < pSour.m_nPrice) return -1;
            else return 0;
        });

        // Two cards per column, rounded up: 5 listings give 5/2 = 2 columns plus 1 for the
        // remainder, so 3 columns.
        int _nCnt = m_plistGen.Count;
        int _nSize = _nCnt/2;
        if (_nCnt%2>0) _nSize += 1;
        // With a prefab 190 high, the half spacing is (190+10)*0.5 = 100 and _fPos is 100*2*0.9 =
        // 180, so the two rows sit at y = 100 and y = -80.
        float _fYSpace = (m_sUI.sList.rtfPrefab.sizeDelta.y+10f) * 0.5f;
        float _fY = 0f;
        float _fPos = _fYSpace * 2f * 0.9f;
        // The panel is scaled so that two row steps fill the mask height; with a mask 540 high and
        // _fPos 180, the scale is 540/360 = 1.5.
        float _fScale = m_sUI.sList.rtfMask.rect.height / (_fPos*2f);
        float _fXSpace = m_sUI.sList.rtfPrefab.sizeDelta.x + 1f;
        float _fWidth = _fXSpace*_nSize+5f;
        // The panel is at least as wide as the mask in unscaled units: for 3 columns of a 200-wide
        // prefab, the width is 201*3+5 = 608, and a 1200-wide mask at scale 1.5 raises it to 800.
        if (_fWidth < m_sUI.sList.rtfMask.rect.width/_fScale)
            _fWidth = m_sUI.sList.rtfMask.rect.width/_fScale;
        m_sUI.sList.rtfPanal.sizeDelta = new Vector2(_fWidth, m_sUI.sList.rtfMask.rect.height);
        m_sUI.sList.rtfPanal.localScale = new Vector2(_fScale, _fScale);

        //로딩
        m_sUI.sList.rtfLoading.gameObject.SetActive(false);

        // Starts at the panel's left edge, half a card in, plus a 5-unit margin; each column then
        // moves right by _fXSpace.
        float _fX = -(m_sUI.sList.rtfPanal.sizeDelta.x - m_sUI.sList.rtfPrefab.sizeDelta.x)*0.5f + 5f;
        int _i, _j;
        int _nArray = 0;
        for (_i=0; _i<_nSize; ++_i)
        {
            _fY = _fYSpace;
            for (_j=0; _j<2; ++_j)
            {
                // Stops filling the last column when the count is odd, leaving its lower slot
                // empty.
                if (_nArray == _nCnt) break;
                RectTransform _rtf = m_sUI.sList.rtfList.GetChild(_nArray).GetComponent<RectTransform>();
                _rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}",_i).ToString();
                _rtf.anchoredPosition = new Vector2(_fX, _fY);
                _rtf.localScale = new Vector3(0.9f, 0.9f, 1f);
                GenCard_Market _pCard = _rtf.GetComponent<GenCard_Market>();
                // Clicking a card hands its market entry back to SelectGen.
                _pCard.Set_GanData(m_plistGen[_nArray], new OneParamDelegate(SelectGen));
                _nArray ++;
                _fY -= _fPos;
            }
            _fX += _fXSpace;
        }
    }
    //젠장터 리스트 로드
    private void Load_List()
    {
        // Relies on the shared utility to match the number of children under rtfList to the given
        // count, using rtfPrefab as the template.
        m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sList.rtfList, m_sUI.sList.rtfPrefab);
        
    }

    //BuyGen(0), SellGen(1)
    //탭
    public void TabBtn(int nPos)
    {
        // The click sound plays only on an actual tab change, not when the tab is reopened or
        // reloaded.
        if (m_nTabNo!=nPos)
        {
            m_pSnd.PlayEffSound(1);
        }
        m_nTabNo = nPos;
        // Clearing here means each tab switch starts from an empty list until its data arrives.
        if (m_plistGen == null) m_plistGen = new List<Gen_MarketInfo>();
        m_plistGen.Clear();

        m_sUI.sList.rtfLoading.gameObject.SetActive(false);
        m_sUI.sList.rtfList.anchoredPosition = Vector2.zero;
        if (m_nTabNo == 0)
        {
            // Leaving the sell tab drops any general chosen for sale and empties the name search
            // field.
            m_sUI.sSell.pGen = null;
            m_sUI.sBuy.pInputName.text = string.Empty;
            m_sUI.sBuy.pInputName.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.BUY_GEN_NAME);
            Set_UI();
        }
        else
        {
            // Resets the price field; SellBtn ignores a price of 0, so a price has to be entered
            // before listing.
            m_sUI.sSell.pInputPrice.text = "0";
            m_sUI.sSell.pInputPrice.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.SELL_PRICE);
            Set_UI();
            // Set_UI has already drawn an empty list; this request refills it with the player's
            // listings and redraws when the reply arrives.
            m_pNet.PushCmd(EProtocol.REQ_GEN_MARKET_MYLIST, true, null, delegate (NetData data, ushort ushOutCode)
            {
                if (ushOutCode != 0)
                {
                    m_pNet.Start_ErrorMsg_Base();
                    return;
                }
                m_plistGen.Clear();
                // The reply is a 16-bit count followed by that many records, each read in order
                // from the same stream.
                int _nGenCnt = data.m_pData.ReadInt16();

                for (int _i = 0; _i < _nGenCnt; ++_i)
                {
                    Gen_MarketInfo _pGen = new Gen_MarketInfo();
                    _pGen.DataLoad(data.m_pData);
                    m_plistGen.Add(_pGen);
                }
                Set_UI();
            });
        }


        // Scrolls the card panel back to its start for the newly selected tab.
        m_sUI.sList.rtfPanal.anchoredPosition = Vector2.zero;
    }
    //젠선택
    public void SelectGen(object objGen)
    {
        Gen_MarketInfo _pGenInfo = (Gen_MarketInfo)objGen;
        if (m_nTabNo == 0)
        {
            // A listing priced above the player's m_alRes[5] cannot be bought, and the player is
            // offered the cash item shop instead.
            if (_pGenInfo.m_nPrice > m_pUser.m_alRes[5])
            {
                object[] _aobjValue = new object[1];
                _aobjValue[0] = _pGenInfo;
                // Choosing YES switches to the cash item list screen.
                m_pMsg.Set_Msg(EMsgPopup.Msg_Market_Cash, 0, _aobjValue, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES) View_CashITemList();
                });
            }
            else
            {
                //젠 구매
                object[] _aobjValue = new object[1];
                _aobjValue[0] = _pGenInfo;
                m_pMsg.Set_Msg(EMsgPopup.Msg_Market_Buy_Gen, 0, _aobjValue, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        object[] _aobjNetValue = new object[1];
                        _aobjNetValue[0] = _pGenInfo;
                        // On success the listing is removed locally, then the cash values and the
                        // bought general are read from the reply in that order before the screen
                        // is redrawn.
                        m_pNet.PushCmd(EProtocol.REQ_GEN_MARKET_BUY, true, _aobjNetValue, delegate (NetData data, ushort ushOutCode)
                        {
                            if (ushOutCode != 0)
                            {
                                m_pNet.Start_ErrorMsg_Base();
                                return;
                            }

                            //마켓 젠 제거
                            m_plistGen.Remove(_pGenInfo);
                            
                            //돈관련
                            m_pUser.Load_Cash(data.m_pData);

                            //젠삽입
                            General _pBuyGen = new General();
                            // Must come after Load_Cash because both read from the same reply
                            // stream in sequence.
                            _pBuyGen.DataLoad(data.m_pData);
                            m_pUser.Insert_Gen(_pBuyGen);

                            // Redraws without the purchased listing before the confirmation
                            // message and the quest checks.
                            Set_UI();
                            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(66), _pBuyGen.m_pTGen.strName).ToString());
                            m_pUser.m_pQuest.Check_Quest(EQuestKind.GEN_MARKET_BUY);
                            m_pUser.m_pDayQuest.Check_Quest(EQuestKind.GEN_MARKET_BUY);
                        });
                    }
                });
            }
        }
        else
        {
            // On the sell tab a finished sale is collected, and any other listing is offered for
            // withdrawal.
            if (_pGenInfo.m_pGen.m_eMarketState == EMarketState.SELL_END)   Sell_End(_pGenInfo);
            else    Sell_Cancel(_pGenInfo);
        }
    }
    private void Sell_Cancel(Gen_MarketInfo pGenInfo)
    {
        object[] _aobjValue = new object[1];
        _aobjValue[0] = pGenInfo;
        // Withdrawal needs a YES in the confirmation popup before the request is sent.
        m_pMsg.Set_Msg(EMsgPopup.Msg_Market_Sell_Cancel, 0, _aobjValue, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                object[] _aobjNetValue = new object[1];
                _aobjNetValue[0] = pGenInfo;
                m_pNet.PushCmd(EProtocol.REQ_GEN_MARKET_DOWN, true, _aobjNetValue, delegate (NetData data, ushort ushOutCode)
                {
                    if (ushOutCode != 0)
                    {
                        // On failure the player's listings are reloaded through TabBtn before the
                        // error is shown.
                        TabBtn(m_nTabNo);
                        m_pNet.Start_ErrorMsg_Base();
                        return;
                    }
                    // On success the general is returned to the idle state and dropped from the
                    // listing view.
                    pGenInfo.m_pGen.m_eState = EGenState.IDLE;
                    m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(92), pGenInfo.m_pGen.m_pTGen.strName).ToString());
                    m_plistGen.Remove(pGenInfo);
                    Set_UI();
                });
            }
        });
    }
    private void Sell_End(Gen_MarketInfo pGenInfo)
    {
        object[] _aobjNetValue = new object[1];
        _aobjNetValue[0] = pGenInfo;
        // Unlike a withdrawal, collecting a finished sale sends the request right away without a
        // confirmation popup.
        m_pNet.PushCmd(EProtocol.REQ_GEN_MARKET_PRICE, true, _aobjNetValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                TabBtn(m_nTabNo);
                m_pNet.Start_ErrorMsg_Base();
                return;
            }
            // The reply carries the updated cash, and the sold general is removed from the
            // player's roster by UID as well as from the listing view.
            m_pSnd.PlayEffSound(3);

            //돈관련
            m_pUser.Load_Cash(data.m_pData);
            //판매젠 리스트에서 삭제
            m_pUser.Remove_Gen(pGenInfo.m_pGen.m_lUID);
            //판매리스트에서 삭제
            m_plistGen.Remove(pGenInfo);
            // The result popup opens after the redraw and has no button callback.
            Set_UI();
            object[] _aobjValue = new object[1];
            _aobjValue[0] = pGenInfo;
            m_pMsg.Set_Msg(EMsgPopup.Msg_Market_Gen_Sell_End, 0, _aobjValue, null);
            m_pUser.m_pQuest.Check_Quest(EQuestKind.GEN_MARKET_SELL);
            m_pUser.m_pDayQuest.Check_Quest(EQuestKind.GEN_MARKET_SELL);
        });
    }

    //찾기버튼
    public void SearchBtn()
    {
        m_pSnd.PlayEffSound(1);
        Search_Gen(0);
    }
    //젠입력완료
    public void OnGenNameInputEnd()
    {
        m_pSnd.PlayEffSound(1);
        Search_Gen(0);
    }
    //스크롤 이동시
    public void OnScrollValueChange()
    {
        //구매창이 아닐 때는 취소
        if (m_nTabNo != 0) return;
        //로딩중이면 취소
        if (m_sUI.sList.rtfLoading.gameObject.activeSelf) return;

        // Scroll end threshold: a panel 800 wide at scale 1.5 spans 1200, and in a 1000-wide mask
        // with the loading marker at x = 50 this gives -(1200-1000)-50 = -250.
        float _fEnd = -(m_sUI.sList.rtfPanal.sizeDelta.x*m_sUI.sList.rtfPanal.localScale.x - m_sUI.sList.rtfMask.rect.width)
            -m_sUI.sList.rtfLoading.anchoredPosition.x;
        // Dragging the panel further left than the threshold asks for the page after the last one
        // applied.
        if (m_sUI.sList.rtfPanal.anchoredPosition.x < _fEnd)
        {
            Search_Gen(m_nPage+1);
        }
    }
    //젠검색
    private void Search_Gen(int nPage)
    {
        //최대치 계산
        if (nPage > 0)
        {
            //제일 마지막 페이지면
            if (m_nPage >= m_nMaxCnt) return;
            //로딩하는 페이지면
            if (m_nLoadPage == nPage) return;
        }
        //처음 페이지
        else
        {
            // A page-0 search replaces the results, while later pages append and are re-sorted by
            // Set_UI.
            m_plistGen.Clear();
            m_sUI.sList.rtfList.anchoredPosition = Vector2.zero;
        }


        object[] _aobjNetValue = new object[7];
        // Records the page being fetched so the duplicate check above can reject a second request
        // for it.
        m_nLoadPage = nPage;
        _aobjNetValue[0] = nPage;
        _aobjNetValue[1] = m_sUI.sBuy.pInputName.text;
        for (int _i=m_sUI.sBuy.asStar.Length-1; _i>-1; --_i)
        {
            if (m_sUI.sBuy.asStar[_i].bIsOn)
            {
                // Takes the highest-index grade that is on; if none is on, slot 2 stays null.
                _aobjNetValue[2] = (EGrade) _i;
                break;
            }
        }
        for (int _i=m_sUI.sBuy.asArmy.Length-1; _i>-1; --_i)
        {
            // Slots 3 onward carry one on/off flag per army toggle, in index order.
            _aobjNetValue[3+_i] = m_sUI.sBuy.asArmy[_i].bIsOn;
        }
        // The loading marker also blocks scroll-triggered requests in OnScrollValueChange until it
        // is hidden again by Set_List.
        m_sUI.sList.rtfLoading.gameObject.SetActive(true);
        //젠장터 리스트
        m_pNet.PushCmd(EProtocol.REQ_GEN_MARKET_LIST, true, _aobjNetValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }
            // The reply starts with a 32-bit limit stored in m_nMaxCnt, followed by a 16-bit
            // record count.
            m_nPage = nPage;
            m_nMaxCnt = data.m_pData.ReadInt32();

            int _nGenCnt = data.m_pData.ReadInt16();
            // Clearing the in-flight page lets the next scroll request the following page.
            m_nLoadPage = 0;
            for (int _i = 0; _i < _nGenCnt; ++_i)
            {
                Gen_MarketInfo _pGen = new Gen_MarketInfo();
                _pGen.DataLoad(data.m_pData);

                // Only listings in the SELL market state are shown on the buy tab.
                if (_pGen.m_pGen.m_eMarketState != EMarketState.SELL)
                {
                    continue;
                }
                m_plistGen.Add(_pGen);
            }
            Set_UI();
        });
    }
    public void SelectGrade(int nGrade)
    {
        m_pSnd.PlayEffSound(1);
        for (int _i=m_sUI.sBuy.asStar.Length-1; _i>-1; --_i)
        {
            // Works like a radio group: only the star equal to nGrade stays on, and an
            // out-of-range value turns them all off.
            m_sUI.sBuy.asStar[_i].bIsOn = (_i == nGrade);
            m_sUI.sBuy.asStar[_i].imgBg.material = m_sUI.sBuy.asStar[_i].bIsOn ? null : m_pRes.m_matGray;
        }
    }
    public void SelectArmy(int nArmy)
    {
        m_pSnd.PlayEffSound(1);
        // Army filters toggle on their own, so any mix of them can be on at once.
        m_sUI.sBuy.asArmy[nArmy].bIsOn = !m_sUI.sBuy.asArmy[nArmy].bIsOn;
        m_sUI.sBuy.asArmy[nArmy].imgBg.sprite = m_aspCheckBtnBg[m_sUI.sBuy.asArmy[nArmy].bIsOn ? 0 : 1];
    }
    
    public void OnPriceValueChange()
    {
        // Caps typed prices at 100000000 as they are entered; an empty field counts as 2 and is
        // left as it is.
        int _nPrice = m_sUI.sSell.pInputPrice.text.Length<1 ? 2 : int.Parse(m_sUI.sSell.pInputPrice.text);
        if (_nPrice > 100000000)
            m_sUI.sSell.pInputPrice.text = "100000000";
    }
    public void OnPriceValueEnd()
    {
        // When editing ends the price is clamped to the range 2 to 100000000; an empty field
        // counts as 2, so it passes both checks and is left empty.
        int _nPrice = m_sUI.sSell.pInputPrice.text.Length<1 ? 2 : int.Parse(m_sUI.sSell.pInputPrice.text);
        if (_nPrice < 2)
            m_sUI.sSell.pInputPrice.text = "2";
        else if (_nPrice > 100000000)
            m_sUI.sSell.pInputPrice.text = "100000000";
    }
    //젠 리스트
    public void View_GenList()
    {
        // Compares the number of entries now held in m_plistGen with the limit at
        // m_alBuildValue[17] before opening the screen that picks a general to sell.
        if (m_plistGen.Count >= m_pUser.m_alBuildValue[17])
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(86));
            return;
        }
        m_pInter.State_Change(EInterState.Inter_Market_GenSet);
    }
    public void SellBtn()
    {
        if (m_sUI.sSell.pGen == null) return;
        // A price of 0, the value TabBtn resets the field to, sends nothing.
        int _nPrice = int.Parse(m_sUI.sSell.pInputPrice.text);
        if (_nPrice == 0)
        {
            return;
        }
        m_pSnd.PlayEffSound(1);
        object[] _aobjValue = new object[2];
        _aobjValue[0] = m_sUI.sSell.pGen.m_lUID;
        _aobjValue[1] = _nPrice;
        m_pNet.PushCmd(EProtocol.REQ_GEN_MARKET_UP, true, _aobjValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                return;
            }
            
            Gen_MarketInfo _pPush = new Gen_MarketInfo();
            _pPush.DataLoad(data.m_pData);
            // The general is marked as on the market locally once the server has accepted the
            // listing.
            m_sUI.sSell.pGen.m_eState = EGenState.MARKET;
            m_sUI.sSell.pGen.m_lTrUID = 0;
            m_plistGen.Add(_pPush);
            // Clears the chosen general and goes through TabBtn(1), which empties m_plistGen and
            // requests the player's listings again.
            SelectSellGen(null);
            if (m_nTabNo == 1) Set_UI();
        });
    }

    //캐시상점 아이템 탭으로
    public void View_CashITemList()
    {
        m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
    }
}
