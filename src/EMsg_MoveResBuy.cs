/// <summary>
/// Message number for Msg_Move_ResBuy; every other caller of that popup passes 6.
/// </summary>
public enum EMsg_MoveResBuy
{
    CASH = 6,
}
