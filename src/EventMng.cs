using UnityEngine;
using System.Text;

public class EventMng : MgrClass
{
	public int nIdx;			// 이벤트 인덱스
	public EEventKind eKind;	// 이벤트 종류
	public EEventRepeat eRepeat;	// 이벤트 반복 종류
	public short shToolIdx;		// Tool Event Idx
	public short shNowStage;	// 스테이지 이벤트 : 현제 단계
	public short shMaxStage;	// 스테이지 이벤트 : 최대 단계
	public Sync_Time pVTime = new Sync_Time(true); // 표시 시간
	public Sync_Time pSTime = new Sync_Time(true); // 시작 시간
	public Sync_Time pETime = new Sync_Time(false); // 종료 시간
	public string strTitle;		// 타이틀
	public string strInfo;		// 리스트에 보여줄 정보
	public string strDetail;		// 상세보기에서 보여줄 설명.
	private EEventEffKind[] aeKind = new EEventEffKind[5];
	private Post_Item[] apReward = new Post_Item[5];
	public EventUser pUserData;

	public EventMng()
	{
	}
	/// <summary>
	/// The fields must be read in this order: a fixed 5 effect kinds are followed by 5 reward
	/// items.
	/// </summary>
	public void LoadData(DataParser pData)
	{
		nIdx = pData.ReadInt32();		// 이벤트 인덱스
		eKind = (EEventKind)pData.ReadInt8();	// 이벤트 종류
		eRepeat = (EEventRepeat)pData.ReadInt8();	// 이벤트 반복 종류
		shToolIdx = pData.ReadInt16();	// Tool Event Idx
		shNowStage = pData.ReadInt16();	// 스테이지 이벤트 : 현제 단계
		shMaxStage = pData.ReadInt16();	// 스테이지 이벤트 : 최대 단계
		int nTime = pData.ReadInt32(); // 표시 시간
		pVTime.Set_Time(nTime);
		nTime = pData.ReadInt32(); // 시작 시간
		pSTime.Set_Time(nTime);
		nTime = pData.ReadInt32(); // 종료 시간
		pETime.Set_Time(nTime);
		strTitle = pData.ReadNameString();		// 타이틀
		strInfo = pData.ReadInfoString();		// 리스트에 보여줄 정보
		strDetail = pData.ReadInfoString();		// 상세보기에서 보여줄 설명.
		for (int i = 0; i < 5; i++)
		{
			aeKind[i] = (EEventEffKind)pData.ReadInt8();
		}

		for (int i = 0; i < 5; i++)
		{
			apReward[i] = new Post_Item();
			apReward[i].DataLoad(pData);
		}
	}

	NetDelegate m_Load_Detail_InfoCB;
	public void Load_Detail_Info(NetDelegate pCB)
	{
		m_Load_Detail_InfoCB = pCB;

		object[] pParam = new object[2];
		pParam[0] = nIdx;
		m_pNet.PushCmd(EProtocol.REQ_EVENT_INFO_DETAIL, true, pParam, (NetData data, ushort ushOutCode) =>
		{
			switch (ushOutCode)
			{
				case 0:
					pUserData = new EventUser();
					pUserData.LoadData(data.m_pData);
					break;

				default:
					m_pNet.Start_ErrorMsg_Base();
					break;

			}

			m_Load_Detail_InfoCB(ushOutCode);
		});
	}

	public string Get_Name()
	{
		if (eKind == EEventKind.STAGE)
		{
			// Stage events show their progress, for example "Title(2/5)".
			return new StringBuilder().AppendFormat("{0}({1}/{2})", strTitle, shNowStage, shMaxStage).ToString();
		}
		return strTitle;
	}
}
