/// <summary>
/// Message number for the Msg_YN buy confirmation; a plain text message.
/// </summary>
public enum EMsgRcvMsgNoType_Common_Buy
{
    NORMAL = 0,
}
