/// <summary>
/// Slots of the value array handed to the buy popups. NAME is slot 0 because popup message 6
/// formats value 0 as the item name. MAX is the count.
/// </summary>
public enum EMsgBuy
{
    NAME = 0,
    YN = 1,
    MAX = 2,
}
