/*
 * Shows the guild warehouse: warehouse size, tax rate and, for each of five resources, the stock,
 * the minimum needed to distribute it, and a distribute button. Set_UI redraws everything from the
 * cached guild data in m_pUser.m_pGuild. Load_Res refreshes that cache from the server and then
 * calls Set_UI again. DisperseBtn checks rank and stock locally, asks for confirmation, sends the
 * divide request, and reloads the stock when the request succeeds.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_WareHouse : Mgr, IInterEvent
{
	[SerializeField] SUI m_sUI;

	[System.Serializable]
	struct SAreaInfo
	{
		public Text txtSize;
		public Text txtSizeValue;
		public Text txtTaxrate;
		public Text txtTaxrateValue;
	};

	[System.Serializable]
	struct SRes
	{
		public Image imgIcon;
		public Text txtName;
		public Text txtMinInfo;
		public Text txtCnt;
		public Text txtBtnLabel;
	};

	[System.Serializable]
	struct SUI
	{
		public UITItle pTitle;
		public SAreaInfo sArea;
		public Text txtInfo;
		public Text txtResTitle;
		public SRes[] asRes;
		public Text txtHistoryLabel;
	};

	public void Set_Active()
	{
		Set_UI();
		Load_Res();

		gameObject.SetActive(true);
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

	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	void Set_UI()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(252));	// 길드 창고

		m_sUI.sArea.txtSize.text = new StringBuilder().AppendFormat("{0} :", m_pStr.Get_InterMsg(45)).ToString();
		m_sUI.sArea.txtSizeValue.text = m_pUtil.CommaValue(m_pUser.m_pGuild.m_nSize);
		m_sUI.sArea.txtTaxrate.text = new StringBuilder().AppendFormat("{0} :", m_pStr.Get_InterMsg(264)).ToString();
		m_sUI.sArea.txtTaxrateValue.text = new StringBuilder().AppendFormat("{0}%", m_pUser.m_pGuild.Get_Taxrate()).ToString();

		m_sUI.txtInfo.text = m_pStr.Get_InterMsg(265);
		m_sUI.txtResTitle.text = m_pStr.Get_InterMsg(266);

		EResItem eItem;
		long lMin;
		// Resource i is cast to EResItem, so the first five enum values must be the warehouse
		// resources in display order, and asRes needs at least five entries.
		for(int i=0; i<5; ++i)
		{
			eItem = (EResItem)i;

			m_sUI.asRes[i].imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos(eItem));
			m_sUI.asRes[i].imgIcon.SetNativeSize();
			m_sUI.asRes[i].txtName.text = m_pStr.Get_InterMsg(i + 1);

			// The per-resource minimums sit at consecutive slots 41 to 45 of m_alEtcValue, in the
			// same order as the resources.
			lMin = m_pTool.m_alEtcValue[41 + i];
			m_sUI.asRes[i].txtMinInfo.text = new StringBuilder().AppendFormat("{0} {1}", m_pStr.Get_InterMsg(267), m_pUtil.CommaValue(lMin)).ToString();
			m_sUI.asRes[i].txtMinInfo.color = Color.red;

			m_sUI.asRes[i].txtCnt.text = m_pUtil.CommaValue(m_pUser.m_pGuild.m_alRes[i]);
			// The count turns red while the stock is below the minimum; for example, 900 against a
			// minimum of 1,000 shows red.
			m_sUI.asRes[i].txtCnt.color = m_pUser.m_pGuild.m_alRes[i] < lMin ? Color.red : Color.white;

			m_sUI.asRes[i].txtBtnLabel.text = m_pStr.Get_InterMsg(268);
		}

		m_sUI.txtHistoryLabel.text = m_pStr.Get_InterMsg(269);
	}

	/// <summary>
	/// nPos is the resource slot (0 to 4) of the pressed row and indexes both m_alRes and the
	/// minimum table.
	/// </summary>
	public void DisperseBtn(int nPos)
	{
		m_pSnd.PlayEffSound(1);

		// Grades below MASTER are refused locally before any request is sent.
		if (m_pUser.m_pGuild.m_eGrade < EGuildMemberGrade.MASTER)
		{
			m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(90), m_pStr.Get_GuildGradeName(EGuildMemberGrade.MASTER)).ToString());
			return;
		}

		// The stock is checked against the cached value, so a stale cache can pass here and still
		// be rejected by the server.
		long lCount = m_pTool.m_alEtcValue[41 + nPos];
		if (m_pUser.m_pGuild.m_alRes[nPos] < lCount)
		{
			//자원 창고에 자원이 부족해요. 
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(89));
			return;
		}

		object[] aobjV = { nPos };
		m_pMsg.Set_Msg(EMsgPopup.Msg_YES,40, aobjV, delegate (EMsgBtn eBtn, object objMsg)
		{
			if (EMsgBtn.YES == eBtn)
			{
				object[] args = { (EResItem)nPos};
				m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_DEPOT_DIVIDE, true, args, delegate (NetData data, ushort ushOutCode)
				{
					if (ushOutCode != 0)
					{
						m_pNet.Start_ErrorMsg_Base(null);
						return;
					}

					m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(36));

					// Reloads the stock from the server rather than adjusting it locally, so the
					// display matches what the server holds after the split.
					Load_Res();
				});
			}
		});
	}

	public void HistoryBtn()
	{
		m_pInter.State_Change(EInterState.Inter_Tax_History);
	}

	/// <summary>
	/// Set_Active calls this after Set_UI, so cached values show first and are replaced when the
	/// reply arrives.
	/// </summary>
	public void Load_Res()
	{
		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_DEPOT_INFO, true, null, delegate (NetData data, ushort ushOutCode)
		{
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}

			for(int i=0; i<5; ++i)
			{
				// The reply carries exactly five Int64 values in resource order, and they
				// overwrite the cache before the redraw.
				m_pUser.m_pGuild.m_alRes[i] = data.m_pData.ReadInt64();
			}

			Set_UI();
		});
	}
}
