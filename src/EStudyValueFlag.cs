/// <summary>
/// TStudyDataValue.byValueFlag: 1 is a percent, 2 a flat amount (Simul_Corps).
/// </summary>
public enum EStudyValueFlag
{
    FLAT = 2,
}
