/// <summary>
/// Tabs of Inter_Ranking.Set_List: 0 user, 1 guild.
/// </summary>
public enum ERankingType
{
    GUILD = 1,
}
