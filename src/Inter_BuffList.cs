/*
 * Shows a fixed row of ten buff entries, numbered 3 to 12, with one list item per number.
 * Set_Active sets the title and builds the list. BackCall and UI_Reset only rebuild the list, so
 * the title keeps the text from the last Set_Active. Go_CashItemList switches the interface to the
 * cash item list state.
 */
using UnityEngine;
using UnityEngine.UI;

/* ************************************************************************************************
 * @file	Inter_BuffList.cs
 **************************************************************************************************/
public class Inter_BuffList : Mgr, IInterEvent
{
	// ================================================================================================

	#region ==================== 참조

	[SerializeField] UITItle m_pTitle;						// Title
	[SerializeField] ScrollRect m_pScroll;					// ScrollRect
	[SerializeField] RectTransform m_rtfList;				// List 컨텐츠
	[SerializeField] RectTransform m_rtfPrefab;				// ListPrefab

	#endregion


	// ================================================================================================

	#region ==================== 이벤트

	/// @brief 활성화
	public void Set_Active()
    {
		Set_UI();
        Set_List();
		gameObject.SetActive(true);
	}

    /// @brief 되돌아오기
    public void BackCall()
    {
        Set_List();
        gameObject.SetActive(true);
    }

    /// @brief UI_재설정
    public void UI_Reset()
    {
        Set_List();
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
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(141));									// 버프 목록
    }

    /// @brief List 보여주기
    private void Set_List()
    {
        // Each number goes to one item's Set_Data in order, so item 0 gets 3 and item 9 gets 12.
        int[] anNo = new int[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

        int nIdx;
        int nLen = anNo.Length;
        m_pUtil.Load_Prefab_List(nLen, m_rtfList, m_rtfPrefab);
        Vector3 vItemSize = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nLen, 10, 10, false, true);
        Vector3 vPos = new Vector3(5, 0, 0);

        // 스크롤사용 못할때
        if (m_pScroll.enabled == false)
        {
            // With scrolling off, the list width is split into nLen equal slots, and each item is
            // centred in its own slot.
            vItemSize = new Vector3(m_rtfList.rect.width / nLen, 0, 0);
            // width minus slot times nLen is about zero, so the start is half the spare room in a
            // slot. For example, width 1000 and prefab width 80 give a slot of 100 and a first x
            // of 10, followed by 110, 210 and so on.
            vPos = new Vector3(m_rtfList.rect.width - (vItemSize.x * nLen) + ((vItemSize.x - m_rtfPrefab.sizeDelta.x) * 0.5f), 0, 0);
        }

        for (nIdx = 0; nIdx < nLen; nIdx++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(nIdx).GetComponent<RectTransform>();
            rtfTemp.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", nIdx).ToString();
            rtfTemp.anchoredPosition = vPos;
            rtfTemp.localScale = Vector3.one;
            rtfTemp.GetComponent<BuffList_Item>().Set_Data(anNo[nIdx]);

            vPos += vItemSize;
        }
    }

    /// @brief 캐쉬아이템리스트로 이동
    public void Go_CashItemList()
    {
        m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
    }

    #endregion
}
