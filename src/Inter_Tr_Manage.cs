/*
 * Shows the user's treasures in tabs by treasure flag, sorted by a chosen key, with no tutorial
 * handling. Set_Active, BackCall and UI_Reset rebuild per-flag buckets and redraw through
 * ViewListBtn, which selects the tab and calls Set_UI. Set_UI in turn calls Set_List to sort and
 * lay out the current bucket. The sort key and direction are stored in PlayerPrefs under the same
 * keys as Inter_Tr_LvUp, so changing them here also changes that screen.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Tr_Manage : Mgr, IInterEvent
{
	[System.Serializable]
	private struct SBtnInfo
	{
		public Image		imgBG;
		public Text			txtLabel;
		public Image		imgMark;
		public Text			txtCnt;
	};

	[SerializeField] UITItle			m_pTitle;
	[SerializeField] SBtnInfo[]			m_asBtnList;
	[SerializeField] ScrollRect			m_pScroll;
	[SerializeField] RectTransform		m_rtfList;
	[SerializeField] RectTransform		m_rtfPrefab;
	[SerializeField] Sprite[]			m_aspBtnMark;
	[SerializeField] Transform			m_tfSortBtnList;
	[SerializeField] Sprite[]			m_aspBtnBg;

	ETrFlag								m_eFlag;
	List<Treasure>[]					m_alistItem;

	ESortMode							m_eSort;
	int									m_nOrder;
	ESortMode[]							m_aeSort = new ESortMode[]
											{ ESortMode.GRADE, ESortMode.LEVEL, ESortMode.STRENGTH, ESortMode.LEADERSHIP, ESortMode.INTELLECT };

	public void Set_Active()
	{
		if (m_alistItem == null)
		{
			// Creates five buckets, one per ETrFlag value, indexed by (int)eFlag.
			m_alistItem = new List<Treasure>[5];
			for (int i = 0; i < m_alistItem.Length; ++i)
				m_alistItem[i] = new List<Treasure>();
		}

		m_eFlag = ETrFlag.WEAPON;
		m_nOrder = PlayerPrefs.GetInt("TrMngSort_Order", 0);
		m_eSort = (ESortMode)PlayerPrefs.GetInt("TrMngSort", 2);

		Set_List_Data();

		gameObject.SetActive(true);
	}

	public void BackCall()
	{
		Set_List_Data();
		gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
		Set_List_Data();
	}

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	void Set_List_Data()
	{
		for (int i = 0; i < m_alistItem.Length; ++i)
			m_alistItem[i].Clear();

		// The buckets are cleared first so each rebuild starts empty. The reverse walk fills each
		// bucket in the opposite of the user list's order, before sorting.
		for (int i = m_pUser.m_listTr.Count - 1; i > -1; --i)
			m_alistItem[(int)m_pUser.m_listTr[i].m_pTTr.eFlag].Add(m_pUser.m_listTr[i]);

		ViewListBtn((int)m_eFlag);
	}

	void Set_UI()
	{
		m_pTitle.Set_Title(m_pStr.Get_InterMsg(176));
		
		int i = 1;
		int count = 5;
		int buttonNum = 0;

		// Buttons 0..3 stand for flags 1..4. The selected one takes sprite index 1 and the others
		// index 0.
		while (i < count)
		{
			m_asBtnList[buttonNum].imgBG.sprite = m_aspBtnBg[i == (int)m_eFlag ? 1 : 0];
			m_asBtnList[buttonNum].imgMark.sprite = m_aspBtnMark[i == (int)m_eFlag ? 1 : 0];

			m_asBtnList[buttonNum].txtCnt.text = new StringBuilder().Append(m_alistItem[i].Count).ToString();
			m_asBtnList[buttonNum].txtLabel.text = m_pStr.Get_TrFalgName((ETrFlag)i);

			++i;
			++buttonNum;
		}

		// 리스트 세팅
		Set_List();
	}

	void Set_List()
	{
		List<Treasure> listItem = m_alistItem[(int)m_eFlag];
		TrListSort.ListSort(listItem, m_eSort, m_nOrder);
		Set_SortBtnUI();

		int i;
		int count = listItem.Count;

		// 리스트 생성
		m_pUtil.Load_Prefab_List(count, m_rtfList, m_rtfPrefab);

		// 리스트 전체 크기 설정
		Vector3 v3Size = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, count, 9, 9, false, true);

		// Items start 9 units in, matching the 9s passed to Set_List_Size, and advance by the size
		// it returns.
		Vector3 v3Pos = new Vector3(9f, 0f, 0f);
		for (i = 0; i < count; ++i)
		{
			RectTransform rPos = m_rtfList.GetChild(i).GetComponent<RectTransform>();
			rPos.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rPos.anchoredPosition = v3Pos;
			rPos.localScale = Vector3.one;

			rPos.GetComponent<Tr_Manage_List_Item>().Set_Data(listItem[i]);

			v3Pos += v3Size;
		}

		// Scroll is reset to the left end after every re-sort or tab change.
		m_pScroll.horizontalNormalizedPosition = 0f;
	}

	void Set_SortBtnUI()
	{
		for (int i = m_tfSortBtnList.childCount - 1; i > -1; --i)
		{
			Image btnImg = m_tfSortBtnList.GetChild(i).GetComponent<Image>();
			CustomText text = m_tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();

			if (m_eSort == m_aeSort[i])
			{
				btnImg.material = null;
				text.text = new StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_GenSortLabel(m_aeSort[i]), m_pStr.Get_OrderString(m_nOrder)).ToString();
			}
			else
			{
				btnImg.material = m_pRes.m_matGray;
				text.text = m_pStr.Get_GenSortLabel((ESortMode)i);
			}
		}
	}

	public void SortBtn(int nPos)
	{
		// Pressing the same key again flips the direction between 0 and 1, and this must be
		// checked before m_eSort is replaced.
		if (m_eSort == (ESortMode)nPos)
			m_nOrder = 1 - m_nOrder;

		m_pSnd.PlayEffSound(1);
		PlayerPrefs.SetInt("TrMngSort_Order", m_nOrder);

		m_eSort = (ESortMode)nPos;
		PlayerPrefs.SetInt("TrMngSort", nPos);

		Set_List();
	}

	public void ViewListBtn(int nGrade)
	{
		// Sound plays only on a real tab change, but the list is redrawn either way.
		if ((int)m_eFlag != nGrade)
			m_pSnd.PlayEffSound(1);

		m_eFlag = (ETrFlag)nGrade;
		Set_UI();
	}
}
