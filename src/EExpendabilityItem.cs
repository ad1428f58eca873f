/// <summary>
/// Expendable item indices (bag and shop item index). Aliases name the same item.
/// </summary>
public enum EExpendabilityItem
{
    // Speed-up item groups (a ShopData row's item index, User_Data.Is_Have_Speed_Item,
    // Msg_Speed_Up_Build.Set_List): 103 speeds up anything, 104..107 one kind of work.
    SPEED_UP_ALL = 103,
    CONSTUCT = 103,
    SPEED_UP_BUILD = 104,
    UNIT_CONSTUCT = 104,
    SPEED_UP_MAKEARMY = 105,
    ARMY_READY = 105,
    SPEED_UP_STUDY = 106,
    STUDY_UNIVERSITY = 106,
    SPEED_UP_CURE = 107,
    CURE = 107,
    BUILD_MOVE = 5,
    NICK_NAME_CHANGE = 6,
    PROFILE_CHANGE = 7,
    MOVE_CASTLE_RANDOM = 8,
    MOVE_CASTLE_AREA = 9,
    MOVE_CASTLE = 10,
    CORPS_RETURN = 11,
    CORPS_RETURN_3SEC = 12,
    EMPEROR_SWORD = 13,
    RALLY_RETURN = 14,
    WORLD_LINK = 15,
    LUCK_COUPON = 16,
    LOTTERY_COUPON = 17,
    OLD_COUPON = 18,
    JACKPOT_ITEM = 19,
    WHEEL_COUPON = 20,
    USER_STUDY_INIT = 21,
    STUDY_RESET_KIT = 21,
    BLUE_BEAD = 22,
    RED_BEAD = 23,
    RAINBOW_BEAD = 24,
    TREA_ENCHANT = 25,
    ADD_CP = 26,
    ADD_GEN = 27,
    ADD_TREA = 28,
    ADD_WARCP = 29,
    SPEED_UP_MOVE = 30,
    USER_EXP = 31,
    // The VIP-point item group (Inter_VipState.VipPointListBtn lists item index 100).
    VIP_POINT = 100
}
