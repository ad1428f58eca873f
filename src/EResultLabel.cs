namespace GlobalDefine
{
    /// <summary>
    /// Reply codes of the chat and profile-image requests. SUCCESS is 0; CHAT_SEND_ERR carries
    /// an Int32 cooldown in seconds.
    /// </summary>
    public enum EResultLabel
    {
        SUCCESS = 0,
        SYNCRO_ERROR = 1,
        CHAT_SEND_ERR = 2,
    }
}
