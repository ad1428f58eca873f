/*
 * Tracks the daily attendance reward: the attendance count, whether today's reward has been
 * claimed, and the item list. The day of the month at load or claim time is kept to detect a new
 * day. View_Pop shows the popup; Get_Item claims the reward through the server.
 */
using UnityEngine;

public class DayReward : MgrClass
{
	public sbyte				m_byCnt;
	public bool					m_bGet;
	public Bag_Item_Data[]		m_apItem;

	private int					m_nCheckDay;
	//---------------------------------------------------------------------------------------
	public					DayReward() {}
	public void				Init()
	{
		m_byCnt				= 0;
		m_bGet				= false;
		m_apItem			= null;
	}

	/// <summary>
	/// Reads the count, the claimed flag, and an int8-counted item list, then records today's day.
	/// </summary>
	public void				Load_Data(DataParser pData)
	{
		m_byCnt				= pData.ReadInt8();
		m_bGet				= pData.ReadBoolean();

		sbyte byCnt			= pData.ReadInt8();
		m_apItem			= new Bag_Item_Data[byCnt];
		for (int i = 0; i < byCnt; i++)
			m_apItem[i]		= new Bag_Item_Data(pData);

		Set_Day();
	}

	public bool				IS_New()
	{
		int nYear, nMon, nDate, nHour, nMin, nSec;
		m_pUtil.GetToDay		(m_pUtil.GetCurTime_Sync(), out nYear, out nMon, out nDate, out nHour, out nMin, out nSec);

		if (Debug.isDebugBuild == true)
			Debug.LogWarning		("체크데이 : " + m_nCheckDay + " 엔데이 : " + nDate);
		
		// Only the day of the month is compared.
		return	(m_nCheckDay != nDate);
	}

	private void			Set_Day()
	{
		int nYear, nMon, nMin, nSec;
		m_pUtil.GetToDay		(m_pUtil.GetCurTime_Sync(), out nYear, out nMon, out m_nCheckDay, out nMin, out nSec, out nSec);
	}

	public void			View_Pop(bool bAuto)
	{
		// A claim made on an earlier day no longer counts.
		if (m_bGet == true && IS_New() == true)
		{
			m_bGet			= false;
		}

		if (Debug.isDebugBuild == true)
			Debug.LogWarning		("<---- View_Pop bAuto:" + bAuto + ", m_bGet:" + m_bGet);

		if (bAuto == true && m_bGet == true)
			return;

        m_pMsg.Set_Msg     (EMsgPopup.Msg_DayJoinReward, 0, null, null);
	}

	public void		    Get_Item(NetDelegate pCB)
	{
		// If the reward is already claimed, no request is sent and the callback is not called.
		if (m_bGet == true)
			return;

		Get_ItemCB					= pCB;
		m_pNet.PushCmd				(EProtocol.REQ_PORT_ATTEND_GET, true, null,
			delegate(NetData data, ushort ushOutCode)
			{
				if (ushOutCode != 0)
					m_pNet.Start_ErrorMsg_Base(null);
				else
				{
					m_byCnt		= data.m_pData.ReadInt8();
					m_bGet		= true;

					m_pUser.Set_Bag_Item_Data(data.m_pData);

					Set_Day();
                    m_pUser.m_pQuest.Check_Quest(EQuestKind.DAY_ATTEND, 0, 0, 1);
                    m_pUser.m_pDayQuest.Check_Quest(EQuestKind.DAY_ATTEND, 0, 0, 1);
				}

				// Runs for every reply code.
				Get_ItemCB(ushOutCode);
			});
	}
	//---------------------------------------------------------------------------------------
	private NetDelegate			Get_ItemCB;
}
