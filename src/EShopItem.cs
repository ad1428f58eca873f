/// <summary>
/// Maps shop item names to fixed integer ids. The values are sparse and not in numeric order,
/// running from 55 to 254 with gaps. No MAX member is declared, so these ids suit lookups and
/// comparisons rather than sizing an array.
/// </summary>
public class EShopItem
{
	public const int ITEMPACK_DAY_30 = 55;
	public const int CASH_HEALTH = 213;
	public const int RESPACK1 = 246;
	public const int RESPACK2 = 247;
	public const int RESPACK3 = 248;
	public const int GET_PREMIUM_GEN_0_5 = 249;
	public const int LUCK_COUPON = 250;
	public const int LOTTERY_COUPON = 251;
	public const int OLD_COUPON = 252;
	public const int JACKPOT_ITEM = 253;
	public const int WHEEL_COUPON = 254;
	/// <summary>
	/// 67 to 79 and 80 to 92 are two unbroken runs with the same layout. Subtracting 67 or 80 gives
	/// the same offset for matching entries; for example, GET_HIGH_GEN_0 (71) and GET_HIGH_TR_0
	/// (84) both give 4.
	/// </summary>
	public const int GET_ALL_GEN_0 = 67;
	public const int GET_ALL_GEN_0_10 = 68;
	public const int GET_NORMAL_GEN_0 = 69;
	public const int GET_NORMAL_GEN_0_10 = 70;
	public const int GET_HIGH_GEN_0 = 71;
	public const int GET_HIGH_GEN_0_10 = 72;
	public const int GET_PREMIUM_GEN_0 = 73;
	public const int GET_PREMIUM_GEN_0_10 = 74;
	public const int GET_GEN_STAR_1 = 75;
	public const int GET_GEN_STAR_2 = 76;
	public const int GET_GEN_STAR_3 = 77;
	public const int GET_GEN_STAR_4 = 78;
	public const int GET_GEN_STAR_5 = 79;
	public const int GET_ALL_TR_0 = 80;
	public const int GET_ALL_TR_0_10 = 81;
	public const int GET_NORMAL_TR_0 = 82;
	public const int GET_NORMAL_TR_0_10 = 83;
	public const int GET_HIGH_TR_0 = 84;
	public const int GET_HIGH_TR_0_10 = 85;
	public const int GET_PREMIUM_TR_0 = 86;
	public const int GET_PREMIUM_TR_0_10 = 87;
	public const int GET_TR_STAR_1 = 88;
	public const int GET_TR_STAR_2 = 89;
	public const int GET_TR_STAR_3 = 90;
	public const int GET_TR_STAR_4 = 91;
	public const int GET_TR_STAR_5 = 92;
	public const int BUILD_MOVE = 93;
	public const int MOVE_CASTLE_RANDOM = 157;
	public const int MOVE_CASTLE_AREA = 158;
	public const int MOVE_CASTLE = 159;
	public const int NICK_NAME_CHANGE = 160;
	public const int PROFILE_CHANGE = 161;
	public const int CORPS_RETURN = 162;
	public const int CORPS_RETURN_3SEC = 163;
	public const int CORPS_SPEED_UP_25 = 164;
	public const int CORPS_SPEED_UP_50 = 165;
	public const int BUILD_SLOT = 166;
	public const int EMPEROR_SWORD = 167;
	public const int USER_STUDY_INIT = 173;
	/// <summary>
	/// BLUE_BEAD, RED_BEAD and RAINBOW_BEAD sit four apart at 174, 178 and 182, and the ids between
	/// them belong to no name here.
	/// </summary>
	public const int BLUE_BEAD = 174;
	public const int RED_BEAD = 178;
	public const int RAINBOW_BEAD = 182;
	public const int ADD_CP = 186;
	public const int ADD_GEN = 187;
	public const int TREA_ENCHANT = 188;
	public const int RALLY_RETURN = 208;
	public const int WORLD_LINK = 215;
	public const int ADD_CORPSCP = 214;
};
