/// <summary>
/// Shop table indices of the item packs.
/// </summary>
public enum EDOMESTIC
{
    DAY = 55,
    PACK_1 = 1,
    PACK_2,
    PACK_THREE_HOURS
}
