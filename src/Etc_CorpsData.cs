/// <summary>
/// Tracks one troop movement slot, identified by m_nPos, and handles its return and speed-up
/// requests. Init resets start and end times to now and the state to IDLE; DataLoad calls it, puts
/// the origin at the user's tile, reads the times and target tile, then resets the time. Return and
/// SpeedUP send the slot with a mode and shop index. On success they load cash and/or bag data
/// before the new times, in reply order, and the stored callback always receives the out code. For
/// codes 0 and 1, SpeedUP first skips one byte.
/// </summary>
public class Etc_CorpsData : Corps_State_Data
{
	public Etc_CorpsData(int nPos)
	{
		m_nPos = nPos;
		Init();
	}

	public void Init()
	{
		m_pSTime.Set_Time((int)m_pUtil.GetCurTime_Sync());
		m_pETime.Set_Time((int)m_pUtil.GetCurTime_Sync());
		m_eState = ECorpsState.IDLE;
	}
	public void Check_Time()
	{
		Check_State_Time();
	}

	public void DataLoad(DataParser pData)
	{
		Init();
		m_nMTileX = m_pUser.m_nPosX;
		m_nMTileY = m_pUser.m_nPosY;

		LoadTime(m_nMTileX, m_nMTileY, pData);

		m_nTTileX = pData.ReadInt16();
		m_nTTileY = pData.ReadInt16();

		ResetTime();
	}

	NetDelegate m_ReturnCB;
	public void Return(int nMode, int nShopIdx, NetDelegate pCB)
	{
		m_ReturnCB = pCB;

		object[] pParam = new object[3];
		pParam[0] = nMode;
		pParam[1] = m_nPos;
		pParam[2] = nShopIdx;
		m_pNet.PushCmd(EProtocol.REQ_WAR_MOVE_RETURN, true, pParam, (NetData data, ushort ushOutCode) =>
		{
			switch (ushOutCode)
			{
				case 0:
					m_pUser.Load_Cash(data.m_pData);
					m_pUser.Set_Bag_Item_Data(data.m_pData);
					LoadTime(m_pUser.m_nPosX, m_pUser.m_nPosY, data.m_pData);
					break;

				default:
					m_pNet.Start_ErrorMsg_Base();
					break;

			}
			
			m_ReturnCB(ushOutCode);
		});
	}

	NetDelegate m_SpeedUPCB;
	public void SpeedUP(int nMode, int nShopIdx, long lUID, NetDelegate pCB)
	{
		m_SpeedUPCB = pCB;

		object[] pParam = new object[4];
		pParam[0] = nMode;
		pParam[1] = m_nPos;
		pParam[2] = nShopIdx;
		pParam[3] = (int)lUID;
		m_pNet.PushCmd(EProtocol.REQ_WAR_MOVE_ACCEL, true, pParam, (NetData data, ushort ushOutCode) =>
		{
			if ((ushOutCode == 0) || (ushOutCode == 1))
			{
				data.m_pData.ReadInt8();
			}
			
			switch (ushOutCode)
			{
				case 0:
					m_pUser.Set_Bag_Item_Data(data.m_pData);
					LoadTime(m_pUser.m_nPosX, m_pUser.m_nPosY, data.m_pData);
					break;
				case 1:
					m_pUser.Load_Cash(data.m_pData);
					LoadTime(m_pUser.m_nPosX, m_pUser.m_nPosY, data.m_pData);
					break;

				default:
					m_pNet.Start_ErrorMsg_Base();
					break;

			}

			m_SpeedUPCB(ushOutCode);
		});
	}
}
