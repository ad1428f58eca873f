using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/* ************************************************************************************************
 * @file	Inter_BuildStudyList.cs
 **************************************************************************************************/
public class Inter_BuildStudyList : Mgr, IInterEvent
{
	// ================================================================================================

	#region ==================== 데이타

	#region struct

	[System.Serializable] struct SBtnUI
	{
		public Image imgBG;
		public Text txtLabel;
	}
	#endregion

	#region 링크

	[SerializeField] UITItle m_pTitle;						// Title
	[SerializeField] SBtnUI[] m_asTab;						// Tab
	[SerializeField] Sprite[] m_aspBtnBg;					// 버튼갱신

	[SerializeField] Image[] m_aimgBtn;						// 벌목 or 채굴 선택 버튼 이미지
	[SerializeField] Transform m_tfStudyList;				// 연구 list (스크롤 View)

	#endregion

	// 기본
	int m_nListPos;											// 연구리스트 UI 정보

    // 연구 리스트 제한을 알기 위해
    Build_Info m_pBuild;									// 건물
	EStudyKind m_eStudyKind;								// 변경된 연구리스트 종류


	#endregion


	// ================================================================================================

	#region ==================== 이벤트

	/// @brief 활성화
	public void Set_Active() { }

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
		// 튜토
		if( m_pUser.m_pTuto.Click_Check(ETuto_Check.STUDY, 1, true) == false)
		{
			return;
		}

		// 원래와 리스트중 하나가 바뀌었으면
		if( (int)m_eStudyKind != m_nListPos + 2 )
		{
			// Stopping the pending load skips its own Start_Connect(false), so the connect
			// indicator is turned off here instead.
			StopCoroutine("Start_Load_Study");
            m_pMsg.Start_Connect(false);
		}
		m_pInter.Back_StateChange();
    }

	/// @brief 건물 연구주제 확인 (건물 세팅)
	public void Set_Build(Build_Info pBuild)
	{
		m_pBuild = pBuild;
		m_eStudyKind = EStudyKind.NONE;
		// m_nTempValue is a one-shot hint: 3 opens the second tab, anything else opens the first,
		// and it is cleared right after.
		View_StudyList( m_pQAction.m_nTempValue == 3 ? 1 : 0 );	// 목장 0, 광산 1
		m_pQAction.m_nTempValue = 0;

        gameObject.SetActive(true);
	}

    /// @brief 갱신 UI
    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(151));										// 건물 연구 주제

		// 벌목, 채굴 탭
		for(int i = 0; i < 2; i++)
		{
			// The selected tab gets sprite 1 and is raised 5 units; the other tab drops back to 0.
			m_asTab[i].imgBG.sprite = m_aspBtnBg[m_nListPos == i ? 1 : 0];
			m_asTab[i].imgBG.rectTransform.anchoredPosition = new Vector2(m_asTab[i].imgBG.rectTransform.anchoredPosition.x , m_nListPos == i ? 5.0f : 0.0f);
			m_asTab[i].txtLabel.text = m_pStr.Get_InterMsg(31 + i);		// 벌목, 채굴
		}

		// 목장, 목재, 광석 ...
		if( (int)m_eStudyKind != m_nListPos + 2 )
		{
			// Resources에서 Prefab을 불러와서 Instantiate()
			StartCoroutine("Start_Load_Study");
		}
		else
		{
			// ScrollView로 만들어둔 오브젝트에 List를 채워준다.
			Transform tfIconList = m_tfStudyList.GetChild(0).GetChild(2);
           	// The current prefab already matches the tab, so only the item data is refreshed, with
           	// no reload.
           	for(int j = tfIconList.childCount - 1; j > -1; j--)
			{
                Study_List_Item pIcon = tfIconList.GetChild(j).GetComponent<Study_List_Item>();
                pIcon.Set_Data(m_pBuild, m_eStudyKind, j);
			}
		}
    }
	/// @brief 연구 주제 리스트 변경
	public void View_StudyList(int nPos)
	{
		// 튜토
		if( m_pUser.m_pTuto.Click_Check(ETuto_Check.STUDY, 2 + nPos, true) == false)
		{
			// A rejected tutorial click leaves m_nListPos and the UI unchanged.
			return;
		}

		m_nListPos = nPos;
		Set_UI();
	}

	/// @brief [코루틴] 연구리스트 생성
	IEnumerator Start_Load_Study()
	{
		EStudyKind eStudyKind = (EStudyKind)(m_nListPos + 2);	// FARM, WOOD, ORE
		if(m_eStudyKind != eStudyKind)
		{
			m_pMsg.Start_Connect(true);
			
			// Resources에서 Prefab을 불러와서 Instantiate()
			ResourceRequest request = Resources.LoadAsync("UI/Inter/Prefabs/Study_"+ (int)eStudyKind);
			// Polls once per frame until the asynchronous load finishes; the coroutine never times
			// out.
			while(!(request.isDone))										// Load가 끝날때 까지 대기
			{
				yield return 0;
			}

			// 리스트 기존 정보 지우기
			if(m_tfStudyList.childCount > 0)
			{
				// Old content is destroyed only after the new asset has loaded, so the previous
				// list stays visible while loading.
				for(int i = m_tfStudyList.childCount-1; i > -1; i--)
				{
					Destroy(m_tfStudyList.GetChild(i).gameObject);
				}
			}

			// Instantiate로 생성하고
			GameObject objTemp = m_pUtil.Instantiate_Prefab(m_tfStudyList, request.asset ) as GameObject;
			// Child index 2 in the loaded prefab is assumed to hold the icon list; the same path
			// is used in Set_UI.
			objTemp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;		// 중앙 이동

			// ScrollRect > Content로 설정
			m_tfStudyList.GetComponent<ScrollRect>().content = objTemp.GetComponent<RectTransform>();

			// ScrollView로 만들어둔 오브젝트에 List를 채워준다.
			Transform tfIconList = objTemp.transform.GetChild(2);
            for(int j = tfIconList.childCount - 1; j > -1; j--)
			{
                Study_List_Item pIcon = tfIconList.GetChild(j).GetComponent<Study_List_Item>();
                pIcon.Set_Data(m_pBuild, eStudyKind, j);
			}


			// m_eStudyKind changes only after a full load, which is what the mismatch checks in
			// Set_UI and CloseBtn rely on.
			m_eStudyKind = eStudyKind;
			m_pMsg.Start_Connect(false);
		}
	}

    #endregion
}
