/*
 * Holds one of the user's corps: a numbered slot of troops, its formation, times, tiles, resources
 * and state, and sends its server requests. The loaders read a DataParser stream in a fixed field
 * order. They read the formation first, because its aeAtkType decides which troop records follow.
 * Each request method stores the caller's callback in a field and pushes a protocol command with
 * an object array. The response delegate then updates general states, army counts, resources or
 * user power before invoking that callback with the out code. Check_Time is meant to be polled
 * every frame and ends in Check_State_Time.
 */
using UnityEngine;

public class CorpsData : Corps_State_Data
{
	public string m_strName = string.Empty;
	/// <summary>
	/// Loops index this array up to ON_WAR_TROOP_INDEX_MAX, and Set_Play's reply loop uses 12
	/// directly. The enum maximum therefore must not exceed this length.
	/// </summary>
	public TroopData[] m_apTroop = new TroopData[12];
	/// <summary>
	/// One count per resource type, filled by DataLoad up to PD_RESOURCE_TYPE_MAX, which must stay
	/// within this length.
	/// </summary>
	public long[] m_alResCnt = new long[5];
	public int m_nFormation;

	public Guild_WarData m_pWarData;

	/// <summary>
	/// While positive, Check_Time only counts it down by frame time and skips the state check.
	/// </summary>
	float fGapTime;

	/// <summary>
	/// Each request keeps its caller's callback here, and the reply reads the field when it
	/// arrives. A second request of the same kind sent before the first reply therefore replaces
	/// the callback that both replies will call.
	/// </summary>
	NetDelegate m_CancelCB;
	NetDelegate m_DefSetCB;
	NetDelegate m_Set_CorpsCB;
	NetDelegate m_Set_PlayCB;
	NetDelegate m_ReturnCB;
	NetDelegate m_Rally_ReturnCB;
	NetDelegate m_SpeedUPCB;

