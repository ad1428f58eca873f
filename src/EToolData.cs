/// <summary>
/// Tables loaded one per frame by Login_Loading, in load order. MAX is the count.
/// </summary>
public enum EToolData
{
    UserLv = 0,
    Skill = 1,
    Gen = 2,
    GenExp = 3,
    GradeMaxLv = 4,
    Treasure = 5,
    Army = 6,
    Formation = 7,
    Build = 8,
    Quest = 9,
    Invite = 10,
    Event = 11,
    EventPointSetting = 12,
    Shop = 13,
    EtcValue = 14,
    VipLv = 15,
    Study = 16,
    CorpsNPC = 17,
    EventCorpsNPC = 18,
    GuildShop = 19,
    PortShop = 20,
    AiKill = 21,
    AtkCastleGrade = 22,
    AIHwangCorps = 23,
    MAX = 24,
}
