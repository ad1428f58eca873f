/// <summary>
/// Base menu entries that carry a badge; the value is the menu child index.
/// </summary>
public enum EBaseMenu
{
    QUEST = 0,
    EVENT = 2,
    ALLIANCE = 3,
    SKILL = 5
}
