/// <summary>
/// Alliance log kinds.
/// </summary>
public enum EGuildAuthDepth
{
    TAXRATE = 0
}
