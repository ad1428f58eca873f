/// <summary>
/// Kind of a Char_BasicInfo.
/// </summary>
public enum ECharType
{
    USER,
    ANIMAL
}
