/// <summary>
/// Client platform, sent as one byte at login.
/// </summary>
public enum EAppType
{
    ANDROID,
    IPHONE,
    PC
}
