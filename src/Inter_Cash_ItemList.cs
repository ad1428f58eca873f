/*
 * Builds the cash shop screen. It has a row of money-priced items led by a fixed 30-day pack, and
 * a paged carousel that shows package items four to a page. Set_UI rebuilds the title, the item
 * row, the package pages and the page markers; it runs on opening, after the shop price sync
 * returns, on back and on a language change. The current page is kept in m_sPackage.nSelectIdx.
 * Update keeps it in step with the scroll component and rebuilds the packages when the scroll
 * reports a different page. Update also moves one page to the right every m_fChangeTime seconds
 * while the screen is not touched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// 캐시 아이템 리스트 인터페이스
/// </summary>
public class Inter_Cash_ItemList : Mgr, IInterEvent
{
	#region SerializeField

    [SerializeField]
    private ScrollRect m_pScroll;

	/// <summary>
	/// 보이기용 아이템 리스트
	/// </summary>
	[SerializeField]
	private List<Pack_Item_Info_2> m_apPack;

    /// <summary>
    /// 아이템 리스트 부모
    /// </summary>
    [SerializeField]
    private RectTransform m_rtfItemList;

    /// <summary>
    /// 30일 패키지 Prefab,
    /// </summary>
    [SerializeField]
    private RectTransform m_rtf30DayPackPrefab;

    /// <summary>
    /// 아이템 Prefab,
    /// </summary>
    [SerializeField]
    private RectTransform m_rtfItemPrefab;

    /// <summary>
    /// 캐시 아이템 리스트 위치
    /// </summary>
    [SerializeField]
    private Transform m_rtfCash;

    [SerializeField]
    private UITItle m_pTitle;

    #endregion

    #region Private

    /// <summary>
    /// 패키지 표시 Struct
    /// </summary>
    [System.Serializable]
    private struct SPackageUI
    {
        public IdxScrollMoveEvent pScrollEvent;   //스크롤 이벤트 컴포넌트
        public RectTransform rtfList;           //컨텐츠 이미지
        public RectTransform rtfPrefab;         //아이템 Prefab
        public RectTransform rtfItemGroupPrefab;        //아이템 그룹 Prefab
        /// <summary>
        /// Runtime page index, written by Update and Select_Pos and used to pick which page marker
        /// is highlighted.
        /// </summary>
        [HideInInspector]
        public int nSelectIdx;                  //선택한 인덱스
        public Transform tfSelectPosList;       //하단 인덱스를 보여줄 부모
    }

    [SerializeField]
    private SPackageUI m_sPackage;

    /// <summary>
    /// 타이머
    /// </summary>
    private float m_fTimer;

    /// <summary>
    /// 선택한 인덱스
    /// </summary>
    private int m_nIdx;

    /// <summary>
    /// 그룹 최대 숫자
    /// </summary>
    private int m_nGroupMax;

    /// <summary>
    /// 패키지 변경 시간
    /// </summary>
    private float m_fChangeTime = 5f;

    #endregion

    #region Public

    /// <summary>
    /// 인터페이스 활성화 시
    /// </summary>
    public void Set_Active()
    {
        // The object is activated before the lists are built.
        gameObject.SetActive(true);
        // A fresh list on each opening; Set_New_PackageList clears and refills it.
        m_apPack = new List<Pack_Item_Info_2>();
        Set_UI();

        // Scrolls the item row back to its start.
        m_rtfItemList.anchoredPosition = Vector2.zero;
        //구매 리스트가 갖고있는 가격만 새로 Load하기 때문에, 미리 가격 정보를 새로 받기 위해 추가
        m_pTool.Sync_ShopInfo(1, delegate (int nCode)
        {
            // Set_UI runs a second time once the sync returns, so the lists are rebuilt with the
            // new prices; each active package entry then refreshes its own display.
            Set_UI();

            for (int i = 0; i < m_apPack.Count; i++)
            {
                if (m_apPack[i].gameObject.activeSelf) m_apPack[i].ResetUI();
            }
        });
    }

    /// <summary>
    /// 인터페이스 뒤로가기 시
    /// </summary>
    public void BackCall()
    {
        gameObject.SetActive(true);
        Set_UI();
    }

    /// <summary>
    /// 언어 변경
    /// </summary>
    public void UI_Reset()
    {
        Set_UI();
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseBtn()
    {
        // Returns to whichever interface was open before this one.
        m_pInter.Back_StateChange();
    }

    #endregion

    #region Private

    /// <summary>
    /// 상점 데이터 SortNum 순서로 Sorting
    /// </summary>
    private int CompareTo(int nBefor, int nNext)
    {
        // Comparison for List.Sort over shop indices. It orders by nSortNum ascending, and ties
        // fall back to the index itself, so equal sort numbers keep table order. For example,
        // indices 7 and 3 that both have sort number 2 come out as 3 then 7.
        TShopData _pBefor = m_pTool.m_apShop[nBefor];
        TShopData _pNext = m_pTool.m_apShop[nNext];

        if (_pBefor.nSortNum != _pNext.nSortNum)
        {
            return _pBefor.nSortNum.CompareTo(_pNext.nSortNum);
        }
        else
        {
            return nBefor.CompareTo(nNext);
        }
    }

    /// <summary>
    /// UI 정보 설정
    /// </summary>
    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(207));
        Set_List();
        Set_New_PackageList();
        // Set_SelectPosList counts the group objects under rtfList, so it has to run after
        // Set_New_PackageList has loaded them.
        Set_SelectPosList();
    }

    /// <summary>
    /// 아이템 리스트 생성
    /// </summary>
    private void Set_List()
    {
        List<int> _pLimitList = new List<int>();
        TShopData _pData;
        // Collects visible, money-priced RESITEM entries with get index 5. The scan runs from the
        // end, but the Sort below decides the final order.
        for (int i = m_pTool.m_apShop.Length - 1; i > -1; i--)
        {
            _pData = m_pTool.m_apShop[i];
            if (_pData.bView && _pData.eKind == EItemKind.RESITEM && _pData.nGetIdx == 5
                && _pData.ePriceType == EPriceType.MONEY)
            {
                _pLimitList.Add(i);
            }
        }

        _pLimitList.Sort(CompareTo);

        for (int i = m_rtfItemList.childCount - 1; i > -1; i--)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old items still exist
            // while the new ones are placed.
            Destroy(m_rtfItemList.GetChild(i).gameObject);
        }

        // One extra slot for the 30-day pack, which always comes first.
        int _nCount = _pLimitList.Count + 1;
        // The returned vector is used as the step added to the position after each item.
        Vector3 _v3ItemSize = m_pUtil.Set_List_Size(m_pScroll, m_rtfItemList, m_rtfItemPrefab, _nCount, 10, 10, false, true);
        Vector3 _v3ItemPos = new Vector3(5, 0, 0);

        // With the scroll disabled, the items are spread evenly across the scroll rect width minus
        // 10. Each slot is that width divided by the count, and the start x centres the prefab in
        // its slot. For example, a width of 610 gives 600; four items give slots of 150; a prefab
        // 130 wide then starts at 600 - 600 + (150 - 130) * 0.5 = 10.
        if (!m_pScroll.enabled)
        {
            float _fTemp = m_pScroll.GetComponent<RectTransform>().rect.width - 10f;
            _v3ItemSize = new Vector3(_fTemp / _nCount, 0, 0);
            _v3ItemPos = new Vector3(_fTemp - _v3ItemSize.x * _nCount + (_v3ItemSize.x - m_rtfItemPrefab.sizeDelta.x) * 0.5f, 0, 0);
        }

        //30Day Pack
        RectTransform _rtf = m_pUtil.Instantiate_Prefab(m_rtfItemList, m_rtf30DayPackPrefab) as RectTransform;
        // Item_0 is the 30-day pack. The loop below starts at 1, so shop entries fill slots 1
        // onward and read _pLimitList at i - 1.
        _rtf.name = new StringBuilder().Append("Item_0").ToString();
        _rtf.anchoredPosition = _v3ItemPos;
        _rtf.transform.localScale = Vector3.one;
        _rtf.GetComponent<PackItem_30Day_Info>().Set_Data(55, Color.green, m_rtfCash.position);
        _v3ItemPos += _v3ItemSize;

        for (int i = 1; i < _nCount; i++)
        {
            _rtf = m_pUtil.Instantiate_Prefab(m_rtfItemList, m_rtfItemPrefab) as RectTransform;
            _rtf.name = new StringBuilder().AppendFormat("Item_{0}", i).ToString();
            _rtf.anchoredPosition = _v3ItemPos;
            _rtf.transform.localScale = Vector3.one;
            _rtf.GetComponent<Cash_ItemList_Item>().Set_Data(_pLimitList[i - 1], Color.green, m_rtfCash.position);
            _v3ItemPos += _v3ItemSize;
        }
    }

    /// <summary>
    /// 패키지 UI 정보 설정
    /// </summary>
    private void Set_New_PackageList()
    {
        List<int> _pLimitList = new List<int>();
        List<int> _pTempList = new List<int>();
        m_apPack.Clear();
        int i;

        //구분할 만한 타입이 없으니 index로 구분짓기..
        int _nIdx = 0;

        // Keeps visible item packs priced in money or in money and cash. It skips two specific
        // kind and get-index pairs, and skips money-and-cash entries whose name does not contain
        // "1" unless the index is 248.
        for (i = 0; i < m_pTool.m_apShop.Length; i++)
        {
            if (!m_pTool.m_apShop[i].bView) continue;
            if (m_pTool.m_apShop[i].ePriceType != EPriceType.MONEY && m_pTool.m_apShop[i].ePriceType != EPriceType.MONEY_AND_CASHPOINT) continue;

            if (m_pTool.m_apShop[i].bIS_ItemPack)
            {
                if (m_pTool.m_apShop[i].eKind == EItemKind.BUFF && m_pTool.m_apShop[i].nGetIdx == 0) continue;
                if (m_pTool.m_apShop[i].eKind == EItemKind.SHOP && m_pTool.m_apShop[i].nGetIdx == 213) continue;
                if (m_pTool.m_apShop[i].ePriceType == EPriceType.MONEY_AND_CASHPOINT 
                    && !m_pTool.m_apShop[i].strName.Contains("1") && i != 248) continue;

                _pLimitList.Add(i);
            }
        }

        // Four packages per page, rounded up: 9 packages give ceil(2.25) = 3 pages, and 0 packages
        // give 0 pages. The loop below reads the first _nListCount children of rtfList as the
        // pages.
        int _nListCount = (int)Math.Ceiling(_pLimitList.Count * 0.25f);
        m_nGroupMax = _nListCount;
        m_pUtil.Load_Prefab_List(_nListCount, m_sPackage.rtfList, m_sPackage.rtfItemGroupPrefab);

        Vector2 _v2Pref = m_sPackage.pScrollEvent.Get_OneSize();
        Vector3 _v3Next = new Vector3(_v2Pref.x, 0, 0);
        // The content is as wide as all the pages together, and the first page is offset so that
        // they are centred. With pages 800 wide and 3 pages, the width is 2400 and the pages sit
        // at x = -800, 0 and 800, all at y 15.
        m_sPackage.rtfList.sizeDelta = new Vector2(_v2Pref.x * _nListCount, m_sPackage.rtfList.sizeDelta.y);
        Vector3 _v3Pos = new Vector3(-(m_sPackage.rtfList.sizeDelta.x - _v2Pref.x) * 0.5f, 15, 0);
        for (i = 0; i < _nListCount; i++)
        {
            RectTransform _rtfGroup = m_sPackage.rtfList.GetChild(i).GetComponent<RectTransform>();
            _rtfGroup.name = new StringBuilder().AppendFormat("ItemGroup_{0}", i).ToString();
            _rtfGroup.anchoredPosition = _v3Pos;
            _rtfGroup.transform.localScale = Vector3.one;
            _rtfGroup.GetComponent<GridLayoutGroup>().cellSize = new Vector2(m_sPackage.rtfPrefab.sizeDelta.x, m_sPackage.rtfPrefab.sizeDelta.y);
            _pTempList.Clear();
            // Takes up to four indices per page. _nIdx carries on across pages, so each package
            // appears once, and the last page may hold fewer.
            for (int j = 0; j < 4; j++)
            {
                if (_nIdx >= _pLimitList.Count) break;
                _pTempList.Add(_pLimitList[_nIdx]);
                _nIdx++;
            }

            _v3Pos += _v3Next;
            m_pUtil.Load_Prefab_List(_pTempList.Count, _rtfGroup, m_sPackage.rtfPrefab);
            for (int j = 0; j < _pTempList.Count; j++)
            {
                RectTransform _rtf = _rtfGroup.GetChild(j).GetComponent<RectTransform>();
                _rtf.name = new StringBuilder().AppendFormat("Item_{0}", j).ToString();
                _rtf.transform.localScale = Vector3.one;
                _rtf.GetComponent<Pack_Item_Info_2>().Set_Idx(_pTempList[j]);
                // m_apPack collects every package component in page order; Set_Active's sync
                // callback walks it to refresh prices.
                m_apPack.Add(_rtf.GetComponent<Pack_Item_Info_2>());
            }
        }

        for (i = 0; i < m_sPackage.tfSelectPosList.childCount; i++)
        {
            // Only the marker child matching nSelectIdx shows its highlight.
            if (m_sPackage.nSelectIdx == i)
            {
                m_sPackage.tfSelectPosList.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                m_sPackage.tfSelectPosList.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }

        m_sPackage.pScrollEvent.SizeReset();
    }

    /// <summary>
    /// 하단 표시
    /// </summary>
    private void Set_SelectPosList()
    {
        // Shows one page marker per page, up to the number of markers available; pages beyond that
        // get no marker.
        int _nMax = m_sPackage.rtfList.childCount;
        for (int i = 0; i < m_sPackage.tfSelectPosList.childCount; i++)
        {
            m_sPackage.tfSelectPosList.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < _nMax; i++)
        {
            if (i >= m_sPackage.tfSelectPosList.childCount) break;
            m_sPackage.tfSelectPosList.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 인덱스 선택 / 이동
    /// </summary>
    /// <param name="nIdx">선택한 인덱스</param>
    private void Select_Pos(int nIdx, bool bDirect)
    {
        int _nMax = m_nGroupMax;

        // Clamps the request to the range 0 to m_nGroupMax before passing it to the scroll
        // component.
        if (nIdx < 0) nIdx = 0;
        if (nIdx > _nMax) nIdx = _nMax;

        m_sPackage.pScrollEvent.Select_Pos(nIdx, bDirect);

        // Only a direct selection updates nSelectIdx and rebuilds right away. The handlers below
        // pass false and leave it to Update to notice when the scroll reports the new page.
        if (bDirect)
        {
            m_sPackage.nSelectIdx = nIdx;
            Set_New_PackageList();
        }
    }
    #endregion

    #region EventHandler

    /// <summary>
    /// 인덱스 버튼 프레스
    /// </summary>
    public void Move_PackagePos(int nIndex)
    {
        Select_Pos(nIndex, false);
    }

    /// <summary>
    /// 좌 버튼 & Swipe
    /// </summary>
    public void LeftBtn()
    {
        Select_Pos(get_ArrayCircleIndex(EDirection.LEFT, 1), false);
    }

    /// <summary>
    /// 우 버튼 & Swipe
    /// </summary>
    public void RightBtn()
    {
        Select_Pos(get_ArrayCircleIndex(EDirection.RIGHT, 1), false);
    }

    /// <summary>
    ///  탭 이동 시, 인덱스 순환 계산
    /// </summary>
    /// <param name="eDir">방향, EDirection.LEFT / RIGHT</param>
    /// <returns></returns>
    private int get_ArrayCircleIndex(EDirection eDir, int nStep)
    {
        // Steps from the current page and wraps at both ends. With 3 pages, left from 0 gives 2
        // and right from 2 gives 0.
        int _nReturn = m_sPackage.nSelectIdx;

        switch (eDir)
        {
            case EDirection.LEFT:

                _nReturn -= nStep;
                if (_nReturn < 0) _nReturn = m_nGroupMax - 1;
                break;

            case EDirection.RIGHT:

                _nReturn += nStep;
                if (_nReturn > (m_nGroupMax - 1)) _nReturn = 0;
                break;
        }

        return _nReturn;
    }
    #endregion

    #region MonoBehaviour

    private void Update()
    {
        m_fTimer += Time.deltaTime;

        // When the scroll has settled on another page, the timer restarts and the packages are
        // rebuilt for the new page.
        if (m_sPackage.nSelectIdx != m_sPackage.pScrollEvent.Get_NowIdx())
        {
            m_fTimer = 0f;

            m_sPackage.nSelectIdx = m_sPackage.pScrollEvent.Get_NowIdx();
            Set_New_PackageList();
        }

        int _nCount = Input.touchCount;
        // Any touch restarts the timer, so the auto-advance waits for the screen to be idle.
        if (_nCount > 0) m_fTimer = 0f;

		// After m_fChangeTime idle seconds the carousel moves one page right, wrapping to the
		// first page after the last.
		if (m_fTimer > m_fChangeTime) 
		{
			m_fTimer = 0f;
            RightBtn();
		}
    }

    #endregion
}
