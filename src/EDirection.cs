/// <summary>
/// Left or right arrow.
/// </summary>
public enum EDirection
{
    LEFT,
    RIGHT
}
