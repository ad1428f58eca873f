/// <summary>
/// Repeat kind of an event, read as one byte.
/// </summary>
public enum EEventRepeat
{
}
