/// <summary>
/// Animation states of the town people, animals and troops.
/// </summary>
public enum ECharacterAnimation
{
    ATTACK,
    DEATH,
    IDLE,
    RUN,
    SKILL,
    SKILL_2
}
