/// <summary>
/// Study kind (row of Tool_Data.m_apStudy) whose table holds the army-count active skill.
/// </summary>
public enum ESTUDY_ACTIVE_TYPE
{
    NORMAL = 0,
}
