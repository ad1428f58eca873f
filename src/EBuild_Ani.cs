/// <summary>
/// Building animator triggers; the names are used as trigger names.
/// </summary>
public enum EBuild_Ani
{
    Idle,
    Select,
    Move,
    MoveSelect
}
