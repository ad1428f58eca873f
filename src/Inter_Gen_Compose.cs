/*
 * Runs the general composition screen: the player picks owned, idle generals from a sorted
 * scrolling grid, up to four are held as the selection, and a compose request sends them to the
 * server. A successful reply inserts the resulting general, removes the consumed ones, updates
 * quests and rebuilds the grid after the reveal animation. Sort mode and order persist in
 * PlayerPrefs. During the tutorial, specific generals are forced to the front, and highlight
 * objects show which of them are still unselected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Gen_Compose : Mgr, IInterEvent
{
	[System.Serializable]
	private struct SGenListUI
	{
		public ScrollRect pScroll;
		public RectTransform rtfList;
		public RectTransform rtfPrefab;
	}

	[System.Serializable]
	private struct SUI
	{
		public UITItle pTitle;
		public Select_Gen_List_Item[] paSelectGen;
		public SGenListUI sGen;
		public Transform tfSortBtnList;
		public GameObject[] aobjTutoEff;

		// Get_Ani
		public Gen_Compose_Get_Ani pGetAni;
	}

	[SerializeField]
	private SUI m_sUI;

	/// <summary>
	/// Holds the generals eligible for composition; Set_Gen_List rebuilds it from the user's
	/// roster, and each Set_List reorders it in place.
	/// </summary>
	private List<General> m_plistGen;
	/// <summary>
	/// Holds the current picks, matched by UID, with at most four at a time; it is cleared on
	/// activation and after a successful compose.
	/// </summary>
	private List<General> m_plistSelect;

	private ESortMode m_eSort;
	private int m_nOrder;

	public void Set_Active()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(163));

		m_sUI.pGetAni.Init();

		if (m_plistGen == null) m_plistGen = new List<General>();
		if (m_plistSelect == null) m_plistSelect = new List<General>();
		m_plistSelect.Clear();

		Set_Gen_List();

		m_nOrder = PlayerPrefs.GetInt("GenListSort_Order", 0);
		m_eSort = (ESortMode)(PlayerPrefs.GetInt("GenListSort", 0));

		Set_SortBtnUI();

		// The grid is built on the next frame inside Loading_GenList, after the stored sort
		// settings above have been read.
		StartCoroutine(Loading_GenList());

		// Tuto
		m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_COMPOSE, 0, true);

		gameObject.SetActive(true);
	}

	public void BackCall()
	{
		Set_Gen_List();
		Load_List();
		Set_List();

		gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
		Set_SelectGenMark();
	}

	public void CloseBtn()
	{
		// Tuto
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_COMPOSE, 1, true)) return;

		m_pInter.Back_StateChange();
	}

	void Set_Gen_List()
	{
		// The list is rebuilt from scratch each time, so consumed or newly gained generals are
		// reflected; the backward walk leaves the pre-sort order reversed.
		m_plistGen.Clear();

		// 보유한 장수만, 파견중인 장수는 합성불가
		for (int i = m_pUser.m_listGen.Count - 1; i > -1; --i)
		{
			if ((int)m_pUser.m_listGen[i].m_eState != 0) continue;

			// 금고 장수 합성 안됨
			if (m_pUser.m_listGen[i].m_pTGen.shAcquire == 2) continue;

			m_plistGen.Add(m_pUser.m_listGen[i]);
		}
	}

	// 강화 재료 장수만 필요
	public bool Check_Close()
	{
		// True when the user is missing at least one of these four general indices, the same ones
		// the tutorial highlights in Set_UI.
		return (
				!m_pUser.Check_GenIdx(152) ||
				!m_pUser.Check_GenIdx(016) ||
				!m_pUser.Check_GenIdx(085) ||
				!m_pUser.Check_GenIdx(144)
			);
	}

	/// <summary>
	/// Returns the first selected general with the given table index, or null; Set_UI uses it to
	/// test whether the tutorial's target generals are picked.
	/// </summary>
	public General Get_SelectGen(int nCheckIdx)
	{
		for (int i = m_plistSelect.Count - 1; i > -1; --i)
			if (m_plistSelect[i].m_nIdx == nCheckIdx) return m_plistSelect[i];

		return null;
	}

	/// <summary>
	/// Toggles a pick. A general already selected (same UID) is removed and true is returned;
	/// otherwise it is added while fewer than four are held, and false means the selection was
	/// full.
	/// </summary>
	bool AutoCheck_AddList(General pGen)
	{
		// 중복 장수 체크 (UID로)
		for (int i = m_plistSelect.Count - 1; i > -1; --i)
		{
			if (m_plistSelect[i].m_lUID == pGen.m_lUID)
			{
				m_plistSelect.Remove(m_plistSelect[i]);
				return true;
			}
		}

		if (m_plistSelect.Count > 3) return false;
		m_plistSelect.Add(pGen);

		return true;
	}		

	void Select_Gen(object objGen)
	{
		if (objGen == null) return;
		m_pSnd.PlayEffSound(1);

		General pGen = (General)objGen;

		// Tuto
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_COMPOSE, pGen.m_nIdx * 10, true)) return;

		// Nothing is redrawn when the selection was full.
		if (!AutoCheck_AddList(pGen)) return;

		Set_SelectGenMark();
	}

	/// <summary>
	/// Clears every card's mark, re-marks the cards whose general UID is in the selection, then
	/// refreshes the selection slots.
	/// </summary>
	void Set_SelectGenMark()
	{
		for (int i = m_sUI.sGen.rtfList.childCount - 1; i > -1; --i)
		{
			GenCard gen_card = m_sUI.sGen.rtfList.GetChild(i).GetComponent<GenCard>();

			gen_card.View_SelectMake(false);

			for (int j = m_plistSelect.Count - 1; j > -1; --j)
			{
				if (gen_card.m_pGen.m_lUID == m_plistSelect[j].m_lUID)
				{
					gen_card.View_SelectMake(true);
					break;
				}
			}
		}

		Set_UI();
	}

	private void Set_SortBtnUI()
	{
		for (int i = m_sUI.tfSortBtnList.childCount - 1; i > -1; --i)
		{
			Image sortBtn = m_sUI.tfSortBtnList.GetChild(i).GetComponent<Image>();
			CustomText sortBtnTxt = m_sUI.tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();
			// Button children are indexed by sort mode, so the child order must match ESortMode.
			// The active button gets no material and shows its order label; the others are greyed.
			if (m_eSort == (ESortMode)i)
			{
				sortBtn.material = null;
				sortBtnTxt.text = new StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_GenSortLabel((ESortMode)i), m_pStr.Get_OrderString(m_nOrder)).ToString();
			}
			else
			{
				sortBtn.material = m_pRes.m_matGray;
				sortBtnTxt.text = m_pStr.Get_GenSortLabel((ESortMode)i);
			}
		}
	}

	private void Set_UI()
	{
		int nCount = m_plistSelect.Count;
		// Fills one slot per pick in selection order and passes null to the rest; every slot gets
		// Select_Gen as its callback.
		for (int i = 0, icnt = m_sUI.paSelectGen.Length; i < icnt; ++i)
		{
			if (i < nCount)
				m_sUI.paSelectGen[i].Set_Gen(m_plistSelect[i], Select_Gen);
			else
				m_sUI.paSelectGen[i].Set_Gen(null, Select_Gen);
		}

		TutoData pTuto = m_pUser.m_pTuto;
		// Effects 0 to 3 highlight each tutorial general until it is selected; effect 4 shows only
		// once all four are picked.
		m_sUI.aobjTutoEff[0].SetActive(pTuto.m_bISTuto && Get_SelectGen(16) == null);
		m_sUI.aobjTutoEff[1].SetActive(pTuto.m_bISTuto && Get_SelectGen(85) == null);
		m_sUI.aobjTutoEff[2].SetActive(pTuto.m_bISTuto && Get_SelectGen(144) == null);
		m_sUI.aobjTutoEff[3].SetActive(pTuto.m_bISTuto && Get_SelectGen(152) == null);
		m_sUI.aobjTutoEff[4].SetActive(pTuto.m_bISTuto &&
										Get_SelectGen(16) != null &&
										Get_SelectGen(85) != null &&
										Get_SelectGen(144) != null &&
										Get_SelectGen(152) != null
			);
	}

	void Load_List()
	{
		m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab);
	}

	IEnumerator Loading_GenList()
	{
		m_pMsg.Start_Connect(true);
		yield return null;

		Load_List();
		Set_List();

		m_pMsg.Start_Connect(false);
	}

	private void Set_List()
	{
		int nTotal = m_plistGen.Count;

		// Sorting reorders m_plistGen in place, so card i is bound to the general now at sorted
		// position i.
		GenListSort.ListSort(m_plistGen, m_eSort, m_nOrder);
		Set_SortBtnUI();
		
		// 가로 간격
		Vector3 v3PosGap = m_pUtil.Set_List_Size(m_sUI.sGen.pScroll, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab, nTotal, 10, 10, true, true);
		// The first card sits left of centre by half the difference between the list and prefab
		// widths, plus 5; each later card advances by the gap returned from Set_List_Size.
		Vector3 v3Pos = new Vector3(-(m_sUI.sGen.rtfList.sizeDelta.x - m_sUI.sGen.rtfPrefab.sizeDelta.x) * 0.5f + 5.0f, 0.0f, 0.0f);

		// In the tutorial, the first copy of each of four generals that is below level 2 with zero
		// exp fills child slots 0 to 3 in a fixed order, and its highlight effect is moved onto
		// it; all other generals follow.
		if (m_pUser.m_pTuto.m_bISTuto)
		{
			int nAddCnt = 0;
			int[] pOrder = new int[4];

			// 액운 1성
			for (int i = 0; i < nTotal; ++i)
			{
				if (m_plistGen[i].m_nIdx == 016 && m_plistGen[i].m_nLV < 2 && m_plistGen[i].m_nExp == 0)
				{
					pOrder[0] = i;
					RectTransform cardRTF = m_sUI.sGen.rtfList.GetChild(nAddCnt).GetComponent<RectTransform>();
					cardRTF.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
					cardRTF.anchoredPosition = v3Pos;
					m_sUI.aobjTutoEff[0].transform.position = cardRTF.position;
					cardRTF.localScale = Vector3.one;
					cardRTF.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
					++nAddCnt;
					v3Pos += v3PosGap;
					break;
				}
			}

			// 역병 1성
			for (int i = 0; i < nTotal; ++i)
			{
				if (m_plistGen[i].m_nIdx == 085 && m_plistGen[i].m_nLV < 2 && m_plistGen[i].m_nExp == 0)
				{
					pOrder[1] = i;
					RectTransform cardRTF = m_sUI.sGen.rtfList.GetChild(nAddCnt).GetComponent<RectTransform>();
					cardRTF.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
					cardRTF.anchoredPosition = v3Pos;
					m_sUI.aobjTutoEff[1].transform.position = cardRTF.position;
					cardRTF.localScale = Vector3.one;
					cardRTF.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
					++nAddCnt;
					v3Pos += v3PosGap;
					break;
				}
			}

			// 맹수 1성
			for (int i = 0; i < nTotal; ++i)
			{
				if (m_plistGen[i].m_nIdx == 144 && m_plistGen[i].m_nLV < 2 && m_plistGen[i].m_nExp == 0)
				{
					pOrder[2] = i;
					RectTransform cardRTF = m_sUI.sGen.rtfList.GetChild(nAddCnt).GetComponent<RectTransform>();
					cardRTF.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
					cardRTF.anchoredPosition = v3Pos;
					m_sUI.aobjTutoEff[2].transform.position = cardRTF.position;
					cardRTF.localScale = Vector3.one;
					cardRTF.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
					++nAddCnt;
					v3Pos += v3PosGap;
					break;
				}
			}

			// 화도 2성
			for (int i = 0; i < nTotal; ++i)
			{
				if (m_plistGen[i].m_nIdx == 152 && m_plistGen[i].m_nLV < 2 && m_plistGen[i].m_nExp == 0)
				{
					pOrder[3] = i;
					RectTransform cardRTF = m_sUI.sGen.rtfList.GetChild(nAddCnt).GetComponent<RectTransform>();
					cardRTF.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
					cardRTF.anchoredPosition = v3Pos;
					m_sUI.aobjTutoEff[3].transform.position = cardRTF.position;
					cardRTF.localScale = Vector3.one;
					cardRTF.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
					++nAddCnt;
					v3Pos += v3PosGap;
					break;
				}
			}

			// 나머지 모두
			for (int i = 0; i < nTotal; ++i)
			{
				// pOrder holds the sorted indices of the cards already placed, so they are not
				// placed twice.
				if (pOrder[0] == i || pOrder[1] == i || pOrder[2] == i || pOrder[3] == i) continue;
				RectTransform cardRTF = m_sUI.sGen.rtfList.GetChild(nAddCnt).GetComponent<RectTransform>();
				cardRTF.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
				cardRTF.anchoredPosition = v3Pos;
				cardRTF.localScale = Vector3.one;
				cardRTF.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
				++nAddCnt;
				v3Pos += v3PosGap;
			}
		}
		else
		{
			for (int i = 0; i < nTotal; ++i)
			{
				RectTransform cardRTF = m_sUI.sGen.rtfList.GetChild(i).GetComponent<RectTransform>();
				cardRTF.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
				cardRTF.anchoredPosition = v3Pos;
				cardRTF.localScale = Vector3.one;
				cardRTF.GetComponent<GenCard>().Set_GanData(m_plistGen[i], true, Select_Gen);
				v3Pos += v3PosGap;
			}
		}

		Set_SelectGenMark();
	}

	public void SortBtn(int nPos)
	{
		// Pressing the active sort button flips the order; pressing another button keeps the order
		// and switches the mode. Both settings are saved before the list is re-sorted.
		if (m_eSort == (ESortMode)nPos)
		{
			m_nOrder = 1 - m_nOrder;
		}

		m_pSnd.PlayEffSound(1);

		PlayerPrefs.SetInt("GenListSort_Order", m_nOrder);

		m_eSort = (ESortMode)nPos;
		PlayerPrefs.SetInt("GenListSort", nPos);

		Set_List();
	}

	public void ComposeBtn()
	{
		// A 3-second time count blocks repeated presses, and any press while it runs is ignored.
		if (!m_pInter.IsTimeCount_Counting()) m_pInter.SetTimeCount(3f);
		else return;
		// Tuto
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_COMPOSE, 2, true)) return;

		m_pSnd.PlayEffSound(1);

		// Composition needs four picks, the most the selection can hold; with fewer, a centre
		// message is shown instead.
		if (m_plistSelect.Count < 4)
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(19));
			return;
		}

		object[] param = new object[2];
		param[0] = m_plistSelect;
		param[1] = m_pUser.m_pTuto.m_bISTuto;
		m_pNet.PushCmd(EProtocol.REQ_GEN_MIX, true, param,
		   new NetResponscall((NetData data, ushort ushOutCode) =>
		   {
			   if (ushOutCode == 0)
			   {
				   General pGen = new General();
				   pGen.DataLoad(data.m_pData);

				   // A result index of 0 or less plays no animation, but the picks are still
				   // removed; the grid is rebuilt only by the animation's callback.
				   if (pGen.m_nIdx > 0)
					   m_sUI.pGetAni.Start_Action(m_pUser.Insert_Gen(pGen),
						delegate { AniResetGenCB(); });
				   // The picks are removed from the user's roster, then the selection is cleared
				   // so no stale UIDs remain.
				   for (int i = m_plistSelect.Count - 1; i > -1; --i) m_pUser.Remove_Gen(m_plistSelect[i]);
				   m_plistSelect.Clear();

				   m_pUser.m_pQuest.Check_Quest(EQuestKind.GEN_COMPOSE, 0, 0, 1);
				   m_pUser.m_pDayQuest.Check_Quest(EQuestKind.GEN_COMPOSE, 0, 0, 1);
				   // Tuto
				   m_pUser.m_pTuto.Click_Check(ETuto_Check.GEN_COMPOSE, 3, false);
			   }
			   else m_pNet.Start_ErrorMsg_Base();
		   }
	   ));
	}

	/// <summary>
	/// Rebuilds the eligible list, the card pool and the layout, so the consumed generals disappear
	/// and the new one appears.
	/// </summary>
	private void AniResetGenCB()
	{
		Set_Gen_List();
		Load_List();
		Set_List();
	}
}
