/// <summary>
/// Guild management post kinds run FLAG_CREATE at 0 to HEAD_MASTER_TO_MEMBER at 9; END 10.
/// </summary>
public enum EPostGuildMngKind
{
    FLAG_CREATE,
    FLAG_REMOVE,
    RELATION,
    RES_RECV,
    FIELD,
    TAX,
    GIFT,
    INVITE,
    HEAD_MASTER_CHANGE,
    HEAD_MASTER_TO_MEMBER,
    END
}
