/// <summary>
/// Level index into a building upgrade table.
/// </summary>
public enum EBuildLv
{
    LV0 = 0
}
