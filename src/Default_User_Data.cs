/*
 * Holds another player's public profile and fills it from server packets in several layouts.
 * Load_UserInfo1 and Load_UserInfo2 each set a flag once read, and Check_UserInfo uses those flags
 * to request only the missing part, or nothing. Network calls store their callback in a field that
 * the reply handler reads, so a second call made before the reply replaces the first callback.
 * GradeChange asks the server for a new guild grade and updates m_eGrade only on success.
 */
using UnityEngine;

public class Default_User_Data : Char_BasicInfo
{
	public long m_lPower = 0;					// 전투력
	public string m_strOneLineMsg;	// 한줄소개
	public int m_nNation = 0;					// 국적 : 국가코드
	public EGuildMemberGrade m_eGrade = EGuildMemberGrade.NONE;			// 연맹직위
	public int m_nGuildIdx = 0;					// 연맹번호
	public string m_strGuildTag = string.Empty;	// 연맹태그
	public string m_strGuildName = string.Empty;	// 연맹 이름
	public EAtkCastleUserGrade m_eAtkCastleUserGrade = EAtkCastleUserGrade.NONE;	// 공성전직위
	public Sync_Time m_pAtkCastleETime = new Sync_Time(true);		// 직위만료시간
	public int m_nGive_Point_Day = 0;			// 일일 기부점수
	public int m_nGive_Point_Week = 0;			// 주간 기부점수 : 보상받으면 초기화
	public long m_lGive_Point_All = 0;			// 전체 기부점수
	public long m_lKillCnt = 0;					// 죽인횟수
	public int m_nPowerRank = 0;					// 전투력 순위
	public int m_nKillRank = 0;					// 죽인 횟수 순위
	public int m_nMainBuildRank = 0;				// 사령부 랭크
	public int m_nLVRank = 0;					// 레벨 순위
	public Sync_Time m_pJoinTime = new Sync_Time(true);			// 가입시간
	public bool m_bLogin = false;				// 로그인 상태
	public int m_nSortTime = 0;					// 정렬 시간
	/// <summary>
	/// Set by Load_UserInfo1 and Load_UserInfo2 and never cleared here; the invite and member
	/// loaders leave them unchanged.
	/// </summary>
	public bool m_bReadUserInfo1 = false;
	public bool m_bReadUserInfo2 = false;


	NetDelegate Check_UserInfoCB;

	public Default_User_Data()
	{
		BasicInfo_Init(ECharType.USER);
	}

	/// <summary>
	/// Rounds the time value down to whole days, hours or minutes depending on its size, so close
	/// values sort together. Example: 90061 becomes 86400, 4000 becomes 3600, 125 becomes 120, and
	/// 45 stays 45.
	/// </summary>
	public void CalcSortTime()
	{
		m_nSortTime = (int)m_pJoinTime.Get_Time();

		if (m_nSortTime >= 86400)
		{
			m_nSortTime -= m_nSortTime % 86400;
		}
		else if (m_nSortTime >= 3600)
		{
			m_nSortTime -= m_nSortTime % 3600;
		}
		else if (m_nSortTime >= 60)
		{
			m_nSortTime -= m_nSortTime % 60;
		}
	}

	public void Load_UserInfo1(DataParser pData)
	{
		// Reads follow the wire layout; Load_UserInfo reads part 2 straight after, so every field
		// here must be consumed in order.
		m_lUID = pData.ReadInt32();				// 유저 id
		m_lImgIdx = pData.ReadInt64();			// 프로필 이미지
		m_strName = pData.ReadNameString();	// 유저 닉네임
		m_nGuildIdx = pData.ReadInt32();		// 연맹 번호
		m_strGuildTag = pData.ReadString(3);	// 연맹 태그
		m_strGuildName = pData.ReadNameString();	// 연맹 이름
		m_lPower = pData.ReadInt64();			// 전투력
		m_lKillCnt = pData.ReadInt64();			// 죽인횟수
		m_nBuildLV = pData.ReadInt8();			// 사령부 레벨
		m_nLV = pData.ReadInt16();				// 유저 레벨
		m_nNation = pData.ReadInt16();			// 유저 국가코드

		m_bReadUserInfo1 = true;
	}

	public void Load_UserInfo2(DataParser pData)
	{
		m_eGrade = (EGuildMemberGrade)pData.ReadInt8();			// 연맹 직위
		m_nPowerRank = pData.ReadInt32();			// 전투력 순위
		m_nKillRank = pData.ReadInt32();			// 죽인 횟수 순위
		m_nMainBuildRank = pData.ReadInt32();		// 사령부 랭크
		m_nLVRank = pData.ReadInt32();				// 레벨 순위
		m_strOneLineMsg = pData.ReadInfoString();	// 자기소개
		m_eAtkCastleUserGrade = (EAtkCastleUserGrade)pData.ReadInt8();	// 공성직위
		int nEtime = pData.ReadInt32();	// 공성직위만료 남은 시간
		// This writes the expiry into this profile's own grade expiry field.
		m_pAtkCastleETime.Set_Time(nEtime);

		m_bReadUserInfo2 = true;
	}

