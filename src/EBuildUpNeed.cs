/// <summary>
/// Negative results of User_Data.IS_Build, the same codes as Build_Info.IS_Build_Upgrade.
/// ft_err - i names prerequisite i, food_err - i resource i.
/// </summary>
public enum EBuildUpNeed
{
    slot_err = -1,
    cnt_err = -2,
    ft_err = -3,
    food_err = -5
}
