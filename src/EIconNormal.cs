namespace CUTE.Stg
{
    /// <summary>
    /// Slots in the EIcon.NORMAL sheet. UP is the stat-up compare mark, the same slot that the
    /// general screens pick with 22 + (lower ? 1 : 0).
    /// </summary>
    public enum EIconNormal
    {
        UP = 22,
    }
}
