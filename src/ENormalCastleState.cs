/// <summary>
/// Sprites of Rebel_Def_Info_ListItem.m_aspCorpsState.
/// </summary>
public enum ENormalCastleState
{
    USER = 0,
    MOVE = 1,
    ATTACK = 2,
    COLLECT = 3,
}
