/*
 * Guild list screen that loads guilds from the server one page at a time and shows them in a
 * horizontally scrolled list. A fresh request comes from Set_Active or SearchBtn through the int
 * overload of Search_Guild. The DataParser overload parses the reply into m_listGuild, and
 * Set_List_Guild draws it. OnScrollValueChange asks for the next page with the saved query once
 * the list is dragged past its end.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 연맹가입 인터페이스
/// </summary>
public class Inter_JoinGuild : Mgr, IInterEvent
{
	[System.Serializable]
	private struct SUI
	{
		public UITItle pTitle;
		public ScrollRect pScroll;
		public InputField pInput;
		public Text[] pBtnTxt;
	}

	[SerializeField] private SUI m_sUI;
	[SerializeField] private RectTransform m_rtfMask;

	[SerializeField] private RectTransform m_rtfList;
	[SerializeField] private RectTransform m_rtfItemList;
	[SerializeField] private RectTransform m_rtfPrefab;

	[SerializeField] private RectTransform m_rtfUpLoad = null;

	private List<Guild_Data> m_listGuild = new List<Guild_Data>();

	private bool bLoad = false;
	private bool bSearch = false;
	private string strPrevSearch = string.Empty;
	/// <summary>
	/// Row count when the last request was sent. If an appended page adds no rows, this equals
	/// m_listGuild.Count and paging stops.
	/// </summary>
	private int nLoadedCnt = 0;

	public void	Set_Active()
	{
		m_listGuild.Clear();
		bSearch = false;
		// Runs before the request so the input is empty and the first request carries no search
		// text.
		Set_UI();
		Search_Guild(0);
		gameObject.SetActive(true);
	}

	public void	BackCall()
	{
		// Keeps the loaded rows but clears the input field; paging still uses strPrevSearch.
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
	private void Set_UI()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(218));
		m_sUI.pInput.text = string.Empty;
		m_sUI.pInput.characterLimit = 15;
		m_sUI.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.SEARCH_GUILD);
		m_sUI.pBtnTxt[0].text = m_pStr.Get_InterMsg(733);
		m_sUI.pBtnTxt[1].text = m_pStr.Get_InterMsg(669);
		m_sUI.pBtnTxt[2].text = m_pStr.Get_InterMsg(668);
	}
	private void Check_ChildCnt(int nListCnt)
	{
		m_pUtil.Load_Prefab_List(nListCnt, m_rtfItemList, m_rtfPrefab);
	}
	private void Set_List_Guild()
	{
		int nCount = m_listGuild.Count;

		Check_ChildCnt(nCount);

		// Step between rows. With 3 rows, tempPos ends at (5,0,0) plus three steps, and its y
		// becomes the content height.
		Vector3 sizeList = m_pUtil.Set_List_Size(m_sUI.pScroll, m_rtfItemList, m_rtfPrefab, nCount, 10, 10, false, true);

		Vector3 tempPos = new Vector3(5, 0, 0);

		for (int i = 0; i < nCount; ++i)
		{
			RectTransform itemRTF = m_rtfItemList.GetChild(i).GetComponent<RectTransform>();
			
			itemRTF.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();   
			
			itemRTF.anchoredPosition = tempPos;
			
			itemRTF.localScale = Vector3.one;
			
			itemRTF.GetComponent<GuildList_Item>().Set_Data(m_listGuild[i]);
			
			tempPos += sizeList;
		}
		float sizeY = tempPos.y;

		m_rtfList.sizeDelta = new Vector2(m_rtfItemList.sizeDelta.x, sizeY);
	}

	public void	OnScrollValueChange()
	{
		// The threshold is the content width beyond the mask, pushed further by the upload
		// marker's x offset.
		float minX = -(m_rtfList.sizeDelta.x - m_rtfMask.rect.width) - m_rtfUpLoad.anchoredPosition.x;

		if(m_rtfList.anchoredPosition.x < minX)
		{
			// bLoad stays true until the list scrolls back above the threshold, so one drag sends
			// one request.
			if(!bLoad && nLoadedCnt != m_listGuild.Count)
			{
				bLoad = true;
				if(bSearch)
					Search_Guild(1, true);
				else
					Search_Guild(0, true);
			}
		}
		else
			bLoad = false;
	}

	private void Destroy_All_List()
	{
		for(int i = m_rtfItemList.childCount - 1; i > -1; --i)
		{
			Destroy(m_rtfItemList.GetChild(i).gameObject, 0f);
		}
		m_listGuild.Clear();
	}
	public void	SearchBtn()
	{
		// One or two characters only show a message. An empty field reloads the unfiltered list in
		// mode 0.
		if(m_sUI.pInput.text.Length < 3)
		{
			if(m_sUI.pInput.text == string.Empty)
			{
				Search_Guild(0);
				bSearch = false;
				return;
			}
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(1));
			return;
		}
		Search_Guild(1);
		bSearch = true;
	}
	private void Search_Guild(DataParser pData, bool bAdd = false)
	{
		// A fresh reply replaces the rows and scrolls back to the start; an appended page keeps
		// the existing rows.
		if(!bAdd)
		{
			m_listGuild.Clear();
			nLoadedCnt = 0;
			m_rtfList.anchoredPosition = Vector3.zero;
		}
		int nListCnt = pData.ReadInt16();
		for(int i = 0; i < nListCnt; ++i)
		{
			Guild_Data data = new Guild_Data();
			data.Load_GuildInfo(pData);
			m_listGuild.Add(data);
		}
		Set_List_Guild();
	}
	public void	CreateGuildBtn()
	{
		m_pInter.State_Change(EInterState.Inter_CreateGuild, false);
	}

	public void Search_Guild(int nMode, bool bAdd = false)
	{
		object[] sendObj = new object[3];

		sendObj[0] = nMode;
		// Paging resends the saved text, with the current row count as the offset.
		if(bAdd)
			sendObj[1] = strPrevSearch;
		else
		{
			sendObj[1] = m_sUI.pInput.text;
			strPrevSearch = m_sUI.pInput.text;
		}
		sendObj[2] = bAdd ? m_listGuild.Count : 0;
		nLoadedCnt = m_listGuild.Count;

		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_SEARCH, true, sendObj, (NetData data, ushort ushOutCode) =>
		{
			if(ushOutCode != 0)
			{				
				m_pNet.Start_ErrorMsg_Base(null);
				return;
			}
			Search_Guild(data.m_pData, bAdd);
		});
	}
}
