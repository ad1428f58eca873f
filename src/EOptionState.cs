/// <summary>
/// Slots of GameMgr.m_abOptionState. Day_CheckOn is the treasure default-item warning,
/// EOption.TR_DEF_MSG_POPUP.
/// </summary>
public enum EOptionState
{
    Day_CheckOn = (int)EOption.TR_DEF_MSG_POPUP,
}
