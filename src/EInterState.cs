/// <summary>
/// Interface screen ids. The values are implicit and run from Inter_BaseInter at 0 up to END.
/// </summary>
public enum EInterState
{
    /// <summary>
    /// Inserting a screen shifts the value of every later screen, so any stored or serialized value
    /// breaks.
    /// </summary>
    Inter_BaseInter,

    Inter_Build_Domestic,
    Inter_Upgrade_Domestic,
    Inter_Build_Info_Domestic,
    /// <summary>
    /// The build screens are grouped first, followed by item, troop, general and treasure screens.
    /// </summary>
    Inter_Build_LvInfo_List,

    Inter_Build_Move,                //이동(건물 전체 이동)

    Inter_Build_GenSet,

    Inter_City_Info,                //영지 체력 증가 정보

    Inter_BuffList,                 //버프리스트 UI

    Inter_ItemList,
    Inter_Res_ItemList,
    Inter_Cash_ItemList,

    Inter_VipState,                 //유저 Vip 정보

    Inter_Bag,                      //유저 가방

    Inter_Tr_Set,                   //보물 설정

    Inter_Corps_List,               //유저 보유 부대
    Inter_Select_Formation,         //진영 설정
    Inter_Troop_Setting,            //진영의 자리 설정
    Inter_Troop_GenSet,             //장수 설정

    Inter_Make_Army,                //군대 생성

    Inter_BuildStudyList,

    Inter_Cure_Injury,              //치료

    Inter_Gen_Manage,               //장수 관리
    Inter_Gen_LvUp,
    Inter_Gen_OverLimit,
    Inter_Gen_AddStat,
    Inter_Gen_Compose,              //장수 합성
    Inter_Gen_Market,

    Inter_Market_GenSet,

    Inter_Tr_Manage,
    Inter_Tr_LvUp,

    Inter_Castle_Def_Info,

    Inter_Scout_Info,
    Inter_Chatting,                 //유저공용채팅 

    Inter_UserInfo,                 //본인 유저 정보
    Inter_Account_Info,             //구글 계정연동 정보
    Inter_PushOption,               //푸쉬 수신 설정
    Inter_BlockUserList,            //차단 유저 리스트

    Inter_SearchUser,               //유저검색
    Inter_UserDetailInfo,           //유저 상세정보
    Inter_GuildDetailInfo,          //길드 상세정보

    Inter_Option,                   //옵션

    /// <summary>
    /// The guild, post, world and event screens follow in groups, and each group is kept
    /// contiguous.
    /// </summary>
    Inter_GuildMemberInfo,          //길드 구성원 리스트
    Inter_UserDetailInfo_Guild,     //길드 구성원 상세보기
    Inter_User_GameInfo,            //유저의 공적 정보

    Inter_Ranking_List,             //랭킹 리스트
    Inter_Ranking,                  //랭킹

    Inter_UserStudyList,

    Inter_BookMarkList,

    Inter_JoinGuild,
    Inter_CreateGuild,
    Inter_Guild,
    Inter_Guild_War,                //길드전 정보 확인
    Inter_Guild_War_DetatilInfo,    //길드전 상세 보기
    Inter_Guild_StudyList,          //길드 보유 기술
    Inter_Guild_Help,               //길드 도움 리스트
    Inter_Guild_Build,              //길드 건물
    Inter_Guild_History,            //길드의 발자취
    Inter_My_GuildMemberInfo,       //내 길드의 구성원 정보
    Inter_Guild_Manage,
    Inter_Guild_Option,

    Inter_Guild_Invite,             //길드 초대
    Inter_Guild_Join_List,          //길드 가입요청리스트
    Inter_Guild_Flag_Change,        //길드 깃발 변경

    Inter_Guild_WareHouse,          //길드 물품 창고
    Inter_Tax_History,              //세금내역

    Inter_Guild_Give_Rank,          //상납 등수
    Inter_Guild_Friendship_State,   //길드 우호도

    Inter_SearchGuild,              //길드 검색

    Inter_Guild_Shop,               //길드상점

    /// <summary>
    /// The post detail screens are split by mail kind, matching the names in EPostKind.
    /// </summary>
    Inter_Post_List,                //우체통 리스트
    Inter_Post_Chatting,            //우체통 채팅
    Inter_Post_Detail_Info_Msg,     //우체통 세부내용
    Inter_Post_Detail_Info_Guild,
    Inter_Post_Detail_Info_War,
    Inter_Post_Detail_Info_Scout,
    Inter_Post_Detail_Info_AI,

    Inter_Port_Shop,

    Inter_Quest,
    Inter_Quest_Detail_Info,

    Inter_World_Search,
    Inter_World_Res_Info,
    Inter_World_Mon_Info,

    /// <summary>
    /// The world map battle and corps screens.
    /// </summary>
    Inter_Battle_Corps,             //대륙맵 전투 부대
    Inter_World_Corps_Info,

    Inter_World_Build,              //건물
    Inter_World_Build_Info_Guild,

    Inter_World_Build_Def_Corps_List,           //건물 방어부대
    
    /// <summary>
    /// Daily quest, event and gallery screens come after this point.
    /// </summary>
    Inter_Day_Quest,                //일간 과제
    Inter_Event_List,               //이벤트 리스트
    Inter_Event_Detail_Base,
    Inter_Event_Detail_Stage,
    Inter_Event_Detail_Stage_Main,

    Inter_Gen_Collection,           //장수 도감
    Inter_Invite_Friend,            //친구 초대 설정

    Inter_Scout_Rally_UserList,     //정찰, 집결대 세부정보 유저 리스트
    Inter_Alarm_User_Detail_Info,

    Inter_Coupon,                   // 쿠폰
    Inter_Change_ProfileImg,        //유저 프로필 변경

    Inter_Army_State,               //병력현황

    Inter_Gallery_list,

    Inter_MakeProfile_Img,

    Inter_Atk_Castle_Info,          //본진 공격 정보
    Inter_King_Manage,              //황제 관리
    Inter_King_History,             //신하 공적 히스토리

    Inter_Rebel_Info,               //반란정보

    /// <summary>
    /// The event minigame screens are last before END.
    /// </summary>
    Inter_Event_Slot,               //이벤트 슬롯
    Inter_Event_Lottery,            //이벤트 복권
    Inter_Event_Wheel,              //이벤트 행운의 수레바퀴

    /// <summary>
    /// END is the number of screens.
    /// </summary>
    END


}
