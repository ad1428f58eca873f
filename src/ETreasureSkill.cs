/// <summary>
/// Skill numbers of the battle simulation. SUPPLY_UP is the highest, so SUPPLY_UP + 1 sizes
/// arrays indexed by every EStudySkill number.
/// </summary>
public enum ETreasureSkill
{
    SUPPLY_UP = EStudySkill.MAX - 1,
}
