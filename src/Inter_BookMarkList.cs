/*
 * Shows the bookmark list filtered by a row of tab buttons: tab 0 shows every bookmark, and tab n
 * shows only bookmarks whose grade is n - 1. Set_ListBtn stores the tab in m_nBtnPos, repaints the
 * tab buttons and rebuilds the list. Set_Active resets the tab to 0, UI_Reset rebuilds with the
 * stored tab, and BackCall refreshes only the title, so the list stays as it was last built.
 */
using UnityEngine;
using UnityEngine.UI;

/* ************************************************************************************************
 * @file	Inter_BookMarkList.cs
 **************************************************************************************************/
public class Inter_BookMarkList : Mgr, IInterEvent
{
	// ================================================================================================

	#region ==================== 데이타

	#region struct

	[System.Serializable] struct SBtnInfo
	{
		public Image imgBg;									// 버튼 배경
		public Text txtLabel;								// 버튼 설명
	}

	[System.Serializable] struct SUI
	{
		public UITItle pTitle;								// 타이틀
		public SBtnInfo[] asBtnList;						// 버튼 정보
	}

	#endregion


	#region Link

	[SerializeField] ScrollRect m_pScroll;					// 스크롤
	[SerializeField] RectTransform m_rtfList;				// 리스트
	[SerializeField] RectTransform m_rtfPrefab;				// 프리팹
	[SerializeField] Sprite[] m_aspBtnBg;					// 버튼 이미지
	[SerializeField] SUI m_sUI;								// UI

	#endregion

    /// <summary>
    /// Selected tab: 0 means all grades, and any other value n filters on grade n - 1. It is kept
    /// between calls so that UI_Reset can rebuild the same filter.
    /// </summary>
    private int m_nBtnPos = 0;							// 클릭한 버튼위치
    #endregion


    // ================================================================================================

    #region ==================== 이벤트

    /// @brief 활성화
    public void Set_Active()
    {
		Set_UI();
        Set_ListBtn(0);
		gameObject.SetActive(true);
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
        Set_ListBtn(m_nBtnPos);
    }

    /// @brief 닫기
    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    #endregion


    // ================================================================================================

    #region ==================== 정보

    /// @brief UI 정보
    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(203));									// 즐겨찾기 목록
    }
    /// @brief 버튼 UI 정보
    private void Set_BtnUI()
    {
        //배경
        for(int i = m_sUI.asBtnList.Length - 1; i > -1; i--)
        {
            // Sprite 1 marks the selected tab and sprite 0 marks the rest. The label uses the same
            // i - 1 grade offset as the filter in Set_List.
            m_sUI.asBtnList[i].imgBg.sprite = m_aspBtnBg[i == m_nBtnPos ? 1 : 0];
            m_sUI.asBtnList[i].txtLabel.text = m_pStr.Get_FriendshipGradeName((EFriendshipGrade)(i - 1));
        }

    }
    /// @brief List 정보
    private void Set_List()
    {
        // 원하는 등급만 리스트에 넣는다
        System.Collections.Generic.List<int> listNo = new System.Collections.Generic.List<int>();
        int nIdx;
        int nLen = m_pUser.m_listBookMark.Count;
        if(m_nBtnPos == 0)
        {
            // 전체
            for(nIdx = 0; nIdx < nLen; nIdx++)
            {
                listNo.Add(nIdx);
            }
        }
        else
        {
            // Example: m_nBtnPos 2 filters on grade 1, so for bookmarks with grades 1, 0, 1,
            // listNo becomes {0, 2}.
            EFriendshipGrade eGrade = (EFriendshipGrade) (m_nBtnPos - 1);
            for(nIdx = 0; nIdx < nLen; nIdx++)
            {
                if( m_pUser.m_listBookMark[nIdx].m_eGrade == eGrade)
                {
                    listNo.Add(nIdx);
                }
            }
        }

        // From here nLen counts the filtered entries, not all bookmarks. listNo maps each row back
        // to its index in m_listBookMark, so in the example above row 1 shows bookmark 2.
        nLen = listNo.Count;
        // 리스트 생성
        m_pUtil.Load_Prefab_List(nLen, m_rtfList, m_rtfPrefab);
        Vector3 vItemSize = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nLen, 10, 10, false, true);
        Vector3 vPos = new Vector3(5, 0, 0);
        for(nIdx = 0; nIdx < nLen; nIdx++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(nIdx).GetComponent<RectTransform>();
            rtfTemp.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", nIdx).ToString();
            rtfTemp.anchoredPosition = vPos;
            rtfTemp.localScale = Vector3.one;
            rtfTemp.GetComponent<BookMarkList_Item>().Set_Data(m_pUser.m_listBookMark[listNo[nIdx]]);

            vPos += vItemSize;
        }
    }

    /// @brief List 버튼
    public void Set_ListBtn(int nPos)
    {
        // The tab must be stored before both calls, because Set_BtnUI and Set_List each read
        // m_nBtnPos.
        m_nBtnPos = nPos;
        Set_BtnUI();
        Set_List();
    }

    #endregion

}
