/// <summary>
/// Map object states. The ATK members cover moving and fighting.
/// </summary>
public enum EMapObjState
{
    IDLE,               //대기
    TAR,                //타겟팅
    COOL,               //쿨타임 → 상태변경이벤트, 쿨타입 전달
    
    ATK_MOVE,           // 부대 이동
    ATK_IDLE,           // 전투중 IDLE
    ATK,                // 전투중 ATK : EventAttack(임시 사용)

    EVENT,              //이벤트 중

    /// <summary>
    /// GAGE is 7.
    /// </summary>
    GAGE,

    /// <summary>
    /// MAX is 8, the count.
    /// </summary>
    MAX,
}
