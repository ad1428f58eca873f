/// <summary>
/// Result code of a request; 0 is success.
/// </summary>
public enum EError
{
    NONE = 0
}
