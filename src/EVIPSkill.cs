/// <summary>
/// Contiguous integer constants 0 to 9, with MAX equal to 10, the count of entries before it.
/// </summary>
public class EVIPSkill
{
	public const int STORAGE_UP = 0;
	public const int USER_EXP_UP = 1;
	public const int ALL_ATK_UP = 2;
	public const int INJURE_CNT_MAX = 3;
	public const int FREE_BUILD_TIME = 4;
	public const int PRODUCT_RES = 5;
	public const int MONSTER_MOVE_SPEED_UP = 6;
	public const int CORPS_MOVE_SPEED = 7;
	public const int CORPS_SLOT_UP = 8;
	public const int STAMINA_RECOVERY_UP = 9;
	public const int MAX = 10;
};
