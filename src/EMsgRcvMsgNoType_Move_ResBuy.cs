/// <summary>
/// Message number for Msg_Move_ResBuy; every other caller of that popup passes 6.
/// </summary>
public enum EMsgRcvMsgNoType_Move_ResBuy
{
    BUY_GO_CHARGE = 6,
}
