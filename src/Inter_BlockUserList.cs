/*
 * Shows the user's list of blocked members inside a scroll view. Every entry point (Set_Active,
 * BackCall, UI_Reset) rebuilds the whole list through Set_UI, and the first two then make the
 * object visible. CloseBtn returns control through m_pInter.Back_StateChange without changing the
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

/* ************************************************************************************************
 * @file	Inter_BlockUserList.cs
 **************************************************************************************************/
public class Inter_BlockUserList : Mgr, IInterEvent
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
        m_pTitle.Set_Title(m_pStr.Get_InterMsg(212));                   // 차단한 길드원 목록

        int nIdx;
        int nLen = m_pUser.m_listBlockUser.Count;
        // The loop below reads children 0 to nLen - 1 of m_rtfList by index, so it relies on this
        // call leaving at least nLen children under the list; with no blocked users the loop does
        // nothing.
        m_pUtil.Load_Prefab_List(nLen, m_rtfList, m_rtfPrefab);
        // The returned vector is the step between items: item n is placed at (9, 0, 0) plus n
        // times this step.
        Vector3 vItemSize = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nLen, 9, 9, false, true);
        Vector3 vPos = new Vector3(9, 0, 0);
        for (nIdx = 0; nIdx < nLen; nIdx++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(nIdx).GetComponent<RectTransform>();
            rtfTemp.name = new System.Text.StringBuilder(string.Empty).AppendFormat("Item_{0}", nIdx).ToString();
            rtfTemp.anchoredPosition = vPos;
            rtfTemp.localScale = Vector3.one;
            // Child index and list index are the same, so child n always displays
            // m_listBlockUser[n].
            rtfTemp.GetComponent<BlockUserList_Item>().Set_Data(m_pUser.m_listBlockUser[nIdx]);

            vPos += vItemSize;
        }
    }

    #endregion
}
