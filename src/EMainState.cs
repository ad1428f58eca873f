/// <summary>
/// Top-level game states.
/// </summary>
public enum EMainState
{
    LOGO,               //로고
    LOGIN,              //로그인이나 패스워드 틀려지는 WAIT
    PLAY,               //플레이 중 중간에 WoldMap 호출 -> Init
    WORLDMAP,           //월드맵 상태
    MINIMAP,            //서버안 국가 맵 상태
    SERVERMAP,          //대륙 맵 -> 국가 나가서 등장
    /// <summary>
    /// WAR is kept so that later values such as EMPTY and END keep their numbers.
    /// </summary>
    WAR,                //전투중 PLAY 멈추고 로딩 상태로 되기 때문에 사실상 필요 없음

    /// <summary>
    /// EMPTY is 7.
    /// </summary>
    EMPTY,

    /// <summary>
    /// END is 8.
    /// </summary>
    END
}
