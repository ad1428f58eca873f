/// <summary>
/// Message number for Msg_Move_ResBuy when cash is short; every other caller of that popup
/// passes 6.
/// </summary>
public enum EMsg_Money_Lack_Buy
{
    NO_CASH = 6,
}
