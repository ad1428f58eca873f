/*
 * Shows the users who can be invited to the guild, filled either by paged recommendation requests
 * or by a name search. Set_Active clears the list and requests the first recommended page.
 * Scrolling past the end requests the next page, passing the current list count as the offset.
 * Both kinds of reply land in m_listUser and are redrawn by Set_List_User, which hands the shared
 * m_listInvite to every row. While search results are shown, bSearch blocks paging.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Invite : Mgr, IInterEvent
{
	///////////////////////////////////////////////////////////////////////////////
	//Unity UI
	[SerializeField] private SUI					m_sUI;
	
	[SerializeField] private RectTransform			m_rtfMask;
	
	[SerializeField] private RectTransform			m_rtfItemList;
	[SerializeField] private RectTransform			m_rtfList;
	[SerializeField] private RectTransform			m_rtfPrefab;
	[SerializeField] private RectTransform			m_rtfUpLoad;
	
	///////////////////////////////////////////////////////////////////////////////
	//Default Class
	private bool									bLoad;
	/// <summary>
	/// True while search results are shown. OnScrollValueChange then skips paging, and an empty
	/// search sets it back to false.
	/// </summary>
	private bool									bSearch;
	
	private List<Default_User_Data>					m_listUser			= new List<Default_User_Data>();
	
	/// <summary>
	/// List count at the moment of the last page request. If that page adds no users, it stays
	/// equal to m_listUser.Count and no further page is requested.
	/// </summary>
	private int										nLoadedCnt;
	
	/// <summary>
	/// UIDs received with recommendation pages, kept without duplicates. Set_Active does not clear
	/// it, so entries from earlier visits remain.
	/// </summary>
	private List<int>								m_listInvite		= new List<int>();
	
	[System.Serializable]
	private struct SUI
	{
		public UITItle				pTitle;
		
		public ScrollRect			pScroll;
		public InputField			pInput;
	}
	//-------------------------------------------------------------------------
	public void Set_Active()
	{
		if(m_listUser == null)
		{
			m_listUser		= new List<Default_User_Data>();
		}
		
		if(m_listInvite == null)
		{
			m_listInvite	= new List<int>();
		}
		
		// Only the user list is reset here; the invite UID list keeps its entries.
		m_listUser.Clear();
		
		bSearch			= false;
		
		// With the list empty, this requests the first page at offset 0.
		Recommend_List();
		
		Set_UI();
		
		gameObject.SetActive(true);
	}
	//-------------------------------------------------------------------------
	public void BackCall()
	{
		Set_UI();
		
		gameObject.SetActive(true);
	}
	//-------------------------------------------------------------------------
	public void UI_Reset()
	{
		Set_UI();
	}
	//-------------------------------------------------------------------------
	public void CloseBtn()
	{
		m_pInter.Back_StateChange();
	}
	//-------------------------------------------------------------------------
	private void Set_UI()
	{
		m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(249));
		
		m_sUI.pInput.text				= string.Empty;
		m_sUI.pInput.characterLimit		= 15;
		
		m_sUI.pInput.placeholder.GetComponent<Text>().text = m_pStr.Get_InputHideText(EInputTextMode.SEARCH_USER);
	}
	//-------------------------------------------------------------------------
	public void SearchBtn()
	{
		m_pSnd.PlayEffSound(1);
		
		// Fewer than three characters never starts a search. An empty box restores the
		// recommendation list from offset 0; any other short text shows a center message. For
		// example, "ab" is rejected and "abc" is searched.
		if(m_sUI.pInput.text.Length < 3)
		{
			if(m_sUI.pInput.text == string.Empty)
			{
				m_listUser.Clear();
				
				Recommend_List();
				
				bSearch		= false;
				
				return;
			}
			
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(1));
			
			return;
		}
		
		bSearch		= true;
		
		object[] aobjParam = new object[2];
		// The first parameter is a fixed sbyte 0; the second is the raw input text.
		aobjParam[0]	= (sbyte)0;
		aobjParam[1]	= m_sUI.pInput.text;
		
		m_pNet.PushCmd(EProtocol.REQ_USER_SEARCH, true, aobjParam, delegate(NetData data, ushort ushOutCode) 
		{
			if(ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				
				return;
			}
			
			Search_User(data.m_pData);
		});
	}
	//-------------------------------------------------------------------------
	private void Search_User(DataParser pData)
	{
		// Search results replace the whole list and move the content back to its origin.
		// nLoadedCnt is reset, but paging stays off because bSearch is true.
		m_listUser.Clear();
		
		nLoadedCnt						= 0;
		
		m_rtfList.anchoredPosition		= Vector3.zero;
		
		// The result count is read as an 8-bit value, and each entry is parsed with
		// Load_UserInfo1.
		int nCnt	= pData.ReadInt8();
		
		for(int i=0; i<nCnt; i++)
		{
			Default_User_Data pUser		= new Default_User_Data();
			
			pUser.Load_UserInfo1(pData);
			
			m_listUser.Add(pUser);
		}
		
		Set_List_User();
	}
	//-------------------------------------------------------------------------
	private void Set_List_User()
	{
		int nCnt	= m_listUser.Count;
		
		// Runs before the loop, which reads children 0 to nCnt-1 of m_rtfItemList.
		Check_ChildCnt(nCnt);
		
		Vector3 vSize		= m_pUtil.Set_List_Size(m_sUI.pScroll, m_rtfItemList, m_rtfPrefab, nCnt, 10, 10);
		// The first row sits 5 units in on x; each later row is shifted by one more vSize.
		Vector3 vPos		= new Vector3(5, 0, 0);
		
		for(int i=0; i<nCnt; i++)
		{
			RectTransform pTrans		= m_rtfItemList.GetChild(i).GetComponent<RectTransform>();
			
			pTrans.name					= new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			pTrans.anchoredPosition		= vPos;
			pTrans.localScale			= Vector3.one;
			
			pTrans.GetComponent<Invite_UserList_Item>().Set_Data(m_listUser[i], m_listInvite);
			
			vPos				+= vSize;
		}
		
		// After the loop, vPos.y equals nCnt times vSize.y, and that value becomes the content
		// height.
		float fSize			= vPos.y;
		
		m_rtfList.sizeDelta	= new Vector2(m_rtfItemList.sizeDelta.x, fSize);
	}
	//-------------------------------------------------------------------------
	public void OnScrollValueChange()
	{
		if(bSearch == true)
		{
			return;
		}
		
		// The paging threshold is horizontal: the x offset at the end of the content (content
		// width minus mask width, negated), moved further by the upload marker's x. For example, a
		// width of 1000, a mask of 400 and a marker at 50 give -650.
		float fPos			= -(m_rtfList.sizeDelta.x - m_rtfMask.rect.width) - m_rtfUpLoad.anchoredPosition.x;
		
		if(m_rtfList.anchoredPosition.x < fPos)
		{
			// bLoad allows only one request per pass beyond the threshold and resets when the list
			// scrolls back. The count check stops paging once a page has returned nothing.
			if(bLoad == false && nLoadedCnt != m_listUser.Count)
			{
				bLoad		= true;
				
				Recommend_List();
			}
		}
		else
		{
			bLoad			= false;
		}
	}
	//-------------------------------------------------------------------------
	private void Check_ChildCnt(int nListCnt)
	{
		m_pUtil.Load_Prefab_List(nListCnt, m_rtfItemList, m_rtfPrefab);
	}
	//-------------------------------------------------------------------------
	private void Recommend_List()
	{
		object[] aobjParam = new object[1];
		// The page offset is the number of users already held.
		aobjParam[0]	= m_listUser.Count;
		
		nLoadedCnt		= m_listUser.Count;
		
		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_INVITE_USER_LIST, true, aobjParam, 
		delegate(NetData data, ushort ushOutCode) 
		{
			if(ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				
				return;
			}
			
			// Reply layout: a 16-bit user count, the users, then a 16-bit count of invited UIDs
			// and the UIDs themselves.
			int nCnt	= data.m_pData.ReadInt16();
			
			//유저 리스트
			for(int i=0; i<nCnt; i++)
			{
				Default_User_Data pUser		= new Default_User_Data();
				
				pUser.Load_Invite_UserInfo(data.m_pData);
				
				m_listUser.Add(pUser);
			}
			
			nCnt		= data.m_pData.ReadInt16();
			
			for(int i=0; i<nCnt; i++)
			{
				int nUID		= data.m_pData.ReadInt32();
				
				Add_InviteList(nUID);
			}
			
			// Redraws the whole list, earlier pages included.
			Set_List_User();
		});
	}
	//-------------------------------------------------------------------------
	private void Add_InviteList(int nUID)
	{
		// A linear scan keeps m_listInvite free of duplicate UIDs.
		for(int i=m_listInvite.Count-1; i>-1; i--)
		{
			if(m_listInvite[i] == nUID)
			{
				return;
			}
		}
		
		m_listInvite.Add(nUID);
	}
}
