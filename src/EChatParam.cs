/// <summary>
/// User slots of a chat message (Chat_Data.m_apUser).
/// </summary>
public enum EChatParam
{
    PARAM0,
    PARAM1
}
