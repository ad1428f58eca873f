/// <summary>
/// Rows of the study condition list.
/// </summary>
public enum EBuild_Study_Limit_Info
{
    BUILD_UPGRADE,
    STUDY,
    STUDY_LIMIT,
    BUILD_LIMIT,
    PRICE
}
