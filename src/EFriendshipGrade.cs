/// <summary>
/// Guild relation grades. MYGUILD is pinned at -1 so the player's own guild sorts ahead of NORMAL,
/// which is 0.
/// </summary>
public enum EFriendshipGrade
{
    //MYGUILD에 따라서 보여지는 순서가 다름
    //MYGUILD면 -1 / 다른 길드면 0 -> 0 으로 변경
    MYGUILD = -1,

    /// <summary>
    /// NORMAL is 0 and each later member counts up from it, so inserting a member shifts every
    /// value after it.
    /// </summary>
    NORMAL,             //일반

    FRIENDSHIP,         //우호
    ENEMY,              //적대
    ALLIANCE,           //동맹
    /// <summary>
    /// The REQ and RES members mark a pending request or reply for friendship, enemy or alliance.
    /// </summary>
    ALLIANCE_REQ,       //신청  (우호/적대/동맹)
    ALLIANCE_RES,       //답변 대기 (우호/적대/동맹)


    /// <summary>
    /// END equals the number of non-negative grades, here 7, and MYGUILD is not counted.
    /// </summary>
    END,
}
