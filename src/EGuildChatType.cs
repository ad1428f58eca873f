/// <summary>
/// Guild chat line kinds. NORMAL is the only kind whose comment says user info is also shown.
/// </summary>
public enum EGuildChatType
{
    NORMAL,                     // 일반 (유저 정보도 표시)
    JOIN,                       // 권한대리서 입장 승인
    QUIT,                       // 탈퇴
    KICKOUT,                    // 강제 탈퇴
    PROMOTE,                    // 승진
    DEMOTE,                     // 강등
    CHANGE_LEADER,              // 추대
    CHANGE_LEADER_AUTO,         // 맹주자리 인계
    BUILD,                      // 건물 축조
    EXPLORE,                    // 탐색중
    /// <summary>
    /// The four battle results are split by whether the guild attacked or defended and whether it
    /// won.
    /// </summary>
    ATK_VICTORY,                // 공격자 승리
    ATK_LOSE,                   // 공격자 패배
    DEF_VICTORY,                // 방어자 승리
    DEF_LOSE,                   // 방어자 패배
    SCOUT,                      // 정찰대

    /// <summary>
    /// END is 15, the number of kinds.
    /// </summary>
    END,
}
