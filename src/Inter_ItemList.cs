/*
 * Shows the shop items that can supply one item kind and index, for example a resource, a buff or
 * a consumable, together with a header of how much the user currently holds. Set_ItemList stores
 * the target and the amount still needed, then draws the screen. Set_UI sets the title, the
 * holdings label and the list, and Set_List picks the shop entries, sorts them and lays out the
 * prefab rows. Update refreshes the label every frame for buffs so their remaining time keeps
 * counting down. Set_FillValue lowers the amount still needed and leaves the screen once it
 * reaches zero.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Inter_ItemList : Mgr, IInterEvent
{
	[SerializeField] ScrollRect m_pScroll;
	[SerializeField] RectTransform m_rtfList, m_rtfPrefab;
	[SerializeField] SUI m_sUI;

	[System.Serializable]
	struct SUI
	{
		public UITItle pTitle;
		public CustomText ptxtName;
		public CustomText ptxtValue;
		public CustomText ptxtNoValue;
		public Image pValueBG;
	}

	private int m_nIdx;
	private EItemKind m_eKind;

	/// <summary>
	/// m_lNeedValue is the amount still missing; it can go negative after a large fill.
	/// </summary>
	private long m_lNeedValue, m_lFillValue;

	public void Set_Active()
	{

	}

	public void BackCall()
	{
		Set_UI();
		gameObject.SetActive(true);
	}

	public void UI_Reset()
	{
		Set_UI();
	}

	/// <summary>
	/// Runs every frame while the object is active; only buffs change anything here.
	/// </summary>
	private void Update()
	{
		Check_Time(); 
	}

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	/// <summary>
	/// Resets the list to its start position so a new target does not open partway down a previous
	/// scroll.
	/// </summary>
	public void Set_ItemList(EItemKind eKind, int nIdx, long lNeedValue = 0)
	{
		m_eKind = eKind;
		m_nIdx = nIdx;

		m_lNeedValue = lNeedValue;
		m_lFillValue = 0;

		m_rtfList.anchoredPosition = Vector2.zero;
		Set_UI();
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Sort comparison for shop indices: it orders by nSortNum first and then by index ascending,
	/// so entries with equal sort numbers still get a fixed order.
	/// </summary>
	private int CompareTo(int nBefor, int nNext)
	{
		TShopData pBefor = m_pTool.m_apShop[nBefor];
		TShopData pNext = m_pTool.m_apShop[nNext];

		if (pBefor.nSortNum != pNext.nSortNum)
			return pBefor.nSortNum.CompareTo(pNext.nSortNum);

		return nBefor.CompareTo(nNext);
	}

	/// <summary>
	/// Most kinds map to an interface message id, and the two cash-point kinds share one. Buffs
	/// return their name straight from the buff table. Any other kind or index, where nNameStr
	/// stays -1, falls back to the bag item name.
	/// </summary>
	private string Get_TitleString()
    {
		int nNameStr = -1;

		switch (m_eKind)
		{
			case EItemKind.RESITEM:
				EResItem eResItem = (EResItem)m_nIdx;
				switch (eResItem)
				{
					case EResItem.FOOD:
						nNameStr = 1;
						break;

					case EResItem.WOOD:
						nNameStr = 2;
						break;

					case EResItem.STONE:
						nNameStr = 3;
						break;

					case EResItem.IRON:
						nNameStr = 4;
						break;

					case EResItem.REVERT_CASHPOINT:
						nNameStr = 5;
						break;

					case EResItem.CASHPOINT:
						nNameStr = 5;
						break;

					case EResItem.STAMINA:
						nNameStr = 6;
						break;
				}
				break;

			case EItemKind.GENERAL:
				nNameStr = 721;
				break;

			case EItemKind.TREASURE:
				nNameStr = 722;
				break;


			case EItemKind.EXPENDABILITYITEM:
				{
					EExpendabilityItem eItem = (EExpendabilityItem)m_nIdx;
					switch (eItem)
					{
						case EExpendabilityItem.VIP_POINT:
							nNameStr = 9;
							break;

						case EExpendabilityItem.CORPS_RETURN:
						case EExpendabilityItem.CORPS_RETURN_3SEC:
							nNameStr = 392;
							break;
					}
				}
				break;

			case EItemKind.BUFF:
				return m_pTool.m_apBuffInfoString[m_nIdx].strName;
		}

		if (nNameStr < 0)
			return m_pStr.Get_BagItemName(m_eKind, m_nIdx);

		return m_pStr.Get_InterMsg(nNameStr);
	}
	/// <summary>
	/// Besides returning the label, this toggles which value widgets are visible. By default it
	/// shows the value text and its background. VIP points, generals and treasures instead hide
	/// both and fill the no-value text, and in those cases the returned label is empty.
	/// </summary>
	private string Get_NowStateLabel()
	{
		StringBuilder stb = new StringBuilder();

		m_sUI.ptxtNoValue.gameObject.SetActive(false);
		m_sUI.ptxtValue.gameObject.SetActive(true);
		m_sUI.pValueBG.gameObject.SetActive(true);

		switch (m_eKind)
		{
			case EItemKind.RESITEM:
				EResItem eResItem = (EResItem)m_nIdx;
				switch (eResItem)
				{
					case EResItem.FOOD:
						//{0} 보유량 :
						stb.AppendFormat("</F> {0}{1} :", m_pStr.Get_InterMsg(0), Get_TitleString());
						m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(m_pUser.m_alRes[(int)EResItem.FOOD])).ToString(); ;
						break;

					case EResItem.WOOD:
						//{0} 보유량 :
						stb.AppendFormat("</W> {0}{1} :", m_pStr.Get_InterMsg(0), Get_TitleString());
						m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(m_pUser.m_alRes[(int)EResItem.WOOD])).ToString();
						break;

					case EResItem.STONE:
						//{0} 보유량:
						stb.AppendFormat("</S> {0}{1} :", m_pStr.Get_InterMsg(0), Get_TitleString());
						m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(m_pUser.m_alRes[(int)EResItem.STONE])).ToString();
						break;

					case EResItem.IRON:
						//{0} 보유량:
						stb.AppendFormat("</I> {0}{1} :", m_pStr.Get_InterMsg(0), Get_TitleString());
						m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(m_pUser.m_alRes[(int)EResItem.IRON])).ToString();
						break;

					case EResItem.REVERT_CASHPOINT:
					case EResItem.CASHPOINT:
						//{0} 보유량:
						stb.AppendFormat("</AC> {0}{1} :", m_pStr.Get_InterMsg(0), Get_TitleString());
						m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(m_pUser.Get_TotalCash())).ToString();
						break;

					case EResItem.STAMINA:
						//{0} 보유량:
						stb.AppendFormat("</P> {0}{1} :", m_pStr.Get_InterMsg(0), Get_TitleString());
						m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", m_pUtil.CommaValue(m_pUser.Get_Stamina())).ToString();
						break;
				}
				break;


			case EItemKind.EXPENDABILITYITEM:
				EExpendabilityItem eItem = (EExpendabilityItem)m_nIdx;
				switch (eItem)
				{
					case EExpendabilityItem.VIP_POINT:
						//VIP가 되려면 다음 단계까지 ({0} / {1}) 남았습니다.
						long[] apVipInfo = m_pUser.Get_VipExpData();
						m_sUI.ptxtNoValue.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(11), m_pUtil.CommaValue(apVipInfo[2]), m_pUtil.CommaValue(apVipInfo[1])).ToString();
						m_sUI.ptxtNoValue.gameObject.SetActive(true);
						m_sUI.ptxtValue.gameObject.SetActive(false);
						m_sUI.pValueBG.gameObject.SetActive(false);
						break;

					default:
						{
							//{0} 보유량:
							Bag_Item_Data pData;
							// Indices below 100 are looked up as consumables, and 100 and above as
							// shop items.
							if (100 > m_nIdx)
							{
								pData = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, m_nIdx);
							}
							else
							{
								pData = m_pUser.Search_Item(EItemKind.SHOP, m_nIdx);
							}
							int nCount = 0;
							// A missing bag entry counts as zero held.
							if (null != pData)
							{
								nCount = pData.m_nCnt;
							}

							stb.AppendFormat("{0} {1} :", Get_TitleString(), m_pStr.Get_InterMsg(39));
							m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", nCount).ToString();

						}
						break;
				}
				break;

			case EItemKind.GENERAL:
				// Shows the count of owned generals against the limit from m_pMula, for example "…
				// : 12 / 50".
				m_sUI.ptxtNoValue.text = new StringBuilder().AppendFormat("{0} : {1} / {2}", m_pStr.Get_InterMsg(39), m_pUser.m_listGen.Count, m_pMula.Get_ItemMax(EItemKind.GENERAL)).ToString();
				m_sUI.ptxtNoValue.gameObject.SetActive(true);
				m_sUI.ptxtValue.gameObject.SetActive(false);
				m_sUI.pValueBG.gameObject.SetActive(false);
				break;

			case EItemKind.TREASURE:
				m_sUI.ptxtNoValue.text = new StringBuilder().AppendFormat("{0} : {1} / {2}", m_pStr.Get_InterMsg(39), m_pUser.m_listTr.Count, m_pMula.Get_ItemMax(EItemKind.TREASURE)).ToString();
				m_sUI.ptxtNoValue.gameObject.SetActive(true);
				m_sUI.ptxtValue.gameObject.SetActive(false);
				m_sUI.pValueBG.gameObject.SetActive(false);
				break;

			case EItemKind.BUFF:
				{
					stb.AppendFormat("{0}", m_pStr.Get_UserBuffInfo(m_nIdx));
					// Shows the buff's remaining end time; Check_Time reruns this every frame so
					// the shown time updates.
					m_sUI.ptxtValue.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_Time(0, m_pUser.m_apBuff[m_nIdx].m_pETime.Get_Time(true))).ToString();
				}
				break;
		}

		return stb.ToString();
	}

	private void Check_Time()
	{
		switch (m_eKind)
		{
			case EItemKind.BUFF:
				{
					m_sUI.ptxtName.text = Get_NowStateLabel();
				}
				break;
		}
	}

	private void Set_UI()
	{
		m_sUI.pTitle.Set_Title(Get_TitleString());
		//현재 보유수량 갱신
		m_sUI.ptxtName.text = Get_NowStateLabel();
		//리스트 갱신
		Set_List();
	}

	/// <summary>
	/// Candidate shop entries are those either flagged bView or already owned as a shop item.
	/// Generals and treasures use fixed shop index ranges (67–79 and 80–92); every other kind scans
	/// the whole shop table for entries whose eKind and nGetIdx match the target.
	/// </summary>
	private void Set_List()
	{
		List<int> plistShop = new List<int>();

        TShopData pData;

        switch (m_eKind)
		{
			case EItemKind.GENERAL:
                {
                    int[] anArr = { 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79 };

                    for (int i = anArr.Length - 1; -1 < i; --i)
					{
						int nIdx = anArr[i];
						pData = m_pTool.m_apShop[nIdx];
						if (true == pData.bView)
						{
							plistShop.Add(nIdx);
						}
						else if (null != m_pUser.Search_Item(EItemKind.SHOP, nIdx))
						{
							plistShop.Add(nIdx);
						}
					}
                }
                break;

			case EItemKind.TREASURE:
				{
                    int[] anArr = { 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92 };

                    for (int i = anArr.Length - 1; -1 < i; --i)
					{
						int nIdx = anArr[i];
						pData = m_pTool.m_apShop[nIdx];
						if (true == pData.bView)
						{
							plistShop.Add(nIdx);
						}
						else if (null != m_pUser.Search_Item(EItemKind.SHOP, nIdx))
						{
							plistShop.Add(nIdx);
						}
					}
				}
                break;

			default:
                {
                    for (int i = m_pTool.m_apShop.Length - 1; -1 < i; --i)
					{
						pData = m_pTool.m_apShop[i];
						if (m_eKind == pData.eKind && m_nIdx == pData.nGetIdx)
						{
							if (true == pData.bView)
							{
								plistShop.Add(i);
							}
							else if (null != m_pUser.Search_Item(EItemKind.SHOP, i))
							{
								plistShop.Add(i);
							}
						}
					}
                }
                break;
		}
		

		// The lists are filled in reverse, so this sort alone sets the display order.
		plistShop.Sort(CompareTo);

		int nSize = plistShop.Count;

		m_pUtil.Load_Prefab_List(nSize, m_rtfList, m_rtfPrefab);
		Vector3 v3Space = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nSize, 10, 10, false, true);
		Vector3 v3Next = new Vector3(5f, 0, 0);

		// When the scroll rect is disabled, the rows are spread evenly across the list width minus
		// 10. For example, width 610 and 3 rows give 200 per slot; with a 100-wide prefab the
		// first x is 600 − 600 + (200 − 100) × 0.5 = 50, which centres each row in its slot.
		if (false == m_pScroll.enabled)
		{
			float nSizeMax = m_rtfList.rect.width - 10f;
			v3Space = new Vector3(nSizeMax / nSize, 0, 0);
			v3Next = new Vector3(nSizeMax - (v3Space.x * nSize) + (v3Space.x - m_rtfPrefab.sizeDelta.x) * 0.5f, 0, 0);
		}

		for (int i = 0; i < nSize; ++i)
		{
			RectTransform tItem = m_rtfList.GetChild(i).GetComponent<RectTransform>();
			tItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			tItem.anchoredPosition = v3Next;
			tItem.localScale = Vector3.one;
			// Each row receives the owned bag entry (if any), the shop index, the world position
			// of the value text and the amount still needed.
			tItem.GetComponent<ItemList_Item>().Set_Data(m_pUser.Search_Item(EItemKind.SHOP, plistShop[i]), plistShop[i], Color.green, m_sUI.ptxtValue.transform.position, m_lNeedValue);
			v3Next += v3Space;
		}
	}

	public void Go_CashItemList()
	{
		m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
	}

	/// <summary>
	/// lValue is subtracted from the need for every resource kind, for consumables and for buffs.
	/// Other kinds leave the need unchanged, so with the default need of 0 they go back at once.
	/// For example, a need of 500 with a fill of 300 leaves 200 and stays; a further fill of 250
	/// makes it −50 and goes back.
	/// </summary>
	public void Set_FillValue(long lValue)
	{
		switch (m_eKind)
		{
			case EItemKind.RESITEM:
				EResItem eResItem = (EResItem)m_nIdx;
				switch (eResItem)
				{
					case EResItem.FOOD:
					case EResItem.WOOD:
					case EResItem.STONE:
					case EResItem.IRON:
					case EResItem.REVERT_CASHPOINT:
					case EResItem.CASHPOINT:
					case EResItem.STAMINA:
						m_lNeedValue = m_lNeedValue - lValue;
						break;
				}
				break;

			case EItemKind.EXPENDABILITYITEM:
				m_lNeedValue = m_lNeedValue - lValue;
				break;

			case EItemKind.BUFF:
				m_lNeedValue = m_lNeedValue - lValue;
				break;
		}

		if (m_lNeedValue <= 0)
			m_pInter.Back_StateChange();
	}
}
