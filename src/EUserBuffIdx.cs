/// <summary>
/// Index constants 0 to 12 with MAX 13 as their count; Get_StatValue reads m_apBuff at TROOP_ATK_UP
/// and TROOP_HP_UP.
/// </summary>
public class EUserBuffIdx
{
	public const int ITEMPACK_DAY_30 = 0;
	public const int BUILD_SLOT_2 = 1;
	public const int VIP_ACTIVE = 2;
	public const int SHILD_ALL = 3;
	public const int SHILD_SCOUT = 4;
	public const int WORLD_PRODUCT_SPEED = 5;
	public const int TROOP_CNT_MAX = 6;
	public const int TROOP_ATK_UP = 7;
	public const int TROOP_HP_UP = 8;
	public const int PRODUCT_FOOD = 9;
	public const int PRODUCT_WOOD = 10;
	public const int PRODUCT_STONE = 11;
	public const int PRODUCT_IRON = 12;
	public const int MAX = 13;
};
