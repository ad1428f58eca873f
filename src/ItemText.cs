/// <summary>
/// Popup message ids used by the world selection menu. They avoid the numbers that
/// Get_PopupMsg formats specially, because the callers pass other values or none; ITEM_12 is
/// an item-use message like the other Msg_Item_Use_2 callers' 58.
/// </summary>
public enum ItemText
{
    ITEM_12 = 58,
    WORLD_CASTLE_26 = 26,
    WORLD_ATK_177 = 57,
    WORLD_ATK_179 = 59,
    WORLD_ATK_180 = 60,
    WORLD_ATK_181 = 61,
    WORLD_ATK_183 = 63,
    WORLD_ATK_186 = 64,
    WORLD_ATK_192 = 69,
}
