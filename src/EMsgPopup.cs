/// <summary>
/// Popup kinds. Msg_None is -1, so the first real popup, Msg_NoClose, is 0.
/// </summary>
public enum EMsgPopup
{
    // EMsgBtn 지점 주의
    Msg_None = -1,

    Msg_NoClose,
    /// <summary>
    /// The one-button and two-button popups are placed ahead of the feature popups.
    /// </summary>
    Msg_OK,
    Msg_YES,                        //에러메세지 처럼 하나의 버튼만 있을 경우(알림-확인)
    Msg_YN,                         //유저 승낙 요구(예-아니오)
    Msg_Web,
    Msg_ItemPack_Item_List,         //14일 30일 아이템 패키지

    Msg_Help,

    Msg_Item_Use,
    Msg_Item_Buy,
    Msg_Move_ResBuy,
    Msg_GenList,
    Msg_TrList,

    Msg_Move_Build,
    Msg_Speed_Up_Build,

    Msg_Troop_ArmySet,
    Msg_Study_Info,

    Msg_Market_Buy_Gen,
    Msg_Market_Cash,
    Msg_Market_Sell_Cancel,
    Msg_Market_Gen_Sell_End,

    Msg_Tr_Disassemble,
    Msg_Tr_LvUp,
    Msg_Tr_NoSelect_DefItem,

    Msg_WorldMap_MovePos,

    Msg_Set_BookMark,

    Msg_Agree,                      //(수락-거절) 친구 요청, 길드 가입

    Msg_Guild_Study_Cnt_Init,
    Msg_Guild_Member_Manage,

    Msg_Guild_Grade_Manage,
    Msg_Select_Nation,              //출신 국가 선택
    Msg_Set_Friendship_Guild,

    Msg_ChatRoom_Invite,
    Msg_Item_List,

    /// <summary>
    /// The user skill popup covers both using a skill effect and buying a stat slot.
    /// </summary>
    Msg_User_Skill,                 //스킬 효과 활용 용인지 스텟 슬롯 구매한 것

    Msg_Post_War_User_Info,         //우체통 전투 결과의 세부 정보

    Msg_Res_Area_Guild_List,

    Msg_DayJoinReward,              //일일 접속 보상

    Msg_ItemPack_30Day_Info,
    Msg_ItemPack_30Day_Buy,

    Msg_CorpsMax,

    Msg_Corps_Return_ItemUse,

    Msg_Select_Language,
    Msg_Guild_Build_SelectPrice,

    Msg_OpenBlockTile,

    Msg_Item_Use_2,

    Msg_Reward_Item_Get,

    Msg_Coprs_MoveSpeedUP_ItemUse,

    Msg_Stage_Event_Rank_Reward,    //이벤트 일간 랭킹 리스트 리워드 획득

    Msg_Invite,

    Msg_Invite_FriendList,

    Msg_Name_Change,

    Msg_Alarm_StudyInfo,

    Msg_Res_Transport,

    Msg_Select_SNS,

    Msg_AccountList,

    Msg_UserLvUP,

    Msg_ItemPack_List,              //여러 아이템 차지 패키지 가격/세부 정보 리스트로 보기

    Msg_Evaluate,                   //앱 평가요청

    Msg_Post_Exp_LV_Corps,

    Msg_Select_Troop_Type,

    Msg_DayQuest_Detail,

    Msg_BuyBead,                    //보주 구매

    Msg_Rally_Corps_Return_ItemUse,

    Msg_ItemPack_Package_Item_List,

    Msg_King_Give,

    Msg_Search_User_List,

    Msg_Army_Retire,                //병력 은퇴

    Msg_Day_PopUp,                  //코인 상점, 출석 팝업

    Msg_Report_User,                // 게임 유저 신고

    /// <summary>
    /// Msg_SyncYes is for cases where the ok and yes buttons can fire at the same time.
    /// </summary>
    Msg_SyncYes,                    //ok 혹은 yes 버튼이 동시에 실행되는 경우가 있아서 추가

    Msg_Rebel_Info,                 //반란 정보

    Msg_Select_LordRebel_Count,     //반란 수령 횟수 선택

    Msg_Luck_Win,                   //대박 복권


    /// <summary>
    /// END is the number of popups, with Msg_None not counted.
    /// </summary>
    END
}
