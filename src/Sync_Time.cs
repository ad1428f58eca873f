/*
 * Keeps one timer anchored at a stored second value, and reports either the time run since that
 * anchor or the run-out time measured against it, as chosen by the constructor flag. Set_Time
 * stores the seconds and has m_pUtil convert them to the DateTime that every Get_ query measures
 * against. Set_Acceleration and Set_AddTime shift the stored seconds and then pass them back
 * through Set_Time.
 */
using UnityEngine;
using System;

 public class Sync_Time : MgrClass
 {
   public int m_nTime;
   private DateTime m_dtTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
   private bool     m_bStart;
   public Sync_Time(bool bIsStartTime)
   {
     m_bStart = bIsStartTime;
     m_nTime = 0;
   }

   public void Set_Time(int nSecondTime)
   {
     // A negative value stands for now, so the current sync time is used instead.
     if (nSecondTime < 0) {
       nSecondTime = (int)m_pUtil.GetCurTime_Sync();
     }
     m_nTime = nSecondTime;
     m_dtTime = m_pUtil.Get_Sync_DateTime(nSecondTime);
   }
   public long Get_Time(bool bSecTime = true)
   {
     long lTime = 0;
     if (m_bStart) {
       if(bSecTime) { lTime = Get_RunTime_Sec();}
       else { lTime = Get_RunTime_Milli();}
     } else {
       if(bSecTime) { lTime = Get_RunOutTime_Sec();}
       else { lTime = Get_RunOutTime_Milli();}
     }
     return lTime;
   }
     public long Get_RunOutTime_Milli()
   {
     return m_pUtil.Get_RunOutTime_Milliseconds(m_dtTime);
   }
   public long Get_RunOutTime_Sec()
   {
     long lMilli = Get_RunOutTime_Milli();
     long lTime = lMilli / 1000;
     // Rounds up any partial second: 1001 ms gives 2, while 1000 ms gives 1.
     if ((lMilli % 1000) > 0) {
       lTime += 1;
     }
     return lTime;
   }
   public long Get_RunOut_OverTime_Sec()
   {
     return m_pUtil.Get_RunOutOverTime_Seconds(m_dtTime);
   }
   public long Get_RunTime_Milli()
   {
     return m_pUtil.Get_RunTime_Milliseconds(m_dtTime);
   }
   public void Get_Day(out int nYear, out int nMonth, out int nDay, out int nHour, out int nMin, out int nSec)
   {
     long lTime = (m_nTime + (m_pUtil.m_lSyncTime / 1000));
     m_pUtil.GetToDay(lTime, out nYear, out nMonth, out nDay, out nHour, out nMin, out nSec);
   }

   public long Get_RunTime_Sec()
   {
     long lMilli = m_pUtil.Get_RunTime_Milliseconds(m_dtTime);
     // Truncates instead, so 1999 ms gives 1.
     return lMilli / 1000;
   }

   public void Set_Acceleration(int nAccSecondTime)
   {
     // Moves the anchor earlier; for example, m_nTime 500 with 30 gives 470.
     int nTime = m_nTime - nAccSecondTime;
     Set_Time(nTime);
   }
   public void Set_AddTime(int nAddTime)
   {
     int nTime = m_nTime;
     // In run-out mode, once under 1 ms is left, the added time counts from the current sync time,
     // not from the old anchor.
     if (m_bStart == false) {
       if (Get_RunOutTime_Milli() < 1) {
         nTime = (int)m_pUtil.GetCurTime_Sync();
       }
     }
     nTime += nAddTime;
     Set_Time(nTime);
   }
 }
