/// <summary>
/// Reply code; 0 is success as everywhere else.
/// </summary>
public enum ENetErr
{
    Success = 0,
}
