/// <summary>
/// Input field modes. The mode decides what the entered text is used for.
/// </summary>
public enum EInputTextMode
{
    SEARCH_USER,                //유저 검색
    SEARCH_GUILD,               //길드 검색
    CHATTING,                   //채팅
    CNT,                        //인원수 설정
    ONELINEMSG,                 //원라인 글

    BUY_GEN_NAME,               //구매하는 장수의 이름
    /// <summary>
    /// SELL_PRICE holds a quantity for selling a general.
    /// </summary>
    SELL_PRICE,                 //장수를 판매할 수량

    GUILD_NAME,                 //길드 결정 시 길드이름
    GUILD_TAG,                  //길드 결정 시 길드태그
    GUILD_NOTICE,               //길드 공지

    NAME_CHANGE,                //개명권 사용시 대륙 이름
    WORLD_NAME_CHANGE,          //국가명 변경권 사용 시 입력 명

    /// <summary>
    /// END is 12, the number of modes.
    /// </summary>
    END
}
