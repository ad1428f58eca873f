/// <summary>
/// Time of day of the town map.
/// </summary>
public enum EDayNight
{
    DAY,
    NIGHT
}
