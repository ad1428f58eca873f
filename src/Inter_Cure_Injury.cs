using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Healing screen of the hospital: one row per army type and level with injured troops, the total
/// time and price of the chosen counts, and buttons to heal over time or at once with cash.
/// </summary>
public class Inter_Cure_Injury : Mgr, IInterEvent
{
	[System.Serializable]
	private struct SUI
	{
		public UITItle			pTitle;
		public RectTransform	rtfList;
		public RectTransform	rtfPrefab;
		public Text				txtTime;
		public Text[]			atxtPrice;		// food, wood, stone, iron
		public Text				txtCash;
		public GameObject		objNone;		// shown when nobody is injured
	}

	[SerializeField]
	private SUI			m_sUI;

	private TileInfo	m_pTile;
	private Build_Info	m_pBuild { get { return m_pTile.m_pBuild; } }
	// Rows in use: rows left over from a longer list go only at the end of the frame.
	private int			m_nRowCnt;

	public void Set_Tile(TileInfo pTile)
	{
		m_pTile = pTile;
		Set_List();
		Set_Total();
	}

	public void Set_Active()
	{
		gameObject.SetActive(true);
	}

	public void BackCall()
	{
		gameObject.SetActive(true);
		UI_Reset();
	}

	public void UI_Reset()
	{
		if (m_pTile == null) return;

		Set_List();
		Set_Total();
	}

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	/// <summary>
	/// Heals the chosen counts over time, paying resources.
	/// </summary>
	public void CureBtn()
	{
		int[][] anArmyCnt = Get_CureCnt();
		if (anArmyCnt == null) return;

		m_pSnd.PlayEffSound(1);
		m_pBuild.Cure_Injury_Start(anArmyCnt, delegate (int nCode)
		{
			if (nCode == (int)eNetResult.OK)
			{
				m_pTile.Set_UI();
				CloseBtn();
			}
		});
	}

	/// <summary>
	/// Heals the chosen counts at once, paying cash.
	/// </summary>
	public void CashCureBtn()
	{
		int[][] anArmyCnt = Get_CureCnt();
		if (anArmyCnt == null) return;

		if (m_pUser.Get_TotalCash() < Get_TotalCash())
		{
			m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, new object[] { m_pStr.Get_InterMsg(5) }, delegate (EMsgBtn eBtn, object objMsg)
			{
				if (eBtn == EMsgBtn.YES)
				{
					m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
				}
			});
			return;
		}

		m_pSnd.PlayEffSound(1);
		m_pBuild.Build_Cure_Accelerate(0, anArmyCnt, delegate (int nCode)
		{
			if (nCode == (int)eNetResult.OK)
			{
				UI_Reset();
			}
		});
	}

	//--------------------------------------------------
	private void Set_List()
	{
		int nCnt = 0;
		for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
		{
			for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
			{
				if (m_pUser.m_apArmyCnt[i][j].m_nInjury > 0) nCnt++;
			}
		}

		m_nRowCnt = nCnt;
		m_pUtil.Load_Prefab_List(nCnt, m_sUI.rtfList, m_sUI.rtfPrefab);
		m_sUI.rtfList.sizeDelta = new Vector2(m_sUI.rtfList.sizeDelta.x, m_sUI.rtfPrefab.sizeDelta.y * nCnt);
		m_sUI.objNone.SetActive(nCnt == 0);

		// Rows run downwards one prefab height apart, by army type and then level.
		Vector2 v2Pos = Vector2.zero;
		int nRow = 0;
		for (int i = (int)EArmyType.NORMAL; i < m_pUser.m_apArmyCnt.Length; i++)
		{
			for (int j = 1; j < m_pUser.m_apArmyCnt[i].Length; j++)
			{
				if (m_pUser.m_apArmyCnt[i][j].m_nInjury < 1) continue;

				RectTransform rtfItem = m_sUI.rtfList.GetChild(nRow).GetComponent<RectTransform>();
				rtfItem.anchoredPosition = v2Pos;
				rtfItem.localScale = Vector3.one;
				rtfItem.GetComponent<Cure_Injury_List_Item>().Set_Data(m_pBuild, (EArmyType)i, j, Set_Total);

				v2Pos -= new Vector2(0.0f, m_sUI.rtfPrefab.sizeDelta.y);
				nRow++;
			}
		}
	}

	/// <summary>
	/// Sums time and prices over the rows; a row calls this whenever its count changes.
	/// </summary>
	private void Set_Total()
	{
		// The title is the label of the building menu's button (BuildBtnMenu CURE_INJURY).
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(159));

		int nTime = 0;
		int[] anPrice = new int[4];
		for (int i = 0; i < m_nRowCnt; i++)
		{
			Cure_Injury_List_Item pItem = m_sUI.rtfList.GetChild(i).GetComponent<Cure_Injury_List_Item>();
			nTime += pItem.Get_Time();
			for (int k = 0; k < 4; k++)
			{
				anPrice[k] += pItem.Get_Price((EResItem)k);
			}
		}

		m_sUI.txtTime.text = m_pStr.Get_Time(0, nTime);
		for (int k = 0; k < 4; k++)
		{
			m_sUI.atxtPrice[k].text = m_pUtil.CommaValue(anPrice[k]);
			// A price above what the player owns shows in red.
			m_sUI.atxtPrice[k].color = (anPrice[k] > m_pUser.m_alRes[k]) ? Color.red : Color.white;
		}
		m_sUI.txtCash.text = m_pUtil.CommaValue(Get_TotalCash());
	}

	private int Get_TotalCash()
	{
		int nCash = 0;
		for (int i = 0; i < m_nRowCnt; i++)
		{
			nCash += m_sUI.rtfList.GetChild(i).GetComponent<Cure_Injury_List_Item>().Get_Cash();
		}
		return nCash;
	}

	/// <summary>
	/// Chosen counts as [army type][level]; null when nothing is chosen.
	/// </summary>
	private int[][] Get_CureCnt()
	{
		int[][] anArmyCnt = new int[m_pUser.m_apArmyCnt.Length][];
		for (int i = 0; i < anArmyCnt.Length; i++)
		{
			anArmyCnt[i] = new int[m_pUser.m_apArmyCnt[i].Length];
		}

		int nTotal = 0;
		for (int i = 0; i < m_nRowCnt; i++)
		{
			Cure_Injury_List_Item pItem = m_sUI.rtfList.GetChild(i).GetComponent<Cure_Injury_List_Item>();
			anArmyCnt[(int)pItem.m_eArmy][pItem.m_nLV] = pItem.Get_Cnt();
			nTotal += pItem.Get_Cnt();
		}

		if (nTotal < 1) return null;
		return anArmyCnt;
	}
}
