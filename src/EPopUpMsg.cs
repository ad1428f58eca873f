/// <summary>
/// Text ids for the mail list. MAIL_Alram_text goes to Msg_OK with no values and the
/// Del_Mail_work pair to Get_PopupMsg without values, so they are plain popup messages;
/// Del_Mail_work_30day is an interface string id (Load_Post_Get_Item).
/// </summary>
public enum EPopUpMsg
{
    Del_Mail_work = 43,
    Del_Mail_work_fail = 44,
    MAIL_Alram_text = 45,
    Del_Mail_work_30day = 46,
}
