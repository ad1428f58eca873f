namespace Brineto
{
    /// <summary>
    /// Fixed index argument of Mula.Get_ItemMax.
    /// </summary>
    public enum EEtcFix
    {
        FIX_ZERO = 0
    }
}
