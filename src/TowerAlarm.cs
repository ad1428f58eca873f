/*
 * Keeps the player's list of active alarm groups in step with the server. AlarmList_Data loads
 * groups and merges them through Add_Group, and Load_ScoutInfo then fetches per-user data.
 * Sync_Data applies pushed changes, and TimeCheck prunes groups whose base attacker timer ran out.
 * Check_Alam drives an animator from the list and from m_isAlarmOn, which loading sets and
 * Alarm_Off clears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TowerAlarm : MgrClass
{
	public bool		m_isAlarmOn;
	public List<AlarmGroup>	m_listGroup = new List<AlarmGroup>();

	NetDelegate		m_AlarmList_DataCB;

	public bool m_bAlarm
	{
		get{return m_listGroup.Count > 0;}
	}

	/// <summary>
	/// nMode 0 clears the list and reloads everything. Any other value is a group index: that group
	/// is merged and then fully re-requested by Load_ScoutInfo. Mode 0 passes -1, so only entries
	/// without data are requested unless some group's index is -1. The callback runs after success
	/// or failure.
	/// </summary>
	public	void AlarmList_Data(int nMode, NetDelegate pCB)
	{
		m_AlarmList_DataCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_SCOUT_LIST, true, new object[]{ nMode }, (NetData data, ushort ushOutCode)=>{
			switch(ushOutCode)
			{
			case NetErrorCode.EC_OK:
			{
				if(nMode == 0)
				{
					m_listGroup.Clear();
				}
				int nGroupCnt = data.m_pData.ReadInt16();
				for(int i=0; i<nGroupCnt; i++)
				{
					AlarmGroup pInfo = new AlarmGroup();
					pInfo.Load_Data(data.m_pData);
					pInfo.bReLoad = false;
					Add_Group(pInfo);
					m_isAlarmOn = true;
				}
				if(nMode != 0)
				{
					Load_ScoutInfo(nMode);
				}
				else
				{
					Load_ScoutInfo(-1);
				}
				break;
			}
			default:
				m_pNet.Start_ErrorMsg_Base();
				break;
			}

			m_AlarmList_DataCB(ushOutCode);
		});
	}

	/// <summary>
	/// While groups exist the object is shown and triggered with Play, or with Idle once the alarm
	/// was acknowledged. A trigger is set only when that tag isn't already playing, so repeated
	/// calls don't restart it.
	/// </summary>
	public void Check_Alam(Animator pAni)
	{
		if(m_bAlarm == true)
		{
			string strAni = null;
			pAni.gameObject.SetActive(true);
			if(m_bAlarm == true)
			{
				strAni = "Play";
			}
			if(m_isAlarmOn == false)
			{
				strAni = "Idle";
			}
			if(m_pUtil.IS_AniPlay_Tag(pAni, strAni) == false)
			{
				pAni.SetTrigger(strAni);
			}
		}
		else
		{
			pAni.gameObject.SetActive(false);
		}
	}

	public void Alarm_Off()
	{
		m_isAlarmOn = false;
	}

	AlarmGroup Search_Group(int nIdx)
	{
		for(int i = m_listGroup.Count-1; i>-1; i--)
		{
			if(m_listGroup[i].nIdx == nIdx)
			{
				return m_listGroup[i];
			}
		}
		return null;
	}

	/// <summary>
	/// State 4 removes the group and refreshes an open scout-info screen. For any other state, an
	/// unknown index fetches that group through AlarmList_Data and leaves the rest of the packet
	/// unread. For a known group, Add_User reads the user and then only entries still lacking data
	/// are requested.
	/// </summary>
	public	void Sync_Data(DataParser pData)
	{
		int nMulaIdx = pData.ReadInt32();
		AlarmGroup pGroup = Search_Group(nMulaIdx);
		sbyte byState = pData.ReadInt8();
		switch(byState)
		{
		case 4:
		{
			if(pGroup != null)
			{
				m_listGroup.Remove(pGroup);
			}
			
			if(m_pMgr.IS_Inter() == true)
			{
				switch(m_pInter.m_eState)
				{
				case EInterState.Inter_Scout_Info:
					m_pInter.Reset_UI();
					break;
				}
			}
		}
			break;
		default:
			if(pGroup == null)
			{
				AlarmList_Data(nMulaIdx, (int nCode)=>
				{
					if(m_pInter.m_eState == EInterState.Inter_Scout_Info)
					{
						m_pInter.Reset_UI();
					}
				});
			}
			else
			{
				pGroup.Add_User(byState, pData);
				Load_ScoutInfo();
			}
			break;
		}
	}

	/// <summary>
	/// An existing group with the same index is dropped if the incoming one has ended; otherwise it
	/// is updated in place by Copy, so its fetched user data survives. An unknown group is added
	/// only while unfinished.
	/// </summary>
	public void Add_Group(AlarmGroup pGroup)
	{
		for(int i=m_listGroup.Count-1; i>-1; i--)
		{
			if(m_listGroup[i].nIdx == pGroup.nIdx)
			{
				if(pGroup.IS_End() == true)
				{
					m_listGroup.RemoveAt(i);
				}
				else
				{
					m_listGroup[i].Copy(pGroup);
				}
				return;
			}
		}

		if(pGroup.IS_End() == false)
		{
			m_listGroup.Add(pGroup);
		}
	}

	/// <summary>
	/// Requests every attacker and defender of the group whose index equals nWarIndex, and from
	/// other groups only the entries whose m_pData is still null. Nothing is sent when that
	/// collection is empty.
	/// </summary>
	public	void Load_ScoutInfo(int nWarIndex = -1)
	{
		List<Guild_WarData_UserID> listApply = new List<Guild_WarData_UserID>();

		for(int i=m_listGroup.Count-1; i>-1; i--)
		{
			if(m_listGroup[i].nIdx == nWarIndex)
			{
				for(int j=m_listGroup[i].listAtkID.Count-1; j>-1; j--)
				{
					listApply.Add(m_listGroup[i].listAtkID[j]);
				}
				for(int j=m_listGroup[i].listDefID.Count-1; j>-1; j--)
				{
					listApply.Add(m_listGroup[i].listDefID[j]);
				}
			}
			else
			{
				for(int j=m_listGroup[i].listAtkID.Count-1; j>-1; j--)
				{
					if(m_listGroup[i].listAtkID[j].m_pData == null)
					{
						listApply.Add(m_listGroup[i].listAtkID[j]);
					}
				}

				for(int j=m_listGroup[i].listDefID.Count-1; j>-1; j--)
				{
					if(m_listGroup[i].listDefID[j].m_pData == null)
					{
						listApply.Add(m_listGroup[i].listDefID[j]);
					}
				}
			}
		}


		if(listApply.Count < 1)
		{
			return;
		}


		m_pNet.PushCmd(EProtocol.REQ_CASTLE_SCOUT_OBJ_INFO, true, new object[]{ listApply }, (NetData data, ushort ushOutCode)=>{
			// Each received record is attached to the entry in the reply's list that has the same
			// UID and value.
			List<Guild_WarData_UserID> listRecv = (List<Guild_WarData_UserID>)data.m_objValue[0];
			switch(ushOutCode)
			{
			case NetErrorCode.EC_OK:
			{
				int Cnt = data.m_pData.ReadInt16();
				for(int i=0; i<Cnt; i++)
				{
					GuildWar_UserData pUser = new GuildWar_UserData();
					pUser.Load_Data(data.m_pData);
					for(int j=listRecv.Count-1; j>-1; j--)
					{
						if(pUser.m_lUID == listRecv[j].m_lUID &&
							pUser.m_byValue == listRecv[j].m_byValue)
						{
							listRecv[j].m_pData = pUser;
							break;
						}
					}
				}

				if(m_pInter.m_eState == EInterState.Inter_Scout_Info)
				{
					m_pInter.Reset_UI();
				}
				if(m_pInter.m_eState == EInterState.Inter_Scout_Rally_UserList)
				{
					m_pInter.Reset_UI();
				}
				if(m_pInter.m_eState == EInterState.Inter_Alarm_User_Detail_Info)
				{
					m_pInter.Reset_UI();
				}
				break;
			}
			default:
				m_pNet.Start_ErrorMsg_Base();
				break;
			}
		});
	}

	/// <summary>
	/// Iterates backwards so RemoveAt keeps the remaining indexes valid. A group is examined only
	/// after its base attacker's loaded end time drops below 1. Then a RALLY_ATK group in its ATK
	/// phase, or any group not in RALLY_ATK, is removed. Other rally phases request a reload at
	/// most once per recall interval, gated by bReLoad and pReLoadTime.
	/// </summary>
	public	void TimeCheck()
	{
		for(int i=m_listGroup.Count-1; i>-1; i--)
		{
			if(m_listGroup[i].pAtkBaseUser.m_pData != null &&
				m_listGroup[i].pAtkBaseUser.m_pData.m_pETime.Get_Time() < 1)
			{
				switch(m_listGroup[i].eState)
				{
				case EAlarmGroupState.RALLY_ATK:
				{
					if(m_listGroup[i].eRally == ERallyState.ATK)
					{
						m_listGroup.RemoveAt(i);
					}
					else
					{
						if(m_listGroup[i].bReLoad == false)
						{
							if(m_listGroup[i].pReLoadTime.Get_Time() < 1)
							{
								m_listGroup[i].bReLoad = true;
								m_listGroup[i].pReLoadTime.Set_Time((int)m_pUtil.Get_ReCallTime());
								AlarmList_Data(m_listGroup[i].nIdx, (int nCode)=>
								{
									if(m_pInter.m_eState == EInterState.Inter_Scout_Info)
									{
										m_pInter.Reset_UI();
									}
								});
							}
						}
					}

					break;
				}
				default:
					m_listGroup.RemoveAt(i);
					break;
				}
			}
		}
	}
}
