/// <summary>
/// Building table indices. HQ is the main building (EBuildName.MAIN).
/// </summary>
public enum EBuild
{
    HQ = 1,
    MITRA_BUILDING = 2
}
