/// <summary>
/// Four single troop types (0-3), their six pairs (4-9), four triples (10-13), ALL at 14, END at
/// 15.
/// </summary>
public enum EGeneralTroop
{
    NEAR_ARMY = 0,
    CAVALRY,
    ARCHER,
    WIZARD,

    NEAR_CAVALRY,
    NEAR_ARCHER,
    NEAR_WIZARD,
    CAVALRY_ARCHER,
    CAVALRY_WIZARD,
    ARCHER_WIZARD,

    NEAR_CAVALRY_ARCHER,
    NEAR_CAVALRY_WIZARD,
    NEAR_ARCHER_WIZARD,
    CAVALRY_ARCHER_WIZARD,

    ALL,
    END,
}
