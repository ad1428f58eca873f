/// <summary>
/// Message numbers used by User_Data popups. OK is 0 like the other callers of those popups;
/// YN goes to Msg_Move_ResBuy, which every other caller opens with 6.
/// </summary>
public enum EMsgType
{
    OK = 0,
    YN = 6,
}
