/*
 * Shows a horizontally scrolling history of tax-rate records fetched from the server. Set_Active
 * empties the shared list, draws it once while empty, then Load_History requests the records and
 * redraws when the reply arrives. BackCall and UI_Reset only redraw what the list already holds.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Tax_History : Mgr, IInterEvent
{
	[SerializeField] UITItle			m_pTitle;
	[SerializeField] ScrollRect			m_pScroll;
	[SerializeField] RectTransform		m_rtfList;
	[SerializeField] RectTransform		m_rtfPrefab;

	List<Taxrate_History_Data>			m_listHistory;

	public void Set_Active()
	{
		if(m_listHistory == null)
			m_listHistory = new List<Taxrate_History_Data>();

		m_listHistory.Clear();

		Set_UI();
		Load_History();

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
		m_pTitle.Set_Title(m_pStr.Get_InterMsg(269));

		Set_List();
	}

	void Set_List()
	{
		int i;
		int count = m_listHistory.Count;
		m_pUtil.Load_Prefab_List(count, m_rtfList, m_rtfPrefab);

		// Each slot is the prefab width plus a 5-unit gap, and the content gets one extra 5 at the
		// end: with a 100-wide prefab and 3 records, the width is 320 and items sit at x = 5, 110
		// and 215.
		Vector3 v3Size = new Vector3(m_rtfPrefab.sizeDelta.x + 5f, 0f, 0f);
		m_rtfList.sizeDelta = new Vector2(v3Size.x * count + 5f, 0f);
		Vector3 v3Pos = new Vector3(5f, 0f, 0f);
		for (i = 0; i < count; i++)
		{
			RectTransform rPos = m_rtfList.GetChild(i).GetComponent<RectTransform>();
			rPos.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			rPos.anchoredPosition = v3Pos;
			rPos.localScale = Vector3.one;

			rPos.GetComponent<Tax_History_List_Item>().Set_Data(m_listHistory[i]);

			v3Pos += v3Size;
		}

		RectTransform rect = m_pScroll.GetComponent<RectTransform>();
		// Scrolling stays on only when the content is wider than the viewport.
		m_pScroll.enabled = (m_rtfList.sizeDelta.x > rect.rect.width);
		if (!m_pScroll.enabled)
			m_pUtil.Set_Active_Scrollbar(m_pScroll, false);
		m_rtfList.anchoredPosition = Vector2.zero;
	}

	void Load_History()
	{
		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_DEPOT_RECORD, true, null, (NetData data, ushort ushOutCode) =>
		{
			// A nonzero out code shows the generic error and leaves the list as it was.
			if (ushOutCode != 0)
				m_pNet.Start_ErrorMsg_Base(null);
			else
			{
				// The reply starts with a 16-bit record count, and each Taxrate_History_Data is
				// then built in turn from the same stream.
				int count = data.m_pData.ReadInt16();
				for (int i = 0; i < count; i++)
				{
					Taxrate_History_Data pData = new Taxrate_History_Data(data.m_pData);
					m_listHistory.Add(pData);
				}

				Set_List();
			}
		});
	}
}
