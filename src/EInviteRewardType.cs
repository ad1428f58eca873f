/// <summary>
/// Rows of Tool_Data.m_apInviteReward, which holds exactly two tables (InviteReward_0 and _1).
/// </summary>
public enum EInviteRewardType
{
    INVITE_RANK_TYPE = 0,
    FRIEND_LV_TYPE = 1,
}
