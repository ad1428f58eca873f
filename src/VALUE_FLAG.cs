/// <summary>
/// TStudyDataValue/TSkillData byValueFlag: 1 is a percent, 2 a flat amount.
/// </summary>
public enum VALUE_FLAG
{
    PER = 1,
}
