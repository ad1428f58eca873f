/// <summary>
/// Corps state, read as one byte. Order matters: past READY a corps cannot be edited, past
/// SCOUT it is on an operation, past FIELD_OBJ_IDLE it marches, from BREAKOFF on its troops are out.
/// </summary>
public enum ECorpsState
{
    NONE,
    IDLE,
    DEF,
    READY,
    SCOUT,
    FIELD_OBJ_IDLE,
    BREAKOFF,
    COLLECT_MOVE,
    COLLECT,
    COLLECT_RETURN,
    ATK_MOVE,
    ATK_IDLE,
    ATK,
    ATK_RETURN,
    RALLY_MOVE,
    RALLY_PLAY,
    RALLY_RETURN,
    SCOUT_MOVE,
    SCOUT_RETURN,
    TRANSPORT_MOVE,
    TRANSPORT_RETURN,
    CONGRUENCE_DEF_MOVE,
    CONGRUENCE_DEF,
    CONGRUENCE_DEF_RETURN,
    WORLD_GUILD_SAVE_ARMY_MOVE,
    WORLD_GUILD_SAVE_ARMY,
    WORLD_GUILD_SAVE_RETURN
}
