/*
 * Shows the status bar of a corps in action, with a state label, a progress slider and an action
 * button. Set_Corps stores the data and hides the object when it is null. Update then redraws
 * through Set_UI every frame. Set_UI hides the object again, and resets the city info screen if it
 * is open, once the corps is missing, idle or defending. StateBtn picks an action from the corps
 * state: a recall confirmation, jumping to the corps, or an item popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Corps_Link : Mgr
{
	[System.Serializable]
	struct SUI
	{
		public GameObject			objBtn;

		public Slider				sliGage;
		public Text					txtBtnLabel;
		public Text					txtStateLabel;
	}
	
	[SerializeField]
	SUI							m_sUI;
	
	Corps_State_Data			m_pData;
	
	ECorpsState					m_eState;
	ERallyState					m_eRally;
	
	public void Set_Corps( Corps_State_Data pData )
	{
		m_pData	= pData;
		m_eState = ECorpsState.IDLE;
		
		gameObject.SetActive( pData != null );
		
		Set_UI();
	}

	void Update()
	{
		Set_UI();
	}
	
	void Set_UI()
	{
		if ( m_pData == null || m_pData.m_eState == ECorpsState.IDLE || m_pData.m_eState == ECorpsState.DEF )
		{
			if ( m_pInter.m_eState == EInterState.Inter_City_Info )
			{
				m_pInter.Reset_UI();
			}
			
			gameObject.SetActive( false );
			return;
		}
		
		StringBuilder		tSB	= new StringBuilder();
		
		tSB.Append( m_pStr.Get_Corps_State_Info( m_pData.m_eState ) );
		
		m_sUI.sliGage.minValue		= 0f;
		
		// Two states show a full gauge and no time. All others show the remaining time, with a
		// gauge maximum equal to the end minus start times 1000, e.g. 60 and 120 give 60000.
		switch( m_pData.m_eState )
		{
			case ECorpsState.CONGRUENCE_DEF:
			case ECorpsState.WORLD_GUILD_SAVE_ARMY:
				m_sUI.sliGage.maxValue		= 1f;
				m_sUI.sliGage.value			= 1f;
				break;
				
			default:
				tSB.Append( "\n" );
				tSB.Append( m_pStr.Get_Time( 0, m_pData.m_pETime.Get_Time( true ) ) );
				m_sUI.sliGage.maxValue		= (m_pData.m_pETime.m_nTime - m_pData.m_pSTime.m_nTime) * 1000.0f;
				m_sUI.sliGage.value			= m_pData.m_pSTime.Get_Time(false);
				break;
		}
		
		m_sUI.txtStateLabel.text	= tSB.ToString();
		
		// The button label changes only when the state or rally state differs from the last draw.
		// Set_Corps resets m_eState to IDLE, which never reaches this point, so the first draw
		// always sets the label.
		if ( m_eState != m_pData.m_eState || m_eRally != m_pData.m_eRally )
		{
			m_sUI.objBtn.SetActive( true );
			m_sUI.txtBtnLabel.text	= m_pStr.Get_Corps_State_Btn_Label( m_pData.m_eState );
			m_eState				= m_pData.m_eState;
			m_eRally				= m_pData.m_eRally;
		}
	}
	
	public void StateBtn()
	{
		switch( m_pData.m_eState )
		{
			// Defending corps do nothing when the button is pressed.
			case ECorpsState.DEF:
				break;
				
			case ECorpsState.COLLECT:
			case ECorpsState.CONGRUENCE_DEF:
			case ECorpsState.WORLD_GUILD_SAVE_ARMY:
				m_pMsg.Set_Msg( EMsgPopup.Msg_YN, 48, null, delegate( EMsgBtn eBtn, object objMsg ) {
					if ( eBtn == EMsgBtn.YES )
					{
						m_pUser.m_apCorps[m_pData.m_nPos].Return( 2, 0, delegate( int nCode ) {} );
					}
				});
				break;

			case ECorpsState.ATK_IDLE:
			case ECorpsState.ATK:
			case ECorpsState.RALLY_PLAY:
			case ECorpsState.RALLY_RETURN:
				Select_Corps();
				break;

			case ECorpsState.SCOUT_MOVE:
			case ECorpsState.SCOUT_RETURN:
				object[] aObj = new object[1];
				aObj[0] = m_pData.m_nPos;
				m_pMsg.Set_Msg( EMsgPopup.Msg_Corps_Return_ItemUse, 49, aObj, null );
				break;

			default:
				object[] aObj1 = new object[1];
				aObj1[0] = m_pData.m_nPos;
				m_pMsg.Set_Msg( EMsgPopup.Msg_Coprs_MoveSpeedUP_ItemUse, 59, aObj1, null );
				break;
		}
	}
	
	public void MoveBtn()
	{
		Select_Corps();
	}
	
	void Select_Corps()
	{
		m_pData.View_Corps( m_pData );
	}
}
