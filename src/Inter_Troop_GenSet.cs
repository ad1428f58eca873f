/*
 * Lets the player choose which general leads one troop slot of a corps and commit that choice
 * together with an army type. Set_Info must run first, because every other member reads the corps
 * and slot it stores. It fills m_plistGen with owned generals that fit the slot's attack type and
 * restores the saved sort settings. A coroutine then builds one card per general, and each card
 * calls Select_Gen when picked. The selection is held only as a UID, which Set_UI resolves again
 * on every redraw, and confirming runs through GenSettingBtn's checks into SelectTroopType, which
 * writes a TroopData into the corps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
public class Inter_Troop_GenSet : Mgr, IInterEvent
{
	/// <summary>
	/// Inspector-bound widget references; Set_UI indexes asStat 0 to 2 and asSkill 0 to 1, so those
	/// arrays need at least three and two entries.
	/// </summary>
	[System.Serializable]
	private struct SUI
	{
		public UITItle pTitle;

		public SGenListUI sGen;

		public SNoneInfoUI sNone;

		public SSelectInfoUI sSelect;

		public Transform tfSortBtnList;

		/// <summary>
		/// Index 0 shows during the tutorial while nothing is selected and is moved onto the
		/// tutorial general's card by Set_List; index 1 shows during the tutorial once a general is
		/// selected.
		/// </summary>
		public GameObject[] aobjTutoEff;

		public Text txtNowCP;

		public Text txtMaxCP;
	}

	[System.Serializable]
	private struct SGenListUI
	{
		public ScrollRect pScroll;

		public RectTransform rtfList;

		public RectTransform rtfPrefab;
	}

	[System.Serializable]
	private struct SNoneInfoUI
	{
		public GameObject objActive;

		public Text txtInfo;
	}

	[System.Serializable]
	private struct SSelectInfoUI
	{
		public GameObject objActive;

		public GenCard pCard;

		public SGenName sName;

		public SGenStat[] asStat;

		public SSkill[] asSkill;

		public TrList_Item pTrItem;
	}

	[System.Serializable]
	private struct SGenName
	{
		public Text txtName;

		public Transform tfStar;
	}

	[System.Serializable]
	private struct SGenStat
	{
		public Text txtStatLabel;

		public Text txtStatValue;

		public Text txtAddStat;

		public GageColor pGage;

		public Image imgCompareMark;
	}

	[System.Serializable]
	private struct SSkill
	{
		public Text txtLabel;

		public Text txtName;
	}

	[SerializeField]
	private SUI m_sUI;

	private CorpsData m_pCorps;

	private int m_nTroopPos;

	/// <summary>
	/// Created once, then cleared and refilled by Set_Gen_List; outside the tutorial, card child i
	/// shows element i after Set_List.
	/// </summary>
	private List<General> m_plistGen;

	/// <summary>
	/// Zero means no selection, and GenSettingBtn treats any value below 1 as nothing chosen.
	/// </summary>
	private long m_lSelectGenUID;

	private ESortMode m_eSort;

	/// <summary>
	/// Flipped between 0 and 1 by SortBtn and saved to PlayerPrefs alongside m_eSort.
	/// </summary>
	private int m_nOrder;

	public void Set_Active()
	{
	}

	/// <summary>
	/// Set_UI looks the selected general up again by UID, so changes made while this screen was
	/// hidden show up before it is reactivated.
	/// </summary>
	public void BackCall()
	{
		Set_UI();
		base.gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
		Set_UI();
	}

	public void CloseBtn()
	{
		// Tutorial step 1 gates closing; when Click_Check returns false the button does nothing.
		if (m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_GEN_SET, 1, true))
		{
			m_pInter.Back_StateChange();
		}
	}

	public void Set_Info(CorpsData pCorps, int nTroopPos)
	{
		m_pCorps = pCorps;
		m_nTroopPos = nTroopPos;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("{0} {1}", pCorps.Get_Name(), pCorps.Get_TroopPositionName(nTroopPos));
		m_sUI.pTitle.Set_Title(stringBuilder.ToString());
		// Lazily created on the first call; later calls reuse the same list.
		if (m_plistGen == null)
		{
			m_plistGen = new List<General>();
		}
		Set_Gen_List();
		m_nOrder = PlayerPrefs.GetInt("GenListSort_Order", 0);
		m_eSort = (ESortMode)PlayerPrefs.GetInt("GenListSort", 0);
		Set_SortBtnUI();
		// The cards are built a frame later, so Select_Gen below only marks cards that already
		// exist; Loading_GenList marks them again once the list is rebuilt.
		StartCoroutine(Loading_GenList());
		Select_Gen(m_pUser.Search_Gen(pCorps.m_apTroop[nTroopPos].m_lGenUID));
		m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_GEN_SET, 0, true);
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Closing is allowed only when a general is selected and the slot already has an army type
	/// other than NONE.
	/// </summary>
	public bool Check_Close()
	{
		if (Get_SelectGen() == null)
		{
			return false;
		}
		if (m_pCorps.m_apTroop[m_nTroopPos].m_eArmyType == EArmyType.NONE)
		{
			return false;
		}
		return true;
	}

	public General Get_SelectGen()
	{
		return m_pUser.Search_Gen(m_lSelectGenUID);
	}

	private void Set_Gen_List()
	{
		m_plistGen.Clear();
		// Walks the owned list backwards and skips generals whose state is MARKET; the result is
		// sorted later in Set_List.
		for (int i = m_pUser.m_listGen.Count - 1; i > -1; i--)
		{
			if (m_pUser.m_listGen[i].m_eState != EGenState.MARKET)
			{
				bool bFit = false;
				// Tries army type values from NEAR_ARMY up to 4 and stops at the first one that
				// both the general can use and the slot's attack type accepts; attack types other
				// than NEAR, FAR and ALL leave bFit false.
				for (EArmyType eArmyType = EArmyType.NEAR_ARMY; (int)eArmyType < 5; eArmyType++)
				{
					if (!m_pUser.m_listGen[i].m_pTGen.Check_Army(eArmyType))
					{
						continue;
					}
					switch (m_pCorps.m_pTFm.aeAtkType[m_nTroopPos])
					{
					case EAtkType.NEAR:
						bFit = true;
						break;
					case EAtkType.FAR:
					{
						// For a FAR slot, near army and cavalry are accepted only if the user
						// effect fills alValue[1] above 0; other army types pass. For example, a
						// general who can only use NEAR_ARMY is left out when that effect leaves
						// alValue[1] at 0.
						long[] alValue = new long[5];
						switch (eArmyType)
						{
						case EArmyType.NEAR_ARMY:
							m_pMula.Get_UserInfoEffValue(EUserValue.NEAR_ARMY_FAR_ATK, alValue);
							break;
						case EArmyType.CAVALRY:
							m_pMula.Get_UserInfoEffValue(EUserValue.CAVALRY_FAR_ATK, alValue);
							break;
						default:
							alValue[1] = 1L;
							break;
						}
						if (alValue[1] > 0)
						{
							bFit = true;
						}
						break;
					}
					case EAtkType.ALL:
						bFit = true;
						break;
					}
					if (bFit)
					{
						break;
					}
				}
				if (bFit)
				{
					m_plistGen.Add(m_pUser.m_listGen[i]);
				}
			}
		}
	}

	/// <summary>
	/// Takes object so it can serve as the card callback; null clears the selection. The click
	/// sound plays even when the tutorial check, keyed by the general's index times 10, blocks the
	/// change.
	/// </summary>
	private void Select_Gen(object objGen)
	{
		General general = (General)objGen;
		m_pSnd.PlayEffSound(1);
		if (objGen != null && !m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_GEN_SET, general.m_nIdx * 10, true))
		{
			return;
		}
		if (general == null)
		{
			m_lSelectGenUID = 0L;
		}
		else
		{
			m_lSelectGenUID = general.m_lUID;
		}
		// Refreshes the highlight on every card so only the card whose general UID matches is
		// marked.
		for (int i = m_sUI.sGen.rtfList.childCount - 1; i > -1; i--)
		{
			GenCard pCard = m_sUI.sGen.rtfList.GetChild(i).GetComponent<GenCard>();
			pCard.View_SelectMake(pCard.m_pGen.m_lUID == m_lSelectGenUID);
		}
		Set_UI();
	}

	private void Set_SortBtnUI()
	{
		for (int i = m_sUI.tfSortBtnList.childCount - 1; i > -1; i--)
		{
			Image imgBtn = m_sUI.tfSortBtnList.GetChild(i).GetComponent<Image>();
			CustomText txtLabel = m_sUI.tfSortBtnList.GetChild(i).GetChild(0).GetComponent<CustomText>();
			// Buttons are matched to ESortMode by child index, so the child order must follow the
			// enum values.
			if ((int)m_eSort == i)
			{
				imgBtn.material = null;
				// The active sort shows its label plus the order string; the others show only the
				// label with the gray material.
				txtLabel.text = new StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_GenSortLabel((ESortMode)i), m_pStr.Get_OrderString(m_nOrder)).ToString();
			}
			else
			{
				imgBtn.material = m_pRes.m_matGray;
				txtLabel.text = m_pStr.Get_GenSortLabel((ESortMode)i);
			}
		}
	}

	private void Set_UI()
	{
		General pSelectGen = m_pUser.Search_Gen(m_lSelectGenUID);
		General pCurGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[m_nTroopPos].m_lGenUID);
		if (pSelectGen == null)
		{
			m_sUI.sNone.txtInfo.text = m_pStr.Get_InterMsg(134);
			m_sUI.sNone.objActive.SetActive(true);
			m_sUI.sSelect.objActive.SetActive(false);
		}
		else
		{
			m_sUI.sNone.objActive.SetActive(false);
			m_sUI.sSelect.objActive.SetActive(true);
			m_sUI.sSelect.pCard.Set_GanData(pSelectGen, false, null);
			m_sUI.sSelect.sName.txtName.text = pSelectGen.m_pTGen.strName;
			pSelectGen.Set_StarUI(m_sUI.sSelect.sName.tfStar, true);
			for (int i = 0; i < 3; i++)
			{
				m_sUI.sSelect.asStat[i].txtStatLabel.text = m_pStr.Get_InterMsg(23 + i);
				int stat = pSelectGen.Get_Stat(i);
				int addStat = pSelectGen.Get_AddStat(i);
				// Shows the base value and the bonus separately: a stat of 80 with an addStat of
				// 15 shows "65" and "(+15)".
				m_sUI.sSelect.asStat[i].txtStatValue.text = new StringBuilder().Append(stat - addStat).ToString();
				if (addStat == 0)
				{
					m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(false);
				}
				else
				{
					m_sUI.sSelect.asStat[i].txtAddStat.gameObject.SetActive(true);
					m_sUI.sSelect.asStat[i].txtAddStat.text = new StringBuilder().AppendFormat("(+{0})", addStat).ToString();
				}
				if (pCurGen != null)
				{
					int stat2 = pCurGen.Get_Stat(i);
					if (stat2 == stat)
					{
						m_sUI.sSelect.asStat[i].imgCompareMark.gameObject.SetActive(false);
					}
					else
					{
						m_sUI.sSelect.asStat[i].imgCompareMark.gameObject.SetActive(true);
						// Icon 23 when the slot's current general has the higher stat, icon 22
						// when the selected one does; the mark is hidden when they are equal or
						// the slot has no general.
						m_sUI.sSelect.asStat[i].imgCompareMark.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 22 + ((stat2 > stat) ? 1 : 0));
					}
				}
				else
				{
					m_sUI.sSelect.asStat[i].imgCompareMark.gameObject.SetActive(false);
				}
				// The gauge uses the full stat, bonus included, against the shared maximum.
				m_sUI.sSelect.asStat[i].pGage.Set_Gage(stat, m_pRes.m_nGenGageMax);
			}
			for (int j = 0; j < 2; j++)
			{
				m_sUI.sSelect.asSkill[j].txtLabel.text = m_pStr.Get_InterMsg(138 + j);
				m_sUI.sSelect.asSkill[j].txtName.text = pSelectGen.Get_SkillName(j);
			}
			m_sUI.sSelect.pTrItem.Set_Data(m_pUser.Search_Tr(pSelectGen.m_lTrUID), null);
		}
		m_sUI.aobjTutoEff[0].SetActive(m_pUser.m_pTuto.m_bISTuto && pSelectGen == null);
		m_sUI.aobjTutoEff[1].SetActive(m_pUser.m_pTuto.m_bISTuto && pSelectGen != null);
		Set_CP_Text();
	}

	private void Load_List()
	{
		m_pUtil.Load_Prefab_List(m_plistGen.Count, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab);
	}

	/// <summary>
	/// The connect indicator is turned on before the yield, so it shows for a frame while the list
	/// is built. Load_List sizes the child count to the list, and the last loop reapplies
	/// highlights because the non-tutorial path of Set_List does not set them.
	/// </summary>
	private IEnumerator Loading_GenList()
	{
		m_pMsg.Start_Connect(true);
		yield return null;
		Load_List();
		Set_List();
		for (int i = m_sUI.sGen.rtfList.childCount - 1; i > -1; i--)
		{
			GenCard pCard = m_sUI.sGen.rtfList.GetChild(i).GetComponent<GenCard>();
			pCard.View_SelectMake(pCard.m_pGen.m_lUID == m_lSelectGenUID);
		}
		m_pMsg.Start_Connect(false);
	}

	/// <summary>
	/// Shows corps CP as it would be after the change. With 30 CP in use, a current general costing
	/// 5 and a selected one costing 8, it shows 33, in red if the maximum is 32. An empty slot
	/// simply adds the selected cost, and reselecting the current general leaves the total
	/// unchanged.
	/// </summary>
	private void Set_CP_Text()
	{
		int nUseCP = m_pCorps.Get_UseCP();
		int nMaxCP = m_pCorps.m_pTFm.Get_MaxCP();
		General pSelectGen = m_pUser.Search_Gen(m_lSelectGenUID);
		General pCurGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[m_nTroopPos].m_lGenUID);
		int nSelectCP = 0;
		if (pSelectGen != null)
		{
			nSelectCP = pSelectGen.m_pTGen.shCP;
		}
		if (pCurGen == null)
		{
			nUseCP += nSelectCP;
		}
		else if (pSelectGen != pCurGen)
		{
			nUseCP = nUseCP - pCurGen.m_pTGen.shCP + nSelectCP;
		}
		m_sUI.txtNowCP.text = new StringBuilder().AppendFormat("{0}", nUseCP).ToString();
		m_sUI.txtMaxCP.text = new StringBuilder().AppendFormat("{0}", nMaxCP).ToString();
		if (nUseCP > nMaxCP)
		{
			m_sUI.txtNowCP.color = Color.red;
		}
		else
		{
			m_sUI.txtNowCP.color = Color.white;
		}
	}

	private void Set_List()
	{
		int count = m_plistGen.Count;
		GenListSort.ListSort(m_plistGen, m_eSort, m_nOrder);
		Set_SortBtnUI();
		Vector3 vInterval = m_pUtil.Set_List_Size(m_sUI.sGen.pScroll, m_sUI.sGen.rtfList, m_sUI.sGen.rtfPrefab, count, 10, 10, true, true);
		// The first card starts at the list's left edge plus 5: for a list 1000 wide and a prefab
		// 200 wide, x = -(800 × 0.5) + 5 = -395. Each later card adds vInterval.
		Vector3 anchoredPosition3D = new Vector3(0f - (m_sUI.sGen.rtfList.sizeDelta.x - m_sUI.sGen.rtfPrefab.sizeDelta.x) * 0.5f + 5f, 0f, 0f);
		// During the tutorial, the general with index 682 is placed in child slot 0 and receives
		// the tutorial effect, and the rest follow in sorted order. Item names keep the sorted
		// index nGen, not the slot.
		if (m_pUser.m_pTuto.m_bISTuto)
		{
			int nSlot = 0;
			for (int nGen = 0; nGen < count; nGen++)
			{
				if (m_plistGen[nGen].m_nIdx == 682)
				{
					RectTransform rtfItem = m_sUI.sGen.rtfList.GetChild(nSlot).GetComponent<RectTransform>();
					rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nGen).ToString();
					rtfItem.anchoredPosition = anchoredPosition3D;
					m_sUI.aobjTutoEff[0].transform.position = rtfItem.position;
					rtfItem.localScale = Vector3.one;
					GenCard pCard = rtfItem.GetComponent<GenCard>();
					pCard.Set_GanData(m_plistGen[nGen], true, Select_Gen);
					pCard.View_SelectMake(m_plistGen[nGen].m_lUID == m_lSelectGenUID);
					// A state equal to 10 plus this corps' position hides the card's state info. A
					// general found in any of this corps' 12 troop slots is then tagged with the
					// corps name.
					if (pCard.m_pGen.m_eState == (EGenState)(10 + m_pCorps.m_nPos))
					{
						pCard.Close_StateInfo();
					}
					for (int i = 0; i < 12; i++)
					{
						if (m_pCorps.m_apTroop[i].m_lGenUID == pCard.m_pGen.m_lUID)
						{
							pCard.Add_StateInfo(m_pCorps.Get_Name());
							break;
						}
					}
					nSlot++;
					anchoredPosition3D += vInterval;
					break;
				}
			}
			// nSlot counts cards already placed, so child slots stay contiguous even though the
			// tutorial general was taken out of sorted order.
			for (int nGen = 0; nGen < count; nGen++)
			{
				if (m_plistGen[nGen].m_nIdx == 682)
				{
					continue;
				}
				RectTransform rtfItem = m_sUI.sGen.rtfList.GetChild(nSlot).GetComponent<RectTransform>();
				rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nGen).ToString();
				rtfItem.anchoredPosition = anchoredPosition3D;
				rtfItem.localScale = Vector3.one;
				GenCard pCard = rtfItem.GetComponent<GenCard>();
				pCard.Set_GanData(m_plistGen[nGen], true, Select_Gen);
				if (pCard.m_pGen.m_eState == (EGenState)(10 + m_pCorps.m_nPos))
				{
					pCard.Close_StateInfo();
				}
				for (int j = 0; j < 12; j++)
				{
					if (m_pCorps.m_apTroop[j].m_lGenUID == pCard.m_pGen.m_lUID)
					{
						pCard.Add_StateInfo(m_pCorps.Get_Name());
						break;
					}
				}
				nSlot++;
				anchoredPosition3D += vInterval;
			}
		}
		else
		{
			for (int nGen = 0; nGen < count; nGen++)
			{
				RectTransform rtfItem = m_sUI.sGen.rtfList.GetChild(nGen).GetComponent<RectTransform>();
				rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nGen).ToString();
				rtfItem.anchoredPosition = anchoredPosition3D;
				rtfItem.localScale = Vector3.one;
				GenCard pCard = rtfItem.GetComponent<GenCard>();
				pCard.Set_GanData(m_plistGen[nGen], true, Select_Gen);
				if (pCard.m_pGen.m_eState == (EGenState)(10 + m_pCorps.m_nPos))
				{
					pCard.Close_StateInfo();
				}
				for (int j = 0; j < 12; j++)
				{
					if (m_pCorps.m_apTroop[j].m_lGenUID == pCard.m_pGen.m_lUID)
					{
						pCard.Add_StateInfo(m_pCorps.Get_Name());
						break;
					}
				}
				anchoredPosition3D += vInterval;
			}
		}
		// Writes the corps' current CP without the selection; callers that reselect afterwards
		// overwrite it through Set_CP_Text. The scroll is then reset to the start.
		int nUseCP = m_pCorps.Get_UseCP();
		int nMaxCP = m_pCorps.m_pTFm.Get_MaxCP();
		m_sUI.txtNowCP.text = new StringBuilder().AppendFormat("{0}", nUseCP).ToString();
		m_sUI.txtMaxCP.text = new StringBuilder().AppendFormat("{0}", nMaxCP).ToString();
		m_sUI.sGen.pScroll.horizontalNormalizedPosition = 0f;
	}

	public void OnSkillDownEvent(int nPos)
	{
		// Anchors the skill info popup at the left edge and top of the skill name's rect.
		float x = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.x + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.x;
		float y = m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.position.y + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.y + m_sUI.sSelect.asSkill[nPos].txtName.rectTransform.rect.height;
		General general = m_pUser.Search_Gen(m_lSelectGenUID);
		if (general != null)
		{
			m_pMsg.Set_OneLineInfo(general.Get_SkillInfo(nPos), new Vector3(x, y, 0f));
		}
	}

	/// <summary>
	/// Pressing the active sort again flips the order; picking another sort keeps the current
	/// order. Reselecting afterwards restores highlights and the detail panel on the re-sorted
	/// cards.
	/// </summary>
	public void SortBtn(int nPos)
	{
		if ((int)m_eSort == nPos)
		{
			m_nOrder = 1 - m_nOrder;
		}
		m_pSnd.PlayEffSound(1);
		PlayerPrefs.SetInt("GenListSort_Order", m_nOrder);
		m_eSort = (ESortMode)nPos;
		PlayerPrefs.SetInt("GenListSort", nPos);
		Set_List();
		Select_Gen(m_pUser.Search_Gen(m_lSelectGenUID));
	}

	public void CancelBtn()
	{
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_GEN_SET, 2, true))
		{
			return;
		}
		// If the slot is already empty, only the troop-type popup opens, with END, which clears
		// the selection. Otherwise the slot's general is removed first and the list and panel are
		// refreshed.
		if (m_pCorps.m_apTroop[m_nTroopPos].m_lGenUID < 1)
		{
			SelectTroopType(EGeneralTroop.END);
			return;
		}
		m_pCorps.m_apTroop[m_nTroopPos].m_lGenUID = 0L;
		m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(9));
		Set_List();
		Select_Gen(m_pUser.Search_Gen(m_pCorps.m_apTroop[m_nTroopPos].m_lGenUID));
		SelectTroopType(EGeneralTroop.END);
	}

	/// <summary>
	/// Checks run in order: nothing selected, already assigned to this slot, used elsewhere, same
	/// twin group inside this corps, then CP. Only when every check passes does the troop type get
	/// chosen.
	/// </summary>
	public void GenSettingBtn()
	{
		if (m_lSelectGenUID < 1)
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(8));
			return;
		}
		if (m_lSelectGenUID == m_pCorps.m_apTroop[m_nTroopPos].m_lGenUID)
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(13));
			return;
		}
		// A nonzero result names where the general is already used. A negative value encodes a
		// corps index as -(index + 1), so -3 is corps 2. A positive value is a building index plus
		// 1, so 4 is tile building 3. This corps is passed in the same negative form.
		int nPlace = m_pUser.Check_Use_Gen_Twins(m_lSelectGenUID, m_pCorps.m_nPos * -1 - 1);
		if (nPlace != 0)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (nPlace < 0)
			{
				nPlace *= -1;
				nPlace--;
				stringBuilder.AppendFormat(m_pStr.Get_CenterMsg(11), m_pUser.m_apCorps[nPlace].Get_Name());
			}
			else
			{
				nPlace--;
				Build_Info build_TileBuildInfo = m_pUser.Get_TileBuildInfo(nPlace);
				stringBuilder.AppendFormat(m_pStr.Get_CenterMsg(11), build_TileBuildInfo.m_pTData.strName);
			}
			m_pMsg.Set_CenterMsg(stringBuilder.ToString());
			return;
		}
		General pSelectGen = m_pUser.Search_Gen(m_lSelectGenUID);
		for (int i = 0; i < 12; i++)
		{
			if (i == m_nTroopPos || m_pCorps.m_apTroop[i].m_lGenUID <= 0)
			{
				continue;
			}
			General pOtherGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID);
			if (pSelectGen.m_pTGen.shTwins == pOtherGen.m_pTGen.shTwins)
			{
				StringBuilder stringBuilder2 = new StringBuilder();
				stringBuilder2.AppendFormat(m_pStr.Get_CenterMsg(11), m_pCorps.Get_TroopPositionName(i));
				m_pMsg.Set_CenterMsg(stringBuilder2.ToString());
				return;
			}
		}
		// When the CP check fails, the popup offers to buy shop item 214 instead of assigning the
		// general.
		if (!m_pCorps.Check_Set_GenCP(m_pCorps.m_apTroop[m_nTroopPos].m_lGenUID, m_lSelectGenUID))
		{
			object[] aobjParam = new object[1]
			{
				new StringBuilder().AppendFormat("<Color=#FFFF00>{0}</Color>", m_pTool.m_apShop[214].strName).ToString()
			};
			m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 56, aobjParam, delegate(EMsgBtn eBtn, object objMsg)
			{
				if (eBtn == EMsgBtn.YES)
				{
					Buy_AddCorpsCP();
				}
			});
		}
		else
		{
			EGeneralTroop eGenTroop = m_pUser.Search_Gen(m_lSelectGenUID).m_pTGen.eGenTroop;
			SelectTroopType(eGenTroop);
		}
	}

	public void TrChangeBtn()
	{
		if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_GEN_SET, 3, true))
		{
			return;
		}
		// Requires building 12 at level 1 or higher; otherwise its name goes into the message.
		if (m_pUser.Get_PossessBuildLV(12) < 1)
		{
			m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(56), m_pTool.m_apBuild[12].strName).ToString());
			return;
		}
		m_pInter.State_Change(EInterState.Inter_Tr_Set, false);
		// Must follow State_Change, since m_tfNowInter then refers to the newly opened screen.
		m_pInter.m_tfNowInter.GetComponent<Inter_Tr_Set>().Set_GenData(m_pUser.Search_Gen(m_lSelectGenUID));
	}

	/// <summary>
	/// Troop values below 4 map straight to army type value plus 1 (0 becomes 1) and commit at
	/// once. Any other value opens a popup carrying the troop and the slot's attack type. On YES
	/// the popup's chosen army is committed and the state returns to Inter_Troop_Setting. END also
	/// clears the general from both the selection and the troop first.
	/// </summary>
	public void SelectTroopType(EGeneralTroop eTroopType)
	{
		TroopData pTroop = new TroopData((sbyte)m_nTroopPos);
		pTroop.m_lGenUID = m_lSelectGenUID;
		if ((int)eTroopType < 4)
		{
			pTroop.m_eArmyType = (EArmyType)(eTroopType + 1);
			// TroopData.CopyTo copies its argument into the troop it is called on, so this writes
			// pTroop into the stored troop.
			m_pCorps.m_apTroop[m_nTroopPos].CopyTo(pTroop);
			m_pInter.Back_StateChange();
			return;
		}
		object[] aobjParam = new object[2] { pTroop, m_pCorps.m_pTFm.aeAtkType[m_nTroopPos] };
		if (eTroopType == EGeneralTroop.END)
		{
			m_lSelectGenUID = 0L;
			pTroop.m_lGenUID = 0L;
		}
		m_pMsg.Set_Msg(EMsgPopup.Msg_Select_Troop_Type, 0, aobjParam, delegate(EMsgBtn eBtn, object objMsg)
		{
			Msg_Select_Troop_Type pMsgType = ((GameObject)objMsg).GetComponent<Msg_Select_Troop_Type>();
			if (eBtn == EMsgBtn.YES)
			{
				pTroop.m_eArmyType = pMsgType.m_eSelectArmy;
				m_pCorps.m_apTroop[m_nTroopPos].CopyTo(pTroop);
				m_pInter.Search_BackStateChange(EInterState.Inter_Troop_Setting);
			}
		});
	}

	/// <summary>
	/// No purchase is made during the tutorial.
	/// </summary>
	public void Buy_AddCorpsCP()
	{
		if (!m_pUser.m_pTuto.m_bISTuto)
		{
			m_pUser.BuyItem(214);
		}
	}
}
