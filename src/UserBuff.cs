/// <summary>
/// Tracks a timed buff with a start clock and an end clock. Add_Time extends the end clock, and
/// IS_USE reports whether any end time remains. IS_DayCheck then checks whether the start clock has
/// crossed a calendar day. Get_DayItem requests cash and bag items from the server and restarts the
/// start clock on success.
/// </summary>
public class UserBuff : MgrClass
{
    public Sync_Time m_pSTime = new Sync_Time(true);
    public Sync_Time m_pETime = new Sync_Time(false);

    public long m_lValue;
    public bool m_bUse;
	private NetDelegate m_Get_DayItemCB;
    public void Set_StartTime(int nTime)
    {
        m_pSTime.Set_Time(nTime);
    }

    public void Set_EndTime(int nTime)
    {
        m_pETime.Set_Time(nTime);
    }

    public void Add_Time(int nTime)
    {
        // With no end time left, the start clock restarts at the current synced time before the
        // duration is added.
        if (m_pETime.Get_Time() < 1)
        {
            Set_StartTime((int)m_pUtil.GetCurTime_Sync());
        }

        m_pETime.Set_AddTime(nTime);
    }

    public bool IS_USE()
    {
        if (m_bUse)
        {
            return m_pETime.Get_Time() > 0;
        }

        return m_pETime.Get_Time() > 0;
    }

    public bool IS_DayCheck()
    {
        if (IS_USE() == false) return false;

        if (m_pSTime.m_nTime == 0) return true;

        int nSTime = m_pSTime.m_nTime;

        int nSYear = 0, nSMonth = 0, nSDay = 0;
        int nSHour = 0, nSMinute = 0, nSecond = 0;
        m_pUtil.GetToDay(nSTime, out nSYear, out nSMonth, out nSDay, out nSHour, out nSMinute, out nSecond);

        nSTime += (int)(m_pSTime.Get_Time(false) / 1000);

        int nEYear = 0, nEMonth = 0, nEDay = 0;
        int nEHour = 0, nEMinute = 0, nESecond = 0;
        m_pUtil.GetToDay(nSTime, out nEYear, out nEMonth, out nEDay, out nEHour, out nEMinute, out nESecond);

        return (nSYear != nEYear || nSMonth != nEMonth || nSDay != nEDay);
    }

    public int Get_DayCnt()
    {
        // If Get_Time() returns 432000, integer division by 86400 gives 5 days, so the result is
        // 30 - 5 + 1 = 26.
        return (int)(30 - (m_pETime.Get_Time() / 86400) + 1);
    }

    public long Get_LeftTime()
    {
        return m_pETime.Get_Time(false) / 1000;
    }

	public void Get_DayItem(NetDelegate pCB)
	{
		m_Get_DayItemCB = pCB;

		m_pNet.PushCmd(EProtocol.REQ_PORT_MCASH_GET, true, null, (NetData data, ushort ushOutCode) =>
		{
			if(ushOutCode != 0)
			{
				m_pNet.Start_ErrorMsg_Base(null);
				goto lb_end;
			}

			m_pUser.Load_Cash(data.m_pData);
			// The item count is one byte, read after the cash block; the callback below runs on
			// both the success path and the error path.
			int nSize = data.m_pData.ReadInt8();
			for(int i = 0; i < nSize; i++)
			{
				m_pUser.Set_Bag_Item_Data(data.m_pData);
			}
			Set_StartTime((int)m_pUtil.GetCurTime_Sync());

		lb_end:
			m_Get_DayItemCB(ushOutCode);
		});
	}
}
