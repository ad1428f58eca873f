/// <summary>
/// Attack type of a formation slot. NONE (0) marks an empty slot.
/// </summary>
public enum EAtkType
{
    NONE = 0,
    NEAR = 1,
    FAR = 2,
    ALL = 3
}
