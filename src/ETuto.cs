/// <summary>
/// Tutorials; MAX is the count of TutoData.m_ashTuto (5).
/// </summary>
public enum ETuto
{
    MAX = 5,
}
