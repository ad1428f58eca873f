/// <summary>
/// Castle defence state as returned by the castle defence Get_State (GameDefine.EREBUILD).
/// OFF is NONE, ON is FIRE.
/// </summary>
public enum EDef
{
    OFF = 0,
    ON = 1
}
