/// <summary>
/// Login authentication kind, sent as one byte.
/// </summary>
public enum EAuthKind
{
    NORMAL = 0
}
