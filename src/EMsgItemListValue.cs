/// <summary>
/// Slots of the value array handed to the item-pack list popups. MAX is the count.
/// </summary>
public enum EMsgItemListValue
{
    IDX = 0,
    MAX = 1,
}
