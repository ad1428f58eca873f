/// <summary>
/// Bag sub tabs; the value is the index of the sub tab button.
/// </summary>
public enum EBagSub
{
    DA,
    BUFF,
    WAR,
    ETC
}
