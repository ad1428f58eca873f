using UnityEngine;

/* ************************************************************************************************
 * @file	Inter_City_Info.cs
 **************************************************************************************************/
/// <summary>
/// City information screen, opened from the headquarters' building menu (BuildBtnMenu CITY_INFO).
/// Corps_Link refreshes it (UI_Reset) while it is open and a corps comes home.
/// </summary>
public class Inter_City_Info : Mgr, IInterEvent
{
	// ================================================================================================

	#region ==================== 참조

	[SerializeField] UITItle m_pTitle;						// Title
	[SerializeField] RectTransform m_rtfList;				// 출전 중인 부대 (Corps_Link)
	[SerializeField] RectTransform m_rtfPrefab;				// Corps_Link 프리팹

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
		// The title is the label of the menu button that opens the screen.
		m_pTitle.Set_Title(m_pStr.Get_InterMsg(129));

		// One Corps_Link row per corps out of the castle; a row whose corps comes home asks for
		// this list again (Corps_Link.Set_UI).
		System.Collections.Generic.List<CorpsData> listOut = new System.Collections.Generic.List<CorpsData>();
		foreach (CorpsData pCorps in m_pUser.m_apCorps)
		{
			if (pCorps.m_eState != ECorpsState.NONE && pCorps.m_eState != ECorpsState.IDLE && pCorps.m_eState != ECorpsState.DEF)
				listOut.Add(pCorps);
		}
		m_pUtil.Load_Prefab_List(listOut.Count, m_rtfList, m_rtfPrefab);
		for (int i = 0; i < listOut.Count; ++i)
			m_rtfList.GetChild(i).GetComponent<Corps_Link>().Set_Corps(listOut[i]);
	}

	#endregion
}
