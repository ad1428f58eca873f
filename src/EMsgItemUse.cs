/// <summary>
/// Slots of the value array handed to Msg_ItemUse. COUNT is optional, so it is the last slot.
/// </summary>
public enum EMsgItemUse
{
    BAG_DATA = 0,
    COUNT = 1,
}
