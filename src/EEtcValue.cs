/// <summary>
/// Holds integer constants that name positions 0 to 56 in a dense list of values, with MAX closing
/// the list. The class has no fields or methods beyond these compile-time constants. Its values can
/// be used wherever a constant int is needed, such as array indices or switch labels.
/// </summary>
public class EEtcValue
{
	/// <summary>
	/// FOOD_MAX through IRON_MAX follow the food, wood, stone, iron order that the PRODUCT_*
	/// members of EStudySkill and EUserBuffIdx also use.
	/// </summary>
	public const int FOOD_MAX = 0;
	public const int WOOD_MAX = 1;
	public const int STONE_MAX = 2;
	public const int IRON_MAX = 3;
	public const int STAMINA_MAX = 4;
	public const int REVERT_CASHPOINT_MAX = 5;
	public const int CASHPOINT_MAX = 6;
	public const int BLUE_BEAD_MAX = 7;
	public const int RED_BEAD_MAX = 8;
	public const int RAINBOW_BEAD_MAX = 9;
	public const int TREA_ENCHANT_MAX = 10;
	public const int BAG_ITEM_MAX = 11;
	public const int GEN_ADD_CNT_MAX = 12;
	public const int TR_ADD_CNT_MAX = 13;
	public const int IDLE_CORPS_CNT_MAX = 14;
	public const int CORPS_ATK_CNT_BASE_MAX = 15;
	public const int PRODUCE_GET_TIME = 16;
	public const int PRODUCE_ICON_START_TIME = 17;
	public const int PRODUCE_MAX_TIME = 18;
	public const int BUILD_UPGRADE_END = 19;
	public const int ADD_CP_MAX = 20;
	public const int ARMY_MAX = 21;
	public const int CASTLE_DEF_FIRE_VALUE = 22;
	public const int CASTLE_DEF_CURE_VALUE = 23;
	public const int CASTLE_DEF_FIRE_TIME = 24;
	public const int CASTLE_DEF_FIRE_END_CASH = 25;
	public const int CASTLE_DEF_CURE_CASH = 26;
	public const int STAMINA_TIME = 27;
	public const int CREATE_GUILD_CASH = 28;
	public const int GUILD_STUDY_RES_CNT_MAX = 29;
	public const int GUILD_STUDY_RES_CNT_TIME = 30;
	public const int GUILD_STUDY_CASH_CNT_MAX = 31;
	public const int GUILD_STUDY_CASH_CNT_TIME = 32;
	public const int GUILD_STUDY_INIT_CNT_CASH = 33;
	public const int LOAD_TILE_DIS = 34;
	public const int GUILD_PLAY_TIME = 35;
	public const int GUILD_HELP_DOWN_TIME = 36;
	public const int GUILD_FLAG_BASE_CNT = 37;
	public const int GUILD_NAME_CHANGE_CASH = 38;
	public const int GUILD_FLAG_CHANGE_CASH_NORMAL = 39;
	public const int GUILD_FLAG_CHANGE_CASH_CUSTOM = 40;
	/// <summary>
	/// The disperse minimums keep that same resource order at 41 to 44, with GOLD added at 45.
	/// </summary>
	public const int GUILD_DISPERSE_MIN_FOOD = 41;
	public const int GUILD_DISPERSE_MIN_WOOD = 42;
	public const int GUILD_DISPERSE_MIN_STONE = 43;
	public const int GUILD_DISPERSE_MIN_IRON = 44;
	public const int GUILD_DISPERSE_MIN_GOLD = 45;
	public const int PORT_INIT_LIST_CASH = 46;
	public const int SERVER_MOVE_USER_MAIN_BULD_LV = 47;
	public const int SERVER_MOVE_USER_JOIN_TIME = 48;
	public const int ATK_LIMIT_MAIN_BUILD_LV = 49;
	public const int GUILD_MAIN_BUILD_CASH = 50;
	public const int GUILD_MAIN_BUILD_POINT = 51;
	public const int GUILD_BUILD_CURE_CASH = 52;
	public const int GUILD_BUILD_CURE_POINT = 53;
	public const int GUILD_BUILD_FIRE_VALUE = 54;
	public const int GUILD_BUILD_CURE_VALUE = 55;
	public const int ADD_COPRSCP_MAX = 56;
	/// <summary>
	/// Equals the count of members above, because they run from 0 to 56 with no gaps. A new member
	/// keeps this true only if it takes 57 and MAX rises to 58.
	/// </summary>
	public const int MAX = 57;
};
