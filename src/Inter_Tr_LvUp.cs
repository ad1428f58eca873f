/*
 * Lists the user's treasures in tabs by treasure flag, sorted by a key and direction the user
 * chooses. Set_Active, BackCall and UI_Reset rebuild per-flag buckets, then ViewListBtn draws the
 * tab buttons and Set_List sorts and lays out the current bucket. The sort key and direction are
 * kept in PlayerPrefs under the same keys Inter_Tr_Manage uses, so both screens share them. While
 * the tutorial runs, tutorial steps are checked on open, on close and on tab clicks, and one
 * specific treasure is moved to the front of the list.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Tr_LvUp : Mgr, IInterEvent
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
	[SerializeField] CustomText			m_ptxtInfo;
	[SerializeField] SBtnInfo[]			m_asBtnList;
	[SerializeField] ScrollRect			m_pScroll;

	[SerializeField] Sprite[]			m_aspBtnMark;

	[SerializeField] RectTransform		m_rtfList;
	[SerializeField] RectTransform		m_rtfPrefab;
	[SerializeField] Transform			m_tfSortBtnList;
	[SerializeField] Sprite[]			m_aspBtnBg;
	[SerializeField] GameObject			m_objTutoEff;

	ETrFlag								m_eFlag;
	/// <summary>
	/// Holds one bucket per ETrFlag value, indexed by (int)eFlag, so flags must fall in 0..4.
	/// </summary>
	List<Treasure>[]					m_alistItem;

	ESortMode							m_eSort;
	int									m_nOrder;
	/// <summary>
	/// Maps a sort button's child index to its sort mode, and is used to find the active button.
	/// </summary>
	ESortMode[]							m_aeSort = new ESortMode[]
											{ ESortMode.GRADE, ESortMode.LEVEL, ESortMode.STRENGTH, ESortMode.LEADERSHIP, ESortMode.INTELLECT };

	public void Set_Active()
	{
		if (m_alistItem == null)
		{
			m_alistItem = new List<Treasure>[5];
			for (int i = 0; i < m_alistItem.Length; ++i)
				m_alistItem[i] = new List<Treasure>();
		}

		m_eFlag = ETrFlag.WEAPON;
		m_nOrder = PlayerPrefs.GetInt("TrMngSort_Order", 0);
		m_eSort = (ESortMode)PlayerPrefs.GetInt("TrMngSort", 2);

		Set_List_Data();

		m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, 0, false);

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
		// If the tutorial check for step 1 fails, the screen stays open.
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, 1, true))
			return;

		m_pInter.Back_StateChange();
	}

	void Set_List_Data()
	{
		for (int i = 0; i < m_alistItem.Length; ++i)
			m_alistItem[i].Clear();

		// The buckets are cleared first so repeated calls don't duplicate entries. Walking the
		// user list backwards leaves each bucket in the reverse of its source order before
		// sorting.
		for (int i = m_pUser.m_listTr.Count - 1; i > -1; --i)
			m_alistItem[(int)m_pUser.m_listTr[i].m_pTTr.eFlag].Add(m_pUser.m_listTr[i]);

		// Redraws through ViewListBtn with the current flag, which also re-runs its tutorial
		// check.
		ViewListBtn((int)m_eFlag);
	}

	void Set_UI()
	{
		m_pTitle.Set_Title(m_pStr.Get_InterMsg(182));
		m_ptxtInfo.text = m_pStr.Get_InterMsg(183);
		
		int i = 1;
		int count = 5;
		int buttonNum = 0;

		// Tab buttons 0..3 show flags 1..4, and flag 0 has no button. The selected tab gets index
		// 1 of both sprite arrays.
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

		// 튜토리얼 이펙트
		Treasure pTr = m_pUser.Search_Tr(1, 0);
		// The effect shows only during the tutorial, and only when treasure (1, 0) exists and
		// belongs to the open tab.
		m_objTutoEff.SetActive(pTr != null && m_pUser.m_pTuto.m_bISTuto && pTr.m_pTTr.eFlag == m_eFlag);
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
		Vector3 v3Size = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, count, 10, 10, false, true);
		Vector3 v3Pos = new Vector3(5f, 0f, 0f);
		// 튜토리얼
		if (m_pUser.m_pTuto.m_bISTuto)
		{
			Treasure pTrWeapon = m_pUser.Search_Tr(1, 0);
			if (pTrWeapon == null)
				pTrWeapon = m_pUser.Search_Tr(1, 1);

			// index counts laid-out children separately from i, so the tutorial treasure fills
			// child 0 while its name keeps its own sorted index.
			int index = 0;
			for (i = 0; i < count; ++i)
			{
				if (pTrWeapon != listItem[i])
					continue;

				RectTransform rPos = m_rtfList.GetChild(index).GetComponent<RectTransform>();
				rPos.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
				rPos.anchoredPosition = v3Pos;
				rPos.localScale = Vector3.one;

				rPos.GetComponent<Tr_Manage_List_Item>().Set_Data(listItem[i]);

				++index;
				v3Pos += v3Size;
			}

			// This second pass places every other treasure after it, in sorted order.
			for (i = 0; i < count; ++i)
			{
				if (pTrWeapon == listItem[i])
					continue;

				RectTransform rPos = m_rtfList.GetChild(index).GetComponent<RectTransform>();
				rPos.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
				rPos.anchoredPosition = v3Pos;
				rPos.localScale = Vector3.one;

				rPos.GetComponent<Tr_Manage_List_Item>().Set_Data(listItem[i]);

				++index;
				v3Pos += v3Size;
			}
		}
		else
		{
			for (i = 0; i < count; ++i)
			{
				RectTransform rPos = m_rtfList.GetChild(i).GetComponent<RectTransform>();
				rPos.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
				rPos.anchoredPosition = v3Pos;
				rPos.localScale = Vector3.one;

				rPos.GetComponent<Tr_Manage_List_Item>().Set_Data(listItem[i]);

				v3Pos += v3Size;
			}
		}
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
		// Pressing the active sort button flips the direction between 0 and 1, while choosing a
		// new key keeps the previous direction. The comparison must run before m_eSort is
		// overwritten.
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
		// Each tab click is checked as tutorial step 5 + flag, so flag 1 is step 6. A false result
		// ignores the click.
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TR_LVUP, 5 + nGrade, true))
			return;

		if ((int)m_eFlag != nGrade)
			m_pSnd.PlayEffSound(1);

		m_eFlag = (ETrFlag)nGrade;
		Set_UI();
	}
}
