/// <summary>
/// Battle sides in War.m_apCorps.
/// </summary>
public enum ECampNum
{
    MY,
    OPPOSE
}
