/// <summary>
/// Guild member ranks. NONE is 0, meaning no membership.
/// </summary>
public enum EGuildMemberGrade
{
    NONE = 0,
    MEMBER,             //일반
    ELDER,              //장로
    SUB_MASTER,         //권한대리자
    MASTER,             //맹주
    /// <summary>
    /// HEAD_MASTER comes after MASTER even though the listed order may not match rank.
    /// </summary>
    HEAD_MASTER,        //수뇌부

    /// <summary>
    /// END is 6.
    /// </summary>
    END
}
