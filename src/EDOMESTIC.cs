/// <summary>
/// Shop table indices of the item packs.
/// </summary>
public enum EDOMESTIC
{
    DAY,
    PACK_1,
    PACK_2,
    PACK_THREE_HOURS
}
