/// <summary>
/// Interface effect kinds. The first four change with the AfterInitEffect animation.
/// </summary>
public enum EInter_EffType
{
    Get_Res,                // AfterInitEffect 애니로 인한 변경
    Get_Cnt,                // AfterInitEffect 애니로 인한 변경
    Build_TimeInfo,         // AfterInitEffect 애니로 인한 변경
    Build_StateIcon,        // AfterInitEffect 애니로 인한 변경

    /// <summary>
    /// TutoEff changes with the MIDDLE effect animation.
    /// </summary>
    TutoEff,                // MIDDLE 이펙트 애니로 인한 변경

    /// <summary>
    /// END is 5.
    /// </summary>
    END
}
