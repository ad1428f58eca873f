/// <summary>
/// Icon index before the army type icons (EIcon.NORMAL, 29 + army type).
/// </summary>
public enum EIcon_Army
{
    IT_MN_LIZARD = 29
}
