/*
 * One event row showing the event's name, its info, a button label and a time line that Update
 * refreshes every frame. DetailInfo opens the detail screen that matches the event kind and passes
 * the event to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event_List_Item : Mgr
{
	[SerializeField]	SUI					m_sUI;

	//======================
	public bool				m_isPopUpEff_On;
	//======================

	//======================
	private EventMng			m_pEvent;
	//======================

	//======================
	public void Set_Data(EventMng pEvent)
	{
		m_pEvent			= pEvent;
		Set_UI();
		//======================
		m_isPopUpEff_On = false;
	} 

	void Set_UI()
	{
		m_sUI.txtLabel.text		= m_pEvent.Get_Name();
		m_sUI.txtName.text		= m_pEvent.strInfo;
		m_sUI.txtBtnLabel.text	= m_pStr.Get_InterMsg(429);
		
		Set_time();
	}

	void Set_time()
	{
		// When the start time's Get_Time is below zero, the row shows the start-to-end date range
		// under message 428. Otherwise it shows the time left until the end under message 197.
		if(m_pEvent.pSTime.Get_Time() < 0)
		{
			int	nSYear, nSMonth, nSDay, nEYear, nEMonth, nEDay, nH, nMi, nS;
			// The hour, minute and second outputs share variables and are discarded; only the
			// dates are shown.
			m_pEvent.pSTime.Get_Day(out nSYear, out nSMonth, out nSDay, out nH, out nMi, out nS);
			m_pEvent.pETime.Get_Day(out nEYear, out nEMonth, out nEDay, out nH, out nMi, out nS);
			m_sUI.ptxtTimeLabel.text		= m_pStr.Get_InterMsg(428) + " " + m_pStr.Get_OrderString(1);
			m_sUI.txtTime.text				= nSYear + "." + nSMonth + "." + nSDay + " ~ " + nEYear + "." + nEMonth + "." + nEDay;
		}
		else
		{
			m_sUI.ptxtTimeLabel.text			= m_pStr.Get_InterMsg(197) + " " + m_pStr.Get_OrderString(1);
			m_sUI.txtTime.text					= m_pStr.Get_Time(0, m_pEvent.pETime.Get_Time());
		}

		// The popup effect follows the public flag on every refresh; Set_Data and DetailInfo both
		// turn it off.
		m_sUI.objPopUpEff.SetActive(m_isPopUpEff_On);
	}
	
	void Update()
	{
		Set_time();
	}

	public void		DetailInfo()
	{
		m_isPopUpEff_On = false;
		switch(m_pEvent.eKind)
		{
			case EEventKind.BINGO :
				m_pInter.State_Change(EInterState.Inter_Event_Detail_Base);
				m_pInter.m_tfNowInter.GetComponent<Inter_Event_Detail_Base>().Set_Data(m_pEvent);
			break;
			
			default :
				// At stage 0 the main stage screen opens at once. Otherwise the detail info is
				// loaded first, and the screen switches only if the load returns code 0.
				if(m_pEvent.shNowStage == 0)
				{
					m_pInter.State_Change(EInterState.Inter_Event_Detail_Stage_Main);
					m_pInter.m_tfNowInter.GetComponent<Inter_Event_Detail_Stage_Main>().Set_Data(m_pEvent);
				}
				else
				{
					m_pEvent.Load_Detail_Info(delegate (int nCode) {
						if(0 == nCode)
						{
							m_pInter.State_Change(EInterState.Inter_Event_Detail_Stage);
							m_pInter.m_tfNowInter.GetComponent<Inter_Event_Detail_Stage>().Set_Data(m_pEvent);
						}
					}
					);
				}
			break;
		}
	}
	//======================

	//======================
	[System.Serializable]
	struct SUI
	{ 
		public Text				txtLabel;
		public Text				txtName;
		public CustomText		ptxtTimeLabel;
		public Image			imgTimeIcon;
		public Text				txtTime;
		public Text				txtBtnLabel;
		//====
		public GameObject		objPopUpEff;
	}
	//======================
}
