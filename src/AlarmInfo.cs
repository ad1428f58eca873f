/*
 * Models one incoming scout or attack alarm as attacker and defender user lists plus state, and
 * parses a scout report for one user. AlarmGroup is filled by Load_Data, merged into an existing
 * group by Copy, patched one user at a time by Add_User and judged finished by IS_End from the
 * base attacker's loaded end timer. Alarm_Scout_Detail requests one user's detail and parses
 * troops, generals, studies and level into its fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlarmGroup : MgrClass
{
	public int									nIdx;
	public EAlarmGroupState					eState;
	public ERallyState						eRally;
	public List<Guild_WarData_UserID>		listAtkID = new List<Guild_WarData_UserID>();
	public List<Guild_WarData_UserID>		listDefID = new List<Guild_WarData_UserID>();
	public sbyte								byAtkMaxCnt;
	public Guild_WarData_UserID				pAtkBaseUser;			//본대
	public sbyte								byAtkScoutLV;
	public sbyte								byDefScoutLV;
	public Sync_Time							pReLoadTime = new Sync_Time(true);
	public bool								bReLoad;
	public int								nDefMaxCnt;


	public sbyte byScoutLV
	{
		get{ return m_pMula.Get_ScoutLV(byDefScoutLV, byAtkScoutLV);}
	}

	/// <summary>
	/// Reads in a fixed wire order: index, both scout levels, state, rally state, attacker cap,
	/// attackers, defenders and defender cap. Both lists are cleared first, so reloading an object
	/// replaces entries instead of appending.
	/// </summary>
	public	void Load_Data(DataParser pData)
	{
		nIdx = pData.ReadInt32();
		byAtkScoutLV = pData.ReadInt8();
		byDefScoutLV = pData.ReadInt8();
		eState = (EAlarmGroupState)pData.ReadInt8();
		eRally = (ERallyState)pData.ReadInt8();
		byAtkMaxCnt = pData.ReadInt8();
		int Cnt = pData.ReadInt8();
		listAtkID.Clear();
		for(int i=0; i<Cnt; i++)
		{
			Guild_WarData_UserID pID = new Guild_WarData_UserID();
			pID.Load_Data(pData);
			listAtkID.Add(pID);
		}
		Cnt = pData.ReadInt8();
		listDefID.Clear();
		for(int i=0; i<Cnt; i++)
		{
			Guild_WarData_UserID pID = new Guild_WarData_UserID();
			pID.Load_Data(pData);
			listDefID.Add(pID);
		}

		// The first attacker read becomes the base user, so this index needs an attacker count of
		// at least one.
		pAtkBaseUser = listAtkID[0];
		nDefMaxCnt = pData.ReadInt8();

		switch(eState)
		{
		case EAlarmGroupState.SCOUT:
			m_pMgr.m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(129));
			break;
		case EAlarmGroupState.ATK:
		case EAlarmGroupState.RALLY_ATK:
		case EAlarmGroupState.EVENT_MON_ATK:
			m_pMgr.m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(128));
			break;
		}
	}

	/// <summary>
	/// RALLY_DEF always counts as finished. RALLY_ATK ends only in the ATK rally phase once the
	/// base user's loaded end time drops below 1. Other states end on that timer test alone, and
	/// nothing ends while the base user's data is unloaded.
	/// </summary>
	public bool IS_End()
	{
		switch(eState)
		{
		case EAlarmGroupState.RALLY_ATK:
		{
			if(eRally == ERallyState.ATK &&
				pAtkBaseUser.m_pData != null &&
				pAtkBaseUser.m_pData.m_pETime.Get_Time() < 1)
			{
				return true;
			}
		}
			return false;
		case EAlarmGroupState.RALLY_DEF:
			return true;
		}

		if(pAtkBaseUser != null &&
			pAtkBaseUser.m_pData != null &&
			pAtkBaseUser.m_pData.m_pETime.Get_Time() < 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Takes pInfo's state and lists but keeps user data already fetched: each incoming entry that
	/// matches an old one by UID and value inherits its m_pData. An old attacker (5, 1) with data
	/// hands it to the new (5, 1), while a new (6, 1) stays null until requested. nIdx, the reload
	/// fields and nDefMaxCnt are left as they were.
	/// </summary>
	public void Copy(AlarmGroup pInfo)
	{
		byAtkScoutLV = pInfo.byAtkScoutLV;
		byDefScoutLV = pInfo.byDefScoutLV;
		eState = pInfo.eState;
		eRally = pInfo.eRally;
		byAtkMaxCnt = pInfo.byAtkMaxCnt;
		for(int i=pInfo.listAtkID.Count-1; i>-1; i--)
		{
			for(int j=listAtkID.Count-1; j>-1; j--)
			{
				if(pInfo.listAtkID[i].m_lUID == listAtkID[j].m_lUID &&
					pInfo.listAtkID[i].m_byValue == listAtkID[j].m_byValue)
				{
					pInfo.listAtkID[i].m_pData = listAtkID[j].m_pData;
					break;
				}
			}
		}
		listAtkID = pInfo.listAtkID;
		for(int i=pInfo.listDefID.Count-1; i>-1; i--)
		{
			for(int j=listDefID.Count-1; j>-1; j--)
			{
				if(pInfo.listDefID[i].m_lUID == listDefID[j].m_lUID &&
					pInfo.listDefID[i].m_byValue == listDefID[j].m_byValue)
				{
					pInfo.listDefID[i].m_pData = listDefID[j].m_pData;
					break;
				}
			}
		}
		listDefID = pInfo.listDefID;
		pAtkBaseUser = listAtkID[0];
	}

	/// <summary>
	/// Skips a leading byte, then reads UID and value. nState 0 or 1 adds a defender or attacker
	/// unless already present, and 2 removes the first matching defender. 3 removes every matching
	/// attacker and removes this group from the user's alarm list when none remain. Other values
	/// change nothing.
	/// </summary>
	public	void Add_User(int nState, DataParser pData)
	{
		pData.ReadInt8();
		Guild_WarData_UserID pID;
		long lUID = pData.ReadInt32();
		sbyte byValue= pData.ReadInt8();
		switch(nState)
		{
		case 0:
		{
			for(int i=listDefID.Count-1; i>-1; i--)
			{
				if(listDefID[i].m_lUID == lUID &&
					listDefID[i].m_byValue == byValue)
				{
					return;
				}
			}
			pID = new Guild_WarData_UserID();
			pID.m_lUID = lUID;
			pID.m_byValue = byValue;
			listDefID.Add(pID);
		}
			
			break;
		case 1:
		{
			for(int i=listAtkID.Count-1; i>-1; i--)
			{
				if(listAtkID[i].m_lUID == lUID &&
					listAtkID[i].m_byValue == byValue)
				{
					return;
				}
			}
			pID = new Guild_WarData_UserID();
			pID.m_lUID = lUID;
			pID.m_byValue = byValue;
			listAtkID.Add(pID);
		}
			break;
		case 2:
		{
			for(int i=listDefID.Count-1; i>-1; i--)
			{
				if(listDefID[i].m_lUID == lUID &&
					listDefID[i].m_byValue == byValue)
				{
					listDefID.RemoveAt(i);
					return;
				}
			}
		}
			break;
		case 3:
		{
			for(int i=listAtkID.Count-1; i>-1; i--)
			{
				if(listAtkID[i].m_lUID == lUID &&
					listAtkID[i].m_byValue == byValue)
				{
					listAtkID.RemoveAt(i);
				}
			}
			if(listAtkID.Count == 0)
			{
				m_pUser.m_pAlarm.m_listGroup.Remove(this);
			}
		}
			break;
		}
	}

	public string Get_StateLabel()
	{
		// Below scout level 7 the state is masked; otherwise SCOUT and RALLY_ATK have their own
		// labels and all other states share one.
		if(byScoutLV < 7)
		{
			return "???";
		}

		switch(eState)
		{
		case EAlarmGroupState.SCOUT:
			return m_pStr.Get_InterMsg(301);
		case EAlarmGroupState.RALLY_ATK:
			return m_pStr.Get_InterMsg(233);
		}

		return m_pStr.Get_InterMsg(231);
	}
}

public class Alarm_Scout_Detail : MgrClass
{
	public Post_Scout_Troop[]		m_aArmy;
	public Post_Scout_Gen[]		m_apGen;
	public int[]					m_anStudy;
	public int						m_nUserLV;

	NetDelegate	m_Load_Detail_InfoCB;

	/// <summary>
	/// A false flag skips its section without reading and leaves that array as it was, as does a
	/// study count of 0. A troop or general section that is present always holds 8 entries.
	/// </summary>
	public void Load_Data(DataParser pData)
	{
		bool bTroop = pData.ReadBoolean();
		if(bTroop == true)
		{
			m_aArmy = new Post_Scout_Troop[8];
			for(int i=0; i<8; i++)
			{
				m_aArmy[i] = new Post_Scout_Troop();
				m_aArmy[i].Data_Load2(pData);
			}
		}

		bool bGen = pData.ReadBoolean();
		if(bGen == true)
		{
			m_apGen = new Post_Scout_Gen[8];
			for(int i=0; i<8; i++)
			{
				m_apGen[i] = new Post_Scout_Gen();
				m_apGen[i].Data_Load(pData);
			}
		}

		int Cnt = pData.ReadInt8();
		if(Cnt > 0)
		{
			m_anStudy = new int[Cnt];
			for(int i=0; i<Cnt; i++)
			{
				m_anStudy[i] = pData.ReadInt32();
			}
		}

		m_nUserLV = pData.ReadInt16();
	}

	/// <summary>
	/// On success each record in the reply is parsed into this same object, so the last record
	/// wins. The callback is read from the field at reply time and runs after success or failure
	/// with the result code.
	/// </summary>
	public	void Load_Detail_Info(Guild_WarData_UserID pUser, NetDelegate pCB)
	{
		m_Load_Detail_InfoCB = pCB;
		List<Guild_WarData_UserID> listApply = new List<Guild_WarData_UserID>();
		listApply.Add(pUser);

		m_pNet.PushCmd(EProtocol.REQ_CASTLE_SCOUT_DETAIL, true, new object[]{listApply}, (NetData data, ushort ushOutCode)=>{
			switch(ushOutCode)
			{
			case NetErrorCode.EC_OK:
			{
				int Cnt = data.m_pData.ReadInt16();
				for(int i=0; i<Cnt; i++)
				{
					Load_Data(data.m_pData);
				}
				break;
			}
			default:
				m_pNet.Start_ErrorMsg_Base();
				break;
			}

			m_Load_Detail_InfoCB(ushOutCode);
		});
	}
}
