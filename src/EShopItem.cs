/// <summary>
/// Shop item ids, not a dense index. The values have gaps and are not in order, and there is no
/// MAX. Do not size or loop an array by these constants.
/// </summary>
public class EShopItem
{
	public const int ITEMPACK_DAY_30 = (int)(55);
	public const int CASH_HEALTH = (int)(213);
	public const int RESPACK1 = (int)(246);
	public const int RESPACK2 = (int)(247);
	public const int RESPACK3 = (int)(248);
	public const int GET_PREMIUM_GEN_0_5 = (int)(249);
	public const int LUCK_COUPON = (int)(250);
	public const int LOTTERY_COUPON = (int)(251);
	public const int OLD_COUPON = (int)(252);
	public const int JACKPOT_ITEM = (int)(253);
	public const int WHEEL_COUPON = (int)(254);
	public const int GET_ALL_GEN_0 = (int)(67);
	public const int GET_ALL_GEN_0_10 = (int)(68);
	public const int GET_NORMAL_GEN_0 = (int)(69);
	public const int GET_NORMAL_GEN_0_10 = (int)(70);
	public const int GET_HIGH_GEN_0 = (int)(71);
	public const int GET_HIGH_GEN_0_10 = (int)(72);
	public const int GET_PREMIUM_GEN_0 = (int)(73);
	public const int GET_PREMIUM_GEN_0_10 = (int)(74);
	public const int GET_GEN_STAR_1 = (int)(75);
	public const int GET_GEN_STAR_2 = (int)(76);
	public const int GET_GEN_STAR_3 = (int)(77);
	public const int GET_GEN_STAR_4 = (int)(78);
	public const int GET_GEN_STAR_5 = (int)(79);
	public const int GET_ALL_TR_0 = (int)(80);
	public const int GET_ALL_TR_0_10 = (int)(81);
	public const int GET_NORMAL_TR_0 = (int)(82);
	public const int GET_NORMAL_TR_0_10 = (int)(83);
	public const int GET_HIGH_TR_0 = (int)(84);
	public const int GET_HIGH_TR_0_10 = (int)(85);
	public const int GET_PREMIUM_TR_0 = (int)(86);
	public const int GET_PREMIUM_TR_0_10 = (int)(87);
	public const int GET_TR_STAR_1 = (int)(88);
	public const int GET_TR_STAR_2 = (int)(89);
	public const int GET_TR_STAR_3 = (int)(90);
	public const int GET_TR_STAR_4 = (int)(91);
	public const int GET_TR_STAR_5 = (int)(92);
	public const int BUILD_MOVE = (int)(93);
	public const int MOVE_CASTLE_RANDOM = (int)(157);
	public const int MOVE_CASTLE_AREA = (int)(158);
	public const int MOVE_CASTLE = (int)(159);
	public const int NICK_NAME_CHANGE = (int)(160);
	public const int PROFILE_CHANGE = (int)(161);
	public const int CORPS_RETURN = (int)(162);
	public const int CORPS_RETURN_3SEC = (int)(163);
	public const int CORPS_SPEED_UP_25 = (int)(164);
	public const int CORPS_SPEED_UP_50 = (int)(165);
	public const int BUILD_SLOT = (int)(166);
	public const int EMPEROR_SWORD = (int)(167);
	public const int USER_STUDY_INIT = (int)(173);
	/// <summary>
	/// Blue, red and rainbow beads sit 4 ids apart (174, 178, 182). The ids between them are not
	/// named here.
	/// </summary>
	public const int BLUE_BEAD = (int)(174);
	public const int RED_BEAD = (int)(178);
	public const int RAINBOW_BEAD = (int)(182);
	public const int ADD_CP = (int)(186);
	public const int ADD_GEN = (int)(187);
	public const int TREA_ENCHANT = (int)(188);
	public const int RALLY_RETURN = (int)(208);
	/// <summary>
	/// 215 is listed before 214. The order of these lines carries no meaning; only the values do.
	/// </summary>
	public const int WORLD_LINK = (int)(215);
	public const int ADD_CORPSCP = (int)(214);
};
