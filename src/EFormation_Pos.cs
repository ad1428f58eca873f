/// <summary>
/// MAX is the number of formation slots.
/// </summary>
public enum EFormation_Pos
{
    MAX = 12
}
