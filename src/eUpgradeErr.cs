/// <summary>
/// Build_Info.IS_Build_Upgrade failures, negated. BUILD_LV_1/2 are 3 + prerequisite and
/// FEED_COST to IRON_COST are 5 + resource index.
/// </summary>
public enum eUpgradeErr
{
    ITEM_UPGRADE = 1,
    BUILD_SLOT = 2,
    BUILD_LV_1 = 3,
    BUILD_LV_2 = 4,
    FEED_COST = 5,
    ORE_COST = 6,
    WOOD_COST = 7,
    IRON_COST = 8,
    ITEM_COST = 9,
}
