/// <summary>
/// Shop indices of the castle move kits (EShopItem.MOVE_CASTLE_RANDOM, _AREA, MOVE_CASTLE).
/// </summary>
public enum EGoods
{
    RANDOM_CASTLE_MOVING_KIT = 157,
    TARGET_MOVE_KIT = 158,
    MOVE_KIT = 159
}
