/// <summary>
/// Siege state of the king castle, read as one byte.
/// </summary>
public enum EAtkCastleState
{
    IDLE,
    SIEGE_ING,
    ROYALSEAL_ING,
    SIEGE_END,
    END
}
