/*
 * Past emperor record screen. Set_Active first draws whatever m_listHistory already holds.
 * Load_History then requests the records for this server and redraws the list when the reply
 * arrives.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 왕좌는 나의 것. 역대 황제 기록 UI
/// </summary>
public class Inter_King_History : Mgr, IInterEvent
{
	[System.Serializable]
	private struct SUI
	{
		public UITItle			pTitle;
		public ScrollRect		pScroll;
		public RectTransform	rtfList;
		public RectTransform	rtfPrefab;
	}

	[SerializeField]
	private SUI m_sUI;

	private List<King_History_Data> m_listHistory = new List<King_History_Data>();

	public void	Set_Active()
	{
		Set_UI();
		Load_History();
		gameObject.SetActive(true);
	}
	public void	BackCall()
	{
		Set_UI();
		gameObject.SetActive(true);
	}
	public void UI_Reset()
	{
		Set_UI();
	}
	public void	CloseBtn()
	{
		m_pInter.Back_StateChange();
	}

	private void	Set_UI()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(798));

		Set_List();
	}

	private void Set_List()
	{
		int nCount = m_listHistory.Count;
		m_pUtil.Load_Prefab_List(nCount, m_sUI.rtfList, m_sUI.rtfPrefab);

		Vector3 pList3D = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nCount, 10, 10, false, true);

		// Rows start at x 10, and each row moves by the step returned from Set_List_Size.
		Vector3 pTemp3D = new Vector3(10, 0, 0);

		for (int i = 0; i < nCount; ++i)
		{
			RectTransform rtf = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
			
			rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();   
			rtf.anchoredPosition = pTemp3D;
			rtf.localScale = Vector3.one;

			rtf.GetComponent<King_History_List_Item>().Set_Data(m_listHistory[i]);

			pTemp3D += pList3D;
		}
	}

	private void	Load_History()
	{
		object[] send = new object[1];

		// The request carries the current server number.
		send[0] = m_pMgr.m_nServerNo;

		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_EMPEROR_RECORD, true, send, (NetData data, ushort ushOutCode) =>
		{
			if(ushOutCode != 0)
			{				
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}

			// The list is cleared only on success, so after an error the previous rows remain.
			m_listHistory.Clear();

			int nCount = data.m_pData.ReadInt16();

			for(int i = 0; i < nCount; ++i)
			{
				King_History_Data historyData = new King_History_Data(data.m_pData);
				// Records with UID 0 are still read, to advance the parser, but are not shown.
				if(historyData.m_nUID == 0)	continue;
				m_listHistory.Add(historyData);
			}

			Set_List();
		});
	}
}
