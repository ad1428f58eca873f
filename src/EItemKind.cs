/// <summary>
/// Item categories. NONE is 0, so a default or unset value means no item.
/// </summary>
public enum EItemKind
{
    NONE,
    RESITEM,                //자원
    EXPENDABILITYITEM,      //소모성 아이템
    ARMY,                   //병력
    GENERAL,                //장수
    TREASURE,               //보물
    BUFF,                   //버프
    SHOP,                   //상점
    /// <summary>
    /// END is 8.
    /// </summary>
    END
}
