/// <summary>
/// Research skill numbers as EStudySkill counts them. MAX sizes the study value arrays;
/// SKILL_0 is the first of the seven active skills (User_Data.m_apActiveSkill).
/// </summary>
public enum ESkill
{
    STAMINACHARGE = EStudySkill.STAMINA_SPEED,
    SKILL_0 = EStudySkill.ACTIVE_CALL_CORPS,
    MAX = EStudySkill.MAX,
}
