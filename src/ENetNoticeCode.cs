/// <summary>
/// Reply code; 0 is success.
/// </summary>
public enum ENetNoticeCode
{
    SUCCESS = 0,
}
