namespace CUTE.Stg
{
    /// <summary>
    /// NULL is the number of general stats (strength, leadership, intellect).
    /// </summary>
    public enum EBattleParam
    {
        NULL = 3
    }
}
