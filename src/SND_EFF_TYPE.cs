/// <summary>
/// Building effect sound numbers (snd/e{n}), after the numbers src plays as literals.
/// </summary>
public enum SND_EFF_TYPE
{
    BUILD_START = 15,
    BUILD_END = 16,
    BUILD_SPEEDUP = 17,
    BUILD_REMOVE = 18,
    RECRUIT_END = 19,
}
