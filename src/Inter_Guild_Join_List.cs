/*
 * Shows the guild's pending join applications. Set_Active requests the verify list, Set_User
 * rebuilds m_listUser from the reply, and Set_List_User lays out one row per applicant, giving
 * each row VerifyCB. When a row calls back, that applicant is removed locally and the list is
 * redrawn without a new request.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_Join_List : Mgr, IInterEvent
{
	///////////////////////////////////////////////////////////////////////////////
	//Unity UI
	[SerializeField] private UITItle				m_pTitle;
	
	[SerializeField] private ScrollRect				m_pScroll;
	
	[SerializeField] private RectTransform			m_rtfList;
	[SerializeField] private RectTransform			m_rtfPrefab;
	
	//-------------------------------------------------------------------------
	///////////////////////////////////////////////////////////////////////////////
	//Default Class
	private List<Default_User_Data>					m_listUser;
	
	//-------------------------------------------------------------------------
	public void Set_Active()
	{
		if(m_listUser == null)
		{
			m_listUser		= new List<Default_User_Data>();
		}
		
		Set_UI();
		
		Load_List();
		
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
		m_pTitle.Set_Title(m_pStr.Get_InterMsg(250));
	}
	//-------------------------------------------------------------------------
	private void Load_List()
	{
		// Sends no parameters. On a nonzero out code, the generic error message is shown and the
		// current list stays as it was.
		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_MEMBER_VERIFY_LIST, true, null, delegate(NetData data, ushort ushOutCode) 
		{
			if(ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				
				return;
			}
			
			Set_User(data.m_pData);
		});
	}
	//-------------------------------------------------------------------------
	private void Set_User(DataParser pData)
	{
		// The reply replaces the previous list; its entry count is read as 16-bit.
		m_listUser.Clear();
		
		int nCnt	= pData.ReadInt16();
		
		for(int i=0; i<nCnt; i++)
		{
			Default_User_Data pUser		= new Default_User_Data();
			
			pUser.Load_Invite_UserInfo(pData);
			
			m_listUser.Add(pUser);
		}
		
		Set_List_User();
	}
	//-------------------------------------------------------------------------
	private void Set_List_User()
	{
		int nCnt	= m_listUser.Count;
		
		// Runs before the loop, which reads children 0 to nCnt-1 of m_rtfList.
		Check_ChildCnt(nCnt);
		
		Vector3 vSize		= m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nCnt, 10, 10);
		Vector3 vPos		= new Vector3(5, 0, 0);
		
		for(int i=0; i<nCnt; i++)
		{
			RectTransform pTrans		= m_rtfList.GetChild(i).GetComponent<RectTransform>();
			
			pTrans.name					= new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			pTrans.anchoredPosition		= vPos;
			pTrans.localScale			= Vector3.one;
			
			// Every row gets the same callback, so any row can remove its own applicant from this
			// list.
			pTrans.GetComponent<Guild_Application_List_Item>().Set_Data(m_listUser[i], VerifyCB);
			
			vPos		+= vSize;
		}
	}
	//-------------------------------------------------------------------------
	private void VerifyCB(object objUser)
	{
		// Removal is by reference, so objUser must be the instance passed to Set_Data. Any other
		// instance leaves the list unchanged, and the redraw still happens.
		m_listUser.Remove((Default_User_Data)objUser);
		
		Set_List_User();
	}
	//-------------------------------------------------------------------------
	private void Check_ChildCnt(int nListCnt)
	{
		m_pUtil.Load_Prefab_List(nListCnt, m_rtfList, m_rtfPrefab);
	}
}
