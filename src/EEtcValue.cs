/// <summary>
/// Named indices into the general settings table. They run without gaps from 0 to 56, so each
/// constant doubles as an array slot.
/// </summary>
public class EEtcValue
{
	public const int FOOD_MAX = (int)(0);
	public const int WOOD_MAX = (int)(1);
	public const int STONE_MAX = (int)(2);
	public const int IRON_MAX = (int)(3);
	public const int STAMINA_MAX = (int)(4);
	public const int REVERT_CASHPOINT_MAX = (int)(5);
	public const int CASHPOINT_MAX = (int)(6);
	public const int BLUE_BEAD_MAX = (int)(7);
	public const int RED_BEAD_MAX = (int)(8);
	public const int RAINBOW_BEAD_MAX = (int)(9);
	public const int TREA_ENCHANT_MAX = (int)(10);
	public const int BAG_ITEM_MAX = (int)(11);
	public const int GEN_ADD_CNT_MAX = (int)(12);
	public const int TR_ADD_CNT_MAX = (int)(13);
	public const int IDLE_CORPS_CNT_MAX = (int)(14);
	public const int CORPS_ATK_CNT_BASE_MAX = (int)(15);
	public const int PRODUCE_GET_TIME = (int)(16);
	public const int PRODUCE_ICON_START_TIME = (int)(17);
	public const int PRODUCE_MAX_TIME = (int)(18);
	public const int BUILD_UPGRADE_END = (int)(19);
	public const int ADD_CP_MAX = (int)(20);
	public const int ARMY_MAX = (int)(21);
	public const int CASTLE_DEF_FIRE_VALUE = (int)(22);
	public const int CASTLE_DEF_CURE_VALUE = (int)(23);
	public const int CASTLE_DEF_FIRE_TIME = (int)(24);
	public const int CASTLE_DEF_FIRE_END_CASH = (int)(25);
	public const int CASTLE_DEF_CURE_CASH = (int)(26);
	public const int STAMINA_TIME = (int)(27);
	public const int CREATE_GUILD_CASH = (int)(28);
	public const int GUILD_STUDY_RES_CNT_MAX = (int)(29);
	public const int GUILD_STUDY_RES_CNT_TIME = (int)(30);
	public const int GUILD_STUDY_CASH_CNT_MAX = (int)(31);
	public const int GUILD_STUDY_CASH_CNT_TIME = (int)(32);
	public const int GUILD_STUDY_INIT_CNT_CASH = (int)(33);
	public const int LOAD_TILE_DIS = (int)(34);
	public const int GUILD_PLAY_TIME = (int)(35);
	public const int GUILD_HELP_DOWN_TIME = (int)(36);
	public const int GUILD_FLAG_BASE_CNT = (int)(37);
	public const int GUILD_NAME_CHANGE_CASH = (int)(38);
	public const int GUILD_FLAG_CHANGE_CASH_NORMAL = (int)(39);
	public const int GUILD_FLAG_CHANGE_CASH_CUSTOM = (int)(40);
	public const int GUILD_DISPERSE_MIN_FOOD = (int)(41);
	public const int GUILD_DISPERSE_MIN_WOOD = (int)(42);
	public const int GUILD_DISPERSE_MIN_STONE = (int)(43);
	public const int GUILD_DISPERSE_MIN_IRON = (int)(44);
	public const int GUILD_DISPERSE_MIN_GOLD = (int)(45);
	public const int PORT_INIT_LIST_CASH = (int)(46);
	public const int SERVER_MOVE_USER_MAIN_BULD_LV = (int)(47);
	public const int SERVER_MOVE_USER_JOIN_TIME = (int)(48);
	public const int ATK_LIMIT_MAIN_BUILD_LV = (int)(49);
	public const int GUILD_MAIN_BUILD_CASH = (int)(50);
	public const int GUILD_MAIN_BUILD_POINT = (int)(51);
	public const int GUILD_BUILD_CURE_CASH = (int)(52);
	public const int GUILD_BUILD_CURE_POINT = (int)(53);
	public const int GUILD_BUILD_FIRE_VALUE = (int)(54);
	public const int GUILD_BUILD_CURE_VALUE = (int)(55);
	public const int ADD_COPRSCP_MAX = (int)(56);
	/// <summary>
	/// The count of settings, one past the last index. A new setting needs the next free index, and
	/// MAX must move up with it so that anything sized or looped by MAX still covers it.
	/// </summary>
	public const int MAX = (int)(57);
};
