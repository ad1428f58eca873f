/// <summary>
/// Rows of the build condition list.
/// </summary>
public enum EBuild_Limit_Info_Type
{
    BUILD_SLOT,
    BUILD_LIMIT,
    PRICE,
    PRICE_ITEM
}
