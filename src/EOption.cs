/// <summary>
/// Options. The three graphics levels are separate members from high down to low.
/// </summary>
public enum EOption
{
    SOUND_BG,
    SOUND_EFF,

    TR_DEF_MSG_POPUP,

    ORDER,                  //이펙트 : 순차적

    GRAPHIC_HIGH,           //그래픽 설정 높음
    GRAPHIC_MID,            //그래픽 설정 중간
    GRAPHIC_LOW,            //그래픽 설정 최하

    /// <summary>
    /// END is 7.
    /// </summary>
    END
}
