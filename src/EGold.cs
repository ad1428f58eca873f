/// <summary>
/// Shop index of the study reset (EShopItem.USER_STUDY_INIT).
/// </summary>
public enum EGold
{
    STUDY_RESET = 173
}
