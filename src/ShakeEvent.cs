using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class ShakeEvent : MgrClass 
{
	//흔들기 이벤트 횟수
	public int m_nEventCount;

	//다음 이벤트 발생 시간
	//생성 시점에서부터 +60초 동안만 활성화
	public List<Sync_Time> m_apSTime;

	//이벤트 총 참여 횟수
	public int m_nJoinCount;

	//금일 참여 여부--->이벤트 정보 보낼 때 사용할 데이터
	public bool m_bJoin;

	//1회 흔들 때마다 딜레이 시간
	public const int SHAKE_TIME = 60;

	public ShakeEvent()
	{
		m_apSTime = new List<Sync_Time>();

		m_nJoinCount = 0;
		m_bJoin = false;
	}

	//Info 받을 때
	public void Load_ShakeEventInfo( DataParser pData )
	{
		// The event count is one byte; each event then carries a 4-byte time.
		m_nEventCount = pData.ReadInt8();

		m_apSTime.Clear();

		//이벤트 횟수만큼 돌면서 Sync_Time 생성
		for( int i = 0 ; i < m_nEventCount ; ++i )
		{
			int nSyncTime = pData.ReadInt32();

			Sync_Time pSync = new Sync_Time(true);
			pSync.Set_Time(nSyncTime);

			m_apSTime.Add(pSync);
		}

		m_nJoinCount = pData.ReadInt32();

		// Any nonzero byte counts as joined.
		int nJoin = pData.ReadInt8();

		m_bJoin = nJoin == 0 ? false : true;

		//최초 타임 체크
		Get_EventNextTime();
	}

	//Protocol_Action 에서 호출
	public void Set_ShakeEvnetInfo()
	{
		EventMng pEventMng = null;

		for (int i = 0; i < m_pMgr.m_listEvent.Count; i++) 
		{
			if (m_pMgr.m_listEvent[i].shToolIdx == 27) 
			{
				pEventMng = m_pMgr.m_listEvent[i];
				break;
			}
		}


		m_pNet.PushCmd( EProtocol.REQ_EVENT_SHAKE_SET, true, null,
             (pData, ushOutCode) =>
		{
      			// On a failed request the join flag is cleared so another shake can retry.
      			if( ushOutCode != 0 )
			{
				m_bJoin = false;

				m_pNet.Start_ErrorMsg_Base( null );
				return;
			}

			m_nJoinCount = pData.m_pData.ReadInt32();

			int nJoin = pData.m_pData.ReadInt8();
			m_bJoin = nJoin == 0 ? false : true;
			if (pEventMng != null) 
			{
				m_pMsg.Set_CenterMsg (new StringBuilder().AppendFormat (m_pStr.Get_CenterMsg (138), pEventMng.strTitle).ToString ());
			} 
			else 
			{
				m_pMsg.Set_CenterMsg (m_pStr.Get_CenterMsg (138));
			}
		
		});
	}

	//다음 이벤트 갱신 시간
	public void Get_EventNextTime()
	{
		//만료된 시간 정보 제거
		for( int i = 0 ; i < m_nEventCount ; ++i )
		{
			// An event expires SHAKE_TIME (60) seconds after its time; removal decrements both
			// index and count so the list and m_nEventCount stay equal.
			if( m_apSTime[i].m_nTime+SHAKE_TIME < m_pUtil.GetCurTime_Sync() )
			{
				m_apSTime.RemoveAt(i);

				//remove 한 경우 i(index)를 조정해줘야 한다.
				--i;
				--m_nEventCount;
			}
		}

		if( UnityEngine.Debug.isDebugBuild )
			UnityEngine.Debug.LogWarning("<-- 흔들기 이벤트 남은갯수 : " + m_nEventCount);
	}

	//멤버 변수 값 초기화 하는 함수
	public void Reset_Join()
	{
		if( m_bJoin )
		{
			m_bJoin = false;
		}

		Get_EventNextTime();
	}

	public void Check_Shake()
	{
		// Acceleration magnitude is in g, so about 1 at rest; above 2 counts as a shake.
		float fSqrMagnitude = Input.acceleration.magnitude;

		//감도가 약 안감돼서 2를 정했다.
		if( fSqrMagnitude > 2f && !m_bJoin )
		{
			m_bJoin = true;

			Set_ShakeEvnetInfo();
		}
	}
}
