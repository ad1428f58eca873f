/// <summary>
/// Guild help request kinds. NONE is -1.
/// </summary>
public enum EHelpState
{
    NONE = -1,

    BUILD_UPGRADE = 0,      // 건물 건설
    BUILD_REMOVE,           // 건물 철거
    BUILD_STUDY,            // 건물 공부

    CURE,                   // 치료

    /// <summary>
    /// MAX is 4, the count of the help kinds.
    /// </summary>
    MAX,
}
