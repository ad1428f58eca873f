/*
 * Keeps the client-side copy of a guild (members, buildings, help requests, research, wars and
 * relations with other guilds) and refreshes it through server requests. Most request methods
 * follow one pattern: they store the caller's NetDelegate in a field, send an object[] payload
 * with m_pNet.PushCmd, and in the reply lambda either call Start_ErrorMsg_Base and forward a
 * nonzero out code, or read the reply stream in a fixed order, update the lists and then call the
 * stored delegate. The readers must consume data.m_pData in the exact order the server writes it,
 * or every later field is misread. Create and Sync_GuildData_All chain Check_GuildInfo into
 * Sync_GuildData, which fans out the other loads. Lists are keyed by id, and the Add_* helpers
 * update an existing entry instead of adding a second one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fields such as m_nIdx, m_strName, m_strTag, m_eGrade, m_nMemberCnt and the m_pNet, m_pUser,
/// m_pMsg handles are used here but not declared in this class, so they come from Guild_UserData or
/// its bases.
/// </summary>
public class Guild_Data : Guild_UserData
{
    public string m_strNotice;                          //공지
    /// <summary>
    /// Filled by Load_MemberList and User_Add, keyed by m_lUID; Search_User, Get_GradeCnt and the
    /// help-list filter read it.
    /// </summary>
    public List<Default_User_Data> m_listUser;          //유저리스트
    public int m_nMaxMemberCnt;                         //최대 길드원수

    /// <summary>
    /// Set by Load_GuildInfo2 and replaced by the value returned after Build_Create.
    /// </summary>
    public long m_lPoint;                               //연구개발포인트
    public long m_lMyPoint;                             //내가올린 공헌도
    public int m_nPowerRank;                            //강함순위
    public int m_nEnemyRank;                            //처치순위
    public long m_lKillCnt;                             //처치카운드
    public int m_nSizeRank;                             //크기순위
    public int m_nSize;                                 //크기
    public List<Guild_WarData> m_listWar;               //전쟁데이터
    public List<GuildWar_UserData> m_listWar_User;      //전쟁정보
    public int m_nHelpListCnt;                          //지원요청카운트
    public List<Guild_Help> m_listHelp;                 //지원받기리스트
    public List<WC_GuildBuild> m_listBuild;             //건설물정보
    /// <summary>
    /// The five slots are the ones Get_RebuildTime maps from building kinds, refilled in order by
    /// Load_BuildList and one at a time by Build_Destroy.
    /// </summary>
    public Sync_Time[] m_asEReBuildTime;                //[5] 건설물 회수 시간

    public List<WC_Flag_Build_User> m_listFlagUser;    //유저의 깃발세운 카운트리스트

    public List<WC_Res> m_listRes;                      //건설물에 배치된 자원리스트

    /// <summary>
    /// The first index is the research kind (0 or 1) and the second a slot that Sync_GuildStudy and
    /// Give take straight from the server, so those indexes must stay below 50.
    /// </summary>
    public GuildStudyData[][] m_apGuildStudy;           //[2][50] 길드연구
    /// <summary>
    /// Read by Get_StudyCnt and set by Sync_GuildStudy, Give and GiveCntInit.
    /// </summary>
    public Sync_Time[] m_apEStudyTime;                  //[2] 연구포인트 충전시간(0:내정 1:군사)
    public Sync_Time m_pSJoinTime;                      //마지막 길드 가입 시간
    public sbyte m_byJoinType;                          //길드 가입 타입(0:바로가입 1:승인후 가입)
    public EStudyKind m_ePriorityKind;                  //우선연구 종류(0:내정 1:군사)
    public int m_nPriorityTwins;                        //우선연구 트윈스
    /// <summary>
    /// Read from the end of the member-list reply and used by Get_GradeMaxCnt to raise the
    /// per-grade caps.
    /// </summary>
    public int m_nMemberUP_StudyLv;                     //길드연구에 의한 길드원수 증가치
    public int[] m_anSyncCnt;                           //[3] 동기화카운트(1:길마 2:본부 3:원정대)
    public long[] m_alRes;                              //[5] 창고의 자원량

    /// <summary>
    /// Rebuilt by Load_Friendship; each entry is a separate Guild_Data holding only the relation
    /// fields filled by Load_RelationInfo.
    /// </summary>
    public List<Guild_Data> m_listFriendship;           //친선,협상의 길드 리스트

    /// <summary>
    /// Set to true by Load_GuildInfo1 and Load_GuildInfo2 and read by Check_GuildInfo to skip
    /// requests for data already loaded; nothing in this class sets them back to false.
    /// </summary>
    public bool m_bReadGuildInfo1;
    public bool m_bReadGuildInfo2;
    /// <summary>
    /// Each delegate field holds the callback of the latest call to its request method and is read
    /// inside that method's reply lambda, so a second call made before the first reply replaces the
    /// callback that the first reply will invoke.
    /// </summary>
    NetDelegate m_Remove_FriendshipGuildCB;
    NetDelegate m_Check_GuildInfoCB;
    NetDelegate m_pCreateCB;
    NetDelegate m_Load_MemberListCB;
    NetDelegate m_Load_HelpListCB;
    NetDelegate m_HelpAllCB;
    NetDelegate m_Sync_GuildStudyCB;
    NetDelegate m_Load_BuildListCB;
    NetDelegate m_Build_CreateCB;
    NetDelegate m_Build_DestroyCB;
    NetDelegate m_Sync_GuildDataCB;
    NetDelegate m_KickOutCB;
    NetDelegate m_QuitCB;
    NetDelegate m_TransterCB;
    NetDelegate m_NameChangeCB;
    NetDelegate m_NoticeChangeCB;
    NetDelegate m_OptionChangeCB;
    NetDelegate m_GiveCB;
    NetDelegate m_GiveCntInitCB;

    /// <summary>
    /// True from the start of Load_War_Data until its reply has been handled.
    /// </summary>
    public bool m_bLoadWarLoading;
    NetDelegate m_Load_War_DataCB;
    NetDelegate m_Load_War_User_DataCB;
    NetDelegate m_Load_FriendshipCB;

    /// <summary>
    /// Allocates every list and array and fills the time and research arrays with objects, so that
    /// Init and the loaders can clear or reset them in place instead of reallocating.
    /// </summary>
    public Guild_Data()
    {
        m_anSyncCnt = new int[3];
        m_listUser = new List<Default_User_Data>();
        m_listWar = new List<Guild_WarData>();
        m_listWar_User = new List<GuildWar_UserData>();
        m_listHelp = new List<Guild_Help>();
        m_listBuild = new List<WC_GuildBuild>();
        m_asEReBuildTime = new Sync_Time[5];
        for (int i = 0; i < 5; ++i)
        { m_asEReBuildTime[i] = new Sync_Time(false); }
        m_listFlagUser = new List<WC_Flag_Build_User>();
        m_listRes = new List<WC_Res>();
        m_listFriendship = new List<Guild_Data>();

        m_apGuildStudy = new GuildStudyData[2][];
        m_apEStudyTime = new Sync_Time[2];
        for (int i = 0; i < 2; ++i)
        {   m_apEStudyTime[i] = new Sync_Time(false);  }
        m_pSJoinTime = new Sync_Time(true);
        for (int i = 0; i < 2; ++i)
        {
            m_apGuildStudy[i] = new GuildStudyData[50];
            for (int j = 0; j < 50; ++j)
            { m_apGuildStudy[i][j] = new GuildStudyData(); }
        }

        m_alRes = new long[5];
        // Init must run after the allocations above because it calls Clear and Init on these
        // objects.
        Init();
    }
    /// <summary>
    /// Resets the guild to the no-guild state (m_nIdx 0) and empties every list; research entries
    /// are reset in place, while the timers, m_alRes and the read flags are left as they were. The
    /// constructor, a successful Create and a successful Quit call it.
    /// </summary>
    public void Init()
    {
        m_nIdx = 0;
        UserData_Init();
        m_listUser.Clear();
        m_listWar.Clear();
        m_listWar_User.Clear();
        m_listHelp.Clear();
        m_listBuild.Clear();
        m_listFlagUser.Clear();
        m_listRes.Clear();
        m_listFriendship.Clear();
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 50; ++j)
            { m_apGuildStudy[i][j].Init(); }
        }
    }

    /// <summary>
    /// Returns how many research contributions are left for kind nMode (0 or 1) by taking the used
    /// count as the refill time divided by the time per use, rounded up, and subtracting it from
    /// the maximum; it returns 0 when the user's guild (not necessarily this instance) has no id.
    /// </summary>
    public int Get_StudyCnt(int nMode)
    {
        if ( m_pUser.m_pGuild.m_nIdx == 0 )
            return 0;
        // nMode picks a pair of configured values: mode 0 reads entries 29 and 30, mode 1 reads 31
        // and 32.
        int nMaxCnt = (int)m_pTool.m_alEtcValue[29 + (nMode * 2)];
        int nShareTime = (int)m_pTool.m_alEtcValue[30 + (nMode * 2)];
        int nTime = (int)m_apEStudyTime[nMode].Get_Time(true);
        // Rounds up: with a maximum of 10, 3600 per use and 7201 remaining, nCnt is 2, becomes 3,
        // and the result is 7; with 0 remaining the full 10 is returned.
        int nCnt = nTime / nShareTime;
        if (nTime % nShareTime != 0 )
            ++nCnt;
        int nResult = nMaxCnt - nCnt;
        // Clamps to zero when the remaining time covers more uses than the maximum.
        if (nResult < 0)
            nResult = 0;
        return nResult;
    }

    /// <summary>
    /// Reads the basic block: id, mark, tag, name, head master id and name, power, kill count, size
    /// and nation, in that order.
    /// </summary>
    public void Load_GuildInfo1(DataParser pData)
    {
        m_nIdx = pData.ReadInt32();
        m_lMark = pData.ReadInt64();
        m_strTag = pData.ReadString(3);
        m_strName = pData.ReadNameString();
        // The temporary member only carries the head master id and name as they are read; it is
        // not added to m_listUser.
        Default_User_Data pUser = new Default_User_Data();
        pUser.m_lUID = pData.ReadInt32();
        m_strHMName = pUser.m_strName = pData.ReadNameString();
        m_lPower = pData.ReadInt64();
        m_lKillCnt = pData.ReadInt64();
        m_nSize = pData.ReadInt16();
        m_nNation = pData.ReadInt16();
        m_bReadGuildInfo1 = true;
    }
    /// <summary>
    /// Reads the detail block (member counts, three ranks, notice and research point) that the
    /// server sends after the basic block.
    /// </summary>
    public void Load_GuildInfo2(DataParser pData)
    {
        m_nMemberCnt = pData.ReadInt8();
        m_nMaxMemberCnt = pData.ReadInt8();
        m_nPowerRank = pData.ReadInt32();
        m_nEnemyRank = pData.ReadInt32();
        m_nSizeRank = pData.ReadInt32();
        m_strNotice = pData.ReadInfoString();
        m_lPoint = pData.ReadInt64();
        m_bReadGuildInfo2 = true;
    }
    /// <summary>
    /// Mode 0 replies carry the basic block immediately followed by the detail block in the same
    /// stream.
    /// </summary>
    public void Load_GuildInfo(DataParser pData)
    {
        Load_GuildInfo1(pData);
        Load_GuildInfo2(pData);
    }
    /// <summary>
    /// Uses a different layout from Load_GuildInfo1: the relation grade comes first, the name
    /// fields are fixed 48-length reads, and the read flags are not set.
    /// </summary>
    public void Load_RelationInfo(DataParser pData)
    {
        m_eFGrade = (EFriendshipGrade)pData.ReadInt8();
        m_nIdx = pData.ReadInt32();
        m_lMark = pData.ReadInt64();
        m_strTag = pData.ReadString(3);
        m_strName = pData.ReadString(48);
        m_lHMIdx = pData.ReadInt32();
        m_strHMName = pData.ReadString(48);
        m_nMemberCnt = pData.ReadInt8();
        m_nMaxMemberCnt = pData.ReadInt8();
        m_lPower = pData.ReadInt64();
        m_nNation = pData.ReadInt16();
    }

    /// <summary>친선관계 길드정보 리스트 추가하기</summary>
    public void Add_FriendshipGuild(Guild_Data pGuild)
    {
        for ( int i = m_listFriendship.Count - 1; i > -1; --i )
        {
            if ( m_listFriendship[i].m_nIdx == pGuild.m_nIdx )
            {
                m_listFriendship[i].m_eFGrade = pGuild.m_eFGrade;
                return;
            }
        }
        m_listFriendship.Add(pGuild);
    }

    // 등급제거
    public void Remove_FriendshipGuild(int nMode, Guild_Data pGuild, NetDelegate pCB)
    {
        // The request always sends type 2 regardless of nMode, and pCB is called on both paths
        // without a null check, so callers must pass one.
        m_Remove_FriendshipGuildCB = pCB;
        object[] objValue = new object[2];
        objValue[0] = 2; //타입 < 0 요청(제휴) 1 요청거부(제휴) 2 해지(제휴) 3 철회(제휴) 4 철회거부(제휴) 5 요청(적대) 6 요청거부(적대) 7 해지(적대) 8 철회(적대) 9 철회거부(적대) >
        objValue[1] = pGuild.m_nIdx;    //길드 id
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_RELATIONSHIP_CANCEL, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_Remove_FriendshipGuildCB(ushOutCode);
                return;
            }

            // Removes the first matching entry counting from the end, shows the centre message and
            // stops; when nothing matches, no message is shown and the callback still runs.
            for (int i = m_listFriendship.Count - 1; i > -1; --i)
            {
                if (m_listFriendship[i].m_nIdx == pGuild.m_nIdx)
                {
                    m_listFriendship.Remove(m_listFriendship[i]);
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(95));
                    break;
                }
            }
            // The name reset on the world map runs even when no local entry was found.
            if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
            m_pWCObj.TarGuildAndUserNameReset(pGuild.m_nIdx);
            m_Remove_FriendshipGuildCB(ushOutCode);
        });
    }
    /// <summary>
    /// nMode 0 loads both info blocks, 1 only the basic block and 2 only the detail block; unless
    /// bReLoad is set, blocks already loaded are skipped, and when the guild id is 0 the callback
    /// gets 0 with no request sent.
    /// </summary>
    public void Check_GuildInfo(int nMode, bool bReLoad = false, NetDelegate pCB = null)
    {
        m_Check_GuildInfoCB = pCB;

        if (m_nIdx == 0)    //길드소속이 아닌경우
        {
            if (m_Check_GuildInfoCB != null)
                m_Check_GuildInfoCB(0);
            return;
        }
        if (bReLoad == false)
        {   //~ 강제로드하지 않는 경우 체크
            switch (nMode)
            {
                // A full check with only one block loaded is narrowed to the missing one: basic
                // loaded means mode 2 is requested, detail loaded means mode 1.
                case 0:     //전체체크일때 - 둘다 로드했으면 스킵
                    if (m_bReadGuildInfo1 && m_bReadGuildInfo2)
                    {
                        if (m_Check_GuildInfoCB != null)
                            m_Check_GuildInfoCB(0);
                        return;
                    }
                    else if (m_bReadGuildInfo1) nMode = 2;      //하나만 로드한 상태
                    else if (m_bReadGuildInfo2) nMode = 1;      //하나만 로드한 상태
                    break;
                case 1:     //기본끼리체크일때
                    if (m_bReadGuildInfo1)
                    {   //로드되었으면 스킵
                        if (m_Check_GuildInfoCB != null)
                            m_Check_GuildInfoCB(0);
                        return;
                    }
                    break;
                case 2:     //상세체크일때
                    if (m_bReadGuildInfo2)
                    {   //로드되었으면 스킵
                        if (m_Check_GuildInfoCB != null)
                            m_Check_GuildInfoCB(0);
                        return;
                    }
                    break;
            }
        }

        object[] objValue = new object[2];
        objValue[0] = (sbyte)nMode; //로드타입(0:전체 1:기본끼리 2:세부만)
        objValue[1] = m_nIdx;       //길드ID

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_INFO, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            // The reply echoes the mode as its first byte and replaces the local nMode, so parsing
            // follows what the server sent; this byte is consumed before the error check.
            nMode = data.m_pData.ReadInt8();
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_Check_GuildInfoCB != null)
                    m_Check_GuildInfoCB(ushOutCode);
                return;
            }

            switch (nMode)
            {
                case 0: Load_GuildInfo(data.m_pData); break;
                case 1: Load_GuildInfo1(data.m_pData); break;
                case 2: Load_GuildInfo2(data.m_pData); break;
            }

            if (m_Check_GuildInfoCB != null)
                m_Check_GuildInfoCB(ushOutCode);
        });
    }
    /// <summary>
    /// Searches from the end of the member list and returns null when no member has the head master
    /// grade, including before the list is loaded.
    /// </summary>
    public Default_User_Data Get_HeadMaster()
    {
        for (int i = m_listUser.Count - 1; i > -1; --i)
        {   if (m_listUser[i].m_eGrade == EGuildMemberGrade.HEAD_MASTER) { return m_listUser[i]; } }
        return null;
    }
    /// <summary>
    /// Ignores a member whose m_lUID is already listed; otherwise adds it and sets the member count
    /// to the list size.
    /// </summary>
    public void User_Add(Default_User_Data pData)
    {
        for (int i = m_listUser.Count - 1; i > -1; --i)
        {   if (m_listUser[i].m_lUID == pData.m_lUID) { return; }  }

        m_listUser.Add(pData);
        m_nMemberCnt = m_listUser.Count;
    }
    /// <summary>
    /// Returns the listed member with this id, or null when it is absent.
    /// </summary>
    public Default_User_Data Search_User(long lUID)
    {
        for (int i = m_listUser.Count - 1; i > -1; --i)
        {   if (m_listUser[i].m_lUID == lUID) { return m_listUser[i]; }  }
        return null;
    }
    /// <summary>
    /// Counts the members currently in m_listUser with exactly this grade.
    /// </summary>
    public int Get_GradeCnt(EGuildMemberGrade eGrade)
    {
        int nResult = 0;
        for (int i = m_listUser.Count - 1; i > -1; --i)
        {   if (m_listUser[i].m_eGrade == eGrade) { ++nResult; }  }
        return nResult;
    }
    //등급별 길드원 최대치
    public int Get_GradeMaxCnt(EGuildMemberGrade eGrade)
    {
        switch (eGrade)
        {
            case EGuildMemberGrade.HEAD_MASTER:     //길드장
                return 1;
            case EGuildMemberGrade.MASTER:          //부길드장
                return 1 + (m_nMemberUP_StudyLv / 3); //길드연구에 의한 길드원수 증가치/3
            case EGuildMemberGrade.SUB_MASTER:          //사령관
                return 3 + (m_nMemberUP_StudyLv / 2); //길드연구에 의한 길드원수 증가치/2
            case EGuildMemberGrade.ELDER:           //원로
                return 5 + m_nMemberUP_StudyLv;    //길드연구에 의한 길드원수 증가치
            default:         //군인
                int nMaxCnt = Guild_MaxMamberCnt();
                nMaxCnt -= Get_GradeMaxCnt(EGuildMemberGrade.HEAD_MASTER);
                nMaxCnt -= Get_GradeMaxCnt(EGuildMemberGrade.MASTER);
                nMaxCnt -= Get_GradeMaxCnt(EGuildMemberGrade.SUB_MASTER);
                nMaxCnt -= Get_GradeMaxCnt(EGuildMemberGrade.ELDER);
                return nMaxCnt;
        }
    }
    /// <summary>
    /// The maximum is taken from the user's research values, not from m_nMaxMemberCnt.
    /// </summary>
    public int Guild_MaxMamberCnt()
    { return m_pUser.m_anStudyValue[EStudySkill.GUILD_MEMBER_MAX]; }    //길드원 최대치 체크

    //전체 길드연구 레벨
    public int Get_TotalStudyLV()
    {
        int nResult = 0;
        for (int i0 = 0; i0 < 2; ++i0)
        {
            for (int i1 = m_pTool.m_apStudy[i0 + 4].m_apData.Length - 1; i1 > -1; --i1)
            {   nResult += m_apGuildStudy[i0][i1].nLV;    }
        }
        return nResult;
    }

    //길드생성
    public void Create(string strName, string strTag, string strNotice, NetDelegate pCB)
    {
        m_pCreateCB = pCB;

        if (m_eGrade != EGuildMemberGrade.NONE)
        {   //길드원의 경우
            m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg(31)); //길드창설 불가(이미 길드소속)
            m_pCreateCB(65535);
            return;
        }

        object[] objValue = new object[3];
        objValue[0] = strName;    //이름
        objValue[1] = strTag;     //태그
        objValue[2] = strNotice;  //공지

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_CREATE, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_pCreateCB != null)
                    m_pCreateCB(ushOutCode);
                return;
            }

            // Init clears the old state first, which sets m_nIdx to 0, so the new id must be
            // assigned after it; otherwise Check_GuildInfo would treat the user as guildless and
            // stop.
            Init();     //초기화하기
            m_pUser.Load_Cash(data.m_pData);
            m_nIdx = data.m_pData.ReadInt32();
            // The reload runs whatever code Check_GuildInfo reports, and pCB is handed on to
            // Sync_GuildData, so the caller is notified when the war data load finishes.
            Check_GuildInfo(0, true, delegate (int nCode)
            {
                UnityEngine.PlayerPrefs.SetInt("ChatViewPos", 1);
                Sync_GuildData(m_pCreateCB);
            });
        });
    }

    //길드원 리스트 가져오기
    public void Load_MemberList(NetDelegate pCB)
    {
        m_Load_MemberListCB = pCB;

        object[] objValue = new object[1];
        objValue[0] = m_nIdx;    //길드ID

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_MEMBER_LIST, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_Load_MemberListCB != null)
                    m_Load_MemberListCB(ushOutCode);
                return;
            }

            m_listUser.Clear();
            // The member count comes from the server and sets how many member records are read.
            m_nMemberCnt = data.m_pData.ReadInt16();
            for (int i = 0; i < m_nMemberCnt; ++i)
            {
                Default_User_Data pTemp = new Default_User_Data();
                pTemp.Load_MemberInfo(data.m_pData);
                m_listUser.Add(pTemp);
                if (pTemp.m_lUID == m_pUser.m_lUID)
                { m_eGrade = pTemp.m_eGrade; }  //유저 등급
            }
            // The research-based member increase follows the last member record, so it can only be
            // read after the loop.
            m_nMemberUP_StudyLv = (int)data.m_pData.ReadInt8();
            if (m_Load_MemberListCB != null)
                m_Load_MemberListCB(ushOutCode);
        });
    }
    //길드지원데이터 수신
    public void Load_Sync_HelpData(DataParser pData)
    {
        sbyte cType = pData.ReadInt8();
        switch (cType)
        {
            case 0:
                m_nHelpListCnt = pData.ReadInt16();
                //interUI 수신했을때 UI에 바로 반영
                if (m_pInter.m_eState == EInterState.Inter_Guild_Help)
                { m_pInter.Reset_UI(); }
                break;
            case 1:
                string strName = pData.ReadNameString();
                Int16 nTileIdx = pData.ReadInt16();
                // Finds the user's building on the given tile, counts the help and shortens its
                // timer by configured value 36; if no building matches, only the message is shown.
                for (int i = m_pUser.m_listBuild.Count - 1; i > -1; --i)
                {
                    Build_Info pInfo = m_pUser.m_listBuild[i];
                    if (pInfo.m_nTileIdx == nTileIdx)
                    {   //지원된 건설물에 반영됨
                        ++pInfo.m_nHelpCnt;
                        //지원시간 감소
                        m_pUser.m_listBuild[i].m_pETime.Set_AddTime(-(int)m_pTool.m_alEtcValue[36]);
                        break;
                    }
                }
                m_pMsg.Set_CenterMsg(String.Format(m_pStr.Get_CenterMsg(28), strName));
                //interUI 수신했을때 UI에 바로 반영
                switch (m_pMgr.m_eMainState)
                {
                    case EMainState.PLAY:
                        if (m_pInter.m_eState == EInterState.Inter_Guild_Help)
                        { m_pInter.Reset_UI(); }
                        break;
                    case EMainState.WORLDMAP:
                        if (m_pInter.m_eState == EInterState.Inter_Guild_Help)
                        { m_pInter.Reset_UI(); }
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Rebuilds m_listHelp from the server list, keeping only requests that can still be helped,
    /// and sets m_nHelpListCnt to the kept count rather than the server's count.
    /// </summary>
    public void Load_HelpList(NetDelegate pCB = null)
    {
        m_Load_HelpListCB = pCB;

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_HELP_LIST, true, (object[])null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_Load_HelpListCB != null)
                    m_Load_HelpListCB(ushOutCode);
                return;
            }

            m_listHelp.Clear();
            int nCnt = data.m_pData.ReadInt16();
            for (int i = 0; i < nCnt; ++i)
            {
                Guild_Help pHelp = new Guild_Help();
                pHelp.Load(data.m_pData);
                // Skips requests that are pending, full, expired, from someone not in m_listUser
                // at reply time, or in state NONE; with an empty member list every request is
                // skipped.
                if ( pHelp.nCnt < 0                  //응답대기중이거나
                    || pHelp.nCnt == pHelp.nMaxCnt  //꽉차거나
                    || pHelp.pETime.Get_Time(true) < 1      //시간제한이거나
                    || Search_User(pHelp.lUID) == null      //길드원이 아니거나
                    || pHelp.eState == EHelpState.NONE)   //건설물이 아닌경우 추가하지 않는다
                { continue; }
                m_listHelp.Add(pHelp);
            }
            m_nHelpListCnt = m_listHelp.Count;

            if (m_Load_HelpListCB != null)
                m_Load_HelpListCB(ushOutCode);
        });
    }
    /// <summary>
    /// Helps every listed request at once; on success the daily help quest count is set from the
    /// reply and re-checked, and the local list keeps only the user's own requests.
    /// </summary>
    public void HelpAll(NetDelegate pCB = null)
    {
        m_HelpAllCB = pCB;
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_HELP_SUPPORT, true, (object[])null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_HelpAllCB != null)
                    m_HelpAllCB(ushOutCode);
                return;
            }

            Quest_Check pQC = m_pUser.m_pDayQuest.Search_Quest(EQuestKind.GUILD_HELP, 0, 0);
            pQC.nCnt = data.m_pData.ReadInt32();
            m_pUser.m_pDayQuest.Check_Quest(EQuestKind.GUILD_HELP, 0, 0, 0);

            // Walks backwards so removing entries does not shift the ones still to be visited.
            for (int i = m_pUser.m_pGuild.m_listHelp.Count - 1; i > -1; --i)
            {
                Guild_Help pHelp = m_pUser.m_pGuild.m_listHelp[i];
                if (pHelp.lUID != m_pUser.m_lUID)
                {
                    m_pUser.m_pGuild.m_listHelp.Remove(pHelp);     //본인 건설요청 아니면 지우기 -- 리스트 갯수 줄이기
                }
            }
            m_pUser.m_pGuild.m_nHelpListCnt = 0;
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(61));
            if (m_HelpAllCB != null)
                m_HelpAllCB(ushOutCode);
        });
    }

    /// <summary>
    /// Reads the research state: for each kind a count followed by pairs of slot index and slot
    /// data, then three Int32 times (kind 0 refill, kind 1 refill, join time), then the priority
    /// kind and priority slot.
    /// </summary>
    public void Sync_GuildStudy(NetDelegate pCB = null)
    {
        m_Sync_GuildStudyCB = pCB;
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_TECHNOLOGY_INFO, true, (object[])null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_Sync_GuildStudyCB != null)
                    m_Sync_GuildStudyCB(ushOutCode);
                return;
            }

            Int32 nSize;
            sbyte nValue;
            //내정연구
            nSize = data.m_pData.ReadInt8();
            for (int i = 0; i < nSize; ++i)
            {
                nValue = data.m_pData.ReadInt8();
                // Only slots present in the reply are loaded; slots left out keep their earlier
                // values.
                m_apGuildStudy[0][nValue].Load_Data(data.m_pData);
            }
            //군사연구
            nSize = data.m_pData.ReadInt8();
            for (int i = 0; i < nSize; ++i)
            {
                nValue = data.m_pData.ReadInt8();
                m_apGuildStudy[1][nValue].Load_Data(data.m_pData);
            }
            //연구포인트
            nSize = data.m_pData.ReadInt32();
            m_apEStudyTime[0].Set_Time(nSize);
            nSize = data.m_pData.ReadInt32();
            m_apEStudyTime[1].Set_Time(nSize);
            nSize = data.m_pData.ReadInt32();
            m_pSJoinTime.Set_Time(nSize);

            // Skill values are recalculated after the study data is in place, before the remaining
            // priority fields are read.
            m_pUser.Calc_StudySkillValue();

            nSize = data.m_pData.ReadInt8();
            m_ePriorityKind = (EStudyKind) nSize;
            nSize = data.m_pData.ReadInt8();
            m_nPriorityTwins = nSize;

            if (m_Sync_GuildStudyCB != null)
                m_Sync_GuildStudyCB(ushOutCode);
        });
    }




    /// <summary>
    /// Adds a resource entry unless one with the same nIdx exists, in which case the earlier entry
    /// is kept unchanged.
    /// </summary>
    private void Build_Res_Add(WC_Res pRes)
    {
        for (int i = m_listRes.Count - 1; i > -1; --i)
        {   if (m_listRes[i].nIdx == pRes.nIdx)  { return;  }  }
        m_listRes.Add(pRes);
    }

    /// <summary>길드 건설물 정보 받기</summary>
    public void Load_BuildList(NetDelegate pCB)
    {
        m_Load_BuildListCB = pCB;
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_BUILD_INFO, true, (object[])null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_Load_BuildListCB != null)
                    m_Load_BuildListCB(ushOutCode);
                return;
            }

            m_listBuild.Clear();
            int nValue = data.m_pData.ReadInt16();
            for (int i = 0; i < nValue; ++i)
            {
                WC_GuildBuild pBuild = new WC_GuildBuild();
                pBuild.Load_GuildBuild(data.m_pData);
                Add_Build(pBuild);
            }

            nValue = data.m_pData.ReadInt16();
            m_listFlagUser.Clear();
            for (int i = 0; i < nValue; ++i)
            {
                WC_Flag_Build_User pBuildUser = new WC_Flag_Build_User(data.m_pData);
                m_listFlagUser.Add(pBuildUser);
            }
            // Sorted so the user with the highest flag count comes first.
            m_listFlagUser.Sort(Flag_Build_User_CompareTo);

            m_listRes.Clear();
            nValue = data.m_pData.ReadInt16();
            for (int i = 0; i < nValue; ++i)
            {
                WC_Res pRes = new WC_Res();
                pRes.Data_Load(data.m_pData);
                Build_Res_Add(pRes);
            }

            for (int i = 0; i < 5; ++i)
            {
                nValue = data.m_pData.ReadInt32();
                m_asEReBuildTime[i].Set_Time(nValue);
            }

            if (m_Load_BuildListCB != null)
                m_Load_BuildListCB(ushOutCode);
        });
    }

    /// <summary>
    /// Maps one of the five guild building kinds to its rebuild timer slot and returns that timer's
    /// value; any other kind returns 0.
    /// </summary>
    public int Get_RebuildTime(int nToolIdx)
    {
        int nIdx = 0;
        switch ((EBuildName)nToolIdx)
        {
            case EBuildName.WORLD_GUILD_MAIN: nIdx = 0; break;
            case EBuildName.WORLD_GUILD_DOMESTIC: nIdx = 1; break;
            case EBuildName.WORLD_GUILD_WAR: nIdx = 2; break;
            case EBuildName.WORLD_GUILD_WAREHOUSE: nIdx = 3; break;
            case EBuildName.WORLD_GUILD_SAVE_ARMY: nIdx = 4; break;
            default: return 0;
        }
        return (int)m_asEReBuildTime[nIdx].Get_Time(true);
    }


    /// <summary>
    /// Compares the second argument with the first, which sorts in descending order: counts 3, 7, 5
    /// become 7, 5, 3.
    /// </summary>
    private int Flag_Build_User_CompareTo(WC_Flag_Build_User pBefor, WC_Flag_Build_User pNext)
    { return pNext.nCnt.CompareTo(pBefor.nCnt); }




    /// <summary>
    /// Updates a building with the same nGBID in place through Copy so that references to the
    /// existing object stay valid; otherwise adds the new one.
    /// </summary>
    public void Add_Build(WC_GuildBuild pBuild)
    {
        for (int i = m_listBuild.Count - 1; i > -1; --i)
        {
            if (m_listBuild[i].nGBID == pBuild.nGBID)
            {
                m_listBuild[i].Copy(pBuild);
                return;
            }
        }
        m_listBuild.Add(pBuild);
    }
    /// <summary>
    /// Removes the first building with this nGBID counting from the end; an unknown id changes
    /// nothing.
    /// </summary>
    public void Build_Destroy(int nBID)
    {
        for (int i = m_listBuild.Count - 1; i > -1; --i)
        {
            if (m_listBuild[i].nGBID == nBID)
            {
                m_listBuild.RemoveAt(i);
                return;
            }
        }
    }
    /// <summary>
    /// Looks up a building by its nGBID and returns null when absent.
    /// </summary>
    public WC_GuildBuild Search_Build_BID(int nBID)
    {
        for (int i = m_listBuild.Count - 1; i > -1; --i)
        {
            if (m_listBuild[i].nGBID == nBID)
            { return m_listBuild[i]; }
        }
        return null;
    }
    /// <summary>
    /// Matches on nToolIdx, so when several buildings share a kind the one latest in the list is
    /// returned.
    /// </summary>
    public WC_GuildBuild Search_Build(int nIdx)
    {
        for (int i = m_listBuild.Count - 1; i > -1; --i)
        {
            if (m_listBuild[i].nToolIdx == nIdx)
            { return m_listBuild[i]; }
        }
        return null;
    }
    /// <summary>
    /// Counts entries in the user's guild building list whose nToolIdx is 36; Get_FlagMax gives the
    /// research-based cap to compare against.
    /// </summary>
    public int Get_FlagCnt()
    {
        int nResult = 0;
        for (int i = m_pUser.m_pGuild.m_listBuild.Count - 1; i > -1; --i)
        {
            if (m_pUser.m_pGuild.m_listBuild[i].nToolIdx == 36)
                ++nResult;
        }
        return nResult;
    }
    public int Get_FlagMax()
    {
        return m_pUser.m_anStudyValue[EStudySkill.GUILD_FLAG_MAX];
    }

    /// <summary>길드건설물 건설하기</summary>
    public void Build_Create(int nResMode, int nIdx, int nX, int nY, NetDelegate pCB)
    {
        m_Build_CreateCB = pCB;
        object[] objValue = new object[4];
        objValue[0] = nResMode;
        objValue[1] = nIdx;
        objValue[2] = nX;
        objValue[3] = nY;
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_BUILD_CREATE, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_Build_CreateCB(ushOutCode);
                return;
            }

            m_lPoint = data.m_pData.ReadInt64();//자원P
            m_pUser.Load_Cash(data.m_pData);    //유료캐쉬
            WC_GuildBuild pBuild = new WC_GuildBuild();
            pBuild.Load_GuildBuild(data.m_pData);
            Add_Build(pBuild);
            m_Build_CreateCB(ushOutCode);
        });
    }
    /// <summary>
    /// The success reply starts with a timer slot; a negative slot means no timer follows,
    /// otherwise the next Int32 sets that rebuild timer, and the building is then removed locally
    /// by id.
    /// </summary>
    public void Build_Destroy(WC_GuildBuild pBuild, NetDelegate pCB)
    {
        m_Build_DestroyCB = pCB;
        object[] objValue = new object[1];
        objValue[0] = pBuild.nGBID;
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_BUILD_DELETE, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_Build_DestroyCB(ushOutCode);
                return;
            }

            sbyte cMode = data.m_pData.ReadInt8();
            if (cMode > -1)
            {
                Int32 nTime = data.m_pData.ReadInt32();
                m_asEReBuildTime[cMode].Set_Time(nTime);
            }
            Build_Destroy(pBuild.nGBID);
            m_Build_DestroyCB(ushOutCode);
        });
    }

    /// <summary>
    /// Adds research percentage 77 to a base of 15, so a value of 5 gives 20.
    /// </summary>
    public int Get_Taxrate()
    {   return 15 + m_pUser.m_anStudyValue_Per[77]; }           //우호적 길드의 공헌도 배율


    //길드정보 변경된것 요청하기
    public void Sync_GuildData(NetDelegate pCB = null, bool bJoin = false)
    {
        Load_MemberList(delegate (int nCode)
        {   /*길드원리스트*/  });
        Load_BuildList(delegate (int nCode)
        {   /*길드 건설물목록*/  });
        Load_HelpList(delegate (int nCode)
        {   /*지원요청리스트*/ });
        Sync_GuildStudy(delegate (int nCode)
        { m_pUser.Calc_StudySkillValue();});
        Load_Friendship(delegate (int nCode)
        {   /*친선,적대 목록 가져오기*/ });
        m_pUser.m_pGuild.Load_War_Data(0, pCB);

        // A user who has just joined also asks for the alliance event state and applies it; errors
        // here only show the common error message.
        if (bJoin)
        {   //자신이 길드에 가입했으면
            m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_STATE_EVENT, true, (object[])null, delegate (NetData data, ushort ushOutCode)
            {
                if (ushOutCode != 0)
                {
                    m_pNet.Start_ErrorMsg_Base();
                    return;
                }

                EAllianceEventState eState = (EAllianceEventState)data.m_pData.ReadInt8();
                m_pMgr.m_pAllianceEventInfo.Change_EventState(eState, true);
            });
        }
    }
    /// <summary>
    /// Forces a full info reload and then resyncs everything; with bJoinMsg it shows the join
    /// message with the freshly loaded tag and name and passes the join flag on.
    /// </summary>
    public void Sync_GuildData_All(bool bJoinMsg = false)
    {
        Check_GuildInfo(0, true, delegate (int nCode)
        {
            if (bJoinMsg)
            {   //가입인 경우
                m_pMsg.Set_CenterMsg(String.Format("[{0}]{1} {2}"
                    ,m_strTag, m_strName, m_pStr.Get_CenterMsg(32)));
            }
            m_pUser.m_pGuild.Sync_GuildData(null, bJoinMsg);
        });
    }

    /// <summary>
    /// Removes every member with the same id, walking backwards so removals do not skip entries,
    /// then sets the user's guild member count to the list size.
    /// </summary>
    public void RemoveUser(Default_User_Data pUser)
    {
        for (int i = m_listUser.Count - 1; i > -1; --i)
        {   if (m_listUser[i].m_lUID == pUser.m_lUID) { m_listUser.Remove(m_listUser[i]); }  }
        m_pUser.m_pGuild.m_nMemberCnt = m_listUser.Count;
    }
    /// <summary>길드원 추방</summary>
    public void KickOut(Default_User_Data pUser, NetDelegate pCB)
    {
        m_KickOutCB = pCB;
        object[] objValue = new object[1];
        objValue[0] = pUser.m_lUID;

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_KICKOUT, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_KickOutCB(ushOutCode);
                return;
            }

            RemoveUser(pUser);
            m_KickOutCB(ushOutCode);
        });
    }
    /// <summary>길드 나가기</summary>
    public void Quit(NetDelegate pCB)
    {
        m_QuitCB = pCB;
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_QUIT, true, (object[])null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_QuitCB(ushOutCode);
                return;
            }

            m_pUser.m_listChat_Guild.Clear();
            UnityEngine.PlayerPrefs.SetInt("ChatViewPos", 0);
            m_pMgr.m_pAllianceEventInfo.Change_EventState(EAllianceEventState.IDLE, false);
            Init();
            m_QuitCB(ushOutCode);
        });
    }
    /// <summary> 길드 권한위임 </summary>
    public void Transter(Default_User_Data pUser, NetDelegate pCB)
    {
        m_TransterCB = pCB;
        object[] objValue = new object[1];
        objValue[0] = pUser.m_lUID; //길마 권한 위임할 길드원 UID

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_TRANSFER_LEADER, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_TransterCB(ushOutCode);
                return;
            }
            pUser.m_eGrade = EGuildMemberGrade.HEAD_MASTER;         //상대를 길드장으로
            Default_User_Data pUser2 = Search_User(m_pUser.m_lUID);
            m_eGrade = pUser2.m_eGrade = EGuildMemberGrade.MASTER;  //나를 부길드장으로

            m_TransterCB(ushOutCode);
        });
    }
    /// <summary> 길드 이름 및 태그 변경 </summary>
    public void NameChange(string strName, string strTag, NetDelegate pCB)
    {
        m_NameChangeCB = pCB;
        object[] objValue = new object[2];
        objValue[0] = strName;  //변경할 이름
        objValue[1] = strTag;   //변경할 태그

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_NAME_CHANGE, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_NameChangeCB(ushOutCode);
                return;
            }

            sbyte cTemp = data.m_pData.ReadInt8();
            m_pUser.Load_Cash(data.m_pData);        //유료캐쉬
            m_strName = strName;
            m_strTag = strTag;
            m_NameChangeCB(ushOutCode);
        });
    }
    /// <summary> 길드 공지사항 변경 </summary>
    public void NoticeChange(string strNotice, NetDelegate pCB)
    {
        m_NoticeChangeCB = pCB;
        object[] objValue = new object[1];
        objValue[0] = strNotice;    //변경할 공지

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_NOTICE_SET, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_NoticeChangeCB(ushOutCode);
                return;
            }

            m_strNotice = strNotice;
            m_NoticeChangeCB(ushOutCode);
        });
    }
    /// <summary>
    /// With nMode 0 the change type is worked out from the current values: a different join type
    /// with the same nation sends type 1, both different sends 0, and no difference calls pCB with
    /// 0 without a request. Other modes are sent as given.
    /// </summary>
    public void OptionChange(int nJoinType, int nNation, NetDelegate pCB, int nMode = 0)
    {   //nMode - 0:모두 체크해서 1:가입방식만, 2:국가ID만
        m_OptionChangeCB = pCB;
        object[] objValue = new object[3];

        if (nMode == 0)
        {
            if (m_byJoinType != nJoinType && m_nNation != nNation)
            { objValue[0] = 0; }     //모두 변경
            else if (m_byJoinType != nJoinType)
            { objValue[0] = 1; }     //가입방식만 변경
            else if (m_nNation != nNation)
            { objValue[0] = 2; }     //국가ID만 변경
            else
            {   //모두 변경 없는 경우
                m_OptionChangeCB(0);
                return;
            }
            objValue[1] = nJoinType;//변경할 가입방식
            objValue[2] = nNation;  //변경할 국가ID
        }
        else
        {
            objValue[0] = nMode;    //변경 타입
            objValue[1] = nJoinType;//변경할 가입방식
            objValue[2] = nNation;  //변경할 국가ID
        }

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_OPTION_SET, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_OptionChangeCB(ushOutCode);
                return;
            }

            // Both settings are taken from the reply rather than from the arguments.
            m_byJoinType = data.m_pData.ReadInt8();
            m_nNation = data.m_pData.ReadInt16();
            m_OptionChangeCB(ushOutCode);
        });
    }

    /// <summary>
    /// Contributes to a guild research slot; the reply lambda reads mode, kind and slot back from
    /// the request payload and picks study row 0 for the domestic kind and 1 otherwise.
    /// </summary>
    public void Give(int nMode, EStudyKind eKind, int nTwins, NetDelegate pCB)
    {
        m_GiveCB = pCB;
        object[] objValue = new object[3];
        objValue[0] = nMode;    //0:비용으로, 1:별로
        objValue[1] = eKind;
        objValue[2] = nTwins;

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_TECHNOLOGY_CON, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            nMode = (int)data.m_objValue[0];
            eKind = (EStudyKind)data.m_objValue[1];
            nTwins = (int)data.m_objValue[2];
            int nIdx = (eKind == EStudyKind.GUILD_DOMESTIC)? 0 : 1;
            switch (ushOutCode)
            {
                // Code 0 is the resource path: both quest lists count a contribution, the spent
                // resource and the changed slot are read, then refill timer 0; pGive's callback
                // runs after the full study resync.
                case 0:     //공헌도와 시간으로
                    m_pUser.m_pQuest.Check_Quest(EQuestKind.GUILD_GIVE, 0, 0, 1);
                    m_pUser.m_pDayQuest.Check_Quest(EQuestKind.GUILD_GIVE, 0, 0, 1);
                    int nTime;
                    EResItem cRes = (EResItem)data.m_pData.ReadInt8();
                    m_pUser.m_alRes[(int)cRes] = data.m_pData.ReadInt64();//공헌에 사용된 R자원
                    nTwins = (int)data.m_pData.ReadInt8();          //변경된 길드연구
                    m_apGuildStudy[nIdx][nTwins].Load_Data(data.m_pData);
                    nTime = data.m_pData.ReadInt32();               //내정 cnt리필 시간
                    m_apEStudyTime[0].Set_Time(nTime);

                    Sync_GuildStudy(m_GiveCB);
                    return;

                // Code 1 is the cash path: cash, the changed slot and refill timer 1 are read,
                // then research is resynced with the same callback.
                case 1:     //유료캐쉬로
                    m_pUser.Load_Cash(data.m_pData);                //유료캐쉬
                    nTwins = (int)data.m_pData.ReadInt8();          //변경된 길드연구
                    m_apGuildStudy[nIdx][nTwins].Load_Data(data.m_pData);
                    nTime = data.m_pData.ReadInt32();               //군사 cnt리필 시간
                    m_apEStudyTime[1].Set_Time(nTime);

                    Sync_GuildStudy(m_GiveCB);
                    return;

                // Code 2 means no research points are left; it shows no error and falls through to
                // call the callback with 2.
                case 2:     //연구포인트 없음
                    if (Debug.isDebugBuild) { Debug.Log("-- 연구포인트 없음 --"); }
                    break;

                default:
                    m_pNet.Start_ErrorMsg_Base();
                    break;
            }
            m_GiveCB(ushOutCode);
        });
    }

    /// <summary>공용으로 길드 공헌갯수 초기화</summary>
    public void GiveCntInit(int nMode, NetDelegate pCB)           //nMode: 0 내정, 1 군사
    {
        m_GiveCntInitCB = pCB;
        object[] objValue = new object[1];
        objValue[0] = nMode;    //0:내정, 1:군사

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_TECHNOLOGY_CNT_INIT, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            nMode = (int)data.m_objValue[0];
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_GiveCntInitCB(ushOutCode);
                return;
            }
            m_pUser.Load_Cash(data.m_pData);                //유료캐쉬
            int nTime = data.m_pData.ReadInt32();           //변경된 리필 시간
            m_apEStudyTime[nMode].Set_Time(nTime);
            m_GiveCntInitCB(ushOutCode);
        });
    }

    //길드전쟁데이터 가져오기
    public void Load_War_Data(int nMode, NetDelegate pCB)
    {
        m_bLoadWarLoading = true;
        m_Load_War_DataCB = pCB;
        object[] objValue = new object[1];
        objValue[0] = nMode;    //진행중이면 0, 요청이력 1

        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_WAR_DO_LIST, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            nMode = (int)data.m_objValue[0];
            switch (ushOutCode)
            {
                case 0:
                    if (nMode == 0) //진행중인 전쟁목록 받기
                    {   m_listWar.Clear(); }
                    int nCnt1 = data.m_pData.ReadInt16();
                    for (int i = 0; i < nCnt1; ++i)
                    {
                        Guild_WarData pTemp = new Guild_WarData();
                        pTemp.Load_Data(data.m_pData);
                        Add_War_Data(pTemp);
                    }
                    // These two counts are read only to advance the stream; no records follow them
                    // here.
                    nCnt1 = data.m_pData.ReadInt16();//방어 전쟁 목록
                    nCnt1 = data.m_pData.ReadInt16();//공격 전쟁 목록

                    Load_War_User_Data(m_Load_War_DataCB);
                    break;
                // Code 10 reaches the caller without the common error message.
                case 10:
                    if (m_Load_War_DataCB != null)
                        m_Load_War_DataCB(ushOutCode);
                    break;
                default:
                    m_pNet.Start_ErrorMsg_Base();
                    if (m_Load_War_DataCB != null)
                        m_Load_War_DataCB(ushOutCode);
                    break;
            }
            // Cleared when this reply is handled, which can be before the chained war user load
            // has finished.
            m_bLoadWarLoading = false;
        });
    }
    /// <summary>
    /// If a war with the same m_nIdx is listed, the existing entry's CopyTo is called with the new
    /// one and the new object is not added; otherwise it is appended.
    /// </summary>
    public void Add_War_Data(Guild_WarData pWar)
    {
        for (int i = m_listWar.Count - 1; i > -1; --i)
        {
            if (m_listWar[i].m_nIdx == pWar.m_nIdx)
            {
                m_listWar[i].CopyTo(pWar);
                return;
            }
        }
        m_listWar.Add(pWar);
    }
    //전역에서 체크
    public void Check_WarData()
    {
        if (m_nIdx < 1) { return; } //길드가 없다.
        for (int i = m_listWar.Count - 1; i > -1; --i)
        {
            switch (m_listWar[i].m_eMyState)
            {
                case EWarData_MyState.DEF:
                case EWarData_MyState.ATK:
                case EWarData_MyState.EVENT_MONSTER_ATK:
                    if (m_listWar[i].m_listAtkID[0].m_pData != null
                    && m_listWar[i].m_listAtkID[0].m_pData.m_pETime.Get_Time(true) < 0)
                    {   //삭제
                        m_listWar[i].Destroy();
                    }
                    break;
                case EWarData_MyState.RALLY_DEF:
                case EWarData_MyState.RALLY_ATK:
                case EWarData_MyState.HISTORIC_SITE_RALLY_ATK:
                    //공격출정상태일때
                    if (m_listWar[i].m_eRallyState == ERallyState.ATK_MOVE
                        && m_listWar[i].m_listAtkID[0].m_pData != null
                        && m_listWar[i].m_listAtkID[0].m_pData.m_pETime.Get_Time(true) < 0)
                    {   //삭제
                        m_listWar[i].Destroy();
                    }
                    break;
            }
        }
    }

    //길드전쟁 유저정보 가져오기
    public void Load_War_User_Data(NetDelegate pCB)
    {
        m_Load_War_User_DataCB = pCB;

        List<Guild_WarData_UserID> listID = new List<Guild_WarData_UserID>();
        for (int i = m_listWar.Count - 1; i > -1; --i)
        {
            Guild_WarData pWar = m_listWar[i];

            for (int j = pWar.m_listAtkID.Count - 1; j > -1; --j)
            {
                if (pWar.m_listAtkID[j].m_pData == null || pWar.m_listAtkID[j].m_pData.m_pETime.Get_Time(true) < 1 || pWar.m_listAtkID[j].m_bReloadData)
                { //수신된 정보가 없거나 전투 완료시간이 지났거나 강제로드인 경우
                    pWar.m_listAtkID[j].m_bReloadData = false;
                    listID.Add(pWar.m_listAtkID[j]);
                }
            }
            for (int j = pWar.m_listDefID.Count - 1; j > -1; --j)
            {
                if (pWar.m_listDefID[j].m_pData == null || pWar.m_listDefID[j].m_bReloadData)
                { //수신된 정보가 없거나 강제로드인 경우
                    pWar.m_listDefID[j].m_bReloadData = false;
                    listID.Add(pWar.m_listDefID[j]);
                }
            }
        }
        if (Debug.isDebugBuild) { Debug.LogWarning("<---- Load_War_User_Data listID.Count:" + listID.Count); }

        if (listID.Count < 1)
        {
            if (m_Load_War_User_DataCB != null)
                m_Load_War_User_DataCB(0);
            return;
        }

        object[] objValue = new object[1];
        objValue[0] = listID;   //로드해야할 id정보
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_WAR_OBJ_INFO, true, objValue, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                if (m_Load_War_User_DataCB != null)
                    m_Load_War_User_DataCB(ushOutCode);
                return;
            }
            // Received records are merged through Add_WarUser, then every war re-links its ids to
            // the merged records through WarUser_Reserch.
            int nCnt = data.m_pData.ReadInt16();
            for (int i = 0; i < nCnt; ++i)
            {
                GuildWar_UserData pData = new GuildWar_UserData();
                pData.Load_Data(data.m_pData);
                Add_WarUser(pData);
            }
            for (int i = m_listWar.Count - 1; i > -1; --i)
            { m_listWar[i].WarUser_Reserch(); }

            if (m_Load_War_User_DataCB != null)
                m_Load_War_User_DataCB(ushOutCode);
        });
    }
    /// <summary>
    /// Returns false when pList already holds an id with the same m_lUID and m_byValue, and true
    /// otherwise, including for an empty list.
    /// </summary>
    public bool Check_Load_War_User_Data_List(List<Guild_WarData_UserID> pList, Guild_WarData_UserID pID)
    {
        for (int i = pList.Count - 1; i > -1; --i)
        {
            if (pList[i].m_lUID == pID.m_lUID && pList[i].m_byValue == pID.m_byValue)
            { return false; }
        }
        return true;
    }
    /// <summary>
    /// Looks up a war by m_nIdx and returns null when absent.
    /// </summary>
    public Guild_WarData Search_WarData(int nIdx)
    {
        for (int i = m_listWar.Count - 1; i > -1; --i)
        {
            if (m_listWar[i].m_nIdx == nIdx)
            { return m_listWar[i]; }
        }
        return null;
    }
    //해당유저가 가지고 있는 war데이터 가져오기.
    public Guild_WarData Search_WarData(long lUID, int nCorpsNo)
    {
        for (int i = m_listWar.Count - 1; i > -1; --i)
        {
            if (m_listWar[i].IS_User(lUID, nCorpsNo) != EAtkPos.NONE)
            { return m_listWar[i]; }
        }
        return null;
    }
    //길드전쟁 유저정보 가져오기
    public GuildWar_UserData Search_WarUser(Guild_WarData_UserID pID)
    {
        for (int i = m_listWar_User.Count - 1; i > -1; --i)
        {
            if (m_listWar_User[i].m_lUID == pID.m_lUID && m_listWar_User[i].m_byValue == pID.m_byValue)
            { return m_listWar_User[i]; }
        }
        return null;
    }
    //길드전쟁 유저정보 넣기
    public void Add_WarUser(GuildWar_UserData pUser)
    {
        for (int i = m_listWar_User.Count - 1; i > -1; --i)
        {
            if (m_listWar_User[i].m_lUID == pUser.m_lUID && m_listWar_User[i].m_byValue == pUser.m_byValue)
            {   //정보갱신
                m_listWar_User[i].m_pSTime.Set_Time(pUser.m_pSTime.m_nTime);
                m_listWar_User[i].m_pETime.Set_Time(pUser.m_pETime.m_nTime);
                m_listWar_User[i].m_nPosX = pUser.m_nPosX;
                m_listWar_User[i].m_nPosY = pUser.m_nPosY;
                m_listWar_User[i].m_nBuildLV = pUser.m_nBuildLV;
                return;
            }
        }
        m_listWar_User.Add(pUser);
    }

    //친선, 적대관계 가져오기
    public EFriendshipGrade Get_FriendShipNo(string strTag)
    {
        if (m_strTag.Length < 1 || strTag.Length < 1)
        { return EFriendshipGrade.NORMAL; }

        if (m_strTag.Equals(strTag))
        { return EFriendshipGrade.MYGUILD; }   //자기길드인 경우

        for (int i = m_listFriendship.Count - 1; i > -1; --i)
        {
            if (m_listFriendship[i].m_strTag.Equals(strTag))
            { return m_listFriendship[i].m_eFGrade; }
        }
        return EFriendshipGrade.NORMAL;
    }
    /// <summary>
    /// Same lookup by guild id; ids below 1 on either side give NORMAL.
    /// </summary>
    public EFriendshipGrade Get_FriendShipNo(int nGid)
    {
        if (m_nIdx < 1 || nGid < 1) { return EFriendshipGrade.NORMAL; }

        if (m_nIdx == nGid)
        { return EFriendshipGrade.MYGUILD; }   //자기길드인 경우

        for (int i = m_listFriendship.Count - 1; i > -1; --i)
        {
            if (m_listFriendship[i].m_nIdx == nGid)
            { return m_listFriendship[i].m_eFGrade; }
        }
        return EFriendshipGrade.NORMAL;
    }

    //친선,적대 목록 가져오기
    public void Load_Friendship(NetDelegate pCB)
    {
        m_Load_FriendshipCB = pCB;
        m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_RELATIONSHIP_INFO, true, (object[])null, delegate (NetData data, ushort ushOutCode)
        {
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base();
                m_Load_FriendshipCB(ushOutCode);
                return;
            }

            m_pUser.m_pGuild.m_listFriendship.Clear();//관계목록 클리어
            int nCnt = data.m_pData.ReadInt16();    //관계 길드정보 갯수
            for (int i = 0; i < nCnt; ++i)
            {
                Guild_Data pTemp = new Guild_Data();
                pTemp.Load_RelationInfo(data.m_pData);
                m_pUser.m_pGuild.Add_FriendshipGuild(pTemp);
            }
            m_Load_FriendshipCB(ushOutCode);
        });
    }

    /// <summary>
    /// Returns the building latest in the list whose area contains the point, or null when none
    /// does.
    /// </summary>
    public WC_GuildBuild IS_Area(int nX, int nY)
    {
        for (int i = m_listBuild.Count - 1; i > -1; --i)
        {
            if (m_listBuild[i].IS_Area(nX, nY))
            { return m_listBuild[i]; }
        }
        return null;
    }
}
