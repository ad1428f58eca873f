using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One row in the build-limit list: m_nNo is the slot or resource index within m_pUpgrade that the
/// row refers to.
/// </summary>
public class Build_Limit_Info
{
	public EBuild_Limit_Info_Type m_eType;				// 종류
	public TBuildUpgradeData m_pUpgrade;				// 건물 업그레이드 정보
    public int m_nNo;								// 자원 비용 번호
}
/* ************************************************************************************************
 * @file	Inter_Build_Domestic.cs
 **************************************************************************************************/
public class Inter_Build_Domestic : Mgr, IInterEvent
{
	// ================================================================================================

	#region ==================== 데이타

	#region struct

	[System.Serializable] struct SBuildBtnUI
	{
		public Image imgBG;							// 버튼 배경
		public Button btn;							// 버튼
		public Text txtName;						// 버튼 이름
		public Text txtLabel;						// 버튼 설명
	}

	[System.Serializable] struct SBuildLimitUI
	{
		public ScrollRect pScroll;					// ScrollRect
		public RectTransform rtflist;				// 리스트
		public RectTransform rtfPrefab;				// 프리팹
		public Image imgArrow;						// 화살표
	}

	[System.Serializable] struct SBuildListUI
	{
		public RectTransform rtflist;				// 리스트
		public RectTransform rtfPrefab;				// 프리팹
		[HideInInspector] public int nSelectPos;	// 선택된 위치
		public IdxScrollMoveEvent pScrollEvent;		// 스크롤 이벤트
		public RectTransform rtOneSize;					// 한칸 크기
		public GameObject[] aobjWayBtn;				// 길찾기 버튼				// 0:왼쪽, 1:오른쪽
	}

	[System.Serializable] struct SNextInfoUI
	{
		public ScrollRect pScroll;					// ScrollRect
		public Text txtInfo;						// 건물 정보
	}

	[System.Serializable] struct SUI
	{
		public SBuildListUI sBuildUI;				// 건물 List 정보
		public SBuildLimitUI sLimitInfo;			// 건설 제한 정보
		public SNextInfoUI sNextInfo;				// 다음 건물 정보 Info [추가]
		public UITItle pTitle;						// Title
		public SBuildBtnUI[] sBtnUI;				// 건물 버튼

		public Sprite[] asprBtn;					// Btn [비활성, 클릭유도, 기본]
		public GameObject objTutoEff;				// 버튼 효과
	}
	[SerializeField] SUI m_sUI;

	#endregion

	#region Link

	[SerializeField] RectTransform m_rtfBuildViewPos;		// 건물 보기보치

	#endregion



	/// <summary>
	/// Holds only the buildings whose position matches this tile's m_ePos; nSelectPos indexes into
	/// this list.
	/// </summary>
	List<TBuildData> m_listBuild;						// 건물정보 List
    TileInfo m_pTileInfo;								// 타일정보
	EBuildPosition m_ePos;								// 건물위치

	#endregion

	// ================================================================================================

	#region ==================== 초기화

	/// @brief 활성화
	public void Set_Active()
    {
		// The list is created once and reused; Load_BuildList clears it on each Init.
		if(m_listBuild == null)
		{
			m_listBuild = new List<TBuildData>();
		}
	}

    /// @brief 되돌아오기
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    /// @brief UI_재설정
    public void UI_Reset()
    {
        Set_UI();
    }

    /// @brief 닫기
    public void CloseBtn()
    {
		// 튜토리클 조건 확인
		if(m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_DOMESTIC, 1, true) == false)
		{
			return;
		}

	    // 강제종료시 빌드를 보여줌
	    if(m_pTileInfo.m_pBuild == null)
		{
		    m_pTileInfo.ReLoad();
		}
    	m_pInter.Back_StateChange();
        
