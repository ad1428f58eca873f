/// <summary>
/// Defines integer-coded enums shared across the game: quest kinds and states, rally phases,
/// resource items and value types, selection menus, sort modes, statistics and study kinds. Every
/// enum ends with an END or MAX member equal to the number of members counted from zero, which
/// suits use as an array size or loop bound.
/// </summary>
public enum EQuestKind {
	PRODUCT_RES_ONCE = 0,
	GATHER_RES_ACC = 1, 
	PRODUCT_ARMY_ACC = 2,
	POWER = 3,
	STUDY = 4, 
	BUILD = 5,
	ATK_MONSTER_WIN = 6,
	ATK_USER_WIN = 7, 
	LOSS_ARMY = 8, 
	PRODUCT_RES_ACC = 9,
	SUPPORT_RES = 10,
	SUPPORT_ARMY = 11, 
	CURE_ARMY = 12, 
	GUILD_HELP = 13, 
	DAY_ATTEND = 14,
	GUILD_GIVE = 15,
	GEN_PACK = 16,
	GEN_MARKET_BUY = 17,
	GEN_MARKET_SELL = 18,
	GEN_COMPOSE = 19, 
	GEN_EXP = 20,
	EMPEROR_REWARD = 21,
	END = 22
}
public enum EQuestState {
	IDLE = 0,
	SUCCESS = 1,
	ITEMGET = 2,
	END = 3
};

public enum ERallyState {
	IDLE = 0,
	ATK_MOVE = 1,
	ATK_IDLE = 2,
	ATK = 3,
	END = 4,
};

public enum EResItem
{ 
	/// <summary>
	/// NONE is -1, so it falls outside the zero-based range that MAX counts.
	/// </summary>
	NONE				= -1,
	FOOD				= 0, 
	WOOD				= 1, 
	STONE				= 2, 
	IRON				= 3, 
	REVERT_CASHPOINT	= 4,	// 환불 캐쉬포인트 
	CASHPOINT			= 5,	// 유료
	STAMINA				= 6,	// 체력 
	SILVER				= 7,
	GUILD_POINT			= 8,
	GIVE_POINT			= 9,
	MAX					= 10	// 최대 아이템 수 
}
#region ENUM_RESOURCE_TYPE
/// <summary>
/// Orders resources differently from EResItem, where FOOD is 0 but here it is 2, so values cannot
/// be cast between the two directly.
/// </summary>
public enum EResValueType : int
{
	STAMINA			= 0
	, CP
	, FOOD
	, WOOD
	, STONE
	, IRON
	, REVERT_CASHPOINT
	, CASHPOINT
	, CASHPOINT_ALL
	, USER_LV
	, VIP_LV
	, POWER
	, SILVER
	, END
}
#endregion
public enum ESelectMenu
{
	/// <summary>
	/// NONE is -1 for no selection, INFO_RES starts at 0, and END comes to 35.
	/// </summary>
	NONE = -1,
	INFO_RES,
	GATHER,
	ATK,
	SCOUT,
	RETURN,

	INFO_CORPS,
	CALL_BACK,
	CALL_BACK_3SEC,
	CORPS_SPEED_UP_25,
	CORPS_SPEED_UP_50,

	MOVE_CASTLE,
	MOVE_CASTLE_AREA,
	GUILD_FLAG,
	GUILD_BUILD,
	USER_INFO,

	SET_BUFF,
	GO_DOMESTIC,
	USER_TRANSPORT,
	RALLY_DEF,
	RALLY_ATK,

	DEF_CORPS_LIST,
	INFO_GUILD,
	SAVE_ARMY,
	MOVE_CASTLE_RANDOM,
	INFO_GUILD_DETAIL,

	ATK_CASTLE_USER_GRADE_INFO,
	SIEGE_INFO,
	EMPEROR_LIST,
	EMPEROR_GIFT,
	GUILD_RANKING,

	APPOINT,
	CONFERMENT,
	SET_CORP,
	REBEL_INFO,
	REBEL_DEF,

	END
};


public enum ESortMode
{
	NONE = -1,
	GRADE = 0,
	LEVEL,
	STRENGTH,
	LEADERSHIP,
	INTELLECT,
	CP,
	WEIGHT,
	MOVE_SPEED,

	END
};


public enum EStatistical
{
	POWER_RANK,
	KILLCNT,
	DAMAGE,
	SIEGE_WIN,
	SIEGE_LOSE,
	DEF_SIEGE_WIN,
	DEF_SIEGE_LOSE,
	SCOUT,
	CURE,

	MAX
};


public enum EStudyKind
{
	NONE = -1,
	USER_DOMESTIC,
	USER_WAR,
	STUDY_BUILD_DOMESTIC,
	STUDY_BUILD_WAR,
	GUILD_DOMESTIC,
	GUILD_WAR,

	MAX
};
