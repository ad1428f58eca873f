/*
 * Holds the logged-in player's client-side state (resources, troops, buffs, buildings, generals,
 * treasures, bag items, corps, chats, study levels and mail) and the server requests that refresh
 * it. Most request methods share one pattern: store the caller's NetDelegate in a field, push a
 * protocol command through m_pNet, and in the response parse data.m_pData into these fields before
 * passing the result code to the stored delegate. Every Load method reads a DataParser strictly in
 * sequence, so its reads must match the server's field order and widths exactly. Combat power,
 * study and building bonuses, stamina and VIP progress are recomputed on demand from the loaded
 * lists and the m_pTool tables. The constructor allocates every container once, and Init then
 * resets their contents so one instance can be reused after logout.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

// 유저 정보 관리 클래스
public class User_Data : Default_User_Data
{
	public string m_strMsgID;
	public ELoginMode m_eLoginMode;
	public short m_shServerNo;
	public int m_nSkillPoint;
	public int m_nLanguage;
	public Guild_Data m_pGuild;
	public Sync_Time m_pStaminaTime;
	public int m_nAddCPMax;
	public int m_nAddCorpsCPMax;
	/// <summary>
	/// One flag per EPos tile position. LoadUserInfo sets NOR open without reading it and fills the
	/// rest from the packet; CastleSizeUp opens single positions after a successful expansion.
	/// </summary>
	public bool[] m_abTileOpen;
	public long m_lExp;
	public int m_nVipLV;
	public long m_lVipExp;
	public short m_shDayVipExp;
	/// <summary>
	/// Indexed by EResItem. Indices 0 to 3 are read and written as one block by Load_Res,
	/// Sync_ResCnt, Load_Post_Get_Item and IS_Build's price check, so those four entries must stay
	/// the first four enum values.
	/// </summary>
	public long[] m_alRes;
	/// <summary>
	/// Indexed [EArmyType][EArmyKind]. Load_ArmyCnt and Calc_UserPower skip index 0 in both
	/// dimensions, so row 0 and column 0 stay at their Init values.
	/// </summary>
	public ArmyCnt[][] m_apArmyCnt;
	public bool m_bInjury;
	public UserBuff[] m_apBuff;
	public List<Build_Info> m_listBuild;
	/// <summary>
	/// Holds a tile index per EBuildSlot entry; any negative value means the slot is free.
	/// Get_BuildSlot picks a free slot and Get_SlotTileInfo maps a busy slot to its TileInfo.
	/// </summary>
	public int[] m_anBuildSlot;
	public List<General> m_listGen;
	public int m_nAddGenMaxCnt;
	public List<Treasure> m_listTr;
	public int m_nAddTrMaxCnt;
	public List<Bag_Item_Data> m_listBagItem;
	public CorpsData[] m_apCorps;
	/// <summary>
	/// Extra corps are numbered from 10 on the wire: entry i holds the corps numbered i + 10, and
	/// LoadCorpsList subtracts 10 to find the entry.
	/// </summary>
	public Etc_CorpsData[] m_apEtcCorps;
	/// <summary>
	/// Raised by LoadPostList when a first-kill AI report has a higher level, and overwritten by
	/// the byte that follows the army counts in Sync_ArmyCnt.
	/// </summary>
	public sbyte m_byMonKillLV;
	public Castle_Def m_pDef;
	public TowerAlarm m_pAlarm;
	public List<Chat_Data> m_listChat_All;
	public List<Chat_Data> m_listChat_Guild;
	public List<Default_User_Data> m_listBlockUser;
	public List<BookMarkData> m_listBookMark;
	public Post m_pPost;
	public DayReward m_pDayReward;
	public Quest_Data m_pQuest;
	public Day_Quest_Data m_pDayQuest;
	public TutoData m_pTuto;
	public bool m_isGetReady;
	public Day_PopUp m_pDay_PopUp;
	public long[] m_alStatistical;
	/// <summary>
	/// Per-EBuildValue sums of building table values; Calc_BuildSkillValue zeroes and rebuilds this
	/// together with the general bonuses in the next array.
	/// </summary>
	public long[] m_alBuildValue;
	public long[] m_alBuildGenValue;
	/// <summary>
	/// Study bonuses indexed by ESkill: FLAT entries go here, every other flag goes to the _Per
	/// array. Get_Stamina reads the STAMINACHARGE entry of the _Per array.
	/// </summary>
	public int[] m_anStudyValue;
	public int[] m_anStudyValue_Per;
	/// <summary>
	/// Study levels indexed [EStudyKind][study number] for kinds 0 through STUDY_BUILD_WAR; a level
	/// of 0 or below means not studied and is skipped by both power and bonus calculations.
	/// </summary>
	public sbyte[][] m_abyUserStudyLv;
	public bool m_bEvaluate;
	public Collection_List m_pCollection;

	/// <summary>
	/// Each request method stores its caller's callback in one of these fields just before pushing
	/// the command, and the response lambda calls the field rather than the parameter.
	/// </summary>
	NetDelegate Sync_ResCntCB;
	NetDelegate Sync_CashCntCB;
	NetDelegate Sync_StaminaCB;
	NetDelegate Sync_ArmyCntCB;
	NetDelegate m_Sync_BuffCB;


	NetDelegate Sync_ConfigInfoCB;
	NetDelegate JoinAccountCB;
	NetDelegate m_Sync_BagListCB;
	NetDelegate m_Sync_GenListCB;
	NetDelegate m_Sync_TrListCB;
	NetDelegate m_CastleSizeUpCB;

	NetDelegate Attend_InfoCB;

	NetDelegate BlockUserListCB;
	NetDelegate Add_BlockUserCB;
	NetDelegate Cancel_BlockUserCB;

	NetDelegate Load_StudyLVCB;

	NetDelegate m_Use_UserSkillCB;

	NetDelegate LoadBookMarkListCB;

	NetDelegate Sync_CorpsListCB;
	NetDelegate m_Sync_DefStateCB;
	NetDelegate m_Cure_CastleDefCB;
	NetDelegate m_Extinguish_FireCB;

	NetDelegate m_Sync_RankInfoCB;
	NetDelegate m_Chat_List_AllCB;
	NetDelegate m_Chat_List_GuildCB;
	NetDelegate m_CastleMoveCB;
	NetDelegate m_Guild_JoinCB;
	NetDelegate m_Name_ChangeCB;
	NetDelegate m_Study_InitCB;
	/// <summary>
	/// Set after the emperor gift is claimed or reported as already given, so GetEmperorGift sends
	/// no further request and only shows the error message.
	/// </summary>
	bool m_isGiftGet = false;

	/// <summary>
	/// Main-building levels that unlock stone and iron; compared against Get_PossessBuildLV(MAIN)
	/// by m_bStoneOpen and m_bIronOpen.
	/// </summary>
	static readonly public int STONE_OPEN = 10;
	static readonly public int IRON_OPEN = 15;

	/// <summary>
	/// Seven active-skill slots created lazily by Load_StudyLV; Use_UserSkill loads into the slot
	/// chosen by m_pTool.Get_ActiveToNo.
	/// </summary>
	public User_Data_Active[] m_apActiveSkill = new User_Data_Active[7];
	public (EResItem eCurTaxRes, List<long> listPenalty) m_pPublic = (EResItem.FOOD, new List<long>());	// tax screen state (Inter_Taxrate_History); nothing fills it yet

	public Sync_Time m_pSTime = new Sync_Time(true);    // 서버 시간 정보

	/// <summary>
	/// Allocates every array, jagged row and owned object once, sized from enum MAX values, so all
	/// later code can index them without null checks; adding an enum member grows the matching
	/// array. Init is called last, so the object leaves the constructor already in its reset state.
	/// </summary>
	public User_Data()
	{
		m_alRes = new long[(int)EResItem.MAX];
		m_apArmyCnt = new ArmyCnt[(int)EArmyType.MAX][];
		for (int i = m_apArmyCnt.Length - 1; -1 < i; --i)
		{
			m_apArmyCnt[i] = new ArmyCnt[(int)EArmyKind.MAX];
			for (int j = m_apArmyCnt[i].Length - 1; -1 < j; --j)
			{
				m_apArmyCnt[i][j] = new ArmyCnt();
			}
		}

		m_abTileOpen = new bool[(int)EPos.MAX];
		m_listBagItem = new List<Bag_Item_Data>();
		m_apBuff = new UserBuff[(int)EBuff.MAX];
		for (int i = 0; i < (int)EBuff.MAX; ++i)
		{
			m_apBuff[i] = new UserBuff();
		}

		m_anBuildSlot = new int[(int)EBuildSlot.MAX];
		m_pStaminaTime = new Sync_Time(true);
		m_listBuild = new List<Build_Info>();
		m_listGen = new List<General>();
		m_listTr = new List<Treasure>();

		m_apCorps = new CorpsData[TDefine.CORPSMAX];
		for (int i = m_apCorps.Length - 1; -1 < i; --i)
		{
			m_apCorps[i] = new CorpsData(i);
		}
		m_apEtcCorps = new Etc_CorpsData[(int)ECorpsKind.MAX];
		for (int i = m_apEtcCorps.Length - 1; -1 < i; --i)
		{
			// Extra corps get ids starting at 10: with five kinds, entries 0 to 4 hold ids 10 to
			// 14.
			m_apEtcCorps[i] = new Etc_CorpsData(i + 10);
		}

		m_listChat_All = new List<Chat_Data>();
		m_listChat_Guild = new List<Chat_Data>();
		m_pGuild = new Guild_Data();

		m_listBlockUser = new List<Default_User_Data>();

		m_listBookMark = new List<BookMarkData>();

		m_alStatistical = new long[(int)ERankType.ALL];
		m_alBuildValue = new long[(int)EBuildValue.MAX];
		m_alBuildGenValue = new long[(int)EBuildValue.MAX];

		m_anStudyValue = new int[(int)ESkill.MAX];
		m_anStudyValue_Per = new int[(int)ESkill.MAX];
		// Rows cover every study kind from 0 through STUDY_BUILD_WAR inclusive; each row gets
		// TDefine.STUDYMAX entries in the loop further down.
		m_abyUserStudyLv = new sbyte[(int)EStudyKind.STUDY_BUILD_WAR + 1][];

		m_pQuest = new Quest_Data();
		m_pDayQuest = new Day_Quest_Data();
		m_pDef = new Castle_Def();
		m_pPost = new Post();
		m_pDayReward = new DayReward();
		m_pAlarm = new TowerAlarm();
		m_pTuto = new TutoData();
		m_pDay_PopUp = new Day_PopUp();

		for (int i = m_abyUserStudyLv.Length - 1; -1 < i; --i)
		{
			m_abyUserStudyLv[i] = new sbyte[TDefine.STUDYMAX];
		}

		m_pCollection = new Collection_List();
		Init();
	}

	// 전투력
	public int m_nCP
	{
		get
		{
			// Only generals placed in a building (state BUILD) count toward current CP; generals
			// in corps or idle add nothing, and an empty list gives 0. Check_Build_Set_GenCP
			// compares this against m_nCPMax.
			int CP = 0;
			for (int i = m_listGen.Count - 1; -1 < i; --i)
			{
				// 내 장수 중 건물에 배치된 경우 CP 값을 구해준다.
				if (m_listGen[i].m_eState == EGenState.BUILD)
					CP += m_listGen[i].m_pTGen.shCP;
			}
			return CP;
		}
	}

	// 최대 전투력
	public int m_nCPMax { get { return m_pTool.m_asUserLV[m_nLV].shCP + m_nAddCPMax; } }
	// 추가한 최대 전투력 구매 횟수
	public int m_nAddCPBuyCnt { get { return m_nAddCPMax / m_pTool.m_apShop[186].nCnt; } }
	// 추가한 부대의 최대 전투력 구매 횟수
	public int m_nAddCorpsCPBuyCnt { get { return m_nAddCorpsCPMax / m_pTool.m_apShop[214].nCnt; } }

	/// <summary>
	/// Exp target of the current level from m_asUserLV; at the last table entry it is 0. For
	/// example, with a 50-entry table, level 48 returns entry 48's lExp and level 49 returns 0.
	/// </summary>
	public long m_lMaxExp
	{
		get { return (m_nLV < m_pTool.m_asUserLV.Length - 1) ? m_pTool.m_asUserLV[m_nLV].lExp : 0; }
	}

	// 원자재 제한 해제 체크
	public bool m_bStoneOpen { get { return (Get_PossessBuildLV((int)EBuildName.MAIN) >= User_Data.STONE_OPEN); } }
	/// <summary>
	/// Same test as stone with the higher threshold: a highest main-building level of 12 opens
	/// stone (10) but not iron (15).
	/// </summary>
	public bool m_bIronOpen { get { return (Get_PossessBuildLV((int)EBuildName.MAIN) >= User_Data.IRON_OPEN); } }

	// 건설, 장수 관리 갯수 확장 구매 횟수
	public int m_nAddGenBuyCnt { get { return m_nAddGenMaxCnt / m_pTool.m_apShop[187].nCnt; } }
	/// <summary>
	/// Integer division turns extra capacity into a purchase count: if m_nAddTrMaxCnt is three
	/// times TDefine.TRBUY the result is 3, and any remainder is dropped.
	/// </summary>
	public int m_nAddTrBuyCnt { get { return m_nAddTrMaxCnt / TDefine.TRBUY; } }

	// Vip
	public TVipData m_pTVip { get { return m_pTool.m_apVip[m_nVipLV]; } }		// VIP 정보

	#region " 유저 초기화 "
	// 유저 초기화 (로그아웃 / 새로운 정보)
	public void Init()
	{
		// 유저 기본 프로필 정보
		BasicInfo_Init(ECharType.USER);
		// Contents are reset in place instead of reallocated, so the arrays and lists keep their
		// identity. Buffs, building-general values, study bonus arrays and statistics are left as
		// they are here; their own sync or calc methods overwrite them.
		m_strMsgID = string.Empty;
		m_eLoginMode = ELoginMode.GUEST;

		UtilClass.Initialize(m_alRes);
		UtilClass.Initialize(m_abTileOpen);
		for (int i = m_apArmyCnt.Length - 1; -1 < i; --i)
		{
			for (int j = m_apArmyCnt[i].Length - 1; -1 < j; --j)
			{
				m_apArmyCnt[i][j].Init();
			}
		}

		for (int i = m_abyUserStudyLv.Length - 1; -1 < i; --i)
		{
			UtilClass.Initialize(m_abyUserStudyLv[i]);
		}

		UtilClass.Initialize(m_alBuildValue);

		for (int i = m_apCorps.Length - 1; -1 < i; --i)
		{
			m_apCorps[i].Init();
		}
		for (int i = m_apEtcCorps.Length - 1; -1 < i; --i)
		{
			m_apEtcCorps[i].Init();
		}
		m_pQuest.Init();
		m_pDayQuest.Init();

		m_listBagItem.Clear();
		m_listBuild.Clear();
		// -1 marks both build slots free, which is the state Get_BuildSlot and Build_Slot_End test
		// with a negative check.
		m_anBuildSlot[(int)EBuildSlot.NORMAL] = -1;
		m_anBuildSlot[(int)EBuildSlot.BUY] = -1;
		m_listGen.Clear();
		m_listTr.Clear();
		m_listChat_All.Clear();
		m_listChat_Guild.Clear();
		m_listBlockUser.Clear();
		m_listBookMark.Clear();

		m_pPost.Init();
		m_pDayReward.Init();

		// With both extension counters at 0, m_nAddGenBuyCnt and m_nAddTrBuyCnt read 0 until
		// LoadUserInfo fills them.
		m_nAddGenMaxCnt = m_nAddTrMaxCnt = 0;

		m_pGuild.Init();
	}
	#endregion

	#region " 계정 연동 "
	/// <summary>
	/// Dispatches to the SNS login routine for the chosen mode and hands it cb. Every mode not
	/// listed, GUEST included, takes the guest path, which makes no request and calls cb with
	/// SUCCESS at once.
	/// </summary>
	public void JoinAccount(ELoginMode eLoginMode, NetDelegate cb)
	{
		switch (eLoginMode)
		{
			case ELoginMode.FACEBOOK:
				Facebook_Login(cb);
				break;
			case ELoginMode.GPLUS:
				GPlus_Login(cb);
				break;
			case ELoginMode.GAMECENTER:
				GameCenter_Login(cb);
				break;
			case ELoginMode.NAVER:
				Naver_Login(cb);
				break;
			default:
				Guest_Login(cb);
				break;
		}

	}

	/// <summary>
	/// Looks up the account id from the SNS wrapper matching the mode; guest and unknown modes
	/// yield an empty string. The binding response uses this to fill m_strMsgID.
	/// </summary>
	public string Get_SNSID(ELoginMode eMode)
	{
		switch (eMode)
		{
			case ELoginMode.FACEBOOK:
				return m_pFB.Get_ID();
			case ELoginMode.GPLUS:
				return m_pGPlus.Get_ID();
			case ELoginMode.GAMECENTER:
				return m_pGCM.Get_ID();
			case ELoginMode.NAVER:
				return m_pNav.Get_ID();
			default:
				return string.Empty;
		}
	}

	void Facebook_Login(NetDelegate cb)
	{
		m_pFB.Init(cb); //페이스북 로그인시 회원아이디 받아옴
	}
	
	void GPlus_Login(NetDelegate cb)
	{
		// The second argument is 1 while the main state is ordered before PLAY in EMainState and 0
		// from PLAY onward, so this depends on the enum's ordering.
		m_pGPlus.LoginGPGS(cb, ((int)m_pMgr.m_eMainState < (int)EMainState.PLAY) ? 1 : 0);
	}

	void GameCenter_Login(NetDelegate cb)
	{
		m_pGCM.LoginGCM(cb);
	}

	void Naver_Login(NetDelegate cb)
	{
		m_pNav.LoginNaver(cb, (int)ELKey.Login);
	}

	void Guest_Login(NetDelegate cb)
	{
		// A guest has no SNS id, so the message id is cleared before reporting success.
		m_strMsgID = string.Empty;
		cb((int)ENetRetCode.SUCCESS);
	}
	#endregion
	#region " 서버시간 "
	// 시간 체크
	public void Check_Time()
	{
		// Forwards the periodic time check to castle defence, the tutorial and every regular and
		// extra corps; how often it runs is up to the caller.
		m_pDef.Check_Time();
		m_pTuto.Check_Time();
		for (int i = m_apCorps.Length - 1; -1 < i; --i)
		{
			m_apCorps[i].Check_Time();
		}
		for (int i = m_apEtcCorps.Length - 1; -1 < i; --i)
		{
			m_apEtcCorps[i].Check_Time();
		}
	}
	#endregion

	#region " 30Day Item "
	public void Reward_30DayItem_Check(bool bInfo)
	{
		// With bInfo true the 30-day pack popup is always shown. Otherwise it is shown only when
		// the THIRTYBAG buff is in use and its day check passes. Both branches open the same popup
		// id.
		bool bUse = m_apBuff[(int)EBuff.THIRTYBAG].IS_USE();
		if (bInfo)
		{
			// 정보 
			m_pMsg.Set_Msg(EMsgPopup.Msg_ItemPack_30Day_Info, 0, null, null);
		}
		else
		{
			// 지급 
			if (bUse && m_apBuff[(int)EBuff.THIRTYBAG].IS_DayCheck())
				m_pMsg.Set_Msg(EMsgPopup.Msg_ItemPack_30Day_Info, 0, null, null);
		}
	}
	#endregion

	#region " User Data Load "
	/// <summary>
	/// Parses the login user-info packet. Every read advances the parser, so inserting, removing or
	/// reordering one read shifts every field after it. Cash, stamina and level/exp are read by
	/// Load_Cash, Load_Stamina and Load_LV at their places in the stream, and the widths vary: UID
	/// 32-bit, image index 64-bit, VIP level 8-bit, VIP exp 32-bit.
	/// </summary>
	public void LoadUserInfo(DataParser pData)
	{
		m_lUID = pData.ReadInt32();
		m_strName = pData.ReadNameString();
		Load_Cash(pData);
		Load_Stamina(pData);
		m_nSkillPoint = pData.ReadInt16();
		m_nAddCPMax = pData.ReadInt16();
		m_nAddGenMaxCnt = pData.ReadInt16();
		m_nAddTrMaxCnt = pData.ReadInt16();
		// Tile
		m_abTileOpen[(int)EPos.NOR] = true;
		for (int i = (int)EPos.STEEL; i < m_abTileOpen.Length; ++i)
		{
			m_abTileOpen[i] = pData.ReadBoolean();
		}
		// One 16-bit value per build slot; a negative value keeps the slot free, as Init sets it.
		for (int i = 0; i < (int)EBuildSlot.MAX; ++i)
		{
			m_anBuildSlot[i] = pData.ReadInt16();
		}
		m_lImgIdx = pData.ReadInt64();
		m_strOneLineMsg = pData.ReadInfoString();
		Load_LV(pData);
		m_nPosX = pData.ReadInt16();
		m_nPosY = pData.ReadInt16();
		m_nNation = pData.ReadInt16();
		m_nVipLV = pData.ReadInt8();
		m_lVipExp = pData.ReadInt32();
		m_shDayVipExp = pData.ReadInt16();
		m_nBuildLV = pData.ReadInt8();
		m_pGuild.m_nIdx = pData.ReadInt32();
		// One 16-bit progress value for each ETuto entry, written straight into the tutorial's
		// array.
		for (int i = 0; i < (int)ETuto.MAX; ++i)
		{
			m_pTuto.m_ashTuto[i] = pData.ReadInt16();
		}
		// The last field is a time value handed to the server-time sync object.
		int nTime = pData.ReadInt32();
		m_pSTime.Set_Time(nTime);

		// The decimal UID is the directory name passed to m_pUtil.CheckDirectory, for example UID
		// 1234 gives "1234".
		m_pUtil.CheckDirectory((new StringBuilder()).AppendFormat("{0}", m_lUID).ToString());
	}
	#endregion
	/// <summary>
	/// Level (16-bit) then exp (64-bit); LoadUserInfo and Load_LV_Sync both use this so the two
	/// layouts stay identical.
	/// </summary>
	public void Load_LV( DataParser pData ) 
	{
		m_nLV = pData.ReadInt16();
		m_lExp = pData.ReadInt64();
	}

	/// <summary>
	/// Reads level and exp, then a 16-bit skill point count. Only a changed level triggers a UI
	/// refresh, and only on the base interior or the user study list screens: old level 9 with
	/// packet level 10 on Inter_BaseInter calls Reset_UI, while the same change on another screen
	/// refreshes nothing.
	/// </summary>
	public void Load_LV_Sync( DataParser pData )
	{
		int nOldLV = m_nLV;

		Load_LV(pData);
		m_nSkillPoint = pData.ReadInt16();

		if (m_nLV != nOldLV)
        {
			// 진영 UI
			if (m_pMgr.IS_Inter())
			{
				switch (m_pInter.m_eState)
				{
					case EInterState.Inter_BaseInter:
					case EInterState.Inter_UserStudyList:	
						m_pInter.Reset_UI();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Reads the first four resource entries as 64-bit values in index order, the same block layout
	/// Sync_ResCnt parses.
	/// </summary>
	public void Load_Res( DataParser pData )
	{
		for (int i = 0;i < 4;++i)
			m_pUser.m_alRes[i] = pData.ReadInt64();
	}	

	/// <summary>
	/// Reads types 1 to 4 and kinds 1 to 10 (40 records), type by type, each via ArmyCnt.DataLoad.
	/// m_bInjury becomes true if any loaded record has injured units and is cleared to false
	/// otherwise, so it reflects only the latest load.
	/// </summary>
	public void Load_ArmyCnt( DataParser pData )
	{
		// 부상 체크
		bool bInjury = false;

		// 병과(배열의 1부터)
		for (int i = 1; i < 5; ++i )			
		{
			//유닛(배열의 1부터)
			for (int j = 1; j < 11; ++j)
			{
				m_apArmyCnt[i][j].DataLoad(pData);
				if (m_apArmyCnt[i][j].m_nInjury > 0)
					bInjury = true;
			}
		}

		m_pUser.m_bInjury = bInjury;
	}	

	/// <summary>
	/// Two 32-bit values, CASHPOINT then REVERT_CASHPOINT. Several responses (defence repair, fire,
	/// name change, study reset, castle move) embed this block, so its layout is shared.
	/// </summary>
	public void Load_Cash( DataParser pData )
	{
		m_pUser.m_alRes[(int)EResItem.CASHPOINT] = pData.ReadInt32();
		m_pUser.m_alRes[(int)EResItem.REVERT_CASHPOINT] = pData.ReadInt32();
	}

	/// <summary>
	/// Stamina count, then a time value stored in m_pStaminaTime, which Get_Stamina uses to compute
	/// regenerated points.
	/// </summary>
	public void Load_Stamina( DataParser pData )
	{
		m_alRes[(int)EResItem.STAMINA] = pData.ReadInt32();
		int nTime = pData.ReadInt32();
		m_pStaminaTime.Set_Time(nTime);
	}

	/// <summary>
	/// Computes displayed stamina without changing the stored value. When the stored count is below
	/// MAXSTAMINA, one point is added per full interval in nRefreshTime, capped at MAXSTAMINA; a
	/// stored count at or above the cap is returned unchanged, so it can exceed the cap.
	/// </summary>
	public int Get_Stamina()
	{
		int nRefreshTime = (int)m_pStaminaTime.Get_Time(true);
		int nNowStamina = (int)m_alRes[(int)EResItem.STAMINA];

		// 최대치 이상이면 흐르지 않는다.
		if (m_alRes[(int)EResItem.STAMINA] < (long)TDefine.MAXSTAMINA)
		{
			// The interval shrinks by the STAMINACHARGE study percentage. For example, with
			// CALCSTAMINA 360, a _Per value of 1000 and STUDYMULTIPLEDIVIDE 10000, the interval is
			// 360 - 36 = 324, and an nRefreshTime of 1000 adds 3 points by integer division.
			int nTemp = nRefreshTime / (TDefine.CALCSTAMINA - (TDefine.CALCSTAMINA * m_anStudyValue_Per[((int)ESkill.STAMINACHARGE)] / TDefine.STUDYMULTIPLEDIVIDE));
			nNowStamina += nTemp;
			if (nNowStamina > TDefine.MAXSTAMINA)
				nNowStamina = (int)TDefine.MAXSTAMINA;
		}

		return nNowStamina;
	}

	#region " Sync "
	// 사용자 현재 보유 자원 정보 갱신
	public void Sync_ResCnt(NetDelegate cb = null)
	{
		// The callback is optional here and null-checked. On an error code the resource array is
		// left untouched; on success the four 64-bit values replace indices 0 to 3.
		Sync_ResCntCB = cb;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_RESOURCE, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE)	{ }
			else
			{
				for (int i = 0; i < 4; ++i)
					m_alRes[i] = data.m_pData.ReadInt64();
			}

			if (null != Sync_ResCntCB)
				Sync_ResCntCB(ushOutCode);
		});
	}

	// 캐쉬 보유 정보 갱신
	public void Sync_CashCnt(NetDelegate cb = null)
	{
		// Optional callback; on success the cash block is parsed with Load_Cash, otherwise the
		// stored values stay.
		Sync_CashCntCB = cb;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_CASHPOINT, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				Load_Cash(data.m_pData);
			}

			if (null != Sync_CashCntCB)
				Sync_CashCntCB(ushOutCode);
		});
	}

	// 스테미너 정보 갱신
	public void Sync_Stamina(NetDelegate cb = null)
	{
		// Optional callback; on success stamina and its time base are replaced through
		// Load_Stamina.
		Sync_StaminaCB = cb;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_STAMINA, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				Load_Stamina(data.m_pData);
			}

			if (null != Sync_StaminaCB)
				Sync_StaminaCB(ushOutCode);
		});
	}

	// 병사 보유 정보 갱신
	public void Sync_ArmyCnt(NetDelegate cb)
	{
		// After the 40 army records one more byte gives m_byMonKillLV. The stored callback is
		// invoked without a null check, so callers pass one; CastleMove passes an empty lambda.
		Sync_ArmyCntCB = cb;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_TROOP_LIST, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{				
				Load_ArmyCnt(data.m_pData);
				m_byMonKillLV = data.m_pData.ReadInt8();
			}
			Sync_ArmyCntCB(ushOutCode);
		});
	}

	// 유저 버프 정보 갱신
	public void Sync_UserBuff(NetDelegate cb)
	{
		// The response gives a byte count, then for each buff a 32-bit end time and a 32-bit
		// value, filling m_apBuff from index 0 in order; entries past the count keep their
		// previous data. The callback is required.
		m_Sync_BuffCB = cb;
		m_pNet.PushCmd(EProtocol.REQ_USER_BUFF_INFO, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				sbyte byCnt = data.m_pData.ReadInt8();
				for (int i = 0; i < byCnt; i++)
				{
					int nEndTime = data.m_pData.ReadInt32();
					m_pUser.m_apBuff[i].Set_EndTime(nEndTime);
					m_pUser.m_apBuff[i].m_lValue = data.m_pData.ReadInt32();
				}
			}
			m_Sync_BuffCB(ushOutCode);
		});
	}

	// 설정 정보 갱신
	public void Sync_ConfigInfo(NetDelegate cb)
	{
		// Reads three push flags, seven option flags and three weather settings (two bytes, then
		// one 16-bit value) into the manager in that order.
		Sync_ConfigInfoCB = cb;
		m_pNet.PushCmd(EProtocol.REQ_CONFIG_INFO, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				// Push Notification
				m_pMgr.m_abPushState[0] = data.m_pData.ReadBoolean();
				m_pMgr.m_abPushState[1] = data.m_pData.ReadBoolean();
				m_pMgr.m_abPushState[2] = data.m_pData.ReadBoolean();
				// Option
				m_pMgr.m_abOptionState[0] = data.m_pData.ReadBoolean();
				m_pMgr.m_abOptionState[1] = data.m_pData.ReadBoolean();
				m_pMgr.m_abOptionState[2] = data.m_pData.ReadBoolean();
				m_pMgr.m_abOptionState[3] = data.m_pData.ReadBoolean();
				m_pMgr.m_abOptionState[4] = data.m_pData.ReadBoolean();
				m_pMgr.m_abOptionState[5] = data.m_pData.ReadBoolean();
				m_pMgr.m_abOptionState[6] = data.m_pData.ReadBoolean();
				// Weather
				m_pMgr.m_anWeatherOptionState[0] = data.m_pData.ReadInt8();
				m_pMgr.m_anWeatherOptionState[1] = data.m_pData.ReadInt8();
				m_pMgr.m_anWeatherOptionState[2] = data.m_pData.ReadInt16();
				// Options 4, 5 and 6 must not all be off: if the server sends all three false,
				// option 5 is switched on locally.
				if (!m_pMgr.m_abOptionState[4] && !m_pMgr.m_abOptionState[5] && !m_pMgr.m_abOptionState[6])
					m_pMgr.m_abOptionState[5] = true;
				// The attack-castle flag is read only when the server version is at least 10005;
				// below that it is not read from the stream. m_pSnd.Init runs after all options
				// are stored, so it sees the new values.
				if (10005 <= m_pNet.m_nServerVer)
					m_pMgr.m_bAtkCastleApply = data.m_pData.ReadBoolean();
				m_pSnd.Init();
			}
			Sync_ConfigInfoCB(ushOutCode);
		});
	}
	#endregion

	#region " 계정 연동 - Public "
	/// <summary>
	/// Binds the account to an SNS id with REQ_FBGGGC_BIND, sending the mode and id. On success the
	/// mode is kept in memory and in PlayerPrefs under "LoginMode", m_strMsgID is refreshed from
	/// the SNS wrapper, a connect message is shown, and Google Play or Naver sessions are logged
	/// out. On failure the base error popup is shown; the callback runs in both cases.
	/// </summary>
	public void JoinAccount(sbyte byMode, ELoginMode eLoginMode, string strID, NetDelegate cb)
	{
		JoinAccountCB = cb;
		object[] p = new object[2];
		p[0] = eLoginMode;
		p[1] = strID;
		m_pNet.PushCmd(EProtocol.REQ_FBGGGC_BIND, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				m_eLoginMode = eLoginMode;
				PlayerPrefs.SetInt("LoginMode", (int)m_eLoginMode);

				m_pUser.m_strMsgID = m_pUser.Get_SNSID(m_eLoginMode);

				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg((int)ECenterMsg.CONNECT));
				if (m_eLoginMode == ELoginMode.GPLUS)
					m_pGPlus.LogoutGPGS();
				else if (m_eLoginMode == ELoginMode.NAVER)
					m_pNav.LogoutNaver();
			}
			JoinAccountCB(ushOutCode);
		});
	}
	#endregion

	#region " Bag Item "
	// 아이템 리스트 정보 갱신
	public void Sync_BagList(NetDelegate pCB)
	{
		// Full bag refresh: on success the local bag list is cleared and rebuilt by LoadBagList;
		// the callback is required.
		m_Sync_BagListCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_INVEN_ITEM_INFO, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				LoadBagList(data.m_pData);
			}

			m_Sync_BagListCB(ushOutCode);
		});
	}

	/// <summary>
	/// Applies a single item-count record from a response; Name_Change and Study_Init use it when
	/// the cost was paid with an item.
	/// </summary>
	public void Sync_BagItemCnt( DataParser pData )
	{
		Set_Bag_Item_Data(pData);
	}	

	/// <summary>
	/// Clears the bag, then inserts each record. Because Insert_Item ignores counts of zero or
	/// less, records with no stock never enter the list.
	/// </summary>
	public void LoadBagList(DataParser pData)
	{
		m_listBagItem.Clear();

		int nItemReceive = pData.ReadInt16();

		for ( int i = 0; i < nItemReceive; ++i )
		{
			Bag_Item_Data pNewItem = new Bag_Item_Data(pData);
			Insert_Item(pNewItem.m_eItemKind, pNewItem.m_nIdx, pNewItem.m_nCnt);
		}
	}

	/// <summary>
	/// Reads a 16-bit index and a 32-bit count. Both are read before the -1 check, so an empty
	/// record still consumes its bytes and the stream stays aligned.
	/// </summary>
	public void Set_Bag_Item_Data(DataParser pData)
	{
		short nIdx = pData.ReadInt16();
		int nCnt = pData.ReadInt32();

		if (nIdx == -1)
			return;

		// 30000 보다 크면 확장 아이템 배열로 계산
		EItemKind eItemKind = (nIdx > 29999) ? EItemKind.EXPENDABILITYITEM : EItemKind.SHOP;
		if (nIdx > 29999)
			nIdx -= 30000;

		// Search_Item returns null for an entry whose count is 0, so such an entry goes through
		// Insert_Item, which finds it by kind and index and passes the new count to Set_Cnt. A
		// positive existing entry gets the count assigned directly, zero included.
		Bag_Item_Data pData2 = m_pUser.Search_Item(eItemKind, nIdx);

		if (null == pData2)
		{
			m_pUser.Insert_Item(eItemKind, nIdx, nCnt);
		}
		else
		{
			pData2.m_nCnt = nCnt;
		}
	}

	/// <summary>
	/// Keeps at most one entry per kind and index. A count of 0 or less returns null with no
	/// change; a matching entry gets nCnt through Set_Cnt and is returned; otherwise a new entry is
	/// appended and returned.
	/// </summary>
	public Bag_Item_Data Insert_Item(EItemKind eKind, int nIdx, int nCnt )
	{
		if (0 >= nCnt)
			return null;

		//이미 갖고 있는 아이템일 경우 
		for (int i = m_listBagItem.Count - 1; -1 < i; --i)
		{
			if (m_listBagItem[i].m_eItemKind == eKind &&
				m_listBagItem[i].m_nIdx == nIdx)
			{
				m_listBagItem[i].Set_Cnt(nCnt);
				return m_listBagItem[i];
			}
		}

		// 아이템이 존재 하지 않을 경우 새로운 아이템 추가 
		Bag_Item_Data pNewItem = new Bag_Item_Data(eKind, nIdx, nCnt);
		m_listBagItem.Add(pNewItem);
		return pNewItem;
	}	

	// 아이템 체크 (아이템 종류)
	public bool IS_Item(EItemKind eKind, int nIdx)
	{
		// Matching goes through IS_TwinsItem instead of comparing kind and index directly, and the
		// item's count is not checked.
		for(int i = m_listBagItem.Count-1; -1 < i; --i )
			if( m_listBagItem[i].IS_TwinsItem(eKind, nIdx) )
				return true;

		return false;
	}

	/// <summary>
	/// Returns the entry only when its count is positive; an absent entry and an entry at zero both
	/// give null, so callers cannot tell the two apart.
	/// </summary>
	public Bag_Item_Data Search_Item( EItemKind eKind, int nIdx )
	{
		for (int i = m_listBagItem.Count - 1; -1 < i; --i)
		{
			if (m_listBagItem[i].m_eItemKind == eKind && m_listBagItem[i].m_nIdx == nIdx)
			{
				return (0 < m_listBagItem[i].m_nCnt) ? m_listBagItem[i] : null;
			}
		}
		return null;
	}
	/// <summary>
	/// Kinds stored outside the bag come from their own stores: resource array, list sizes for
	/// generals and treasures, army totals, and buff remaining time. Everything else is a bag
	/// lookup that, unlike Search_Item, returns the stored count even when it is 0. nSubIdx is used
	/// only for ARMY; Get_ItemCnt(RESITEM, 2, 0) returns m_alRes[2].
	/// </summary>
	public long Get_ItemCnt( EItemKind eKind, int nIdx, int nSubIdx )
	{
		switch (eKind)
		{
			case EItemKind.RESITEM: return m_alRes[nIdx];
			case EItemKind.GENERAL: return m_listGen.Count;
			case EItemKind.TREASURE: return m_listTr.Count;
			case EItemKind.ARMY: return m_apArmyCnt[nIdx][nSubIdx].Get_RealTotalCnt((EArmyType)nIdx, nSubIdx);
			case EItemKind.BUFF: return m_apBuff[nIdx].m_pETime.Get_Time(true);
		}

		for (int i = m_listBagItem.Count - 1; -1 < i; --i)
		{
			if (m_listBagItem[i].m_eItemKind == eKind && m_listBagItem[i].m_nIdx == nIdx)
			{
				return m_listBagItem[i].m_nCnt;
			}
		}

		return 0;
	}
	#endregion

	#region " 아이템 구매 "
	/// <summary>
	/// Buys one unit of a shop entry. If Get_OneUseMaxCnt(1) is 0, it shows BUYERROR_C with the
	/// Get_ItemMax limit and stops. Otherwise a confirmation popup opens; on YES an unaffordable
	/// price offers a jump to the resource or cash item list, and an affordable one buys and then
	/// immediately uses the bought item. Full-bag or not-enough codes show ITEMFULL and refresh the
	/// UI.
	/// </summary>
	public void BuyItem( int nShopIdx )
	{
		TShopData pShop = m_pTool.m_apShop[nShopIdx];

		object[] objTemp = new object[1];

		// 구입에 필요한 모든 정보를 체크하고 충분한 경우 아이템 구매 운영 팝업을 생성한다.
		long lArmyMax = m_pMula.Get_ItemMax(pShop.eKind, pShop.nGetIdx);

		//구매 횟수가 없을 경우 ( 최대치 )
		if (0 == pShop.Get_OneUseMaxCnt(1))
		{
			objTemp[0] = lArmyMax.ToString();
			m_pMsg.Set_CenterMsg(m_pStr.Get_PopupMsg((int)EPopupMsg.BUYERROR_C, objTemp));
			return;
		}

		objTemp[0] = pShop;
		m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Buy, 5, objTemp, ( emBtn, objMsg) => {
			if (emBtn == EMsgBtn.YES)
			{
				// 사용 도구 체크
				if (!pShop.Check_BuyPrice())
				{
					objTemp[0] = pShop.Get_PriceName();
					m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, (int)EMsgType.YN, objTemp, (emBtn2, objMsg2) =>
					{
						if (emBtn2 == EMsgBtn.YES)
						{
							// The four basic resources open the resource item list on the tab for
							// that resource; both cash kinds open the cash list. Other price types
							// leave the screen unchanged.
							EResItem eItemType = pShop.Get_PriceResType();

							switch (eItemType)
							{
								case EResItem.FOOD:
								case EResItem.WOOD:
								case EResItem.STONE:
								case EResItem.IRON:
									m_pInter.State_Change(EInterState.Inter_Res_ItemList);
									m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().List_ChangeBtn((int)eItemType);
									break;
								case EResItem.REVERT_CASHPOINT:
								case EResItem.CASHPOINT:
									m_pInter.State_Change(EInterState.Inter_Cash_ItemList);
									break;
							}

						}
					});
				}
				else
				{
					pShop.BuyItem(1, (int nCode) =>
					{
						switch (nCode)
						{
							case (int)ENetRetCode.SUCCESS:
								// The bought item is looked up as a SHOP entry under the shop
								// index; if it has no positive count Search_Item gives null and
								// the private Use_Item does nothing.
								Use_Item(1, m_pUser.Search_Item(EItemKind.SHOP, nShopIdx), true);
								break;
							case (int)ENetRetCode.R_NO_RESULT:
							case (int)ENetRetCode.R_NO_ENOUGH:
								m_pMsg.Set_CenterMsg(string.Format(m_pStr.Get_CenterMsg((int)ECenterMsg.ITEMFULL), pShop.strName));
								// 인터페이스 강제 갱신 처리
								m_pInter.Reset_UI();
								break;
						}
					}, false);
				}
			}
		});
	}
	#endregion

	#region " 아이템 사용 "
	/// <summary>
	/// Asks for confirmation, then uses one unit. On SUCCESS the message is chosen by bShop
	/// (ITEMUSEERR when true, ITEMUSE when false) and formatted with the item name, then the UI is
	/// reset; other result codes show nothing here.
	/// </summary>
	public void Use_Item( Bag_Item_Data pItem, bool bShop = false )
	{
		object[] objTemp = new object[1];
		objTemp[0] = pItem;
		m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use, (int)EMsgType.OK, objTemp, (emBtn, objMsg) =>
		{
			if (emBtn == EMsgBtn.YES)
			{
				pItem.Use_Item( 1, ( int nCode ) => {
					// 정상 처리 순서
					if( nCode == (int)ENetRetCode.SUCCESS )
					{
						m_pMsg.Set_CenterMsg(string.Format(
							m_pStr.Get_CenterMsg(
								(bShop) ? (int)ECenterMsg.ITEMUSEERR : (int)ECenterMsg.ITEMUSE), pItem.Get_Name()));

						// 인터페이스 강제 갱신 처리
						m_pInter.Reset_UI();
					}
				});
			}
		});
	}

	/// <summary>
	/// Same success handling as the public overload but with a given count and no popup; a null
	/// item is ignored.
	/// </summary>
	void Use_Item(int nCnt, Bag_Item_Data pItem, bool bShop )
	{
		if (null != pItem)
		{
			pItem.Use_Item(nCnt, (int nCode) => {
				// 정상 처리 순서
				if (nCode == (int)ENetRetCode.SUCCESS)
				{
					m_pMsg.Set_CenterMsg(string.Format(
						m_pStr.Get_CenterMsg(
							(bShop) ? (int)ECenterMsg.ITEMUSEERR : (int)ECenterMsg.ITEMUSE), pItem.Get_Name()));

					// 인터페이스 강제 갱신 처리
					m_pInter.Reset_UI();
				}
			});
		}
	}
	#endregion

	#region " 아이템 추가 "
	/// <summary>
	/// Adds lCnt, then clamps to the Get_ItemMax limit: with a limit of 100 and 90 held, adding 20
	/// stores 100. Clamped stamina also zeroes its timer so it stops regenerating. Only the upper
	/// limit is applied.
	/// </summary>
	public void Calc_ResItem(EResItem eType, long lCnt )
	{
		long lArmyMax = m_pMula.Get_ItemMax(EItemKind.RESITEM, (int)eType);
		m_alRes[(int)eType] += lCnt;
		if (lArmyMax < m_alRes[(int)eType])
		{
			m_alRes[(int)eType] = lArmyMax;
			// 스테미너일때는 흐르지 않게
			if (eType == EResItem.STAMINA)
				m_pStaminaTime.Set_Time(0);
		}
	}
	#endregion

	#region " 재화 소모 "
	public long Get_TotalCash()
	{
		// Sum of paid and bound cash points, the total Calc_CashUse draws from.
		return m_pUser.m_alRes[(int)EResItem.CASHPOINT] + m_pUser.m_alRes[(int)EResItem.REVERT_CASHPOINT];
	}

	/// <summary>
	/// Spends CASHPOINT first and takes only the remainder from REVERT_CASHPOINT. With 30 cash and
	/// 50 bound, spending 45 leaves 0 and 35; spending 20 leaves 10 and 50.
	/// </summary>
	public void Calc_CashUse(long lCnt)
	{
		// 코인 우선 체감
		if (lCnt > m_alRes[(int)EResItem.CASHPOINT])
		{
			lCnt -= m_alRes[(int)EResItem.CASHPOINT];
			m_alRes[(int)EResItem.CASHPOINT] = 0;
			m_alRes[(int)EResItem.REVERT_CASHPOINT] -= lCnt;
		}
		// 재화 소모
		else
			m_alRes[(int)EResItem.CASHPOINT] -= lCnt;
	}
	#endregion

	#region " 구매/보상 포인트 "
	public void Calc_VipPoint( long lAddPoint )
	{
		// Adds the points first, then either pins the value at top level or converts the surplus
		// into level-ups in the loop below.
		m_lVipExp += lAddPoint;
		// 현재 VIP 레벨의 최대치를 넘을 경우 다음 VIP로 변환				
		int nVipMax = m_pTool.m_apVip.Length - 1;
		// VIP MAX 일 경우
		if (m_nVipLV == nVipMax)
		{
			// At the top level, exp is pinned to the cost of the level just below it: with six
			// entries the top is 5 and exp becomes apVip[4].lPoint.
			m_lVipExp = m_pTool.m_apVip[nVipMax - 1].lPoint;
		}
		else
		{
			// Each step costs the current level's lPoint and moves up one level. E.g. levels
			// costing 100 then 200 with 350 exp gives 250 after the first step and 50 after the
			// second, two levels up. The loop stops on a strict greater-than, so exp exactly equal
			// to lPoint stays at the current level; it also stops at the top level.
			while (m_nVipLV < nVipMax && m_lVipExp > m_pTool.m_apVip[m_nVipLV].lPoint)
			{
				m_lVipExp -= m_pTool.m_apVip[m_nVipLV].lPoint;
				++m_nVipLV;
			}
		}
	}
	#endregion

	#region " 장수 관련 "
	/// <summary>
	/// On success merges the received generals into m_listGen; the callback is required.
	/// </summary>
	public void Sync_GenList( NetDelegate pCB )
	{
		m_Sync_GenListCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_GEN_LIST, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				LoadGenList(data.m_pData);
			}
			m_Sync_GenListCB(ushOutCode);
		});
	}

	/// <summary>
	/// Merges rather than replaces: records with a known UID update that general, new UIDs are
	/// appended, and generals absent from the packet stay in the list.
	/// </summary>
	public void LoadGenList(DataParser pData)
	{
		int nReceiveCnt = pData.ReadInt16();

		for (int i = 0; i < nReceiveCnt; ++i)
		{
			General pGen = new General();
			pGen.DataLoad(pData);
			Insert_Gen(pGen);
		}
	}

	/// <summary>
	/// Matches by UID. On a match the data is copied onto the existing object, which is returned,
	/// so callers should keep the return value rather than pGen. Only new UIDs register their table
	/// index in the collection before being appended.
	/// </summary>
	public General Insert_Gen(General pGen)
	{
		for (int i = m_listGen.Count - 1; -1 < i; --i)
		{
			if (m_listGen[i].m_lUID == pGen.m_lUID)
			{ 
				// 기존 데이터를 갱신한다.
				m_listGen[i].CopyTo(pGen);
				return m_listGen[i];
			}
		}

		m_pCollection.Set_Collection(pGen.m_nIdx);

		m_listGen.Add(pGen);
		return pGen;
	}

	public void Remove_Gen( General pGen )
	{
		m_listGen.Remove(pGen);
	}

	/// <summary>
	/// Removes the first general with that UID, searching from the end; an unknown UID changes
	/// nothing.
	/// </summary>
	public void Remove_Gen( long lGenUID )
	{
		for (int i = m_listGen.Count - 1; -1 < i; --i)
		{
			if (m_listGen[i].m_lUID == lGenUID)
			{
				Remove_Gen(m_listGen[i]);
				return;
			}
		}
	}

	/// <summary>
	/// Builds a general with just UID, table index and level and merges it through Insert_Gen, so a
	/// known UID updates the existing general.
	/// </summary>
	public General Insert_Gen( long lUID, int nIdx, int nLV )
	{
		General pGen = new General();
		pGen.m_lUID = lUID;
		pGen.m_nIdx = nIdx;
		pGen.m_nLV = nLV;
		return Insert_Gen(pGen);
	}

	/// <summary>
	/// A UID of 0 or below returns null without scanning, which lets 0 mean no general;
	/// Calc_BuildSkillValue relies on the same rule.
	/// </summary>
	public General Search_Gen(long lUID)
	{
		if(0 < lUID )
		for (int i = m_listGen.Count - 1; -1 < i; --i)
			if (m_listGen[i].m_lUID == lUID)
				return m_listGen[i];
		return null;
	}

	// 해당 번호의 장수가 있는지 체크
	public bool Check_GenIdx(int nToolIdx)
	{
		// Compares table indices, not UIDs, so any owned copy of that general matches.
		for (int i = m_pUser.m_listGen.Count - 1; -1 < i; --i)
		{
			if (m_pUser.m_listGen[i].m_nIdx == nToolIdx)
				return true;
		}

		return false;
	}

	// EGrad별 장수갯수
	public int Get_GenGradeCnt(EGrade eGrade)
	{
		// Counts generals whose table grade equals eGrade, in any state.
		int nCnt = 0;
		for (int i = m_listGen.Count - 1; -1 < i; --i)
		{
			if (m_listGen[i].m_pTGen.eGrade == eGrade)
				nCnt++;
		}

		return nCnt;
	}

	// 배치된 장수에게도 중복체크
	public int Check_Use_Gen_Twins(long lUID, int nNoCheck)
	{
		// An unknown UID gives a null general, for which the overload below returns 0.
		return Check_Use_Gen_Twins(Search_Gen(lUID), nNoCheck);
	}

	/// <summary>
	/// 1234 : 배치 , -100 : 전투 , 0 : 없음
	/// </summary>
	/// <param name="pGen"></param>
	/// <param name="nNoCheck">체크하지 않을 배치 타일 x + 1 (정문이면 0 , 5시 방향 부대이면 -6)</param>
	/// <returns></returns>
	public int Check_Use_Gen_Twins( General pGen, int nNoCheck )
	{
		// nNoCheck excludes one placement: a positive n excludes tile n - 1, a negative n excludes
		// corps -n - 1, and 0 excludes nothing. For example, 3 excludes tile 2 and -6 excludes
		// corps 5.
		if (null == pGen)
			return 0;

		int nTwins = pGen.m_pTGen.shTwins;
		int nToTile = -1;
		int nCorps = -1;

		// The first placed general with the same twin value, scanning from the end, decides the
		// result; pGen itself is not skipped, so a placed pGen can match its own entry.
		if (0 < nNoCheck)
		{
			nToTile = nNoCheck - 1;
		}
		else if(0 > nNoCheck)
		{
			nCorps = nNoCheck * -1 - 1;
		}

			// 부대, 건물에 배치된 중복 장수가 있는지 체크
			for (int i = m_listGen.Count - 1; -1 < i; --i)
			{
				// Generals share a twin group when their shTwins values match. Only placed
				// generals count; unplaced (IDLE) and market ones are skipped.
				if (nTwins == m_listGen[i].m_pTGen.shTwins &&
				   EGenState.IDLE != m_listGen[i].m_eState && EGenState.MARKET != m_listGen[i].m_eState )
				{
					switch (m_listGen[i].m_eState)
					{
					   case EGenState.BUILD:
							// The twin's tile is found through the building that lists its UID; if
							// no building does, the scan moves on to the next general.
							for (int j = m_listBuild.Count - 1; -1 < j; --j)
							{
								if (m_listBuild[j].m_lGenUID == m_listGen[i].m_lUID)
								{
									// A twin on the excluded tile ends the scan with IDLE; a twin
									// on another tile returns that tile plus one, e.g. tile 4
									// returns 5.
									if (nToTile == m_listBuild[j].m_nTileIdx)
										return (int)EGenState.IDLE;
									else
										return m_listBuild[j].m_nTileIdx + 1;
								}
							}
							break;
						case EGenState.CORPS0:
						case EGenState.CORPS1:
						case EGenState.CORPS2:
						case EGenState.CORPS3:
						case EGenState.CORPS4:
						case EGenState.CORPS5:
						case EGenState.CORPS6:
						case EGenState.CORPS7:
							// The corps number is the state value minus 10: a state value of 13
							// gives corps 3, which returns -4 unless corps 3 is the excluded one.
							int nNo = (int)m_listGen[i].m_eState - 10;
							if (nCorps == nNo)
								return (int)EGenState.IDLE;
							else
								return (-nNo) - 1;
					}
				}
			}

			return (int)EGenState.IDLE;
	}
	#endregion

	#region " 보물 관련 "
	public General Search_UseTr_Gen( Treasure pTr )
	{
		return Search_UseTr_Gen(pTr.m_lUID);
	}

	/// <summary>
	/// Finds the general whose equipped treasure UID matches; a UID of 0 or below returns null.
	/// </summary>
	public General Search_UseTr_Gen(long lTrUID)
	{
		if (0 < lTrUID)
			for (int i = m_listGen.Count - 1; -1 < i; --i)
				if (m_listGen[i].m_lTrUID == lTrUID)
					return m_listGen[i];
		return null;
	}

	/// <summary>
	/// Checks whether swapping a building's general keeps CP within the limit. A missing general
	/// counts as 0. With CP 900 of 1000, replacing a 100-CP general by a 250-CP one gives 900 + 150
	/// = 1050, so false; an empty slot filled by a 100-CP general gives 1000, so true.
	/// </summary>
	public bool Check_Build_Set_GenCP( long lBGenUID, long lAGenUID )
	{
		General pBGen = Search_Gen(lBGenUID);
		General pAGen = Search_Gen(lAGenUID);
		int nBCP = 0, nACP = 0;
		if (null != pBGen)
			nBCP = pBGen.m_pTGen.shCP;
		if (null != pAGen)
			nACP = pAGen.m_pTGen.shCP;

		int nCP = nACP - nBCP;

		if (m_nCP + nCP > m_nCPMax)
			return false;

		return true;
	}

	// 장수 보물 갱신
	public void Sync_TrList(NetDelegate pCB)
	{
		// On success merges the received treasures through LoadTrList; the callback is required.
		m_Sync_TrListCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_TREASURE_LIST, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				LoadTrList(data.m_pData);
			}
			m_Sync_TrListCB(ushOutCode);
		});
	}

	/// <summary>
	/// Like LoadGenList: merges by UID and keeps treasures absent from the packet.
	/// </summary>
	public void LoadTrList( DataParser pData )
	{
		int nReceiveCnt = pData.ReadInt16();

		for (int i = 0; i < nReceiveCnt; ++i)
		{
			Treasure pTr = new Treasure();
			pTr.DataLoad(pData);
			Insert_Tr(pTr);
		}
	}

	/// <summary>
	/// Matches by UID; on a match the data is copied onto the existing treasure, which is returned.
	/// Unlike Insert_Gen, no collection entry is recorded.
	/// </summary>
	public Treasure Insert_Tr(Treasure pTr)
	{
		for (int i = m_listTr.Count - 1; -1 < i; --i)
		{
			if (m_listTr[i].m_lUID == pTr.m_lUID)
			{
				m_listTr[i].CopyTo(pTr);
				return m_listTr[i];
			}
		}

		m_listTr.Add(pTr);
		return pTr;
	}

	public Treasure Insert_Tr(long lUID, int nIdx, int nLV)
	{
		Treasure pTr = new Treasure();
		pTr.m_lUID = lUID;
		pTr.m_nIdx = nIdx;
		pTr.m_nLV = nLV;
		return Insert_Tr(pTr);
	}

	public Treasure Search_Tr(long lUID)
	{
		if (0 < lUID)
			for (int i = m_listTr.Count - 1; -1 < i; --i)
				if (m_listTr[i].m_lUID == lUID)
					return m_listTr[i];
		return null;
	}

	/// <summary>
	/// Returns the first treasure, scanning from the end, with the given table index and level; the
	/// UID is not involved.
	/// </summary>
	public Treasure Search_Tr(int nIdx, int nLV)
	{
		for (int i = m_listTr.Count - 1; -1 < i; --i)
			if (m_listTr[i].m_nIdx == nIdx && m_listTr[i].m_nLV == nLV)
				return m_listTr[i];
		return null;
	}

	public void Remove_Tr(Treasure pTr )
	{
		m_listTr.Remove(pTr);
	}

	public void Remove_Tr(long lTrUID)
	{
		for (int i = m_listTr.Count - 1; -1 < i; --i)
		{
			if (m_listTr[i].m_lUID == lTrUID)
			{
				Remove_Tr(m_listTr[i]);
				return;
			}
		}
	}
	#endregion

	#region " 채팅 메세지 공용 관리 "
	/// <summary>
	/// Orders two chats by comparing their Get_Time(false) values in ascending order; both sort
	/// methods below use it.
	/// </summary>
	private int Chat_CompareTo(Chat_Data pBefor, Chat_Data pNext) { return pBefor.m_pTime.Get_Time(false).CompareTo(pNext.m_pTime.Get_Time(false)); }
	public void SortChat() { m_listChat_All.Sort(Chat_CompareTo); }
	// 리스트에 추가한다.
	public void AddAllChat(Chat_Data pChat)
	{
		// Skips a chat whose m_nIdx is already present and does not sort; Chat_List_All sorts once
		// after adding a whole batch.
		for (int i = m_listChat_All.Count - 1; -1 < i; --i)
		{
			if (m_listChat_All[i].m_nIdx == pChat.m_nIdx)
				return;
		}
		m_listChat_All.Add(pChat);
	}

	public void SortGuildChat() { m_listChat_Guild.Sort(Chat_CompareTo); }
	// 리스트에 추가한다.
	public void AddGuildChat( Chat_Data pChat )
	{
		// Same duplicate check by m_nIdx for guild chat.
		for (int i = m_listChat_Guild.Count - 1; -1 < i; --i)
			if (m_listChat_Guild[i].m_nIdx == pChat.m_nIdx)
				return;
		m_listChat_Guild.Add(pChat);
	}

	public void InitGuildChatTrans()
	{
		// Drops cached translated text from every guild chat entry.
		for (int i = m_listChat_Guild.Count - 1; -1 < i; --i)
			m_listChat_Guild[i].m_strMsgTranslate = null;
	}
	#endregion

	#region " 건설 관련 "
	/// <summary>
	/// The request carries the position minus one, while the local tile array uses byOpenPos
	/// itself: opening position 3 sends 2 and sets m_abTileOpen[3]. On success a sound plays, the
	/// tile opens, blocks are rechecked and resources re-synced; on failure the base error popup
	/// shows. The callback is required.
	/// </summary>
	public void CastleSizeUp(sbyte byOpenPos, NetDelegate pCB)
	{
		m_CastleSizeUpCB = pCB;
		object[] p = new object[1];
		p[0] = (sbyte)(byOpenPos - 1);
		m_pNet.PushCmd(EProtocol.REQ_BUILD_DEVELOP, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				m_pSnd.PlayEffSound((int)ESndFX.FX_BUILD);
				m_abTileOpen[byOpenPos] = true;

				m_pPlay.Block_OpenCheck();
				Sync_ResCnt();
			}
			m_CastleSizeUpCB(ushOutCode);
		});
	}

	/// <summary>
	/// Merges buildings by tile with bLoad false, so nothing is placed on the map, then rebuilds
	/// the building bonus arrays once at the end.
	/// </summary>
	public void LoadBuildList(DataParser pData)
	{
		int nReceiveCnt = pData.ReadInt16();

		for (int i = 0; i < nReceiveCnt; ++i)
		{
			Build_Info pBuild = new Build_Info();
			pBuild.DataLoad(pData);
			// 엉킨 게임 플레이 데이터 처리
			if( 0 == pBuild.m_lImgIdx )
				continue;
			// Records with image index 0 are skipped before merging.
			Set_BuildData(pBuild, false);
		}

		// 유저 Skill 갱신
		Calc_BuildSkillValue();
	}

	/// <summary>
	/// Returns the highest level among buildings whose m_lImgIdx equals nIdx, or 0 when none exist;
	/// the image index serves as the building kind id throughout this class.
	/// </summary>
	public int Get_PossessBuildLV(int nIdx)
	{
		int nPossessLV = 0;

		for (int i = m_listBuild.Count - 1; -1 < i; --i)
		{
			if (m_listBuild[i].m_lImgIdx == nIdx)
			{
				if (nPossessLV < m_listBuild[i].m_nLV)
					nPossessLV = m_listBuild[i].m_nLV;
			}
		}

		return nPossessLV;
	}

	public bool Check_Build(EBuildName eBuild)
	{
		for (int i = m_listBuild.Count - 1; -1 < i; --i)
		{
			if (m_listBuild[i].m_lImgIdx == (int)eBuild)
				return true;
		}

		return false;
	}

	// 슬롯 정보 리턴
	public TileInfo Get_SlotTileInfo(int nPos)
	{
		// A negative slot value means the slot is free, so null is returned; otherwise the slot
		// value is the tile index into m_pPlay.m_atfTile.
		return (0 > m_anBuildSlot[nPos]) ? null : m_pPlay.m_atfTile[m_anBuildSlot[nPos]].GetComponent<TileInfo>();
	}

	// 슬롯 완료처리
	public void Build_Slot_End(int nPos)
	{
		// Finishes a busy slot with one accelerate call chosen by the building state: upgrade or
		// remove. Other states and free slots do nothing.
		if (0 > m_anBuildSlot[nPos])
			return;

		TileInfo pTile = m_pPlay.m_atfTile[m_anBuildSlot[nPos]].GetComponent<TileInfo>();

		if (EBuildState.UPGRADE == pTile.m_pBuild.m_eState)
		{
			pTile.m_pBuild.Build_Accelerate( 1, (int nCode) => {
				if (nCode == (int)ENetRetCode.SUCCESS)
				{
					m_pInter.Reset_UI();
				}
			});		// 비용 재화 형태로 되어 있음
		}
		else if (EBuildState.REMOVE == pTile.m_pBuild.m_eState)
		{
			pTile.m_pBuild.Build_Accelerate_Remove( 1, ( int nCode ) => {
				if (nCode == (int)ENetRetCode.SUCCESS)
				{
					m_pInter.Reset_UI();
				}
			});     // 비용 재화 형태로 되어 있음
		}
	}

	/// <summary>
	/// Moves the camera to the building kind, only while in PLAY. The highest-level owned building
	/// wins; if none is owned, the camera goes to the first active empty tile whose position type
	/// fits the kind, and otherwise a NOT_HAVE_BUILD message shows.
	/// </summary>
	public void Move_Build(int nBuildName)
	{
		if (m_pMgr.m_eMainState != EMainState.PLAY)
			return;

		// 레벨이 가장 높은 건물의 위치를 구한다.
		int nMaxLV = 0, nTileNo = -1;
		for (int i = m_listBuild.Count - 1; -1 < i; --i)
		{
			if (m_listBuild[i].m_lImgIdx == nBuildName)
			{
				if (nMaxLV < m_listBuild[i].m_nLV)
				{
					nMaxLV = m_listBuild[i].m_nLV;
					nTileNo = m_listBuild[i].m_nTileIdx;
				}
			}
		}
		
		if (-1 == nTileNo)
		{
			TBuildData pTBuildData = m_pTool.m_apBuild[nBuildName];
			if (6 == nBuildName)
			{
				// For building index 6 only these tiles are tried, in this listed order, instead
				// of scanning all tiles by index.
				int[] anCastleBuildName = { 12, 11, 14, 16, 19, 17, 18,
				13, 10, 8, 15, 9, 7};
				for (int i = 0, iMax = anCastleBuildName.Length; i < iMax; ++i)
				{
					int nNo = anCastleBuildName[i];
					if (m_pPlay.m_atfTile[nNo].parent.gameObject.activeSelf)
					{
						TileInfo pNewTile = m_pPlay.m_atfTile[nNo].GetComponent<TileInfo>();
						if (null == pNewTile.m_pBuild && pTBuildData.ePosition == pNewTile.m_ePos)
						{
							m_pInter.State_Change(EInterState.Inter_BaseInter);
							m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(nNo, true);
							return;
						}
					}
				}
			}
			else
			{
				for (int i = 0, iMax = m_pPlay.m_atfTile.Length; i < iMax; ++i)
				{
					if (m_pPlay.m_atfTile[i].parent.gameObject.activeSelf)
					{
						TileInfo pNewTile = m_pPlay.m_atfTile[i].GetComponent<TileInfo>();
						if(null == pNewTile.m_pBuild && pTBuildData.ePosition == pNewTile.m_ePos)
						{
							m_pInter.State_Change(EInterState.Inter_BaseInter);
							m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(i, true);
							return;
						}
					}
				}
			}

			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg((int)ECenterMsg.NOT_HAVE_BUILD));
		}
		else
		{
			m_pInter.State_Change(EInterState.Inter_BaseInter);
			m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(nTileNo, true);
		}
	}

	/// <summary>
	/// First building on the tile, scanning from the end, or null for an empty tile.
	/// </summary>
	public Build_Info Get_TileBuildInfo(int nTileIdx)
	{
		for (int i = m_listBuild.Count - 1; -1 < i; --i)
			if (m_listBuild[i].m_nTileIdx == nTileIdx)
				return m_listBuild[i];
		return null;
	}

	/// <summary>
	/// First building of that kind found, scanning from the end; when several exist this is not
	/// necessarily the highest level.
	/// </summary>
	public Build_Info Get_TileBuildInfo( EBuildName eName )
	{
		for (int i = m_listBuild.Count - 1; -1 < i; --i)
			if (m_listBuild[i].m_lImgIdx == (int)eName)
				return m_listBuild[i];
		return null;
	}

	// 같은 이름의 건물 갯수
	public int Get_BuildIdxCnt(int nIdx)
	{
		// Counts owned buildings of a kind at any level; IS_Build compares it with the limit
		// table.
		int nCnt = 0;
		for (int i = m_listBuild.Count - 1; -1 < i; --i)
		if (m_listBuild[i].m_lImgIdx == nIdx)
			nCnt++;
		return nCnt;
	}

	/// <summary>
	/// Keeps one building per tile. An existing tile gets the new data copied in and its entry
	/// returned, with no gate or map handling. A new entry is appended; a castle gate resets and
	/// recalculates defence from anValue[0], and bLoad in PLAY redraws all buildings on the map.
	/// </summary>
	public Build_Info Set_BuildData(Build_Info pBuildInfo, bool bLoad )
	{
		for (int i = m_listBuild.Count - 1; -1 < i; --i)
		{
			if (m_listBuild[i].m_nTileIdx == pBuildInfo.m_nTileIdx )
			{
				m_listBuild[i].CopyTo(pBuildInfo);
				return m_listBuild[i];
    		}
		}

		m_listBuild.Add(pBuildInfo);

		// 성문 체크
		switch (pBuildInfo.m_pTData.eRole)
		{
			case EBuildRole.CASTLE_GATE:
				m_pDef.ResetMaxValue();
				m_pDef.Calc_DefValue(pBuildInfo.m_pTNValue.anValue[0]);
				break;
		}

		// 데이터 로드 여부 (로드시 맵 배치안함)
		if( bLoad )
		{
			switch( m_pMgr.m_eMainState )
			{
				case EMainState.PLAY:
					m_pPlay.Set_Build_All();
					break;
			}
		}

		return pBuildInfo;
	}


	// 신축 가능 여부 (위치 리턴,기존 건물 value로 갯수 제한)
	public int IS_Build(int nIdx, long lBuildTime)
	{
		// 중복 (슬롯 정보)
		int nRes = Get_BuildSlot(lBuildTime);

		// Checks run in order: free slot, count limit, prerequisite buildings, then level-0
		// resource cost, and the first failure returns a negative code. Success returns the slot
		// index from Get_BuildSlot.
		if( 0 > nRes )
			return nRes;

		// 제한 갯수 (본부건설 갯수에 따른 상한치)
		int nCastleLev = m_pUser.Get_PossessBuildLV((int)EBuildName.MAIN);
		int nIdxPosCnt = m_pUser.Get_BuildIdxCnt(nIdx);

		// 제한갯수를 넘으면 
		if( m_pTool.m_apBuildLimitCnt[nCastleLev].abyLimitCnt[nIdx] <=  nIdxPosCnt )	
			return (int)	EBuildUpNeed.cnt_err;

		TBuildData pData = m_pTool.m_apBuild[nIdx];
		TBuildUpgradeData pUpgrade = pData.apUpgrade[(int)EBuildLv.LV0];

		// 건설에 필요한 시설이 없으면 
		for (int i = 0; i < (int)EBuildUpgrade.MAX; ++i)
		{
			// A prerequisite index of 0 means no requirement. Failing requirement i returns ft_err
			// - i, so the third requirement gives ft_err - 2.
			if (pUpgrade.abyBuildIdx[i] > 0)
			{
				int nInterLV = m_pUser.Get_PossessBuildLV(pUpgrade.abyBuildIdx[i]);
				if (nInterLV < pUpgrade.abyBuildLV[i])
					return (int)EBuildUpNeed.ft_err - i;
			}
		}

		// 건설에 필요한 자원이 충분치 않다면
		for( int i = 0; i < 4; ++i )
		{
			// Compares the cost of each of the four basic resources with the amount held; a
			// shortfall in resource i returns food_err - i.
			if( pUpgrade.alPriceRes[i] > m_alRes[i] )
				return (int)EBuildUpNeed.food_err - i;
		}		

		// 건물을 신축할수 있음
		return nRes;
	}

	// 건물 건설 가능 여부
	public int IS_Build_Upgrade(int nTileNo)
	{
		// Delegates to the building on the tile; the tile must hold a building, since a null
		// result is dereferenced.
		return Get_TileBuildInfo(nTileNo).IS_Build_Upgrade(false);
	}

	/// <summary>
	/// The bought slot is used only when it is free and the MULBUILD buff time value exceeds the
	/// build time. For example, with 3600 left, a 1800 build goes to BUY, while a 7200 build goes
	/// to NORMAL if that is free; if neither fits, slot_err is returned.
	/// </summary>
	public int Get_BuildSlot(long lBuildTime)
	{
		//  2번째 슬롯 체크
		if (m_anBuildSlot[(int)EBuildSlot.BUY] < 0)
		{
			// 건물 건설 시간이 작업 시간보다 크면 멀티 슬롯으로 건설한다.(시간 별도 계산)
			long lTime = m_apBuff[(int)EBuff.MULBUILD].m_pETime.Get_Time(false);
			if (lTime > lBuildTime)
				return (int)EBuildSlot.BUY;
		}

		// 기본 슬롯 체크
		if (m_anBuildSlot[(int)EBuildSlot.NORMAL] < 0)
			return (int)EBuildSlot.NORMAL;

		return (int)EBuildUpNeed.slot_err;
	}

	// 해당건물 삭제
	public void Remove_Build(Build_Info pBuild)
	{
		m_listBuild.Remove(pBuild);
	}
	#endregion

	#region " Vip "
	/// <summary>
	/// Returns progress for the VIP bar as [cumulative exp at the start of the shown level,
	/// cumulative exp at its end, cumulative current exp, shown level, next level]. With costs 100,
	/// 200, 300 and level 1 holding 50 exp, the result is 100, 300, 150, 1, 2. At the top level the
	/// level below is shown with a full bar.
	/// </summary>
	public long[] Get_VipExpData()
	{
		long[] alArray = new long[5];
		UtilClass.Initialize(alArray);
		alArray[2] = m_pUser.m_lVipExp;
		alArray[3] = m_pUser.m_nVipLV;
		if (m_pUser.m_nVipLV >= m_pTool.m_apVip.Length - 1)
		{
			alArray[3] = m_pUser.m_nVipLV - 1;
			alArray[2] = m_pTool.m_apVip[alArray[3]].lPoint;
		}
		alArray[4] = alArray[3] + 1;

		// 다음 단계 경험치 구하기
		for (int i = 0; i < alArray[3]; ++i)
			alArray[0] += m_pTool.m_apVip[i].lPoint;

		alArray[1] = alArray[0] + m_pTool.m_apVip[(int)alArray[3]].lPoint;
		alArray[2] += alArray[0];

		return alArray;
	}
	#endregion

	#region " Login/프리미엄 보상 관련 "
	/// <summary>
	/// Loads today's attendance reward data on success and shows the base error popup on failure;
	/// the callback is optional.
	/// </summary>
	public void Attend_Info(NetDelegate pCB = null)
	{
		Attend_InfoCB = pCB;
		// 그날 출석 보상 정보를 받는다.
		m_pNet.PushCmd(EProtocol.REQ_PORT_ATTEND_INFO, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				// 보상 정보를 저장한다.
				m_pDayReward.Load_Data(data.m_pData);
			}
			if (null != Attend_InfoCB)
				Attend_InfoCB(ushOutCode);
		});
	}

	#endregion

	#region " 마이페이지 "
	// 차단 유저 정보 리스트보기
	public void BlockUserList(NetDelegate pCB)
	{
		// Replaces the block list with the server's: a byte count, then one user record per entry;
		// the callback is required.
		BlockUserListCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_USER_MSG_BLOCK_LIST, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				m_listBlockUser.Clear();
				sbyte byCnt = data.m_pData.ReadInt8();
				for (int i = 0; i < byCnt; ++i)
				{
					Default_User_Data pUserInfo = new Default_User_Data();
					pUserInfo.Load_UserInfo1(data.m_pData);
					m_listBlockUser.Add(pUserInfo);
				}
			}
			BlockUserListCB(ushOutCode);
		});
	}

	// 유저 차단하기
	public void Add_BlockUser(Default_User_Data pUserInfo, NetDelegate pCB)
	{
		// An already blocked UID reports SUCCESS without a request. Otherwise the same pUserInfo
		// object is appended once the server accepts.
		Add_BlockUserCB = pCB;
		for (int i = m_listBlockUser.Count - 1; -1 < i; --i)
		{
			if (m_listBlockUser[i].m_lUID == pUserInfo.m_lUID)
			{
				Add_BlockUserCB((int)ENetRetCode.SUCCESS);
				return;
			}
		}

		object[] p = new object[1];
		p[0] = pUserInfo.m_lUID;
		m_pNet.PushCmd(EProtocol.REQ_USER_MSG_BLOCK, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				m_listBlockUser.Add(pUserInfo);
			}
			Add_BlockUserCB(ushOutCode);
		});
	}

	// 유저 차단해제하기
	public void Cancel_BlockUser(long lUID, NetDelegate pCB)
	{
		// On success removes the first entry with that UID; the callback runs exactly once on
		// every path, including an error or a UID not in the list.
		Cancel_BlockUserCB = pCB;
		object[] p = new object[1];
		p[0] = lUID;
		m_pNet.PushCmd(EProtocol.REQ_USER_MSG_BLOCK_CANCEL, true, p,
		(NetData data, ushort ushOutCode) =>
		{
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				for (int i = m_listBlockUser.Count - 1; -1 < i; --i)
				{
					if (m_listBlockUser[i].m_lUID == lUID)
					{
						m_listBlockUser.Remove(m_listBlockUser[i]);
						Cancel_BlockUserCB(ushOutCode);
						return;
					}
				}
			}

			Cancel_BlockUserCB(ushOutCode);
		});
	}
	#endregion

	// 연구지
	#region " Study 관련 "
	// 연구 정보 보기
	public void Load_StudyLV(NetDelegate pCB)
	{
		// The response holds four groups, each a 16-bit count followed by one byte per level, for
		// USER_DOMESTIC, USER_WAR, STUDY_BUILD_DOMESTIC and STUDY_BUILD_WAR in that order, then a
		// byte count of active-skill records. The bonus arrays are not recomputed here;
		// Calc_StudySkillValue does that.
		Load_StudyLVCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_RESEARCH_INFO, true, null,
		delegate(NetData data, ushort ushOutCode)
		{
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				// 병과 연구 레벨 정보
				short shCnt = data.m_pData.ReadInt16();
				for (int i = 0; i < shCnt; ++i)
				{
					m_abyUserStudyLv[(int)EStudyKind.USER_DOMESTIC][i] = data.m_pData.ReadInt8();
				}
				shCnt = data.m_pData.ReadInt16();
				for (int i = 0; i < shCnt; ++i)
				{
					m_abyUserStudyLv[(int)EStudyKind.USER_WAR][i] = data.m_pData.ReadInt8();
				}
				shCnt = data.m_pData.ReadInt16();
				for (int i = 0; i < shCnt; ++i)
				{
					m_abyUserStudyLv[(int)EStudyKind.STUDY_BUILD_DOMESTIC][i] = data.m_pData.ReadInt8();
				}
				shCnt = data.m_pData.ReadInt16();
				for (int i = 0; i < shCnt; ++i)
				{
					m_abyUserStudyLv[(int)EStudyKind.STUDY_BUILD_WAR][i] = data.m_pData.ReadInt8();
				}

				// 특수 연구 기술
				sbyte byCnt = data.m_pData.ReadInt8();
				for (int i = 0; i < byCnt; ++i)
				{
					// Active-skill slots are created on first use and reused on later loads.
					if (m_apActiveSkill[i] == null) { m_apActiveSkill[i] = new User_Data_Active(); };
					m_apActiveSkill[i].Load_Data(data.m_pData);
				}
			}
			Load_StudyLVCB(ushOutCode);
		});
	}

	// 특수 연구 기술 사용
	public void Use_UserSkill(int eKind, NetDelegate pCB)
	{
		// The kind is replaced with the value echoed back in data.m_objValue[0] before use. The
		// skill record loads into the slot from Get_ActiveToNo, then the kind decides what follows
		// in the stream: a corps list, four resource amounts or a stamina block.
		m_Use_UserSkillCB = pCB;
		object[] objTemp = new object[1];
		objTemp[0] = eKind;
		m_pNet.PushCmd(EProtocol.REQ_RESEARCH_ACTIVE_USE, true, objTemp,
		(NetData data, ushort ushOutCode) =>
		{
			eKind = (int)data.m_objValue[0];
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				int nToNo = m_pTool.Get_ActiveToNo(eKind);
				m_apActiveSkill[nToNo].Load_Data(data.m_pData);

				switch ((TTool_Data.EActiveSkill)eKind)
				{
					case TTool_Data.EActiveSkill.ENF: // 강화					
						LoadCorpsList(data.m_pData);
						break;

					case TTool_Data.EActiveSkill.DEL:	// 긴급 물자
						#region 긴급 물자 메세지
						object[] p = new object[2];
						p[0] = m_pStr.Get_InterMsg((int)EInterMsg.EMERGENCY);

						List<Post_Item> listItem = new List<Post_Item>();
						// 자원아이템
						Post_Item pPostItem;

						// Each of the four amounts is added to the held resource and listed in the
						// reward popup; this branch returns afterwards, so m_Use_UserSkillCB is
						// not invoked for it.
						for (int i = 0; i < 4; ++i)
						{
							pPostItem = new Post_Item();
							pPostItem.m_eKind = EItemKind.RESITEM;
							pPostItem.m_nIdx = i;
							pPostItem.m_nSubValue = 0;
							pPostItem.m_nCnt = data.m_pData.ReadInt32();
							listItem.Add(pPostItem);

							m_alRes[i] += pPostItem.m_nCnt;
						}

						p[1] = listItem;
						m_pSnd.PlayEffSound((int)ESndFX.FX_BUY);
						m_pMsg.Set_Msg(EMsgPopup.Msg_Item_List, (int)EMsgType.OK, p, null);
						#endregion
						return;
					case TTool_Data.EActiveSkill.STAM://행군
						Load_Stamina(data.m_pData);
						break;
				}
			}
			m_Use_UserSkillCB(ushOutCode);
		});
	}
	#endregion

	#region " 전투력 "
	// 유저 전투력 계산
	public void Calc_UserPower()
	{
		// Total power is the sum of four parts: army power over types and kinds from 1, divided by
		// 10, then building nPower, study power for levels above 0, and the power of placed
		// generals. Debug builds log each part. The POWER quest check runs last with the new
		// total.
		m_lPower = 0;

		int i = 1;
		int iMax = (int)EArmyType.MAX;
		int j;
		int jMax;

		for (; i < iMax; ++i)
		{
			jMax = m_apArmyCnt[i].Length;
			for (j = 1; j < jMax; ++j)
			{
				m_lPower += m_apArmyCnt[i][j].Get_Power((EArmyType)i, j);
			}
		}

		// Only the army part is scaled, since the other parts are added afterwards; integer
		// division turns an army sum of 12345 into 1234.
		m_lPower /= 10;
		// 병과 전투력 출력
		if (UnityEngine.Debug.isDebugBuild)	UnityEngine.Debug.LogWarning( "<<<--- ArmyPower:" + m_lPower );

		int nBuild = 0;
		// 건물 전투력 계산
		for (i = m_listBuild.Count - 1; -1 < i; --i)
		{
			// Buildings without upgrade data add nothing, whatever their state.
			if (null != m_listBuild[i].m_pTNValue)
				nBuild += m_listBuild[i].m_pTNValue.nPower;
		}

		if(UnityEngine.Debug.isDebugBuild)	UnityEngine.Debug.LogWarning( "<<<--- BuildPower:" + nBuild );
		m_lPower += nBuild;
		nBuild = 0;

		// 연구 전투력 계산
		i = 0; iMax = (int)EStudyKind.STUDY_BUILD_WAR;
		for (; i <= iMax; ++i)
		{
			TStudyData pStudy = m_pTool.m_apStudy[i];
			j = 0;
			jMax = pStudy.m_apData.Length;
			for (; j < jMax; ++j)
			{
				int nLV = m_pUser.m_abyUserStudyLv[i][j];
				if (nLV > 0)
				{
					nBuild += pStudy.m_apData[j][nLV].nPower;
				}
			}
		}
		if(UnityEngine.Debug.isDebugBuild)	UnityEngine.Debug.LogWarning( "<<<--- StudyPower:" + nBuild );
		m_lPower += nBuild;
		nBuild = 0;

		// 장수 전투력 계산		
		for (i = m_listGen.Count - 1; -1 < i; --i)
		{
			// Generals that are idle, on the market or being removed add no power; every other
			// state counts.
			if( EGenState.IDLE != m_listGen[i].m_eState && EGenState.MARKET != m_listGen[i].m_eState && EGenState.REMOVE != m_listGen[i].m_eState )
			nBuild += m_listGen[i].Get_Power();
		}
		if (UnityEngine.Debug.isDebugBuild)	UnityEngine.Debug.LogWarning( "<<<--- GenPower:" + nBuild );
		m_lPower += nBuild;

		if (UnityEngine.Debug.isDebugBuild)	UnityEngine.Debug.LogWarning( "<<<--- TotPower:" + m_lPower );

		// 전투력 달성 퀘스트
		m_pQuest.Check_Quest(EQuestKind.POWER, 0, 0, 0);
	}

	// 유저 연산 전부
	public void Calc_UserSkillValue_All()
	{
		// Study bonuses first, then building bonuses; the two write separate arrays.
		Calc_StudySkillValue();
		Calc_BuildSkillValue();
	}

	// 연구 스킬 계산
	public void Calc_StudySkillValue()
	{
		// Zeroes both study bonus arrays, then adds each studied entry's table value to the flat
		// or percentage array by its value flag. Guild bonuses are added only for guild members.
		UtilClass.Initialize(m_anStudyValue);
		UtilClass.Initialize(m_anStudyValue_Per);
		// 일반 연구
		TStudyData pStudy;
		TStudyDataValue pValue;
		for (int j = 0, jMax = (int)EStudyKind.STUDY_BUILD_WAR; j <= jMax; ++j)
		{
			pStudy = m_pTool.m_apStudy[j];
			for (int i = 0, iMax = pStudy.m_apData.Length; i < iMax; ++i)
			{
				// 루프 처리 레벨이 0이면 처리하지 않는다.
				int nLV = m_pUser.m_abyUserStudyLv[j][i];
				if (nLV > 0)
				{
					pValue = pStudy.m_apData[i][nLV];
					if (pValue.byValueFlag == (int)EStudyValueFlag.FLAT)
						m_anStudyValue[((int)pValue.bySkill)] += pValue.nValue;
					else
						m_anStudyValue_Per[((int)pValue.bySkill)] += pValue.nValue;
				}
			}
		}

		// 길드버프 스킬 체크
		if (EGuildMemberGrade.NONE != m_pGuild.m_eGrade)
		{
			// Each guild buff needs BARRACKS plus a second building: REMINISCENCE for the first
			// and WARMACHINE for the second. If the pair is missing, that guild study kind still
			// contributes its LV0 values; if present, levels come from the guild's own study data.
			bool[] bGuild = new bool[2];		//ㄱ 자 버프 2개
			UtilClass.Initialize(bGuild);

			// 빌드 체크
			bGuild[0] = m_pGuild.Search_Build((int)EGuildBuild.BARRACKS) != null && m_pGuild.Search_Build((int)EGuildBuild.REMINISCENCE) != null;
			bGuild[1] = m_pGuild.Search_Build((int)EGuildBuild.BARRACKS) != null && m_pGuild.Search_Build((int)EGuildBuild.WARMACHINE) != null;
			for (int i = 0; i < 2; ++i)
			{
				if (!bGuild[i])
				{
					// 해당 건물이 없을 경우 0번째 스킬 효과를 준다.	
					pStudy = m_pTool.m_apStudy[((int)EStudyKind.GUILD_DOMESTIC + i)];
					for (int j = 0, jMax = pStudy.m_apData.Length; j < jMax; ++j)
					{
						int nLV = (int)EStudyBuildLv.LV0;
						pValue = pStudy.m_apData[j][nLV];
						if (pValue.byValueFlag == (int)EStudyValueFlag.FLAT)
							m_anStudyValue[((int)pValue.bySkill)] += pValue.nValue;
						else
							m_anStudyValue_Per[((int)pValue.bySkill)] += pValue.nValue;
					}
				}
				else
				{
					// 해당 길드 건물의 레벨이 있을 경우 해당 건물의 레벨에 따른 효과를 준다.
					pStudy = m_pTool.m_apStudy[((int)EStudyKind.GUILD_DOMESTIC + i)];
					for (int j = 0, jMax = pStudy.m_apData.Length; j < jMax; ++j)
					{
						int nLV = m_pGuild.m_apGuildStudy[i][j].nLV;
						pValue = pStudy.m_apData[j][nLV];
						if (pValue.byValueFlag == (int)EStudyValueFlag.FLAT)
							m_anStudyValue[((int)pValue.bySkill)] += pValue.nValue;
						else
							m_anStudyValue_Per[((int)pValue.bySkill)] += pValue.nValue;
					}
				}
			}
		}
	}

	// 건물 스킬 효과 계산
	public void Calc_BuildSkillValue()
	{
		// 초기화
		UtilClass.Initialize(m_alBuildValue);
		// Rebuilds both building bonus arrays from scratch. Buildings in state NONE, at level 0 or
		// without upgrade data are skipped. Table values go to m_alBuildValue and the
		// Get_Build_GenUseStatValue bonus to m_alBuildGenValue, with the same bonus added to every
		// slot a role feeds. Several buildings of one role add up, and roles not listed contribute
		// nothing.
		UtilClass.Initialize(m_alBuildGenValue);

		Build_Info pBuild;
		TBuildData pData;
		TBuildUpgradeData pUpgrade;
		General pGen;
		int nTemp;

		for (int i = m_listBuild.Count - 1; -1 < i; --i)
		{
			pBuild = m_listBuild[i];
			if (EBuildState.NONE == pBuild.m_eState || 0 == pBuild.m_nLV)
				continue;
			pData = pBuild.m_pTData;
			pUpgrade = pBuild.m_pTNValue;
			pGen = null;

			if (null == pUpgrade)
				continue;

			// A UID of 0 or below leaves pGen null, and that null is passed on to the general
			// bonus calculation.
			if (0 < pBuild.m_lGenUID)
				pGen = Search_Gen(pBuild.m_lGenUID);

			nTemp = m_pMula.Get_Build_GenUseStatValue(pData, pGen);

			// 역할별 처리
			switch (pData.eRole)
			{
				case EBuildRole.MAIN:
					m_alBuildValue[((int)EBuildValue.POPULATION)] += pUpgrade.anValue[0];
					m_alBuildValue[((int)EBuildValue.BUILD)] += pUpgrade.anValue[1];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.POPULATION)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.BUILD)] += nTemp;
					break;
				case EBuildRole.TROOP_ARMY_UP:
					m_alBuildValue[((int)EBuildValue.T_FOOT)] += pUpgrade.anValue[0];
					m_alBuildValue[((int)EBuildValue.T_RIDER)] += pUpgrade.anValue[1];
					m_alBuildValue[((int)EBuildValue.T_ARCH)] += pUpgrade.anValue[2];
					m_alBuildValue[((int)EBuildValue.T_MECHANICS)] += pUpgrade.anValue[3];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.T_FOOT)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.T_RIDER)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.T_ARCH)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.T_MECHANICS)] += nTemp;
					break;
				case EBuildRole.SHIELD_RES:
					m_alBuildValue[((int)EBuildValue.RES_SILVER)] += pUpgrade.anValue[0];
					m_alBuildValue[((int)EBuildValue.RES_LABOR)] += pUpgrade.anValue[1];
					m_alBuildValue[((int)EBuildValue.RES_STEEL)] += pUpgrade.anValue[2];
					m_alBuildValue[((int)EBuildValue.RES_SALT)] += pUpgrade.anValue[3];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.RES_SILVER)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.RES_LABOR)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.RES_STEEL)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.RES_SALT)] += nTemp;
					break;
				case EBuildRole.GUILD_SUPPORT:
					m_alBuildValue[((int)EBuildValue.GUILD_CNT)] += pUpgrade.anValue[0];
					m_alBuildValue[((int)EBuildValue.GUILD_POINTMAX)] += pUpgrade.anValue[1];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.GUILD_CNT)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.GUILD_POINTMAX)] += nTemp;
					break;
				case EBuildRole.CURE_INJURY:
					m_alBuildValue[((int)EBuildValue.CURE_VALUE)] += pUpgrade.anValue[0];
					m_alBuildValue[((int)EBuildValue.CURE_INJURY)] += pUpgrade.anValue[1];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.CURE_VALUE)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.CURE_INJURY)] += nTemp;
					break;
				case EBuildRole.GATHER_ARMY:
					m_alBuildValue[((int)EBuildValue.GATHER_ARMY)] += pUpgrade.anValue[0];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.GATHER_ARMY)] += nTemp;
					break;
				case EBuildRole.TR_MANAGE:
					m_alBuildValue[((int)EBuildValue.TR_MANAGE)] += pUpgrade.anValue[0];
					m_alBuildGenValue[((int)EBuildValue.TR_MANAGE)] += nTemp;
					break;
				case EBuildRole.GEN_MANAGE:
					m_alBuildValue[((int)EBuildValue.GEN_MANAGE)] += pUpgrade.anValue[0];
					m_alBuildGenValue[((int)EBuildValue.GEN_MANAGE)] += nTemp;
					break;
				case EBuildRole.GEN_TRADE:
					m_alBuildValue[((int)EBuildValue.GEN_TRADE)] += pUpgrade.anValue[0];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.GEN_TRADE)] += nTemp;
					break;
				case EBuildRole.CASTLE_GATE:
					m_alBuildValue[((int)EBuildValue.CASTLE_GATE_VALUE)] += pUpgrade.anValue[0];
					m_alBuildGenValue[((int)EBuildValue.CASTLE_GATE_VALUE)] += nTemp;
					break;
				case EBuildRole.SCOUT_TOWER:
					// Scout towers keep the highest level instead of a sum, so towers at levels 3
					// and 5 give 5, and they add no general bonus.
					if (m_alBuildValue[((int)EBuildValue.SCOUT_LV)] < pUpgrade.anValue[0])
					{
						m_alBuildValue[((int)EBuildValue.SCOUT_LV)] = pUpgrade.anValue[0];
					}
					break;
				// First-aid buildings add to the same CURE_VALUE slot as infirmaries.
				case EBuildRole.FIRSTAID_FIEF:
					// 장수값
					m_alBuildValue[((int)EBuildValue.CURE_VALUE)] += pUpgrade.anValue[0];
					m_alBuildGenValue[((int)EBuildValue.CURE_VALUE)] += nTemp;
					break;
				case EBuildRole.TRANING_ARMY:
					m_alBuildValue[((int)EBuildValue.TRANING_VALUE)] += pUpgrade.anValue[0];
					m_alBuildValue[((int)EBuildValue.T_ARMY_MAKE_SPEED)] += pUpgrade.anValue[1];
					// 장수값
					m_alBuildGenValue[((int)EBuildValue.TRANING_VALUE)] += nTemp;
					m_alBuildGenValue[((int)EBuildValue.T_ARMY_MAKE_SPEED)] += nTemp;
					break;
			}
		}
	}
	#endregion

	#region " 북마크 "
	/// <summary>
	/// Appends each received bookmark without clearing first; Init is what empties the list.
	/// </summary>
	public void LoadBookMarkList(NetDelegate cb)
	{
		LoadBookMarkListCB = cb;
		m_pNet.PushCmd(EProtocol.REQ_USER_BOOK_MARK_INFO, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				sbyte byCnt = data.m_pData.ReadInt8();
				for( int i = 0; i < byCnt; ++i)
				{
					BookMarkData pData = new BookMarkData();
					pData.DataLoad(data.m_pData);

					m_listBookMark.Add(pData);
				}
			}

			LoadBookMarkListCB(ushOutCode);
		});
	}

	/// <summary>
	/// Duplicates are detected by tile coordinates alone, whatever the server number. On YES a
	/// bookmark is built from the arguments plus the popup's info and grade, and it is added
	/// locally only after the server accepts it. No callback reaches the caller.
	/// </summary>
	public void Set_BookMark(int nX, int nY, string strName, int nServerNo )
	{
		// 이미 북마크 중이라면 패스
		for (int i = m_pUser.m_listBookMark.Count - 1; -1 < i; --i)
		{
			if (m_pUser.m_listBookMark[i].m_nTileX == nX && m_pUser.m_listBookMark[i].m_nTileY == nY)
			{
				// 이미 북마크되어 있습니다.
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg((int)ECenterMsg.BOOKMARK_ADD_ERR));
				return;
			}
		}


		object[] objTemp = new object[3];
		objTemp[0] = nX;
		objTemp[1] = nY;
		objTemp[2] = strName;


		// 정상 처리라면 유저의 북마크 정보를 갱신한다.
		m_pMsg.Set_Msg(EMsgPopup.Msg_Set_BookMark, (int)EMsgType.OK, objTemp, (emBtn, objMsg) =>
		{
			if (emBtn == EMsgBtn.YES)
			{
				Msg_Set_BookMark pMsg = ((GameObject)objMsg).GetComponent<Msg_Set_BookMark>();

				BookMarkData pData = new BookMarkData();
				pData.m_nTileX = nX;
				pData.m_nTileY = nY;
				pData.m_strName = strName;
				pData.m_shServerNo = (short)nServerNo;

				// 설정 값은 메시지의 값을 확인해서 처리한다.
				pData.m_strInfo = pMsg.Get_Info();
				pData.m_eGrade = pMsg.Get_Grade();

				object[] p = new object[1];
				p[0] = pData;

				m_pNet.PushCmd(EProtocol.REQ_USER_BOOK_MARK_ADD, true, p,
				(NetData data, ushort ushOutCode) =>
				{	// 응답 처리
					if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
					else
					{
						m_listBookMark.Add(pData);
					}
				});
			}
		});
	}
	#endregion

	#region " 부대 "
	public bool IS_Atk()
	{
		// Attacking is allowed once the main building reaches the table's level threshold, or once
		// the server-time value passes the quest threshold; either condition suffices.
		return ((Get_PossessBuildLV((int)EBuildName.MAIN) >= m_pTool.m_alEtcValue[(int)EToolEtcValueType.ENABLE_BATTLE_MAIN_LV]) ||
			(m_pSTime.Get_Time(true) > m_pTool.m_alEtcValue[(int)EToolEtcValueType.ENABLE_BATTLE_QUEST]));
	}

	// 작전 가능 수량 체크
	public bool Check_MaxTarToCorps()
	{
		// Counts regular and extra corps whose state is ordered after SCOUT. The maximum is
		// alValue[2] scaled by alValue[3]/FDEVIDE plus alValue[4]; with 3, 5000, divisor 10000 and
		// 1 it is 3 + 1 + 1 = 5. Returns true when the count has reached the maximum.
		int nTar = 0;
		long[] alValue = new long[5];
		m_pMula.Get_UserInfoEffValue(EUserValue.WORLD_CORPS_CNT, alValue);
		// 부대 작전중 체크
		for (int i = m_apCorps.Length - 1; -1 < i; --i)
		{
			if (ECorpsState.SCOUT < m_apCorps[i].m_eState)
				nTar++;
		}

		// 기타 부대
		for (int i = m_pUser.m_apEtcCorps.Length - 1; -1 < i; --i)
		{
			if (ECorpsState.SCOUT < m_apEtcCorps[i].m_eState)
				nTar++;
		}

		// 최대 작전
		int nMaxTar = (int)(alValue[2] + alValue[2] * alValue[3] / TDefine.FDEVIDE + alValue[4]);

		return nTar >= nMaxTar;
	}

	public void Sync_CorpsList( NetDelegate pCB) 
	{
		// On success reloads all corps through LoadCorpsList; the callback is required.
		Sync_CorpsListCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_CORPS_LIST, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				m_pUser.LoadCorpsList(data.m_pData);
			}
			Sync_CorpsListCB(ushOutCode);
		});
	}

	/// <summary>
	/// Reads CORPSMAX regular records, each prefixed by its corps number byte, then five extra
	/// corps records numbered from 10; extra number 12 goes to m_apEtcCorps[2].
	/// </summary>
	public void LoadCorpsList(DataParser pData)
	{
		// 임시로 데이터를 받아온다.
		CorpsData pTempData = new CorpsData(0);

		for (int i = 0; i < (int)TDefine.CORPSMAX ; ++i)
		{
			int nCorpsNo = pData.ReadInt8();
			// 전투 중에는 템프만 받아놓고 처리 이후 배치한다.
			// 부대 전투중일 경우 
			if (EInterState.Inter_Battle_Corps == m_pInter.m_eState &&
				nCorpsNo == m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().m_nSelectCorpsNo )
			{
				// While the battle screen shows this corps, its record is parsed into a throwaway
				// object so the stream stays aligned and the displayed corps is not overwritten.
				pTempData.DataLoad(pData);
			}
			else
			{
				// 부대 일반 정보
				m_apCorps[nCorpsNo].DataLoad(pData);
			}
		}

		for (int i = 0; i < 5 ; ++i)
		{
			int nCorpsNo = pData.ReadInt8();
			nCorpsNo -= 10;
			// 부대 일반 정보
			m_apEtcCorps[nCorpsNo].DataLoad(pData);
		}
	}

	/// <summary>
	/// A corps number byte, then timing data applied with the user's castle position.
	/// </summary>
	public void Load_CorpsSync(DataParser pData)
	{
		sbyte byNo = pData.ReadInt8();
		m_pUser.m_apCorps[byNo].LoadTime(m_pUser.m_nPosX, m_pUser.m_nPosY, pData);
	}
	#endregion

	#region " 결과/우편 관련 "
	//우편 정보 갱신
	public void LoadPostList(DataParser pData, bool bSync = false)
	{
		// Reads mail sections in fixed order, each with a 16-bit count: chat groups, chats,
		// system, guild, war, scouted-by, scout, AI battle and gather reports. With bSync, flags
		// are gathered on the way and acted on afterwards: guild tax re-syncs resources and cash,
		// battles re-sync corps and then power, and relation changes reload alliance data.
		bool bRes = false, bCorps = false, bRel = false;
		int nCnt, nGroupCnt;

		//일반 유저 채팅 추출
		nGroupCnt = pData.ReadInt16();
		for (int i = 0; i < nGroupCnt; ++i)
		{
			Post_Chatting_Group pGroup = new Post_Chatting_Group();
			pGroup.DataLoad(pData, true);
			m_pPost.Add_GroupChatList(pGroup, false);
		}

		// 삭제된 로컬 ID 정리
		for (int i = m_pUser.m_pPost.m_listChat.Count - 1; -1 < i; --i)
		{
			if (m_pUser.m_pPost.m_listChat[i].m_lGroupUID == 0)
			{
				m_pUser.m_pPost.m_listChat.Remove(m_pUser.m_pPost.m_listChat[i]);
			}
		}

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Chatting pChat = new Post_Chatting();
			pChat.DataLoad(pData);
			m_pPost.Add_ChatList(pChat, false);
		}

		// Chat lists are sorted, and the chat screen refreshed, only when this packet brought
		// group or chat entries.
		if (0 < nGroupCnt || 0 < nCnt)
		{
			for (int i = m_pPost.m_listChatGroup.Count - 1; -1 < i; --i)
			{
				m_pPost.m_listChatGroup[i].Sort();
			}

			m_pPost.Sort_GroupChatList();
			m_pPost.Sort_ChatList();

			if (bSync && m_pInter.m_eState == EInterState.Inter_Post_Chatting)
				m_pInter.Reset_UI();
		}

		//일반 유저 채팅 추출 끝

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_System pPost = new Post_System();
			pPost.DataLoad(pData);
			m_pPost.Add_SystemList(pPost, false);
		}
		m_pPost.Sort_SystemList();

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Guild pPost = new Post_Guild();
			pPost.DataLoad(pData);
			m_pPost.Add_GuildList(pPost, false);
			// #. 내반 갱신
			if (bSync)
			{
				switch (pPost.m_pMng.m_eKind)
				{
					case EPostGuildMngKind.TAX:
						bRes = true;
						break;
					case EPostGuildMngKind.HEAD_MASTER_CHANGE:
						// Grade changes update both the user's entry in the member list and the
						// guild's own grade; Search_User must find the user, since its result is
						// used directly.
						m_pUser.m_pGuild.Search_User(m_pUser.m_lUID).m_eGrade = EGuildMemberGrade.HEAD_MASTER;
						m_pUser.m_pGuild.m_eGrade = EGuildMemberGrade.HEAD_MASTER;
						break;
					case EPostGuildMngKind.HEAD_MASTER_TO_MEMBER:
						m_pUser.m_pGuild.Search_User(m_pUser.m_lUID).m_eGrade = EGuildMemberGrade.MEMBER;
						m_pUser.m_pGuild.m_eGrade = EGuildMemberGrade.MEMBER;
						break;
					case EPostGuildMngKind.RELATION:
						bRel = bSync;
						break;
				}
			}
		}
		if (bRel)
		{
			// 대기중인 우호 정보 갱신
			m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_COUNT, false);
			m_pUser.m_pGuild.Load_Friendship((int nCode) => { });
		}
		m_pPost.Sort_GuildList();

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_War pPost = new Post_War();
			pPost.DataLoad(pData);
			m_pPost.Add_WarList(pPost, false);

			if (bSync)
			{
				// Looks for the user on the side given by the report's position; when the user is
				// not listed, no quest is counted and no corps refresh is flagged.
				int nPos = (int)pPost.m_ePos;
				int nIdx = -1;

				for (int j = pPost.m_pMng.m_apGuild[nPos].m_listUser.Count - 1; -1 < j; --j)
				{
					if (pPost.m_pMng.m_apGuild[nPos].m_listUser[j].m_lUID == m_pUser.m_lUID)
					{
						nIdx = j;
						break;
					}
				}

				if (-1 < nIdx)
				{
					// 공격전투에 승리하면 승리카운트 처리
					if (pPost.m_ePos == EAtkPos.ATK &&
						pPost.m_pMng.m_eWinPos == pPost.m_ePos && pPost.m_pMng.m_eBuild == EBuildName.MAIN)
					{
						m_pUser.m_pQuest.Check_Quest(EQuestKind.ATK_USER_WIN, 0, 0, 1);
						m_pUser.m_pDayQuest.Check_Quest(EQuestKind.ATK_USER_WIN, 0, 0, 1);
					}
					long lLoss = 0;
					Post_WarUserInfo pInfo = pPost.m_pMng.m_apGuild[nPos].m_listUser[nIdx];
					for (int x = pInfo.m_listArmy.Count - 1; -1 < x; --x)
						lLoss += pInfo.m_listArmy[x].m_nDie;
					m_pUser.m_pQuest.Check_Quest(EQuestKind.LOSS_ARMY, 0, 0, lLoss );
					m_pUser.m_pDayQuest.Check_Quest(EQuestKind.LOSS_ARMY, 0, 0, lLoss);

					// 전투 참여시 부대 정보 갱신
					if (pPost.m_ePos == EAtkPos.ATK)
					{
						bCorps = true;
					}
					else
						bCorps = ((pPost.m_pMng.m_eBuild != EBuildName.MAIN)
							|| ((pPost.m_pMng.m_eBuild == EBuildName.MAIN) && (-1 < nIdx)));
				}
			}
		}
		m_pPost.Sort_WarList();

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Suffer_Scout pPost = new Post_Suffer_Scout();
			pPost.DataLoad(pData);
			m_pPost.Add_Suffer_ScoutList(pPost, false);
		}
		m_pPost.Sort_Suffer_ScoutList();

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Scout pPost = new Post_Scout();
			pPost.DataLoad(pData);
			m_pPost.Add_ScoutList(pPost, false);
		}
		m_pPost.Sort_ScoutList();

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_AI pPost = new Post_AI();
			pPost.DataLoad(pData);
			m_pPost.Add_AIList(pPost, false);

			if (bSync)
			{
				// 무조건 부대 갱신 처리
				bCorps = true;

				// 돌발 전투가 아닌 모든 경우 혼자 전투만 처리하니 리스트가 0 이다.(신규 몬스터를 UserAI로 통합)
				if (0 == pPost.m_listExplore.Count)
				{
					if (EAtkPos.FIRST_KILL == pPost.m_eWinPos &&
					m_byMonKillLV < pPost.m_nLV)
						m_byMonKillLV = (sbyte)pPost.m_nLV;

					// 승리 카운트 처리
					if (EAtkPos.ATK == pPost.m_eWinPos ||
					   EAtkPos.FIRST_KILL == pPost.m_eWinPos)
					{
						m_pUser.m_pQuest.Check_Quest(EQuestKind.ATK_MONSTER_WIN, 0, 0, 1);
						m_pUser.m_pDayQuest.Check_Quest(EQuestKind.ATK_MONSTER_WIN, 0, 0, 1);
					}
				}
			}
		}
		m_pPost.Sort_AIList();

		nCnt = pData.ReadInt16();
		for (int i = 0; i < nCnt; ++i)
		{
			Post_Gather pPost = new Post_Gather();
			pPost.DataLoad(pData);
			if (bSync)
			{
				// Gathering quests get the resource type and amount of each report as it is read,
				// before it is added to the mail lists.
				m_pUser.m_pQuest.Check_Quest(EQuestKind.GATHER_RES_ACC, (int)pPost.Get_Res(), 0, pPost.m_nCnt);
				m_pUser.m_pDayQuest.Check_Quest(EQuestKind.GATHER_RES_ACC, (int)pPost.Get_Res(), 0, pPost.m_nCnt);
			}
			m_pPost.Add_GatherList(pPost, false);
		}
		m_pPost.Sort_GatherList();

		// Unread counts are updated and mail saved once, after every section is merged.
		m_pPost.Check_NoneReadCnt(EPostKind.END);

		// 우편 정보 저장
		m_pPost.Save();
		// 즉시 갱신의 경우 리소스 갱신											
		if (bSync)
		{
			// 리스트 정보 갱신
			if (bRes)	// #. Castle Res Update
			{
				Sync_ResCnt();
				Sync_CashCnt();
			}

			// #. 전투 발생 -> 부대 정보 갱신
			if (bCorps)
			{
				// Power is recomputed only after the corps sync reports success, and the manager's
				// m_bNoViewPower is then set.
				Sync_CorpsList((int nCode) =>
				{
					// 전투력 갱신
					if(ENetRetCode.SUCCESS == (ENetRetCode)nCode)
					{
						m_pUser.Calc_UserPower();
						m_pMgr.m_bNoViewPower = true;
					}
				});
			}
		}

		// 표시 화면에 따라 갱신 처리 타게 처리
		switch( m_pInter.m_eState )
		{
			case EInterState.Inter_Post_List:
				m_pInter.Reset_UI();
				break;
		}
	}

	// 결과 정보 보상 획득
	public void Load_Post_Get_Item(DataParser pData, int nMsgIdx)
	{
		// Parses a reward block: each flagged value follows only when its flag byte is exactly 1,
		// so a 0 flag means the value is absent from the stream. The flags cover basic resources,
		// cash, bound cash, guild points, personal guild points and a level block. Then come
		// counted lists of bag deltas, generals, treasures and display items; display items open a
		// reward popup titled by nMsgIdx.
		int nExCnt;

		// 재화,획득정보 갱신
		// 자원 처리
		nExCnt = pData.ReadInt8();
		if (1 == nExCnt)
		{
			for (int i = 0; i < 4; ++i)
			{
				m_alRes[i] = pData.ReadInt64();
			}
		}
		// 코인 처리
		nExCnt = pData.ReadInt8();
		if (1 == nExCnt)
		{
			m_alRes[(int)EResItem.CASHPOINT] = pData.ReadInt32();
		}
		nExCnt = pData.ReadInt8();
		if (1 == nExCnt)
		{
			m_pUser.m_alRes[(int)EResItem.REVERT_CASHPOINT] = pData.ReadInt32();
		}

		// 포인트 처리
		nExCnt = pData.ReadInt8();
		if (1 == nExCnt)
		{
			m_pUser.m_pGuild.m_lPoint = pData.ReadInt64();
		}
		nExCnt = pData.ReadInt8();
		if (1 == nExCnt)
		{
			m_pUser.m_pGuild.m_lMyPoint = pData.ReadInt64();
		}

		nExCnt = pData.ReadInt8();
		if (1 == nExCnt)
		{
			m_pUser.Load_LV_Sync( pData );
		}

		// 획득 확인
		nExCnt = pData.ReadInt16();
		for (int i = 0; i < nExCnt; ++i)
		{
			Set_Bag_Item_Data(pData);
		}

		// 장수
		nExCnt = pData.ReadInt16();
		for (int i = 0; i < nExCnt; ++i)
		{
			General pGen = new General();
			pGen.DataLoad(pData);
			m_pUser.Insert_Gen(pGen);
		}
		// 보물
		nExCnt = pData.ReadInt16();
		for (int i = 0; i < nExCnt; ++i)
		{
			Treasure pTr = new Treasure();
			pTr.DataLoad(pData);
			m_pUser.Insert_Tr(pTr);
		}

		nExCnt = pData.ReadInt16();
		if (0 < nExCnt)
		{
			List<Post_Item> listItem = new List<Post_Item>();

			for (int i = 0; i < nExCnt ; ++i)
			{
				Post_Item pPostItem = new Post_Item();
				pPostItem.DataLoad(pData);
				listItem.Add(pPostItem);
			}

			m_pSnd.PlayEffSound((int)ESndFX.FX_BUY);
			object[] objTemp = new object[2];
			objTemp[0] = m_pStr.Get_InterMsg(nMsgIdx);
			objTemp[1] = listItem;
			m_pMsg.Set_Msg(EMsgPopup.Msg_Item_List, (int)EMsgType.OK, objTemp, null);
		}
	}

	// 우편 저장하기
	public void SavePostList()
	{
		// Writes the current mail lists through Post.Save, as LoadPostList does after merging.
		m_pPost.Save();
	}
	#endregion

	#region " 성벽 동작 "
	// 방어 성벽 요청 
	public void Sync_DefState(NetDelegate pCB)
	{
		// On success reloads castle defence state; the callback is required.
		m_Sync_DefStateCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_DEF_INFO, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				// 상태 정보
				m_pDef.LoadData(data.m_pData);
			}
			m_Sync_DefStateCB(ushOutCode);
		});
	}

	// 성벽 수리 요청
	public void Cure_CastleDef(NetDelegate pCB)
	{
		// The repair response holds defence state followed by the cash block, so these two reads
		// must stay in this order.
		m_Cure_CastleDefCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_DEF_REPAIR, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				// 상태 정보
				m_pDef.LoadData(data.m_pData);
				Load_Cash(data.m_pData);
			}
			m_Cure_CastleDefCB(ushOutCode);
		});
	}

	// 불 끄기 요청
	public void Extinguish_Fire(NetDelegate pCB)
	{
		// Same layout as the repair response: defence state, then cash.
		m_Extinguish_FireCB = pCB;
		m_pNet.PushCmd(EProtocol.REQ_CASTLE_DEF_EXTINGUISH, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { }
			else
			{
				// 상태 정보
				m_pDef.LoadData(data.m_pData);
				Load_Cash(data.m_pData);
			}
			m_Extinguish_FireCB(ushOutCode);
		});
	}

	#endregion

	#region " 랭킹 "
	/// <summary>
	/// Sends the user's UID. On success a leading 64-bit value is skipped, then nine statistics are
	/// read with mixed widths (32-bit except the two kill counts and resource gains, which are
	/// 64-bit). The callback is optional.
	/// </summary>
	public void Sync_RankInfo(NetDelegate pCB = null)
	{
		m_Sync_RankInfoCB = pCB;
		object[] p = new object[1];
		p[0] = m_lUID;
		m_pNet.PushCmd(EProtocol.REQ_RANKING_INFO, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				// 세션 정보 (사용 안함)
				data.m_pData.ReadInt64();

				m_alStatistical[((int)ERankType.R_PLAYUSE)] = data.m_pData.ReadInt32();
				m_alStatistical[((int)ERankType.R_POWER)] = data.m_pData.ReadInt32();
				m_alStatistical[((int)ERankType.R_VICTORY)] = data.m_pData.ReadInt32();
				m_alStatistical[((int)ERankType.R_LOSE)] = data.m_pData.ReadInt32();
				m_alStatistical[((int)ERankType.R_ATTENDANCE)] = data.m_pData.ReadInt32();
				m_alStatistical[((int)ERankType.R_GIANT_KILL)] = data.m_pData.ReadInt64();
				m_alStatistical[((int)ERankType.R_MONSTER_KILL)] = data.m_pData.ReadInt64();
				m_alStatistical[((int)ERankType.R_RES_GET)] = data.m_pData.ReadInt64();
				m_alStatistical[((int)ERankType.R_EMPEROR)] = data.m_pData.ReadInt32();
			}
			if (null != m_Sync_RankInfoCB)
				m_Sync_RankInfoCB(ushOutCode);
		});
	}
	#endregion

	#region " 채팅 "
	// 전체 채팅 정보
	public void Chat_List_All(int nMode, NetDelegate pCB)
	{
		// Mode 0 clears the list for a full reload; any other mode merges into it, skipping known
		// m_nIdx values. The list is sorted once after the batch, and the callback is optional.
		m_Chat_List_AllCB = pCB;
		object[] p = new object[1];
		p[0] = nMode;
		m_pNet.PushCmd(EProtocol.REQ_CHAT_REALM, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				if (0 == nMode)
					m_listChat_All.Clear();
				int nCnt = data.m_pData.ReadInt8();

				for (int i = 0; i < nCnt; ++i)
				{
					Chat_Data pChat = new Chat_Data();
					pChat.Load_AllChat(data.m_pData);
					m_pUser.AddAllChat(pChat);
				}

				m_pUser.SortChat();
			}
			if (null != m_Chat_List_AllCB)
				m_Chat_List_AllCB(ushOutCode);
		});
	}

	// 길드 채팅 정보
	public void Chat_List_Guild(int nMode, NetDelegate pCB)
	{
		// Same mode rule and merge as the realm chat, applied to guild chat.
		m_Chat_List_GuildCB = pCB;
		object[] p = new object[1];
		p[0] = nMode;
		m_pNet.PushCmd(EProtocol.REQ_CHAT_ALLIANCE, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				if (0 == nMode)
					m_listChat_Guild.Clear();
				int nCnt = data.m_pData.ReadInt8();

				for (int i = 0; i < nCnt; ++i)
				{
					Chat_Data pChat = new Chat_Data();
					pChat.Load_GuildChat(data.m_pData);
					m_pUser.AddGuildChat(pChat);
				}

				m_pUser.SortGuildChat();
			}
			if (null != m_Chat_List_GuildCB)
				m_Chat_List_GuildCB(ushOutCode);
		});
	}
	#endregion

	#region " 캐슬 이동 "
	/// <summary>
	/// Maps the goods id to the relocation item kind; any other id returns without a request and
	/// without calling back. SUCCESS carries an item delta, CASH_SHOP a cash block, each followed
	/// by the new position. NOT_FOUND is silent and other codes show the base error popup.
	/// </summary>
	public void CastleMove(int nMode, int nIdx, int nTileX, int nTileY, NetDelegate pCB)
	{
		m_CastleMoveCB = pCB;
		object[] p = new object[5];
		p[0] = nMode;

		switch (nIdx)
		{
			case (int)EGoods.RANDOM_CASTLE_MOVING_KIT:
				p[1] = EExpendabilityItem.MOVE_CASTLE_RANDOM;
				break;
			case (int)EGoods.TARGET_MOVE_KIT:
				p[1] = EExpendabilityItem.MOVE_CASTLE_AREA;
				break;
			case (int)EGoods.MOVE_KIT:
				p[1] = EExpendabilityItem.MOVE_CASTLE;
				break;
			default:
				return;
		}

		p[2] = m_pMgr.m_nServerNo;
		p[3] = nTileX;
		p[4] = nTileY;

		m_pNet.PushCmd(EProtocol.REQ_CASTLE_AREA_MOVE, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			bool bMoveCorps = false;
			switch (ushOutCode)
			{
				// 정보 +/-, 이동(-)
				case (int)ENetRetCode.SUCCESS:
					Set_Bag_Item_Data(data.m_pData);
					// 위치 이동
					m_nPosX = data.m_pData.ReadInt16();
					m_nPosY = data.m_pData.ReadInt16();
					// 부대 체크
					for (int i = 0; i < m_pUser.m_apEtcCorps.Length; i++)
					{
						// After a move every corps busy beyond SCOUT is set to IDLE. Only a reset
						// of a regular corps triggers re-syncing army counts and resources; extra
						// corps resets do not.
						if (ECorpsState.SCOUT <m_pUser.m_apEtcCorps[i].m_eState)
							m_pUser.m_apEtcCorps[i].m_eState = ECorpsState.IDLE;
					}
					for (int i = m_pUser.m_apCorps.Length - 1; -1 < i; --i)
					{
						if (ECorpsState.SCOUT < m_pUser.m_apCorps[i].m_eState)
						{
							m_pUser.m_apCorps[i].m_eState = ECorpsState.IDLE;
							bMoveCorps = true;
						}
					}
					if (bMoveCorps)
					{
						m_pUser.Sync_ArmyCnt((int nCode) => { });
						m_pUser.Sync_ResCnt((int nCode) => { });
					}
					break;
				case (int)ENetRetCode.CASH_SHOP:
					Load_Cash(data.m_pData);	
					// 위치 이동
					m_nPosX = data.m_pData.ReadInt16();
					m_nPosY = data.m_pData.ReadInt16();
					// 부대 체크
					for (int i = 0; i < m_pUser.m_apEtcCorps.Length; i++)
					{
						if (ECorpsState.SCOUT < m_pUser.m_apEtcCorps[i].m_eState)
							m_pUser.m_apEtcCorps[i].m_eState = ECorpsState.IDLE;
					}
					for (int i = m_pUser.m_apCorps.Length - 1; -1 < i; --i)
					{
						if (ECorpsState.SCOUT < m_pUser.m_apCorps[i].m_eState)
						{
							m_pUser.m_apCorps[i].m_eState = ECorpsState.IDLE;
							bMoveCorps = true;
						}
					}
					if (bMoveCorps)
					{
						m_pUser.Sync_ArmyCnt((int nCode) => { });
						m_pUser.Sync_ResCnt((int nCode) => { });
					}
					break;
				case (int)ENetRetCode.NOT_FOUND:
					// 해당 내역 없음
					break;
				default:
					m_pNet.Start_ErrorMsg_Base(null);
					break;
			}
			if (null != m_CastleMoveCB)
				m_CastleMoveCB(ushOutCode);
		});
	}

	// 서버변경 쿠폰 사용
	public void MoveServer()
	{
		// Stores the manager's current server number as the user's, clears stored mail, then
		// returns to the login state.
		m_pUser.m_shServerNo = (short)m_pMgr.m_nServerNo;
		// 서버 메시지 초기화
		m_pUser.m_pPost.RemoveData();
		// 로그인 화면으로 이동한다.
		m_pMgr.MainStateChange(EMainState.LOGIN, -1, true);
	}
	#endregion

	#region " 길드 "
	// 길드 가입
	public void Guild_Join(long lPostUID, int nGID, NetDelegate pCB)
	{
		// On success the old guild data is cleared before the new guild index is stored, so
		// nothing from a previous guild remains.
		m_Guild_JoinCB = pCB;
		object[] p = new object[2];
		p[0] = lPostUID;
		p[1] = nGID;
		m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_JOIN, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				// 가입 완료인 경우
				m_pGuild.Init();
				m_pGuild.m_nIdx = data.m_pData.ReadInt32();
			}
			m_Guild_JoinCB(ushOutCode);
		});
	}
	#endregion

	#region " 이름 변경 "
	// 이름 변경 처리
	public void Name_Change(int nMode, NetDelegate pCB)
	{
		// Opens the name popup. NO reports CLIENT_CANCEL without a request. YES sends the cash
		// flag and new name; on success the name is taken from the popup, and the next boolean
		// selects how the cost was paid: true means a cash block, false an item delta. The world
		// map refreshes names when open.
		m_Name_ChangeCB = pCB;
		m_pMsg.Set_Msg(EMsgPopup.Msg_Name_Change, nMode, null, (emBtn, objMsg) =>
		{
			if (emBtn == EMsgBtn.YES)
			{
				Msg_Name_Change pMsg = ((GameObject)objMsg).GetComponent<Msg_Name_Change>();
				object[] p = new object[2];
				p[0] = pMsg.IS_Cash();
				p[1] = pMsg.Get_Name();

				m_pNet.PushCmd(EProtocol.REQ_USER_NICKNAME_CHANGE, true, p,
				(NetData data, ushort ushOutCode) =>
				{	// 응답 처리
					if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
					else
					{
						// 이름 변경 성공
						m_strName = pMsg.Get_Name();
						// 보유 재화 갱신
						bool bFind = data.m_pData.ReadBoolean();
						if (bFind)
						{
							Load_Cash(data.m_pData);
						}
						else
						{
							Sync_BagItemCnt(data.m_pData);
						}

						// 월드맵에서 갱신
						if (m_pMgr.m_eMainState == EMainState.WORLDMAP)
							m_pWCObj.MyGuildAndUserNameReset();
					}
					m_Name_ChangeCB(ushOutCode);
				});
			}
			else
			{
				m_Name_ChangeCB((int)ENetRetCode.CLIENT_CANCEL);
			}

		});
	}
	#endregion

	#region " 연구 초기화 "	
	public void Study_Init(int nMode, NetDelegate pCB)
	{
		// The popup receives the reset kit, its gold cost type, and whether mode 1 was requested.
		// On success the cost is applied as in Name_Change, the skill points are replaced, user
		// study levels are cleared and study bonuses recomputed.
		m_Study_InitCB = pCB;
		// *서버는 0 : 아이템 체크/사용, 1 : 강제로 재화를 체크/소모한다.	
		object[] objTemp = new object[4];
		objTemp[0] = EItemKind.EXPENDABILITYITEM;
		objTemp[1] = (int)EExpendabilityItem.STUDY_RESET_KIT;
		objTemp[2] = (int)EGold.STUDY_RESET;
		objTemp[3] = nMode == 1 ? true : false;
		m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use_2, 62, objTemp, (emBtn, objMsg) =>
		{
			if (emBtn == EMsgBtn.YES)
			{
				object[] p = new object[2];
				Bag_Item_Data pData = m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, (int)EExpendabilityItem.STUDY_RESET_KIT);
				// 보유한 초기화 아이템이 실제 존재하는지 체크한다.
				p[0] = (nMode == 1 || null == pData) ? true : false;

				m_pNet.PushCmd(EProtocol.REQ_RESEARCH_SPOINT_INIT, true, p,
				(NetData data, ushort ushOutCode) =>
				{	// 응답 처리
					if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
					else
					{
						m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg((int)ECenterMsg.RESETUSE));

						// 보유 중인 재화 정보 갱신
						bool bFind = data.m_pData.ReadBoolean();
						if (bFind)
						{
							Load_Cash(data.m_pData);
						}
						else
						{
							Sync_BagItemCnt(data.m_pData);
						}

						m_nSkillPoint = data.m_pData.ReadInt16();

						// Only the study kinds from USER_DOMESTIC through USER_WAR are cleared locally; the rest
						// keep their levels.
						for (int i = (int)EStudyKind.USER_DOMESTIC; i <= (int)EStudyKind.USER_WAR; ++i)
						{
							UtilClass.Initialize(m_pUser.m_abyUserStudyLv[i]);
						}
						m_pUser.Calc_StudySkillValue();
					}
					m_Study_InitCB(ushOutCode);
				});
			}
		});
	}
	#endregion

	#region " 연구 개발 시작 "
	public void Study_Start(EStudyKind eKind, int nTwins, int nMultiple = 1)
	{
		object[] p = new object[4];
		p[0] = eKind;
		p[1] = nTwins;
		// Requests the current level plus nMultiple, e.g. level 3 with the default asks for 4. The
		// response's kind, index and level are authoritative and overwrite the local values. No
		// callback exists and study bonuses are not recomputed here.
		p[2] = m_pUser.m_abyUserStudyLv[((int)eKind)][nTwins] + nMultiple;
		// 자동/강제 연구
		p[3] = 0;

		m_pNet.PushCmd(EProtocol.REQ_RESEARCH_SET, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
			// 연구의 종류, 번호, 결과 레벨에 대한 정보를 받아준다.  
			eKind = (EStudyKind)data.m_pData.ReadInt8();
				nTwins = data.m_pData.ReadInt8();
				m_pUser.m_abyUserStudyLv[(int)eKind][nTwins] = data.m_pData.ReadInt8();
				// 남은 스킬 포인트 정보
				m_nSkillPoint = data.m_pData.ReadInt16();

				// 연구 화면이면 UI 갱신
				if (m_pInter.m_eState == EInterState.Inter_UserStudyList)
					m_pInter.Reset_UI();
			}
		});
	}
	#endregion

	#region " 황제성 "
	// 정보 갱신 => Sync Data
	public void Load_AtkCastleGrade(long nMode)
	{
		// Mode 0 only refreshes the grade end times in m_pTool; any other mode also copies the
		// user's own grade when the user's UID appears. The Default_User_Data objects built per
		// entry are discarded after use.
		object[] p = new object[2];
		// 서버에 처리된 파라미터 0 : 갱신에만 사용 1 유저 등급 갱신 처리
		p[0] = nMode;
		// 불필요 하니 0으로 무조건 사용
		p[1] = 0;

		m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_GRADE_INFO, true, p,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				int nCnt = 0;
				// 유저의 정보 갱신
				nCnt = data.m_pData.ReadInt8();
				for (int i = 0; i < nCnt; ++i)
				{
					Default_User_Data pUser = new Default_User_Data();
					pUser.m_eAtkCastleUserGrade = (EAtkCastleUserGrade)data.m_pData.ReadInt8();
					pUser.m_lUID = data.m_pData.ReadInt32();
					pUser.m_lImgIdx = data.m_pData.ReadInt64();
					pUser.m_strName = data.m_pData.ReadString(TDefine.MAX_USER_NAME);
					pUser.m_strGuildTag = data.m_pData.ReadString(TDefine.GUNILD_MAX_TAG);
					int nTime = data.m_pData.ReadInt32();
					// Each entry sets the end time of its grade's shared table entry, so a later
					// entry with the same grade overwrites an earlier one.
					m_pTool.m_apAtkCastleGrade[(int)pUser.m_eAtkCastleUserGrade].m_pEtime.Set_Time(nTime);
					// 본인의 갱신 처리
					if( 0 == nMode || pUser.m_lUID != m_pUser.m_lUID )
						continue;
					m_pUser.m_eAtkCastleUserGrade = pUser.m_eAtkCastleUserGrade;
				}
			}
		});
	}
	#endregion

	#region " 유저 기타 동작(이벤트 처리) "
	// 평가 요청
	public void Check_Evaluate( bool bViewDayRewardPop = false )
	{ 
		// 평가 요청은 한번만
		if (false == m_bEvaluate)
		{
			// The rating prompt appears once, after the main building passes level 4, and
			// m_bEvaluate is set as soon as it opens, whatever the answer. With bViewDayRewardPop
			// the daily reward popup follows the prompt on either button, or shows at once when no
			// prompt appears.
			int nBuildLV = Get_PossessBuildLV((int)EBuildName.MAIN);
			if( 4 < nBuildLV  )
			{
				m_pMsg.Set_Msg(EMsgPopup.Msg_Evaluate, (int)EMsgType.OK, null, (emBtn, objMsg) =>
				{
					if (emBtn == EMsgBtn.YES)
					{
						Application.OpenURL(UtilClass.EVALUATE_URL);
						{
							// 팝업 갱신
							if (bViewDayRewardPop)
								m_pDayReward.View_Pop(true);
						}
					}
					else if (bViewDayRewardPop)
					{
						// 팝업 갱신
						m_pDayReward.View_Pop(true);
					}
				});
				m_bEvaluate = true;
				return;
			}
		}

		if (bViewDayRewardPop)
			m_pDayReward.View_Pop(true);
	}   
	#endregion

	// 사용자 수령 가능 원자재 일괄 수령
	#region " 기타 동작 "
	// 생산 자원 일괄 수령
	public void BuildResourceGetAll()
	{
		// Runs only from the base interior screen. The response gives four 32-bit amounts that
		// feed both production quests and the on-screen gain effects, then a time value. Resources
		// are re-synced, and each production building that is not upgrading or being removed
		// restarts its cycle from that time.
		if( EInterState.Inter_BaseInter != m_pInter.m_eState )
			return;

		// 일괄 요청을 한다.
		m_pNet.PushCmd(EProtocol.REQ_BUILD_RESOURCE_GET_ALL, true, null,
		(NetData data, ushort ushOutCode) =>
		{	// 응답 처리
			if (ushOutCode != (int)EProtocol.ERR_NONE) { m_pNet.Start_ErrorMsg_Base(null); }
			else
			{
				// 획득한 자원의 수를 확인해서 퀘스트 처리 및 인터페이스 처리
				for( int i = 0; i < 4; ++i )
				{
					int nCnt = data.m_pData.ReadInt32();

					m_pQuest.Check_Quest( EQuestKind.PRODUCT_RES_ACC, i, 0, nCnt);
					m_pDayQuest.Check_Quest(EQuestKind.PRODUCT_RES_ACC, i, 0, nCnt);
					
					// 받은 갯수
					if( 0 < nCnt )
						m_pInter.m_tfNowInter.GetComponent<Inter_Base>().BuildResItemGet_Value(m_pInter.m_tfNowInter, (EResItem)i, nCnt);
				}
				Sync_ResCnt();

				int nTime = data.m_pData.ReadInt32();

				// 클라이언트 생산 정보 갱신처리
				for (int i = 0; i < m_listBuild.Count; ++i)
				{
					// 생산 건물 - 건설중인 건물은 제외
					if(EBuildRole.PRODUCT == m_listBuild[i].m_pTData.eRole)
					{
						if( EBuildState.UPGRADE == m_listBuild[i].m_eState || EBuildState.REMOVE == m_listBuild[i].m_eState )
							continue;
								
						m_listBuild[i].m_pSTime.Set_Time( nTime );
						// The end time is the start plus the table's RESPRODUCTIONTIME; the state
						// becomes PLAY and the tile's pickup and UI are refreshed.
						m_listBuild[i].m_pETime.Set_Time(nTime + (int)m_pTool.m_alEtcValue[(int)EToolEtcValueType.RESPRODUCTIONTIME]);
						m_listBuild[i].m_eState = EBuildState.PLAY;
						m_listBuild[i].m_pTile.BuildItemGet(0, true);
						//타일 재설정
						m_listBuild[i].m_pTile.Set_UI();
					}
				}
			}
		});
	}	 

	// 황제 선물 받기
	public void GetEmperorGift()
	{
		// SUCCESS applies the rewards through Load_Post_Get_Item and counts the daily quest when
		// attack-castle is applied. An already-given code only shows the message. Both set
		// m_isGiftGet, while any other code shows the error popup and leaves the flag clear, so
		// the claim can be tried again.
		if ( false == m_isGiftGet )
		{
			m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_REWARD_GET, true, null,
			(NetData data, ushort ushOutCode) =>
			{	// 응답 처리
				switch (ushOutCode)
				{
					case (int)ENetRetCode.SUCCESS:
						// 보상 처리하자
						Load_Post_Get_Item(data.m_pData, 799);

						// 선물 받기 활성
						m_isGiftGet = true;

						// 퀘스트 완료처리
						if (m_pMgr.m_bAtkCastleApply)
							m_pUser.m_pDayQuest.Check_Quest(EQuestKind.EMPEROR_REWARD, 0, 0, 1);
						break;

					case (int)ENetRetCode.R_NEG_REWARD_GIVE:
						m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg((int)ECenterMsg.SEND_EMPEROR_ERR));
						m_isGiftGet = true;										// 선물 받기 활성
						break;

					default:
						m_pNet.Start_ErrorMsg_Base(null);
						break;
				}
			});
		}
		else
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg((int)ECenterMsg.SEND_EMPEROR_ERR));
	}

	/// <summary>
	/// 현재 건물 타입에 맞춰 사용할 수 있는 즉시 완료 아이템이 있는지 확인
	/// </summary>
	public bool Is_Have_Speed_Item(Build_Info pBuild)
	{
		// Buildings upgrading or being removed accept general or unit construction speed-ups.
		// Otherwise the role decides: troop production takes CONSTUCT or ARMY_READY, study takes
		// CONSTUCT or STUDY_UNIVERSITY, healing takes CONSTUCT or CURE, and every other role
		// returns false. Only expendable items with a positive count and shop data count.
		if (pBuild.m_eState == EBuildState.UPGRADE || pBuild.m_eState == EBuildState.REMOVE)
		{
			// 건설 단축 아이템 체크
			for (int i = 0; i < m_listBagItem.Count; i++)
			{
				TShopData pShop = m_listBagItem[i].m_pShop;
				if (m_listBagItem[i].m_nCnt > 0 && pShop != null && m_listBagItem[i].m_nCnt > 0 && pShop.eKind == EItemKind.EXPENDABILITYITEM)
				{
					if (pShop.nGetIdx == (int)EExpendabilityItem.CONSTUCT || pShop.nGetIdx == (int)EExpendabilityItem.UNIT_CONSTUCT)
					{
						return true;
					}
				}
			}
			return false;
		}
		switch (pBuild.m_pTData.eRole)
		{
			case EBuildRole.MAKE_ARMY:
				// 병사 확보 아이템 체크
				for (int i = 0; i < m_listBagItem.Count; i++)
				{
					TShopData pShop = m_listBagItem[i].m_pShop;
					if (m_listBagItem[i].m_nCnt > 0 && pShop != null && pShop.eKind == EItemKind.EXPENDABILITYITEM)
					{
						if (pShop.nGetIdx == (int)EExpendabilityItem.CONSTUCT || pShop.nGetIdx == (int)EExpendabilityItem.ARMY_READY)
						{
							return true;
						}
					}
				}
				break;
			case EBuildRole.STUDY:
				// 연구 촉진 아이템 체크
				for (int i = 0; i < m_listBagItem.Count; i++)
				{
					TShopData pShop = m_listBagItem[i].m_pShop;
					if (m_listBagItem[i].m_nCnt > 0 && pShop != null && pShop.eKind == EItemKind.EXPENDABILITYITEM)
					{
						if (pShop.nGetIdx == (int)EExpendabilityItem.CONSTUCT || pShop.nGetIdx == (int)EExpendabilityItem.STUDY_UNIVERSITY)
						{
							return true;
						}
					}
				}
				break;
			case EBuildRole.CURE_INJURY:
				// 부상자 치료소 체크
				for (int i = 0; i < m_listBagItem.Count; i++)
				{
					TShopData pShop = m_listBagItem[i].m_pShop;
					if (m_listBagItem[i].m_nCnt > 0 && pShop != null && pShop.eKind == EItemKind.EXPENDABILITYITEM)
					{
						if (pShop.nGetIdx == (int)EExpendabilityItem.CONSTUCT || pShop.nGetIdx == (int)EExpendabilityItem.CURE)
						{
							return true;
						}
					}
				}
				break;
		}
		return false;
	}

	#endregion
}
