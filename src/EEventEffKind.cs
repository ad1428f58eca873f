/// <summary>
/// Effect kind of an event, read as one byte.
/// </summary>
public enum EEventEffKind
{
}
