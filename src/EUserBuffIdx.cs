/// <summary>
/// Player buff slots, 0 to 12. Get_StatValue uses TROOP_ATK_UP and TROOP_HP_UP to index m_apBuff.
/// </summary>
public class EUserBuffIdx
{
	public const int ITEMPACK_DAY_30 = (int)(0);
	public const int BUILD_SLOT_2 = (int)(1);
	public const int VIP_ACTIVE = (int)(2);
	public const int SHILD_ALL = (int)(3);
	public const int SHILD_SCOUT = (int)(4);
	public const int WORLD_PRODUCT_SPEED = (int)(5);
	public const int TROOP_CNT_MAX = (int)(6);
	public const int TROOP_ATK_UP = (int)(7);
	public const int TROOP_HP_UP = (int)(8);
	public const int PRODUCT_FOOD = (int)(9);
	public const int PRODUCT_WOOD = (int)(10);
	public const int PRODUCT_STONE = (int)(11);
	public const int PRODUCT_IRON = (int)(12);
	/// <summary>
	/// The buff count, one past the last slot.
	/// </summary>
	public const int MAX = (int)(13);
};
