/// <summary>
/// City tile index of the first route in PlayMap.m_v3MakeArmyWayPosition.
/// </summary>
public enum ETileIdx
{
    WEST_PLAY_0 = 0,
}
