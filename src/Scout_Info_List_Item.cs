/*
 * Draws one row of a scout alarm group, with the target's name, guild, castle position and a
 * countdown whose detail grows with byScoutLV. Update watches the shared Guild_WarData_UserID for
 * a new data object and redraws, or resets the interface if it becomes null. It refreshes the
 * countdown every frame and asks for new alarm data once when the time runs out. Select opens
 * either a rally member list or a detail screen.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Scout_Info_List_Item : Mgr {
	[SerializeField]
	private SUI m_sUI;

	private AlarmGroup m_pInfo;
	private Guild_WarData_UserID m_pUserData;
	private GuildWar_UserData m_pData;

	/// <summary>
	/// Guards the single data request made when the countdown reaches zero.
	/// </summary>
	private bool m_bDataReLoad;

	[System.Serializable]
	private struct SInfo {
		public Text txtLabel;
		public Text txtInfo;
	}

	[System.Serializable]
	private struct SPosInfo {
		public Text txtLabel;
		public CustomText ptxtInfo;
	}

	[System.Serializable]
	private struct STime {
		public Text txtLabel;
		public Text txtValue;
		public Slider psliTime;
	}

	[System.Serializable]
	private struct SUI {
		public Text txtState;
		public Image imgProfile;
		public Text txtName;
		public SInfo sGuild;
		public SPosInfo sCastlePos;
		public STime sTime;
	}

	public void Set_Data(AlarmGroup pInfo, Guild_WarData_UserID pUser) {
		m_pInfo = pInfo;
		m_pUserData = pUser;

		Set_UI();

		m_bDataReLoad = false;
	}

	private void Set_UI() {
		m_sUI.txtState.text = m_pInfo.Get_StateLabel();
		// The "???" label is always red. Otherwise SCOUT_DEF is blue and every other state is red.
		if(m_sUI.txtState.text.Equals("???")) { m_sUI.txtState.color = Color.red; }
		else { m_sUI.txtState.color = m_pInfo.eState == EAlarmGroupState.SCOUT_DEF ? Color.blue : Color.red; }

		m_pData = m_pUserData.m_pData;

		if(m_pData == null) {
			m_sUI.txtName.text = string.Empty;
			m_sUI.imgProfile.sprite = m_pRes.Get_Icon(EIcon.USER_PROFILE, 1);
			m_sUI.imgProfile.SetNativeSize();

			m_sUI.sGuild.txtLabel.text = string.Empty;
			m_sUI.sGuild.txtInfo.text = string.Empty;
			
			m_sUI.sCastlePos.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(196)).ToString();
			m_sUI.sCastlePos.ptxtInfo.text = string.Empty;
		} else {
			m_sUI.txtName.text = m_pData.m_strName;
			m_pRes.Set_ProFileImg(m_pData.m_lProfileImg, false, m_sUI.imgProfile);

			if(0 < m_pData.m_strTag.Length) { m_sUI.sGuild.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pData.m_strTag).ToString(); }
			else { m_sUI.sGuild.txtLabel.text = string.Empty; }
			m_sUI.sGuild.txtInfo.text = m_pData.m_strGuildName;

			m_sUI.sCastlePos.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(196)).ToString();
			// The coordinates show only when byScoutLV is 12 or higher.
			if(m_pInfo.byScoutLV < 12) { m_sUI.sCastlePos.ptxtInfo.text = new StringBuilder().AppendFormat("???", m_pData.m_nPosX, m_pData.m_nPosY).ToString(); }
			else { m_sUI.sCastlePos.ptxtInfo.text = new StringBuilder().AppendFormat("[{0}:{1}]", m_pData.m_nPosX, m_pData.m_nPosY).ToString(); }
		}

		m_sUI.sTime.txtLabel.text = new StringBuilder().AppendFormat("[{0}]", m_pStr.Get_InterMsg(197)).ToString();
		Set_TimeUI();
	}

	private void Set_TimeUI() {
		// With no data, or with byScoutLV under 14, the slider is empty and the time is hidden.
		if(m_pData == null || m_pInfo.byScoutLV < 14) {
			m_sUI.sTime.psliTime.maxValue = 1f;
			m_sUI.sTime.psliTime.minValue = .0f;
			m_sUI.sTime.psliTime.value = .0f;
			m_sUI.sTime.txtValue.text = "???";
		} else { 
			// The slider runs over the span between start and end times times 1000, and its value
			// is the time read from the start marker.
			m_sUI.sTime.psliTime.maxValue = (m_pData.m_pETime.m_nTime - m_pData.m_pSTime.m_nTime) * 1000;
			m_sUI.sTime.psliTime.minValue = .0f;

			int nTime = (int)m_pData.m_pETime.Get_Time(true);

			m_sUI.sTime.txtValue.text = new StringBuilder().AppendFormat("{0}{1}", m_pStr.Get_Time(0, nTime), m_pStr.Get_InterMsg(198)).ToString();

			m_sUI.sTime.psliTime.value = (int)m_pData.m_pSTime.Get_Time(false);

			// Requests fresh data once. Any result other than NetError.NONE destroys this
			// component.
			if(nTime <= 0 && !m_bDataReLoad) {
				m_bDataReLoad = true;
				m_pUser.m_pAlarm.AlarmList_Data(m_pInfo.nIdx, (nCode) => {
					switch(nCode) { case NetError.NONE: return; default: break; }

					Destroy(this);
				});
			}
		}
	}

	void Update () {
		// A reference change means the data was replaced, and null means the target is gone, so
		// the interface is rebuilt.
		if(m_pData != m_pUserData.m_pData) {
			if(m_pUserData.m_pData == null) { m_pInter.Reset_UI(); }
			else { Set_UI(); }
		} else {
			Set_TimeUI();
		}
	}

	public void Select() {
		if(m_pData == null) { return; }
		if(m_pInfo.eState == EAlarmGroupState.SCOUT_DEF) { return; }

		// A RALLY_ATK group above scout level 23 opens the rally member list, unless that screen
		// is already open.
		if(23 < m_pInfo.byScoutLV && m_pInter.m_eState != EInterState.Inter_Scout_Rally_UserList &&
			m_pInfo.eState == EAlarmGroupState.RALLY_ATK) {
			
			m_pInter.State_Change(EInterState.Inter_Scout_Rally_UserList);

			m_pInter.m_tfNowInter.GetComponent<Inter_Scout_Rally_UserList>().Set_Group(m_pInfo);
		} else {
			Alarm_Scout_Detail pInfo = new Alarm_Scout_Detail();

			// The detail screen opens only after the detail load succeeds.
			pInfo.Load_Detail_Info(m_pUserData, (nCode) => { if(nCode == NetError.NONE) {
				m_pInter.State_Change(EInterState.Inter_Alarm_User_Detail_Info);
				
				m_pInter.m_tfNowInter.GetComponent<Inter_Alarm_User_Detail_Info>().Set_Data(m_pInfo, m_pUserData, pInfo);
			}});
		}
	}
}
