/// <summary>
/// Kinds of walking characters on the town map.
/// </summary>
public enum ECharacterType
{
    TROOP,
    PEOPLE,
    ANIMAL
}
