/// <summary>
/// Gather kinds: four resources (0-3), REVERT_CASHPOINT (4), SUPER variants (5-8), END.
/// </summary>
public enum EGatherKind
{
    FOOD,
    WOOD,
    STONE,
    IRON,
    REVERT_CASHPOINT,
    SUPER_FOOD,
    SUPER_WOOD,
    SUPER_STONE,
    SUPER_IRON,
    END,
}
