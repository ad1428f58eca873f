/// <summary>
/// Event kinds, read as one byte, also the slots of Tool_Data.m_apEventReward. The point
/// reward tables run from POINT_1 to Count - 1.
/// </summary>
public enum EEventKind
{
    STAGE,
    FINAL,
    BINGO,
    POINT_1,
    Count
}
