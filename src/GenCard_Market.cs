/*
 * A market listing card that wraps a GenCard. Set_GanData fills the inner card, the sold-out label
 * and the comma-formatted price. Update refreshes the skill name and the sale timer every frame,
 * but only while the listing is in SELL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class GenCard_Market : Mgr
{
	[SerializeField] SUI					m_sUI;

	//========================
	public Gen_MarketInfo		m_pGen;
	//========================

	//========================
	private OneParamDelegate		m_pCB;
	//========================

	//========================
	public void Set_GanData
	(
		Gen_MarketInfo pGen,
		OneParamDelegate pCB = null
	)
	{
		m_pGen = pGen;
		m_sUI.pGen.Set_GanData(pGen.m_pGen);
		switch (m_pGen.m_pGen.m_eMarketState)
		{
			case EMarketState.SELL_END:
				m_sUI.pGen.Add_StateInfo(m_pStr.Get_InterMsg(173));
				break;
			default:
				m_sUI.pGen.Close_StateInfo();
				break;
		}
		m_sUI.txtPrice.text = m_pUtil.CommaValue(pGen.m_nPrice);
		m_pCB = pCB;
	}

	void Update()
	{
		// Only listings in SELL are refreshed, so a listing marked SELL_END here stops updating.
		if (null == m_pGen.m_pGen)
			return;
		if (EMarketState.SELL != m_pGen.m_pGen.m_eMarketState)
			return;

		if (null != m_sUI.txtSkill)
		{
			m_sUI.txtSkill.text = m_pGen.m_pGen.Get_SkillName();
		}

		// 유효시간 체크 처리
		long lTime = m_pGen.m_pGen.m_pMarketETime.Get_Time();

		
		// 본인
		if (m_pGen.m_bMyGen)
		{
			// For the player's own listing, a negative remaining time shows the end label.
			// Otherwise the label shows message 10 and the remaining time on two lines; the state
			// itself is not changed.
			if (0 > lTime)
			{
				m_sUI.pGen.Add_StateInfo(m_pStr.Get_InterMsg(173));	// 판매 종료
			}
			else
			{
				m_sUI.pGen.Add_StateInfo(
						new StringBuilder().AppendFormat("{0}\n{1}",
						m_pStr.Get_InterMsg(10),
						m_pStr.Get_Time(0, lTime)

					).ToString()
				);
			}
		}
		// 타인
		else
		{
			// For someone else's listing, less than one second left marks the listing SELL_END
			// locally and shows the end label.
			if (1 > lTime)
			{
				m_pGen.m_pGen.m_eMarketState = EMarketState.SELL_END;
				m_sUI.pGen.Add_StateInfo(m_pStr.Get_InterMsg(173));	// 판매 종료
			}
		}

	}
	//========================

	//========================
	public void SelectBtn()
	{
		if (null != m_pCB)
		{
			// The callback receives the whole market entry, not just the commander.
			m_pCB(m_pGen);
		}
	}
	//========================

	//========================
	public string GetSkillName()
	{
		// Returns an empty string when the entry has no commander.
		if (null == m_pGen.m_pGen)
			return string.Empty;

		return m_pGen.m_pGen.Get_SkillName();
	}
	//========================

	//========================
	[System.Serializable]
	struct SUI
	{
		public GenCard			pGen;
		public Text				txtPrice;
		public Text				txtSkill;
	}
	//========================
}
