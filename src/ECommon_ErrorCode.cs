/// <summary>
/// Result code of a request; 0 is success.
/// </summary>
public enum ECommon_ErrorCode
{
    OK = 0
}
