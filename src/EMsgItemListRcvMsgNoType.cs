/// <summary>
/// Message number for the item-list popups; they do not read it.
/// </summary>
public enum EMsgItemListRcvMsgNoType
{
    MULTI = 0,
}
