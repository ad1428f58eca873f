/// <summary>
/// Bag tabs; the value is the index of the tab button.
/// </summary>
public enum EBagTab
{
    POSSESS,
    SHOP
}
