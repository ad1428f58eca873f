/// <summary>
/// Step width of the pack list arrows.
/// </summary>
public enum EClickEvent
{
    Step_1 = 1
}
