/*
 * Holds guild war records read from server packets: snapshots of single participants, id entries
 * that point to those snapshots, and war entries that carry an attacker list and a defender list.
 * A war entry reads its header and both id lists from one DataParser stream in a fixed field
 * order. Each id entry then finds its snapshot through the guild manager. Reset_Data, Cancel and
 * Kick_Out send requests and reload state in their callbacks, and Kick_Out ends by calling
 * Reset_Data. Remove_AtkUser and Destroy edit the guild's shared war and war-user lists directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Snapshot of one war participant. Load_Data reads the fields in a fixed order, so that order must
/// match the packet layout.
/// </summary>
public class GuildWar_UserData : MgrClass
{
	public long m_lProfileImg;
	public long m_lUID;
	public sbyte m_byValue;
	public int m_nBuildLV;
	public string m_strName;
	public long m_lMark;
	public string m_strTag;
	public string m_strGuildName;

	public int m_nPosX;
	public int m_nPosY;

	public int m_nFormation;
	public EArmyType[] m_aeArmyType = new EArmyType[8];

	public Sync_Time m_pSTime = new Sync_Time(true);
	public Sync_Time m_pETime = new Sync_Time(false);

	/// <summary>
	/// Indexes the formation table with the byte read in Load_Data, so it only gives a meaningful
	/// result after loading.
	/// </summary>
	public TFormationData m_tFm { get { return m_pTool.m_apFormation[m_nFormation]; } }

	public void Load_Data(DataParser pData)
	{
		m_lProfileImg = pData.ReadInt64();
		// The uid arrives as a 32-bit value and is widened into the long field.
		m_lUID = pData.ReadInt32();
		m_byValue = pData.ReadInt8();
		m_nBuildLV = pData.ReadInt16();
		// The length arguments 48, 3 and 48 are fixed string widths in the packet and must stay in
		// step with it.
		m_strName = pData.ReadString(48);
		m_lMark = pData.ReadInt64();
		m_strTag = pData.ReadString(3);
		m_strGuildName = pData.ReadString(48);
		m_nPosX = pData.ReadInt16();
		m_nPosY = pData.ReadInt16();
		m_nFormation = pData.ReadInt8();
		// Reads exactly eight army-type bytes, one for each slot of m_aeArmyType.
		for (int i = 0; i < 8; ++i)
			m_aeArmyType[i] = (EArmyType)pData.ReadInt8();

		// The start time comes first, then the end time, each as a 32-bit value handed to
		// Sync_Time.
		int nTime = pData.ReadInt32();
		m_pSTime.Set_Time(nTime);

		nTime = pData.ReadInt32();
		m_pETime.Set_Time(nTime);
	}
}

/// <summary>
/// Id entry for one side of a war. m_byValue is compared as a corps number in IS_User and used as
/// the position in Reset_Data.
/// </summary>
public class Guild_WarData_UserID : MgrClass
{
	public long m_lUID;
	public sbyte m_byValue;
	public GuildWar_UserData m_pData;
	public bool m_bReloadData;

	/// <summary>
	/// With bSearchUser false the lookup is skipped and m_pData keeps its previous value, which is
	/// null on a new object.
	/// </summary>
	public void Load_Data(DataParser pData, bool bSearchUser = true)
	{
		m_lUID = pData.ReadInt32();
		m_byValue = pData.ReadInt8();

		if (bSearchUser)
			m_pData = m_pUser.m_pGuild.Search_WarUser(this);
	}

	/// <summary>
	/// Runs the snapshot lookup again, for use after the guild's war-user list has changed.
	/// </summary>
	public void WarUser_ReSearch()
	{
		m_pData = m_pUser.m_pGuild.Search_WarUser(this);
	}
}

public class Guild_WarData : MgrClass
{
	public int m_nIdx;

	public EWarData_MyState m_eMyState;
	public ERallyState m_eRallyState;

	public int m_nAtkMaxCnt;
	public int m_nDefMaxCnt;

	public sbyte byAtkScoutLV;
	public sbyte byDefScoutLV;
	/// <summary>
	/// Both properties call Get_ScoutLV with the two levels in swapped order, one for each side's
	/// view.
	/// </summary>
	public sbyte byGuildAtkScoutLV { get { return m_pMula.Get_ScoutLV(byAtkScoutLV, byDefScoutLV); } }
	public sbyte byGuildDefScoutLV { get { return m_pMula.Get_ScoutLV(byDefScoutLV, byAtkScoutLV); } }

	public bool m_bResetData;
	NetDelegate m_pReset_DataCB;

	public List<Guild_WarData_UserID> m_listAtkID = new List<Guild_WarData_UserID>();
	public List<Guild_WarData_UserID> m_listDefID = new List<Guild_WarData_UserID>();

	/// <summary>
	/// With the default -1 the target comes from the first attacker, so defending states send
	/// nothing: they clear the busy flag and call back at once with 0; any other nPos uses the
	/// local user id.
	/// </summary>
	public void Reset_Data(int nPos = -1, NetDelegate pCB = null)
	{
		// This stays true while a request is pending and is cleared either in the response
		// callback or in the early return below.
		m_bResetData = true;
		// The callback is kept in a field, so a second call made before the reply arrives replaces
		// the first callback.
		m_pReset_DataCB = pCB;

		object[] aData = new object[2];
		if (nPos == -1)
		{
			switch (m_eMyState)
			{
				case EWarData_MyState.DEF: case EWarData_MyState.RALLY_DEF: case EWarData_MyState.EVENT_MONSTER_DEF:
				{
					m_bResetData = false;
					if (pCB != null)
						pCB(0);
				} return;
				case EWarData_MyState.ATK: case EWarData_MyState.RALLY_ATK: case EWarData_MyState.EVENT_MONSTER_ATK: case EWarData_MyState.HISTORIC_SITE_RALLY_ATK:
				{
					// In attacking states the first attacker must exist; its uid and corps byte
					// become the request target.
					aData[0] = m_listAtkID[0].m_lUID;
					nPos = m_listAtkID[0].m_byValue;
				} break;
			}
		}
		else
			aData[0] = m_pUser.m_lUID;

		aData[1] = nPos;
		// On failure the base error message is shown; on success the war data is reloaded, then
		// the war users. In both cases the callback receives the out code.
		m_pNet.PushCmd(EProtocol.REQ_WAR_RALLY_INFO, true, aData, delegate(NetData data, ushort ushOutCode) 
		{
			m_bResetData = false;
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			else
			{
				Load_Data(data.m_pData);
				m_pUser.m_pGuild.Load_War_User_Data(m_pReset_DataCB);
			}

			if (m_pReset_DataCB != null)
				m_pReset_DataCB(ushOutCode);
		});
	}

	/// <summary>
	/// Returns the uid of the first entry on the side that matches the state, or -1 for any other
	/// state.
	/// </summary>
	public long GetLeaderUID()
	{
		switch (m_eMyState)
		{
			case EWarData_MyState.DEF: case EWarData_MyState.RALLY_DEF: case EWarData_MyState.EVENT_MONSTER_DEF:	return m_listDefID[0].m_lUID;
			case EWarData_MyState.ATK: case EWarData_MyState.RALLY_ATK: case EWarData_MyState.EVENT_MONSTER_ATK: case EWarData_MyState.HISTORIC_SITE_RALLY_ATK: 	return m_listAtkID[0].m_lUID;
			default: return -1;
		}
	}

	/// <summary>
	/// Both the uid and the corps number must match. Attackers are checked first, so an entry
	/// present on both sides reports ATK.
	/// </summary>
	public EAtkPos IS_User(long lUID, int nCorpsNo)
	{
		for (int i = m_listAtkID.Count - 1; -1 < i; --i)
		{
			if (m_listAtkID[i].m_lUID == lUID && m_listAtkID[i].m_byValue == nCorpsNo)
				return EAtkPos.ATK;
		}

		for (int i = m_listDefID.Count - 1; -1 < i; --i)
		{
			if (m_listDefID[i].m_lUID == lUID && m_listDefID[i].m_byValue == nCorpsNo)
				return EAtkPos.DEF;
		}

		return EAtkPos.NONE;
	}

	/// <summary>
	/// The order is: index, two scout levels, state, rally state, attacker max, attacker count and
	/// entries, defender count and entries, and defender max last.
	/// </summary>
	public void Load_Data(DataParser pData)
	{
		m_nIdx = pData.ReadInt32();
		byAtkScoutLV = pData.ReadInt8();
		byDefScoutLV = pData.ReadInt8();
		m_eMyState = (EWarData_MyState)pData.ReadInt8();
		m_eRallyState = (ERallyState)pData.ReadInt8();

		m_nAtkMaxCnt = pData.ReadInt8();
		int nCnt = pData.ReadInt8();

		m_listAtkID.Clear();
		for (int i = 0; i < nCnt; ++i)
		{
			Guild_WarData_UserID pID = new Guild_WarData_UserID();
			pID.Load_Data(pData);

			// A duplicate uid is dropped by Add_AtkUser, but its bytes have already been parsed,
			// so the stream stays aligned.
			Add_AtkUser(pID);
		}

		nCnt = pData.ReadInt8();
		m_listDefID.Clear();
		for (int i = 0; i < nCnt; ++i)
		{
			Guild_WarData_UserID pID = new Guild_WarData_UserID();
			pID.Load_Data(pData);

			Add_DefUser(pID);
		}
		m_nDefMaxCnt = pData.ReadInt8();
	}

	public void WarUser_Reserch()
	{
		for (int i = m_listAtkID.Count - 1; -1 < i; --i)
			m_listAtkID[i].WarUser_ReSearch();
		for (int i = m_listDefID.Count - 1; -1 < i; --i)
			m_listDefID[i].WarUser_ReSearch();

	}

	/// <summary>
	/// After this call both objects share the same list instances. m_nIdx and the scout levels are
	/// not copied. Clearing first empties the old list objects for anyone else that still holds
	/// them.
	/// </summary>
	public void CopyTo(Guild_WarData pWar)
	{
		m_eMyState = pWar.m_eMyState;
		m_eRallyState = pWar.m_eRallyState;

		m_listAtkID.Clear();
		m_listDefID.Clear();

		m_listAtkID = pWar.m_listAtkID;
		m_listDefID = pWar.m_listDefID;
	}

	/// <summary>
	/// Duplicates are detected by uid alone; the corps number is ignored.
	/// </summary>
	public void Add_AtkUser(Guild_WarData_UserID pID)
	{
		for (int i = m_listAtkID.Count - 1; -1 < i; --i)
		{
			if (m_listAtkID[i].m_lUID == pID.m_lUID)
				return;
		}
		m_listAtkID.Add(pID);
	}

	public void Remove_AtkUser(Guild_WarData_UserID pID)
	{
		for (int i = m_listAtkID.Count - 1; -1 < i; --i)
		{
			if (m_listAtkID[i].m_lUID == pID.m_lUID)
			{
				// Also drops the linked snapshot from the guild's war-user list, which
				// Remove_DefUser does not do.
				m_pUser.m_pGuild.m_listWar_User.Remove(m_listAtkID[i].m_pData);
				m_listAtkID.RemoveAt(i);
				break;
			}
		}
	}

	public void Add_DefUser(Guild_WarData_UserID pID)
	{
		for (int i = m_listDefID.Count - 1; -1 < i; --i)
		{
			if (m_listDefID[i].m_lUID == pID.m_lUID)
				return;
		}
		m_listDefID.Add(pID);
	}

	public void Remove_DefUser(Guild_WarData_UserID pID)
	{
		for (int i = m_listDefID.Count - 1; -1 < i; --i)
		{
			if (m_listDefID[i].m_lUID == pID.m_lUID)
			{
				m_listDefID.RemoveAt(i);
				break;
			}
		}
	}

	public void Destroy()
	{
		for (int i = m_listAtkID.Count - 1; -1 < i; --i)
			m_pUser.m_pGuild.m_listWar_User.Remove(m_listAtkID[i].m_pData);
		m_listAtkID.Clear();
		m_listDefID.Clear();

		// Walks backwards so that removing items does not skip the next one; every war with this
		// index is removed.
		for (int i = m_pUser.m_pGuild.m_listWar.Count - 1; -1 < i; --i)
		{
			if (m_pUser.m_pGuild.m_listWar[i].m_nIdx == m_nIdx)
				m_pUser.m_pGuild.m_listWar.Remove(m_pUser.m_pGuild.m_listWar[i]);					
		}
	}

	/// <summary>
	/// Returns 1 for the attacking states and 0 for all others.
	/// </summary>
	public int Get_WarType()
	{
		switch (m_eMyState)
		{
			case EWarData_MyState.ATK:
			case EWarData_MyState.RALLY_ATK:
			case EWarData_MyState.EVENT_MONSTER_ATK:
			case EWarData_MyState.HISTORIC_SITE_RALLY_ATK: 
				return 1;
			default:
				return 0;
		}
	}

	public string Get_Title()
	{
		// Defending titles are hidden as "???" until the derived defence scout level reaches 7.
		if (byGuildDefScoutLV < 7)
		{
			switch (m_eMyState)
			{
				case EWarData_MyState.DEF: case EWarData_MyState.RALLY_DEF: case EWarData_MyState.EVENT_MONSTER_DEF: return "???";
			}
		}

		switch (m_eMyState)
		{
			case EWarData_MyState.DEF: 					return m_pStr.Get_InterMsg(230);
			case EWarData_MyState.ATK: 					return m_pStr.Get_InterMsg(231);
			case EWarData_MyState.RALLY_DEF:			return m_pStr.Get_InterMsg(232);
			case EWarData_MyState.RALLY_ATK:			return m_pStr.Get_InterMsg(233);
			case EWarData_MyState.EVENT_MONSTER_DEF:	return m_pStr.Get_InterMsg(337);
			case EWarData_MyState.EVENT_MONSTER_ATK:	return m_pStr.Get_InterMsg(338);
			case EWarData_MyState.HISTORIC_SITE_RALLY_ATK:	return m_pStr.Get_InterMsg(339);
			default: return string.Empty;
		}
	}

	NetDelegate m_CancelCB;
	public void Cancel(int nMode, int nCorpsNo, NetDelegate pCB = null)
	{
		m_CancelCB = pCB;

		// The request carries the mode, the corps number and a third value fixed at 0.
		object[] aData = new object[3];
		aData[0] = nMode;
		aData[1] = nCorpsNo;
		aData[2] = 0;
		m_pNet.PushCmd(EProtocol.REQ_WAR_RALLY_BREAKUP, true, aData, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			else
			{
				m_pUser.Load_Cash(data.m_pData);
				m_pUser.Set_Bag_Item_Data(data.m_pData);
				m_pUser.Load_ArmyCnt(data.m_pData);
				// The corps index taken from the response replaces the argument and selects which
				// of the user's corps is reloaded.
				nCorpsNo = data.m_pData.ReadInt8();
				m_pUser.m_apCorps[nCorpsNo].DataLoad(data.m_pData);
			}

			if (m_CancelCB != null)
				m_CancelCB(ushOutCode);
		});
	}

	public void Kick_Out(long lUid, int nNo, NetDelegate pCB = null)
	{
		object[] aData = new object[2];
		aData[0] = lUid;
		aData[1] = nNo;
		m_pNet.PushCmd(EProtocol.REQ_WAR_RALLY_CANCEL, true, aData, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base();
				// On error the callback fires once here and the method returns without resetting.
				if (pCB != null)
					pCB(ushOutCode);
				return;
			}

			// The parsed corps is not stored anywhere; the bag data comes after it in the
			// response.
			CorpsData pCorps = new CorpsData(nNo);
			pCorps.DataLoad(data.m_pData);

			m_pUser.Set_Bag_Item_Data(data.m_pData);

			// The reset reuses pCB, so the caller hears back through Reset_Data's callback.
			Reset_Data(-1, pCB);
		});
	}
}
