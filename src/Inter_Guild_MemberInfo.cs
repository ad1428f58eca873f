/*
 * Shows a guild's members filtered by grade, with one tab per grade showing its counts. Set_Guild
 * stores the guild and shows grade 5 at once, then redraws with the selected grade when the member
 * list has loaded. ViewListBtn changes the grade and calls Set_UI, which refreshes the tabs and
 * then calls Set_List to filter, sort and lay out rows. Set_Active does nothing, so the screen is
 * opened through Set_Guild.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Guild_MemberInfo : Mgr, IInterEvent
{
	///////////////////////////////////////////////////////////////////////////////
	//Unity UI
	[SerializeField] private UITItle				m_pTitle;
	
	[SerializeField] private SBtnInfo[]				m_asBtnList;
	[SerializeField] private Sprite[]				m_aspBtnMark;
	
	[SerializeField] private ScrollRect				m_pScroll;
	
	[SerializeField] private RectTransform			m_rtfList;
	[SerializeField] private RectTransform			m_rtfPrefab;
	
	/// <summary>
	/// Guild whose members are shown. Every redraw reads it, so Set_Guild must assign it before
	/// Set_UI runs.
	/// </summary>
	private Guild_Data								m_pData;
	
	/// <summary>
	/// Grade currently listed; its int value also indexes the tab arrays.
	/// </summary>
	private EGuildMemberGrade						m_eGrade;
	
	[System.Serializable]
	private struct SBtnInfo
	{
		public Image				imgBg;
		public Text					txtLabel;
		public Image				imgMark;
		public Text					txtCnt;
	}
	
	//-------------------------------------------------------------------------
	public void Set_Active()
	{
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
	public void Set_Guild(Guild_Data pGuild)
	{
		m_pData				= pGuild;
		
		// Shows grade 5 immediately, before the member list finishes loading.
		ViewListBtn(5);
		
		pGuild.Load_MemberList(delegate(int nCode) 
		{
			// Runs whatever nCode is, and redraws with whichever grade is selected at that moment.
			ViewListBtn((int)m_eGrade);
		});
		
		gameObject.SetActive(true);
	}
	//-------------------------------------------------------------------------
	private void Set_UI()
	{
		m_pTitle.Set_Title(m_pStr.Get_InterMsg(43));
		
		// Only tabs 1 to 5 are updated. The selected tab gets no material and mark sprite 1; the
		// others get the gray material and sprite 0.
		for(int i=1; i<6; i++)
		{
			m_asBtnList[i].imgBg.material			= i != (int)m_eGrade ? m_pRes.m_matGray : null;
			m_asBtnList[i].imgMark.sprite			= m_aspBtnMark[i != (int)m_eGrade ? 0 : 1];
			
			// Grade 1 shows a bare count; the other grades show count/max, for example "3/10".
			if(i == 1)
			{
				m_asBtnList[i].txtCnt.text			= new StringBuilder().AppendFormat("{0}", m_pData.Get_GradeCnt((EGuildMemberGrade)i)).ToString();
			}
			else
			{
				m_asBtnList[i].txtCnt.text			= new StringBuilder().AppendFormat("{0}/{1}", m_pData.Get_GradeCnt((EGuildMemberGrade)i), m_pData.Get_GradeMaxCnt((EGuildMemberGrade)i)).ToString();
			}
			
			m_asBtnList[i].txtLabel.text			= m_pStr.Get_GuildGradeName((EGuildMemberGrade)i);
		}
		
		Set_List();
	}
	//-------------------------------------------------------------------------
	private void Set_List()
	{
		List<Default_User_Data>								listGrade		= new List<Default_User_Data>();
		
		// Collects members of the selected grade, computing each one's sort time before sorting.
		for(int i=m_pData.m_listUser.Count-1; i>-1; i--)
		{
			if(m_pData.m_listUser[i].m_eGrade == m_eGrade)
			{
				m_pData.m_listUser[i].CalcSortTime();
				
				listGrade.Add(m_pData.m_listUser[i]);
			}
		}
		
		int 												nCnt			= listGrade.Count;
		
		m_pUtil.Load_Prefab_List(nCnt, m_rtfList, m_rtfPrefab);
		
		listGrade.Sort(User_CompareTo);
		
		Vector3 											vSize			= m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, nCnt, 5, 9);
		Vector3 											vPos			= new Vector3(5, 0, 0);
		
		for(int i=0; i<nCnt; i++)
		{
			RectTransform 									pTrans			= m_rtfList.GetChild(i).GetComponent<RectTransform>();
			
			pTrans.name										= new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
			pTrans.anchoredPosition							= vPos;
			pTrans.localScale								= Vector3.one;
			
			// The row component depends on the interface state: My_Guild_Member_List_Item for the
			// own-guild view, GuildMemberList_Item otherwise.
			if(m_pInter.m_eState							== EInterState.Inter_My_GuildMemberInfo)
			{
				pTrans.GetComponent<My_Guild_Member_List_Item>().Set_Data(listGrade[i]);
			}
			else
			{
				pTrans.GetComponent<GuildMemberList_Item>().Set_Data(listGrade[i]);
			}
			
			vPos											+= vSize;
		}
	}
	//-------------------------------------------------------------------------
	public void ViewListBtn(int nGrade)
	{
		// The sound plays only when the grade actually changes; the UI redraws either way.
		if((int)m_eGrade								!= nGrade)
		{
			m_pSnd.PlayEffSound(1);
		}
		
		m_eGrade										= (EGuildMemberGrade)nGrade;
		
		Set_UI();
	}
	//-------------------------------------------------------------------------
	private int User_CompareTo(Default_User_Data pBefore, Default_User_Data pNext)
	{
		int													nBeforeTime		= pBefore.m_nSortTime;
		int													nNextTime		= pNext.m_nSortTime;
		long												lBeforePower	= pBefore.m_lPower;
		long												lNextPower		= pNext.m_lPower;
		
		if(pBefore.m_bLogin && pNext.m_bLogin)
		{
			if(lNextPower.CompareTo(lBeforePower) != 0)
			{
				return lNextPower.CompareTo(lBeforePower);
			}
		}
		else
		{
			if(pBefore.m_bLogin)
			{
				return -1;
			}
			
			if(pNext.m_bLogin)
			{
				return 1;
			}
		}
		
		int													nResult			= nBeforeTime.CompareTo(nNextTime);
		
		if(nResult != 0)
		{
			return nResult;
		}
		
		nResult												= lNextPower.CompareTo(lBeforePower);
		
		if(nResult != 0)
		{
			return nResult;
		}
		
		return 0;
	}
}