	/// <summary>
	/// nPos is the corps slot index. Troop objects are created once here and afterwards only
	/// re-initialised by Init, so their references stay the same for the life of the corps.
	/// </summary>
	public CorpsData(int nPos)
	{
		m_pWarData = null;

		m_nPos = nPos;
		for (sbyte i = 0; i < (sbyte)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
			m_apTroop[i] = new TroopData(i);

		Init();
	}

	/// <summary>
	/// Formation table row selected by m_nFormation. A slot whose aeAtkType is ON_WAR_MON_TYPE_NONE
	/// carries no troop record in packets and gets no column label.
	/// </summary>
	public TFormationData m_pTFm
	{
		get { return m_pTool.m_apFormation[m_nFormation]; }
	}

	/// <summary>
	/// Both loaders call this first, so fields a packet does not contain fall back to now, NONE and
	/// zeroed values instead of keeping stale data.
	/// </summary>
	public void	Init()
	{
		m_pSTime.Set_Time((int)m_pUtil.GetCurTime_Sync());
		m_pETime.Set_Time((int)m_pUtil.GetCurTime_Sync());
		for (sbyte i = 0; i < (sbyte)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
			m_apTroop[i].Init(i);
		UtilClass.Initialize(m_alResCnt);
		m_eState = ECorpsState.NONE;
	}

	public void	DataLoad(DataParser pData)
	{
		Init();

		// Read before the troop loop, because m_pTFm depends on it to decide which troop records
		// are present.
		m_nFormation = pData.ReadInt8();
		// The start tile comes from the user's own position rather than from the stream. LoadTime
		// receives it together with the parser.
		m_nMTileX = m_pUser.m_nPosX;
		m_nMTileY = m_pUser.m_nPosY;
		LoadTime(m_nMTileX, m_nMTileY, pData);
		m_nTTileX = pData.ReadInt16();
		m_nTTileY = pData.ReadInt16();
		m_strName = pData.ReadString((int)GameDefine.MAX_NAME_LENGTH);
		// Example: if the formation uses slots 0 to 2 and marks the rest NONE, only three troop
		// records are read, and the other slots keep their Init values.
		for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
		{
			if ((int)m_pTFm.aeAtkType[i] == (int)GameDefine.ON_WAR_MON_TYPE.ON_WAR_MON_TYPE_NONE)
				continue;

			m_apTroop[i].DataLoad(pData);
		}
		UtilClass.Initialize(m_alResCnt);
		for (int i = 0; i < (int)GameDefine.PD_RESOURCE_TYPE.PD_RESOURCE_TYPE_MAX; ++i)
			m_alResCnt[i] = pData.ReadInt64();

		ResetTime();
	}

	/// <summary>
	/// A shorter layout with no times, tiles or resources; the state byte comes last. Times
	/// therefore stay at the current time set by Init.
	/// </summary>
	public void	DataLoad_Simple(DataParser pData)
	{
		Init();

		m_nFormation = pData.ReadInt8();
		m_strName = pData.ReadString((int)GameDefine.MAX_NAME_LENGTH);		
		for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
		{
			if ((int)m_pTFm.aeAtkType[i] == (int)GameDefine.ON_WAR_MON_TYPE.ON_WAR_MON_TYPE_NONE)
				continue;

			m_apTroop[i].DataLoad_Simple(pData);
		}
		m_eState = (ECorpsState)pData.ReadInt8();
	}

	public void	Check_Time()
	{
		if (fGapTime > 0f)
		{
			fGapTime -= Time.deltaTime;
			return;
		}

		switch (m_eState)
		{
		// A corps in RALLY_PLAY returns here, so it never reaches Check_State_Time.
		case ECorpsState.RALLY_PLAY:
			return;
		}

		Check_State_Time();
	}

	/// <summary>
	/// Sends REQ_CORPS_INIT for this corps. On success, every general found for a troop slot is set
	/// to IDLE before DataLoad overwrites the troop UIDs; done the other way round, the old
	/// generals could no longer be found.
	/// </summary>
	public void	Cancel(NetDelegate pCB)
	{
		m_CancelCB = pCB;

		object[] aoObj = new object[1] { this };
		m_pNet.PushCmd(EProtocol.REQ_CORPS_INIT, true, aoObj, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode == (ushort)ERROR_CODE.NONE)
			{
				{
					General pGen;
					for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
					{
						pGen = m_pUser.Search_Gen(m_apTroop[i].m_lGenUID);
						if (pGen != null)
							pGen.m_eState = EGenState.IDLE;
					}
				}
				DataLoad(data.m_pData);
				m_pUser.Calc_UserPower();

				// Read after the corps data so the reply is consumed in the order the server
				// writes it.
				int nCode = data.m_pData.ReadInt32();
				// nCode == -1 : 세탁 비용 부족
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			// Runs for both success and failure and passes the raw out code.
			m_CancelCB(ushOutCode);
		});
	}

	/// <summary>
	/// Toggles defence: an IDLE corps becomes a defender and a DEF corps is released. Any other
	/// state shows a message and calls back with -1 without a request. The callback is stored in
	/// m_CancelCB, the same field Cancel uses.
	/// </summary>
	public void	DefSet(NetDelegate pCB)
	{
		m_CancelCB = pCB;

		switch (m_eState)
		{
		case ECorpsState.DEF:		// 해제
		case ECorpsState.IDLE:		// 지정
			break;

		default:
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(15));
			m_CancelCB(-1);
			return;
		}

		// Captured at request time so the reply picks its message from the old state, since
		// m_eState is overwritten in the reply.
		bool bDefSet = (m_eState == ECorpsState.IDLE);

		object[] aoObj = new object[2] { bDefSet, this };
		m_pNet.PushCmd(EProtocol.REQ_CORPS_STATE_DEF, true, aoObj, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode == (ushort)ERROR_CODE.NONE)
			{
				if (bDefSet == true)
					m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(123));		// 정상적으로 수비 부대 설정이 되었습니다.
				else
					m_pMsg.Set_CenterMsg(m_pStr.Get_InterMsg(503));			// 수비 부대가 해제되었습니다.

				// At most one corps stays a defender: every DEF corps, this one included, is reset
				// to IDLE, and then this corps takes the state the server sends.
				for (int i = m_pUser.m_apCorps.Length - 1; i > -1; i--)
				{
					if (m_pUser.m_apCorps[i].m_eState == ECorpsState.DEF)
						m_pUser.m_apCorps[i].m_eState = ECorpsState.IDLE;
				}

				// The first byte is skipped; the second is this corps's new state.
				data.m_pData.ReadInt8();
				m_eState = (ECorpsState)data.m_pData.ReadInt8();
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			m_CancelCB(ushOutCode);
		});
	}

	/// <summary>
	/// Copies from pCorps into this object: name, slot, times, state, formation, tiles, and each
	/// troop's general, army type and count. It copies no troop level and no resource count.
	/// </summary>
	public void	CopyTo(CorpsData pCorps)
	{
		m_strName = pCorps.m_strName;
		m_nPos = pCorps.m_nPos;
		m_pSTime.Set_Time(pCorps.m_pSTime.m_nTime);
		m_pETime.Set_Time(pCorps.m_pETime.m_nTime);
		m_eState = pCorps.m_eState;
		for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
		{
			m_apTroop[i].m_lGenUID = pCorps.m_apTroop[i].m_lGenUID;
			m_apTroop[i].m_eArmyType = pCorps.m_apTroop[i].m_eArmyType;
			m_apTroop[i].m_nCnt = pCorps.m_apTroop[i].m_nCnt;
		}
		m_nFormation = pCorps.m_nFormation;
		m_nMTileX = pCorps.m_nMTileX;
		m_nMTileY = pCorps.m_nMTileY;
		m_nTTileX = pCorps.m_nTTileX;
		m_nTTileY = pCorps.m_nTTileY;
	}

	/// <summary>
	/// pCorps is the edited layout sent with REQ_CORPS_SET. On success, general states are
	/// reconciled against it before this corps reloads from the reply.
	/// </summary>
	public void	Set_Corps(CorpsData pCorps, NetDelegate pCB)
	{
		m_Set_CorpsCB = pCB;
		object[] aoObj = new object[1] { pCorps };
		m_pNet.PushCmd(EProtocol.REQ_CORPS_SET, true, aoObj, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode == (ushort)ERROR_CODE.NONE)
			{
				{
					General pGen;
					for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
					{
						// A general in this corps that appears in no slot of pCorps is leaving, so
						// it goes back to IDLE. One that only moves between slots is handled by
						// the assignment below.
						if (m_apTroop[i].m_lGenUID > 0)
						{
							// 같은 부대에 포함되어 있는지 체크
							bool bContain = false;
							for (int j = 0; j < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++j)
							{
								if (m_apTroop[i].m_lGenUID == pCorps.m_apTroop[j].m_lGenUID)
								{
									bContain = true;
									break;
								}
							}
							if (bContain == false)
							{
								pGen = m_pUser.Search_Gen(m_apTroop[i].m_lGenUID);
								pGen.m_eState = EGenState.IDLE;		// 상태를 변경한다.
							}
						}

						// Each general in the new layout gets CORPS0 plus this slot as its state;
						// for example, slot 2 gives CORPS0 + 2.
						if (pCorps.m_apTroop[i].m_lGenUID > 0)
						{
							pGen = m_pUser.Search_Gen(pCorps.m_apTroop[i].m_lGenUID);
							pGen.m_eState = (EGenState)((int)EGenState.CORPS0 + m_nPos);
						}
					}
				}

				// One byte is skipped, then the simple layout is read, then the trailing int.
				data.m_pData.ReadInt8();
				DataLoad_Simple(data.m_pData);
				m_pUser.Calc_UserPower();
				int nCode = data.m_pData.ReadInt32();
				// nCode == -1 : 세탁 비용 부족
				m_pMsg.Set_CenterMsg(string.Format(m_pStr.Get_CenterMsg(73), Get_Name()));		// %1에 군 설정이 완료되었습니다.
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			m_Set_CorpsCB(ushOutCode);
		});
	}

	/// <summary>
	/// An unnamed corps shows its 1-based slot, so m_nPos 0 is formatted as 1. A named corps has
	/// its name formatted instead.
	/// </summary>
	public string Get_Name()
	{
		if (m_strName.Length == 0)
			return string.Format(m_pStr.Get_InterMsg(42), m_nPos + 1);		// 부대%1

		return string.Format(m_pStr.Get_InterMsg(44), m_strName);			// 부대 (%1)
	}

	/// <summary>
	/// Numbers only the slots the formation uses. If slots 0 and 2 are used and slot 1 is NONE,
	/// slot 2 becomes column 2. Unused or out-of-range positions return an empty string.
	/// </summary>
	public string	Get_TroopPositionName(int nPos)
	{
		int nCnt = 0;
		for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
		{
			if ((int)m_pTFm.aeAtkType[i] == (int)GameDefine.ON_WAR_MON_TYPE.ON_WAR_MON_TYPE_NONE)
				continue;

			nCnt++;
			if (nPos == i)
				return string.Format(m_pStr.Get_InterMsg(146), nCnt);	// %1열
		}
		return string.Empty;
	}

	// 부대 설정이 되어 있는지 체크한다.
	public bool	IS_CorpSetting()
	{
		return m_eState != ECorpsState.NONE;
	}

	/// <summary>
	/// Sums the table CP of each general found for a troop slot. Slots with no matching general add
	/// nothing.
	/// </summary>
	public int	Get_UseCP()
	{
		int nCP = 0;

		for (int i = 0; i < (int)GameDefine.ON_WAR_TROOP_INDEX.ON_WAR_TROOP_INDEX_MAX; ++i)
		{
			General	pGen = m_pUser.Search_Gen(m_apTroop[i].m_lGenUID);
			if (pGen != null)
			{
				nCP += pGen.m_pTGen.shCP;
			}
		}
		return nCP;
	}

	public bool	Check_Set_GenCP(long lBGenUID, long lAGenUID)
	{
		return Check_Set_GenCP(m_pUser.Search_Gen(lBGenUID), m_pUser.Search_Gen(lAGenUID));
	}

	/// <summary>
	/// Tests replacing general pBGen with pAGen; either may be null and then counts as 0. Example:
	/// current use 20, B costs 5, A costs 8, formation max 22 gives 20 + 3 = 23, so the result is
	/// false.
	/// </summary>
	public bool	Check_Set_GenCP(General pBGen, General pAGen)
	{
		int nBCP = 0;
		int nACP = 0;
		if (pBGen != null)
			nBCP = pBGen.m_pTGen.shCP;

		if (pAGen != null)
			nACP = pAGen.m_pTGen.shCP;

		int nChangeCP = nACP - nBCP;

		// 설정된 제너럴 교체 후 코스트받 체크
		if (Get_UseCP() + nChangeCP > m_pTFm.Get_MaxCP())
			return false;

		// 현재 부대 설정된 코스트 받 체크
		nChangeCP = Get_UseCP() + nChangeCP - m_pUser.m_apCorps[m_nPos].Get_UseCP();
		return true;
	}

	/// <summary>
	/// Targets a world object by its tile, with rally time type 0.
	/// </summary>
	public void Set_Play(ETarToType eType, WorldObj pObj, bool bEndShild, NetDelegate pCB)
	{
		int nTileX = pObj.Get_TileX();
		int nTileY = pObj.Get_TileY();
		Set_Play(nTileX, nTileY, 0, eType, bEndShild, pCB);
	}

	// 건물정보 타격,수색,점령은 유니버설 방 또는 월드 맵에서 좌표 찾아서 이 시스템을 태운다.
	public void	Set_Play(int nTileX, int nTileY, int nRallyTimeType, ETarToType eType, bool bEndShild, NetDelegate pCB)
	{
		m_Set_PlayCB = pCB;
		object[] aoObj = new object[6] { this,
										nTileX,
										nTileY,
										nRallyTimeType,
										eType,
										null };
		// On success the reply is read in order: spent resources, then world corps data. Each used
		// troop's count is subtracted from the user's army total at its army type and level.
		m_pNet.PushCmd(EProtocol.REQ_WAR_TAR_TO, true, aoObj, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode == (ushort)ERROR_CODE.NONE)
			{
				// 소모된 자원을 받자!!!		
				m_pUser.Load_Res(data.m_pData);		

				// 보유곤 체크
				for (int i = 0; i < 12; ++i)
				{
					if ((int)m_pTFm.aeAtkType[i] == (int)GameDefine.ON_WAR_MON_TYPE.ON_WAR_MON_TYPE_NONE)
						continue;

					if (m_apTroop[i].m_nCnt < 1)
						continue;

					m_pUser.m_apArmyCnt[(int)m_apTroop[i].m_eArmyType][m_apTroop[i].m_nLV].m_lTotalCnt -= m_apTroop[i].m_nCnt;
				}

				WC_Corps pWCData = new WC_Corps();
				pWCData.Data_Load(data.m_pData);		// 월드 오브젝트 정보를 갱신하자!!!
				Copy_WCData(pWCData);
				m_pUser.Calc_UserPower();

				// 수색!!
				if (bEndShild == true)
				{
					// When bEndShild is set, buff slot 3's end time becomes the current synced
					// time.
					m_pUser.m_apBuff[3].m_pETime.Set_Time((int)m_pUtil.GetCurTime_Sync());
				}
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			m_Set_PlayCB(ushOutCode);
		});
	}

	// 부대 귀환
	public void Return(int nMode, int nShopIdx, NetDelegate pCB)
	{
		m_ReturnCB = pCB;
		object[] aoObj = new object[3] { nMode, m_nPos, nShopIdx };
		m_pNet.PushCmd(EProtocol.REQ_WAR_MOVE_RETURN, true, aoObj, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode == (ushort)ERROR_CODE.NONE)
			{
				m_pUser.Load_Cash(data.m_pData);
				m_pUser.Set_Bag_Item_Data(data.m_pData);

				LoadTime(m_pUser.m_nPosX, m_pUser.m_nPosY, data.m_pData);
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			m_ReturnCB(ushOutCode);
		});
	}

	// Play 중 귀환 기능
	public void	Rally_Return(int nMode, int nShopIdx, long lUID, NetDelegate pCB)
	{
		m_Rally_ReturnCB = pCB;
		// lUID is sent narrowed to int.
		object[] aoObj = new object[3] { nMode, m_nPos, (int)lUID};
		m_pNet.PushCmd(EProtocol.REQ_WAR_RALLY_BREAKUP, true, aoObj, delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode == (ushort)ERROR_CODE.NONE)
			{
				m_pUser.Load_Cash(data.m_pData);
				m_pUser.Set_Bag_Item_Data(data.m_pData);
				m_pUser.Load_ArmyCnt(data.m_pData);

				// The reply names which corps slot to reload, and that slot may differ from this
				// one.
				int CorpseNum = data.m_pData.ReadInt8();
				m_pUser.m_apCorps[CorpseNum].DataLoad(data.m_pData);
			}
			else
			{
				m_pNet.Start_ErrorMsg_Base();
			}
			
			m_Rally_ReturnCB(ushOutCode);
		});
	}

	// 부대 이동 스피드업
	public void	SpeedUP(int nMode, int nShopIdx, long lUID, NetDelegate pCB)
	{
		m_SpeedUPCB = pCB;
		object[] aoObj = new object[4] { nMode, m_nPos, nShopIdx, (int) lUID };
		m_pNet.PushCmd(EProtocol.REQ_WAR_MOVE_ACCEL, true, aoObj, delegate(NetData data, ushort ushOutCode)
		{
			// Both NONE and ERR_DATA replies start with one byte. NONE then reloads bag items and
			// ERR_DATA reloads cash; only other codes show the error message. The callback still
			// receives ERR_DATA as its code.
			if (ushOutCode == (ushort)ERROR_CODE.NONE || ushOutCode == (ushort)ERROR_CODE.ERR_DATA)
			{
				data.m_pData.ReadInt8();		// 비쿤, 아이템 사용
			}

			switch (ushOutCode)
			{
			case (ushort)ERROR_CODE.NONE:
				m_pUser.Set_Bag_Item_Data(data.m_pData);
				break;

			case (ushort)ERROR_CODE.ERR_DATA:
				m_pUser.Load_Cash(data.m_pData);
				break;

			default:
				m_pNet.Start_ErrorMsg_Base();
				break;
			}

			m_SpeedUPCB(ushOutCode);
		});
	}

	Guild_WarData m_pRallyInfo;

	/// <summary>
	/// Only allowed in the three rally states; otherwise the callback gets 65535 immediately. The
	/// Guild_WarData is created on first use, reused across calls, and receives the callback.
	/// </summary>
	public void	Rally_Info(NetDelegate pCB)
	{
		switch (m_eState)
		{
		case ECorpsState.RALLY_MOVE:
		case ECorpsState.RALLY_PLAY:
		case ECorpsState.RALLY_RETURN:
			break;

		default:
			pCB(65535);
			return;
		}

		if (m_pRallyInfo == null)
			m_pRallyInfo = new Guild_WarData();

		m_pRallyInfo.Reset_Data(m_nPos, pCB);
	}

	NetDelegate m_Rally_CancelCB;
	public void	Rally_Cancel(NetDelegate pCB)
	{
	}
}
