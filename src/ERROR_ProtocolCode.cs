/// <summary>
/// Reply code; 0 is success.
/// </summary>
public enum ERROR_ProtocolCode
{
    Success = 0,
}
