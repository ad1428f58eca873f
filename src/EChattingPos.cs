/// <summary>
/// Chat channel, sent as one byte.
/// </summary>
public enum EChattingPos
{
    ALL,
    GUILD
}
