/// <summary>
/// Popup message numbers for the Msg_YN speed-up and cash prompts in Build_Info. They avoid
/// the numbers that Get_PopupMsg formats specially, because these prompts pass a name and a
/// cash amount, or no values at all.
/// </summary>
public enum EMsgKind
{
    Msg_Speed_Up_Build_Cash_Free = 15,
    Msg_Speed_Item_Msg_4 = 4,
    Msg_Speed_Item_BtnEvent_ETC = 16,
    Msg_Remove_Now_Use_Cash = 17,
    Msg_Army_Speed_Up = 19,
    Msg_Cure_Now_Use_Cash = 20,
    Msg_Study_Speed_Up = 21,
}
