/// <summary>
/// MAX is the number of extra corps (User_Data.m_apEtcCorps, numbered from 10).
/// </summary>
public enum ECorpsKind
{
    MAX = 5
}