	public void Load_Invite_UserInfo(DataParser pData)
	{
		m_lUID = pData.ReadInt32();				// 유저 id
		m_lImgIdx = pData.ReadInt64();			// 프로필 이미지
		m_strName = pData.ReadString(48);	// 유저 닉네임
		m_lPower = pData.ReadInt64();			// 전투력
		m_nNation = pData.ReadInt16();			// 유저 국가코드
	}

	public void Load_UserInfo(DataParser pData)
	{
		Load_UserInfo1(pData);
		Load_UserInfo2(pData);
	}

	public void Load_MemberInfo(DataParser pData)
	{
		m_lUID = pData.ReadInt32();				// 유저 id
		m_lImgIdx = pData.ReadInt64();			// 프로필 이미지
		m_strName = pData.ReadString(48);	// 유저 닉네임
		m_lPower = pData.ReadInt64();			// 전투력
		int nLastLogin = pData.ReadInt32();		// 마지막 접속시간
		m_bLogin = (nLastLogin == 0);			// 마지막 접속 시간이 0이면 로그인 중이다.
		// The last-login value goes into m_pJoinTime, which is the value CalcSortTime rounds.
		m_pJoinTime.Set_Time(nLastLogin);
		m_eGrade = (EGuildMemberGrade)pData.ReadInt8();			// 연맹 직위
	}
    /// <summary>
    /// Mode 0 asks for both parts, 1 for the first and 2 for the second; parts already read are not
    /// requested again.
    /// </summary>
    public void Check_UserInfo(int nMode, NetDelegate pCB = null)
	{
		Check_UserInfoCB = pCB;

		switch (nMode)
		{
            case 0: // 모두
                // With both parts present, the callback gets 0 at once and no request is sent;
                // with only one present, the mode narrows to the other part.
                if (m_bReadUserInfo1 && m_bReadUserInfo2)
                {
                    if (Check_UserInfoCB != null)
                    {
                        Check_UserInfoCB(0);
                    }
                    return;
                }
                else if (m_bReadUserInfo1)
                {
                    nMode = 2;
                }
                else if (m_bReadUserInfo2)
                {
                    nMode = 1;
                }
                break;
            case 1: // 1
                if (m_bReadUserInfo1)
                {
                    if (Check_UserInfoCB != null)
                    {
                        Check_UserInfoCB(0);
                    }
                    return;
                }
                break;
            case 2: // 2
                if (m_bReadUserInfo2)
                {
                    if (Check_UserInfoCB != null)
                    {
                        Check_UserInfoCB(0);
                    }
                    return;
                }
                break;
		}

        // The request carries the mode as a signed byte, the server number and this user's id;
        // modes other than 0, 1 and 2 reach here unchanged.
        object[] pParam = new object[3];
        pParam[0] = (sbyte)nMode;
        // During play the user's own server is used, otherwise the manager's server number.
        if (m_pMgr.m_eMainState == EMainState.PLAY)
        {
            pParam[1] = m_pUser.m_shServerNo;
        }
        else
        {
            pParam[1] = (short)m_pMgr.m_nServerNo;
        }
        pParam[2] = m_lUID;
		m_pNet.PushCmd(EProtocol.REQ_USER_INFO, true, pParam, (NetData data, ushort ushOutCode) =>
		{
			// The mode read back from the reply, not the mode sent, chooses the parser.
			nMode = data.m_pData.ReadInt8();
			switch (ushOutCode)
			{
				case 0:
					switch (nMode)
					{
						case 0: // 모두
							Load_UserInfo(data.m_pData);
							break;
						case 1: // 1
							Load_UserInfo1(data.m_pData);
							break;
						case 2: // 2
							Load_UserInfo2(data.m_pData);
							break;
					}
					break;

				default:
					m_pNet.Start_ErrorMsg_Base();
					break;

			}

			// The callback gets the out code on success and failure alike.
			if (Check_UserInfoCB != null)
			{
				Check_UserInfoCB(ushOutCode);
			}
		});
	}

	/// <summary>
	/// True when this user's UID appears in the local user's block list.
	/// </summary>
	public bool IS_Block()
	{
		for (int i = m_pUser.m_listBlockUser.Count - 1; i > -1; i--)
		{
			if (m_pUser.m_listBlockUser[i].m_lUID == m_lUID)
			{
				return true;
			}
		}
		return false;
	}

	NetDelegate m_GradeChangeCB;
	public void GradeChange(EGuildMemberGrade eGrade, NetDelegate pCB)
	{
		// Same grade: returns with no request and without calling pCB.
		if (m_eGrade == eGrade)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("-- 현재 연맹직위와 똑같음 --");
			}
			return;
		}

		m_GradeChangeCB = pCB;

		object[] pParam = new object[2];
		pParam[0] = m_lUID;
		pParam[1] = eGrade;
		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_INCREASE, true, pParam, (NetData data, ushort ushOutCode) =>
		{
			switch (ushOutCode)
			{
				case 0:
					// Updated only after the server accepts the change.
					m_eGrade = eGrade;
					break;

				default:
					m_pNet.Start_ErrorMsg_Base();
					break;

			}

			m_GradeChangeCB(ushOutCode);
		});
	}
}
