/// <summary>
/// Reply code; 0 is success.
/// </summary>
public enum eNetResult
{
    OK = 0,
}
