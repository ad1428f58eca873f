/// <summary>
/// Popup link targets. NONE is 0, and LINK is 1.
/// </summary>
public enum EPopUpType
{
    NONE = 0,               
    LINK,

    /// <summary>
    /// The UP members open the upgrade popup for a building.
    /// </summary>
    UP_MAIN,                //본진
    UP_TROOP_ARMY_UP,       //군대 숙련도 강화센터
    UP_SHIELD_RES,          //자원 보호막
    UP_BARRACKS,            //병영
    UP_STUDY,               //서당
    UP_GUILD_SUPPORT,       //길드 건물 장군전당
    UP_CURE_INJURY,         //치료소
    UP_GATHER_ARMY,         //집결소
    UP_GEN_MANAGE,          //장군부
    UP_GEN_TRADE,           //인재기용
    UP_TR_MANAGE,           //보물고
    UP_CASTLE_GATE,         //성문
    UP_SCOUT_TOWER,         //정찰소
    UP_PRODUCT_FOOD,        //식량 생산 시설
    UP_PRODUCT_WOOD,        //원목 생산 시설
    UP_PRODUCT_STONE,       //석재 생산 시설
    UP_PRODUCT_IRON,        //철광 생산 시설
    UP_FIRSTAID_FIEF,       //붕당 구호소
    UP_TRANING_ARMY,        //정훈원

    /// <summary>
    /// The GO members move the player to a place or page.
    /// </summary>
    GO_PORT,                //항만 이동(2
    GO_PORT_BUY,            //항만 구매 페이지 이동
    GO_PORT_SELL,           //항만 판매 페이지 이동
    GO_BARRACKS_MAKE_ARMY,
    GO_BARRACKS_MAKE_ARMY_NEAR,
    GO_BARRACKS_MAKE_ARMY_CAVALRY,
    GO_BARRACKS_MAKE_ARMY_ARCHER,
    GO_BARRACKS_MAKE_ARMY_WIZARD,

    /// <summary>
    /// The event expedition targets share the GO_AFFAIRS_BUILD_EVENT prefix.
    /// </summary>
    GO_AFFAIRS_BUILD_EVENT,             //국가 일을 창 이벤트 원정
    GO_AFFAIRS_BUILD_EVENT_NOW,
    GO_AFFAIRS_BUILD_EVENT_NOW_RECRUIT_POINT,
    GO_AFFAIRS_BUILD_EVENT_NOW_UPGRADE_POINT,
    GO_AFFAIRS_BUILD_EVENT_NOW_MON_ATK_POINT,
    GO_AFFAIRS_BUILD_EVENT_NOW_GATHER_POINT,
    GO_AFFAIRS_BUILD_EVENT_NOW_KILL_POINT,
    GO_AFFAIRS_BUILD_EVENT_NOW_GATHER_10PER,

    GO_GUILD_GIVE,          //길드 기부
    GO_GUILD_HELP,          //길드 치료
    /// <summary>
    /// The comment says individual production facilities are reached through a MapBuildType value
    /// instead.
    /// </summary>
    GO_PRODUCT_RES,         //생산 시설 각각으로 이동 가능하게 MapBuildType GO_PRODUCT_?WORLD로 대체
    GO_ATK_MONSTER,         //몬스터 공격
    GO_ATK_USER,            //유저 토벌
    GO_SIEGE_MAIN,          //성 공명

    /// <summary>
    /// New links are added just before END so that earlier values keep their numbers.
    /// </summary>
    GO_ROYAL_FLAG_EMPEROR_GIFT, //황제구호
    GO_AFFAIRS_BUILD_EVENT_NOW_HWANG_REBEL, //이벤트 원정 중원 진출 줄업
    GO_AFFAIRS_BUILD_EVENT_NOW_EMPEROR_REBEL, //이벤트 원정 천하 진출 줄업
    GO_AFFAIRS_BUILD_EVENT_NOW_SHAKE, //이벤트 원정 세력 감소 줄업
    GO_AFFAIRS_BUILD_EVENT_NOW_BOSS_MONSTER, //이벤트 원정 보스 몬스터 줄업

    /// <summary>
    /// END is the number of link kinds.
    /// </summary>
    END
}
