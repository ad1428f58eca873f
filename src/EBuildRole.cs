/// <summary>
/// Building roles, read as one byte from the building table.
/// </summary>
public enum EBuildRole
{
    MAIN,
    TROOP_ARMY_UP,
    SHIELD_RES,
    MAKE_ARMY,
    STUDY,
    GUILD_SUPPORT,
    CURE_INJURY,
    GATHER_ARMY,
    GEN_MANAGE,
    GEN_TRADE,
    TR_MANAGE,
    CASTLE_GATE,
    SCOUT_TOWER,
    PRODUCT,
    FIRSTAID_FIEF,
    TRANING_ARMY,
    PORT,
    EVENT,
    WORLD_GUILD_MAIN,
    WORLD_GUILD_ADD_SIZE,
    WORLD_GUILD_SAVE_ARMY
}
