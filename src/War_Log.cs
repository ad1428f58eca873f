/*
 * Shows the war log both as the latest line in a text field and as a full scroll list built from
 * pooled item prefabs. FixedUpdate rebuilds both whenever the war's log count changes. The panel
 * position (one of three layouts) and alpha are stored in PlayerPrefs and restored by Set_Active,
 * and both alpha sliders share the range 50/255 to 230/255.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class War_Log_Data : MgrClass {

	public string m_strLog;

	public War_Log_Data(string strLog) {
		m_strLog = strLog;
	}
}

public class War_Log : Mgr {

	[SerializeField]
	private SUI m_sUI;

	private War_Log_Data m_pLastLog;
	private int m_nLogCnt;

	private int m_nLogPoolCnt;

	[System.Serializable]
	private struct SLastLogUI {
		public Text txtLog;
		public Slider sliAlpha;
	};

	[System.Serializable]
	private struct SListUI {
		public Slider sliAlpha;
		public ScrollRect pScroll;
		public RectTransform rtfList;
		public RectTransform rtfPrefab;
	};

	[System.Serializable]
	private struct SUI {
		public GameObject[] aobjActive;
		public Image[] aimgAlpha;
		public SLastLogUI sLast;
		public SListUI sList;
	}

	#region PUBLIC
	public void Set_Active() {
		// 슬라이더 UI 세팅 값 넣어주기
		float fStartAlpha = 50.0f / 255.0f;
		float fEndAlpha = 230.0f / 255.0f;
		m_sUI.sList.sliAlpha.minValue = fStartAlpha;
		m_sUI.sLast.sliAlpha.minValue = fStartAlpha;
		m_sUI.sList.sliAlpha.maxValue = fEndAlpha;
		m_sUI.sLast.sliAlpha.maxValue = fEndAlpha;

		Set_LogPos(PlayerPrefs.GetInt("WarLogPos", 0));
		Set_Alpha(PlayerPrefs.GetFloat("WarLogAlpha", 180.0f / 255.0f));
		Set_LogUI();

		Create_ObjectPool();
	}

	public void Create_ObjectPool() {
		// The pool is sized to the war's turn data count; Set_LogUI loads more items when the log
		// grows beyond it.
		m_nLogPoolCnt = m_pMgr.m_pWar.m_nTurnDataCnt;
		m_pUtil.Load_Prefab_List(m_nLogPoolCnt, m_sUI.sList.rtfList, m_sUI.sList.rtfPrefab);
	}

    private void FixedUpdate()
    {
        if(m_nLogCnt != m_pWar.m_listLog.Count) { Set_LogUI(); }
    }
    #endregion
		
	#region PRIVATE
	private void Set_LogUI() {
		m_nLogCnt = m_pWar.m_listLog.Count;
		if(1 > m_nLogCnt) {
			m_pLastLog = null;
			m_sUI.sLast.txtLog.text = string.Empty;
			Set_CleanLogUI();
		} else {
			m_pLastLog = m_pWar.m_listLog[m_nLogCnt - 1];
			m_sUI.sLast.txtLog.text = m_pLastLog.m_strLog;
		}

		// pooling
		if(m_nLogCnt > m_nLogPoolCnt) {
			m_pUtil.Load_Prefab_List(m_nLogCnt, m_sUI.sList.rtfList, m_sUI.sList.rtfPrefab);
		}

		// set list Data, position
		int i;
		RectTransform rtf;
		float fYPos = 0.0f;
		// Items are stacked top-down, each placed below the sum of the heights returned by the
		// items before it.
		for(i = 0; i < m_nLogCnt; ++i) { 
			rtf = m_sUI.sList.rtfList.GetChild(i).GetComponent<RectTransform>();
			rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rtf.anchoredPosition = new Vector2(0.0f, -fYPos);

			WarLog_ListItem pItem = rtf.GetComponent<WarLog_ListItem>();
			fYPos += pItem.Set_Data(m_pWar.m_listLog[i].m_strLog);
		}

		// update end
		float fMGapY = fYPos - m_sUI.sList.rtfList.sizeDelta.y;
		rtf = m_sUI.sList.pScroll.GetComponent<RectTransform>();
		// Follows new entries only when the view is already at the bottom: with content 500,
		// viewport 200 and scroll 300, 300+200 >= 500, so growth to 540 shifts the list by 40.
		if(m_sUI.sList.rtfList.anchoredPosition.y + rtf.rect.height >= m_sUI.sList.rtfList.sizeDelta.y) {
			m_sUI.sList.rtfList.anchoredPosition += new Vector2(0.0f, fMGapY);
		}
		m_sUI.sList.rtfList.sizeDelta = new Vector2(rtf.rect.width, fYPos);
	}

	//--------------------------------------------------
	public void Set_CleanLogUI() {
		// set list Data
		int i;
		RectTransform rtf;
		float fYPos = 0.0f;
		for(i = 0; i < m_sUI.sList.rtfList.childCount; ++i) { 
			rtf = m_sUI.sList.rtfList.GetChild(i).GetComponent<RectTransform>();

			WarLog_ListItem pItem = rtf.GetComponent<WarLog_ListItem>();
			fYPos += pItem.Set_Data(string.Empty);
		}
	}

	//--------------------------------------------------
	private void Set_Alpha(float fAlpha) {
		PlayerPrefs.SetFloat("WarLogAlpha", fAlpha);
		m_sUI.sLast.sliAlpha.value = m_sUI.sList.sliAlpha.value = fAlpha;

		for(int i = m_sUI.aimgAlpha.Length - 1; 0 <= i; --i) {
			m_sUI.aimgAlpha[i].color = new Color(m_sUI.aimgAlpha[i].color.r, m_sUI.aimgAlpha[i].color.g, m_sUI.aimgAlpha[i].color.b, fAlpha);
		}
	}

	//--------------------------------------------------
	public void Set_LogPos(int nPos) {
		// The sound plays only when the value actually changes, so restoring the saved value at
		// startup stays silent.
		if(PlayerPrefs.GetInt("WarLogPos", 0) != nPos) { m_pSnd.PlayEffSound(1); }
		PlayerPrefs.SetInt("WarLogPos", nPos);
		for(int i = 0; i < 3; ++i) {
			// Shows only the layout matching nPos; a value outside 0 to 2 hides all three.
			m_sUI.aobjActive[i].SetActive(i == nPos);
		}
	}

	/// <summary>
	/// Driven by the list slider; Set_Alpha copies the value to both sliders so they stay in sync.
	/// </summary>
	public void OnValueChanged_Log3() {
		this.Set_Alpha(m_sUI.sList.sliAlpha.value);
	}

	public void OnValueChanged_Log1() {
		this.Set_Alpha(m_sUI.sLast.sliAlpha.value);
	}
	#endregion
}