        // 퀘스트 종료
        m_pQAction.End();
    }

    #endregion

	#region 프로퍼티

	private Build_Info m_pBuild
	{
		get { return m_pTileInfo.m_pBuild; }
	}

	/// @brief 전체건물 목록에서 선택한건물 정보
	TBuildData m_pTBuild
	{
		// Throws if nSelectPos is outside m_listBuild, for example when no building matches the
		// tile position.
		get { return m_listBuild[m_sUI.sBuildUI.nSelectPos]; }
	}

	/// @brief 선택한 건물의 업그레이드 정보
	private TBuildUpgradeData m_pTUp
	{
		// Upgrade entry 0 is the level-1 data, which is what a new build costs.
		get { return m_pTBuild.apUpgrade[0]; }
	}

	#endregion

	// ================================================================================================

	#region ==================== 정보

	/// @brief 건물 정보 초기화
	public void Init(TileInfo pInfo)
	{
		m_pTileInfo = pInfo;
		m_ePos = pInfo.m_ePos;

		(Camera.main.transform.GetComponent<Camera_Move>() ).Cam_Move_ViewPort(m_rtfBuildViewPos.position, pInfo.transform.position, 60f );	// 건물 보여주기
        Load_BuildList();
		// 선택한 건물 선택 퀘스트
		if(m_pQAction.IS_Action() == true)
		{
			// During a quest the quest's building is selected directly, overriding the saved
			// scroll position.
			Select_Pos( (EBuildName)m_pQAction.m_nSubValue );
		}
		// 맨처음 타일이면
		else if(m_pUser.m_pTuto.m_bISTuto == false || m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_DOMESTIC, 0, false) == false)
		{
			// The last selection is remembered per tile position under the PlayerPrefs key,
			// defaulting to the first building.
			Select_Pos( PlayerPrefs.GetInt("BuildSelectPos_" + m_pTileInfo.m_ePos, 0) , true );
		}

		gameObject.SetActive(true);
	}
	/// @brief 건물 강제 제거
	public void DestroyBuild()
	{
		// 강제종료시 빌드를 보여줌
	    if(m_pTileInfo.m_pBuild == null)
		{
		    m_pTileInfo.LoadBuild(0);
		}
	}
	/// @brief [ = 정보 = ]갱신 UI
	private void Set_UI()
	{
		// Shows a preview of the selected building on the tile; DestroyBuild and CloseBtn restore
		// the tile afterwards.
		m_pTileInfo.LoadBuild(m_pTBuild.nIdx);
		m_sUI.pTitle.Set_Title(m_pTBuild.strName);											// 건설

		// [추가] 다음 레벨의 건물 정보
		Set_NextInfo();

		// 길찾기 버튼 활성 여부
		m_sUI.sBuildUI.aobjWayBtn[0].SetActive( m_sUI.sBuildUI.nSelectPos != 0 );
		// The right arrow hides only once the index reaches Get_MaxCnt, so that value is treated
		// as the last valid index.
		m_sUI.sBuildUI.aobjWayBtn[1].SetActive( m_sUI.sBuildUI.nSelectPos < m_sUI.sBuildUI.pScrollEvent.Get_MaxCnt() );

		// 건설 아이템
		int nCheck = m_pUser.IS_Build(m_listBuild[m_sUI.sBuildUI.nSelectPos].nIdx, m_pMula.Get_Build_UpgrageTime( m_pTUp ) );
		switch(nCheck)
		{
		case -1:
			// 다른 건설이 있다
			if(m_pUser.m_anBuildSlot[1] > -1)
			{
				// 건설은 비성화
				m_sUI.sBtnUI[0].imgBG.sprite = m_sUI.asprBtn[0];
				// 기간단축도 비활성
				m_sUI.sBtnUI[1].imgBG.sprite = m_sUI.asprBtn[0];

				// 비활성 버튼
				m_sUI.sBtnUI[0].btn.enabled = false;
				m_sUI.sBtnUI[1].btn.enabled = false;
			}
			else
			{
				// 활성 버튼
				m_sUI.sBtnUI[0].imgBG.sprite = m_sUI.asprBtn[1];
				m_sUI.sBtnUI[1].imgBG.sprite = m_sUI.asprBtn[2];

				// 버튼 클릭에서 검사
				m_sUI.sBtnUI[0].btn.enabled = true;
				m_sUI.sBtnUI[1].btn.enabled = true;
			}
			break;
		case -2:
		case -3:
		case -4:
			m_sUI.sBtnUI[0].imgBG.sprite = m_sUI.asprBtn[0];
			m_sUI.sBtnUI[1].imgBG.sprite = m_sUI.asprBtn[0];

			// 비활성 버튼
			m_sUI.sBtnUI[0].btn.enabled = false;
			m_sUI.sBtnUI[1].btn.enabled = false;
			break;
		default:
			m_sUI.sBtnUI[0].imgBG.sprite = m_sUI.asprBtn[1];
			m_sUI.sBtnUI[1].imgBG.sprite = m_sUI.asprBtn[2];

			// 버튼 클릭에서 검사
			m_sUI.sBtnUI[0].btn.enabled = true;
			m_sUI.sBtnUI[1].btn.enabled = true;
			break;
		}

		m_sUI.sBtnUI[0].txtName.text = new System.Text.StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(96)).ToString();		// 건설
		// 필요 캐쉬
		int nCash = m_pTUp.Get_PriceCash();
		m_sUI.sBtnUI[0].txtLabel.text = new System.Text.StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(nCash)).ToString();
		// Cash shows in red when the player's total is below the cost, while the button itself
		// stays enabled.
		m_sUI.sBtnUI[0].txtLabel.color = (m_pUser.Get_TotalCash() < nCash) ? Color.red : Color.white;

		m_sUI.sBtnUI[1].txtName.text = new System.Text.StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, m_pMula.Get_Build_UpgrageTime( m_pTUp ) ) ).ToString();
		m_sUI.sBtnUI[1].txtLabel.text = m_pStr.Get_InterMsg(94);

		// 튜토리얼 || 퀘스트
		m_sUI.objTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto || m_pQAction.IS_Action());



		// 건설 제한 리스트
        Load_Check_Info();
	}

	/// @brief [추가]다음 정보 보여주기
	private void Set_NextInfo()
	{
	    m_sUI.sNextInfo.txtInfo.text = m_pTBuild.Get_BuildStateInfo(0, 0, true);
		m_sUI.sNextInfo.txtInfo.SetNativeSize();

		RectTransform rtInfo = m_sUI.sNextInfo.pScroll.GetComponent<RectTransform>();
		float fHeight = rtInfo.rect.height;
		// 상세내용 창보다 Text의 길이가 더 길어지면 스크롤 활성
		if(fHeight < m_sUI.sNextInfo.txtInfo.preferredHeight)
		{
			fHeight = m_sUI.sNextInfo.txtInfo.preferredHeight;
			m_sUI.sNextInfo.pScroll.enabled = true;
		}
		else
		{
			m_sUI.sNextInfo.pScroll.enabled = false;
			m_pUtil.Set_Active_Scrollbar(m_sUI.sNextInfo.pScroll, false);
		}
		m_sUI.sNextInfo.txtInfo.rectTransform.sizeDelta = new Vector2(rtInfo.rect.width, fHeight);
		m_sUI.sNextInfo.txtInfo.rectTransform.anchoredPosition = Vector2.zero;
	}

    /// @brief 건설 제한 종류
    private void Load_Check_Info()
    {
		List<Build_Limit_Info> listInfo = new List<Build_Limit_Info>();
		Build_Limit_Info pInfo;

		// 건설슬롯 부족
		int nSlot = m_pUser.Get_BuildSlot(m_pMula.Get_Build_UpgrageTime( m_pTUp ) * 1000L);			// 건설 시간(ms)
		if(nSlot < 0)
		{
			pInfo = new Build_Limit_Info()
			{
				m_eType = EBuild_Limit_Info_Type.BUILD_SLOT,
                m_pUpgrade = m_pTUp,
                m_nNo = 0
			};
			listInfo.Add(pInfo);
		}

		// 부족한 건물 2개
		for(int i = 0; i < 2; i++)
		{
			// Up to two prerequisite building slots are checked; a value of 0 means that slot is
			// unused.
			if(m_pTUp.abyBuildIdx[i] > 0)
			{
				pInfo = new Build_Limit_Info()
				{
					m_eType = EBuild_Limit_Info_Type.BUILD_LIMIT,
					m_pUpgrade = m_pTUp,
                    m_nNo = i
				};

				listInfo.Add(pInfo);
			}
		}

		// 부족한 아이템
		if( m_pTUp.eIPriceItemKind != 0 && m_pTUp.nPriceItemCnt > 0)
		{
			pInfo = new Build_Limit_Info()
			{
				m_eType = EBuild_Limit_Info_Type.PRICE_ITEM,
				m_pUpgrade = m_pTUp,
                m_nNo = 2
			};

			listInfo.Add(pInfo);
		}

		// 부족한 자원
		for(int i = 0; i < 4; i++)
		{
			// Only the four resource costs above zero produce rows, each carrying its resource
			// index.
			if(m_pTUp.alPriceRes[i] > 0)
			{
				pInfo = new Build_Limit_Info()
				{
					m_eType = EBuild_Limit_Info_Type.PRICE,
					m_pUpgrade = m_pTUp,
                    m_nNo = i
				};

				listInfo.Add(pInfo);
			}
		}

		// 리스트 초기화
		int nIdx;
		int nLen = listInfo.Count;
		m_pUtil.Load_Prefab_List( nLen, m_sUI.sLimitInfo.rtflist, m_sUI.sLimitInfo.rtfPrefab );
		Vector3 vItemSize = m_pUtil.Set_List_Size(m_sUI.sLimitInfo.pScroll, m_sUI.sLimitInfo.rtflist, m_sUI.sLimitInfo.rtfPrefab, nLen, 2, 2, false, true);

		// Rows start at y=2 and move downward by subtracting the step, unlike the other lists,
		// which grow positively.
		Vector3 vPos = new Vector3(0, 2, 0);
		for(nIdx = 0; nIdx < nLen; nIdx++)
		{
			RectTransform rtfItem = m_sUI.sLimitInfo.rtflist.GetChild(nIdx).GetComponent<RectTransform>();
			rtfItem.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", nIdx).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;
			Build_LimitInfoList_Item pSlot = rtfItem.GetComponent<Build_LimitInfoList_Item>();
			pSlot.Set_Data( listInfo[ nIdx ] );

			vPos -= vItemSize;
		}
    }



	#region 건물 리스트

	/// @brief 건물 리스트 정보
	private void Load_BuildList()
	{
		int i;
		int nLen = m_pTool.m_apBuild.Length;
		m_listBuild.Clear();

		// 보여줄 건물 추가
		for (i = 0; i < nLen; i++)
		{
			if (m_pTool.m_apBuild[i].ePosition == m_ePos)
			{
				m_listBuild.Add(m_pTool.m_apBuild[i]);
			}
		}
		
		// 리스트 생성
		nLen = m_listBuild.Count;

        // 리스트 초기화
        m_pUtil.Load_Prefab_List( nLen, m_sUI.sBuildUI.rtflist, m_sUI.sBuildUI.rtfPrefab );
        // Step width comes from rtOneSize, and the content width is set to cover all items, e.g. 5
        // items of 200 make 1000.
        Vector3 vItemSize = new Vector3(m_sUI.sBuildUI.rtOneSize.rect.width, 0, 0);
        m_sUI.sBuildUI.rtflist.sizeDelta = new Vector2((vItemSize.x * nLen), m_sUI.sBuildUI.rtflist.sizeDelta.y);          // 스크롤 정보 재설정

		// The half-step offset centers each item within its slot.
		Vector3 vPos = new Vector3(vItemSize.x * 0.5f, 0, 0);

		for (i = 0; i < nLen; i++)
		{
			RectTransform rtfItem = m_sUI.sBuildUI.rtflist.GetChild(i).GetComponent<RectTransform>();
			rtfItem.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rtfItem.anchoredPosition = vPos;
			rtfItem.localScale = Vector3.one;

			// 건물 이름
			Text txtName = rtfItem.GetChild(0).GetChild(0).GetComponent<Text>();
			txtName.text = m_listBuild[i].strName;

			// 건물 최대 보유량
			int nLv = m_pUser.Get_PossessBuildLV(1);	// 본진 LV
			// The limit is read from the table row for the headquarters level and the column for
			// the building index; both must be within range.
			int nMax = m_pTool.m_apBuildLimitCnt[ nLv ].abyLimitCnt[m_listBuild[i].nIdx];

			// 건물 보유량
			int nPossess = m_pUser.Get_BuildIdxCnt(m_listBuild[i].nIdx);	// 보유중인 해당 건물수

            // 현재수 / 최대수 표시
            Text txtPossess = rtfItem.GetChild(1).GetChild(0).GetComponent<Text>();
			txtPossess.text = new System.Text.StringBuilder().AppendFormat("{0}/{1}", nPossess, nMax).ToString();

			vPos += vItemSize;
		}

        // The scroll event re-reads its size after the content width changes, so Get_MaxCnt
        // reflects the new list.
        m_sUI.sBuildUI.pScrollEvent.SizeReset();
    }

    private void Update()
    {
        // 선택한 건물
        if(m_sUI.sBuildUI.nSelectPos != m_sUI.sBuildUI.pScrollEvent.Get_NowIdx())
        {
            m_sUI.sBuildUI.nSelectPos = m_sUI.sBuildUI.pScrollEvent.Get_NowIdx();
            // Scrolling to a building other than the quest target ends the quest guidance.
            if(m_pQAction.m_nSubValue != m_listBuild[m_sUI.sBuildUI.nSelectPos].nIdx)
                m_pQAction.End();
            Set_UI();
        }

        // 제한량 확인 창 밑에 화살표
        if( m_sUI.sLimitInfo.pScroll.verticalNormalizedPosition < 0.1f )
		{
			// 끝까지 보이면 불필요
			m_sUI.sLimitInfo.imgArrow.gameObject.SetActive(false);
		}
		else
		{
			m_sUI.sLimitInfo.imgArrow.gameObject.SetActive(true);
		}

	}

	#endregion

	#endregion

	// ================================================================================================

	#region ==================== 이벤트

	/// @brief 위치 선택 : 건물 선택
	private void Select_Pos(int nIdx, bool bDirect)
    {
		int nMax = m_sUI.sBuildUI.pScrollEvent.Get_MaxCnt();
		// The index is clamped into 0..Get_MaxCnt before it is saved, so stored positions stay in
		// range.
		nIdx = nIdx < 0 ? 0 : nIdx;
		nIdx = nIdx > nMax ? nMax : nIdx;

		// 현재 선택된 건물의 스크롤 위치 저장
		PlayerPrefs.SetInt("BuildSelectPos_" + m_pTileInfo.m_ePos, nIdx);
		m_sUI.sBuildUI.pScrollEvent.Select_Pos(nIdx, bDirect);

		// For an animated move, nSelectPos updates later in Update when the scroll index changes.
		if(bDirect)
		{
			m_sUI.sBuildUI.nSelectPos = nIdx;
			Set_UI();
	
		}
    }
    public void Select_Pos(EBuildName eBuild)
    {
        int nMax = m_listBuild.Count;
        // Searches from the end and stops at the first match; if nothing matches, the selection is
        // left unchanged.
        for (int i = nMax - 1; i > -1; i--)
        {
            // 원하는 건물 찾기
            if (eBuild == (EBuildName)m_listBuild[i].nIdx)
            {
                m_sUI.sBuildUI.pScrollEvent.Select_Pos(i, true);
                m_sUI.sBuildUI.nSelectPos = i;
                Set_UI();
                break;
            }
        }
    }

    /// @brief 왼쪽으로 선택 : 양옆 버튼용
    public void LeftBtn()
	{
        // Arrow presses end the quest guidance even when the tutorial check then rejects the
        // click.
        m_pQAction.End();

		// 튜토리클 조건 확인
		if(m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_DOMESTIC, 2, true) == false)
		{
			return;
		}

		Select_Pos( m_sUI.sBuildUI.nSelectPos - 1, false );
	}

	/// @brief 오른쪽으로 슬롯위치 선택
	public void RightBtn()
	{
        m_pQAction.End();

		// 튜토리클 조건 확인
		if(m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_DOMESTIC, 3, true) == false)
		{
			return;
		}

		Select_Pos( m_sUI.sBuildUI.nSelectPos + 1, false );
    }

    /// @brief 캐쉬로 건물 짓기
    public void CashBuildBtn()
    {
		// 튜토리클 조건 확인
		if(m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_DOMESTIC, 4, true) == false)
		{
			return;
		}

		// Mode 0 pays with cash and mode 1 with resources; only a result code of 0 closes the
		// screen.
		m_pTileInfo.Set_Build(0, m_listBuild[m_sUI.sBuildUI.nSelectPos].nIdx, (int nCode) =>
		{
			if(nCode == 0)
			{
				CloseBtn();
			}
		} );
    }
    /// @brief 자원으로 건물 짓기
    public void BuildBtn()
    {
		// 튜토리클 조건 확인
		if(m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_DOMESTIC, 5, true) == false)
		{
			return;
		}

		m_pTileInfo.Set_Build(1, m_listBuild[m_sUI.sBuildUI.nSelectPos].nIdx, (int nCode) =>
		{
			if(nCode == 0)
			{
				CloseBtn();
			}
		} );
	}
    
	/// @brief 캐쉬아이템 리스트 보기
	public void View_CashITemList()
	{
		// 튜토리클 조건 확인
		if(m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_DOMESTIC, 6, true) == false)
		{
			return;
		}

		m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
	}

    #endregion
}
