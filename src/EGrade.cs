/// <summary>
/// Star grades: NONE is -1, STAR_1 through STAR_5 are 0-4, MAX is 5.
/// </summary>
public enum EGrade
{
    NONE = -1,
    STAR_1,
    STAR_2,
    STAR_3,
    STAR_4,
    STAR_5,
    MAX,
}
