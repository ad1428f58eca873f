/// <summary>
/// Popup message ids used as centre messages by User_Data.
/// </summary>
public enum EPopupMsg
{
    BUYERROR_C = 55,
}
