/// <summary>
/// Guild buff study level used when the partner building is missing.
/// </summary>
public enum EStudyBuildLv
{
    LV0 = 0,
}
