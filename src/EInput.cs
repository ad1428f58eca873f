/// <summary>
/// Message number for the chat-room invite popup; the popup does not read it.
/// </summary>
public enum EInput
{
    none = 0,
}
