namespace Brineto
{
    /// <summary>
    /// Slots of TVipData.anSkillValue read by Mula, named after the EVIPSkill perk they select.
    /// </summary>
    public enum EVipSkill
    {
        BUFF_ARMY_MAX = EVIPSkill.CORPS_SLOT_UP,
        BUFF_CURE_CNT = EVIPSkill.INJURE_CNT_MAX,
        BUFF_FREE_BUILD = EVIPSkill.FREE_BUILD_TIME,
        BUFF_MOVE_SPEED = EVIPSkill.CORPS_MOVE_SPEED,
        BUFF_RESOURCE = EVIPSkill.PRODUCT_RES,
    }
}
