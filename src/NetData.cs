/// <summary>
/// Shared callback delegates, UI event interfaces and the enumerations the game uses for target
/// kinds, touch states, tutorials, general stats, user values, war playback, weather and world
/// objects. Nothing here runs; the contract is each member's numeric value, so renumbering or
/// inserting a member changes the integer that every user of that enum sees. Where an enum ends in
/// END or MAX, that value is one past the highest member before it, and two enums start at NONE =
/// -1 so that their first real member is 0.
/// </summary>
public delegate void NetResponscall(NetData data, ushort ushOutCode);

public delegate void NoParamDelegate();

public delegate void OneParamDelegate(object objOut);

public delegate void MsgDelegate(EMsgBtn eBtn, object objMsg);

public delegate void NetDelegate(int nCode);

public interface IInterEvent
{
    void BackCall();

    void Set_Active();

    void UI_Reset();

    void CloseBtn();
}

public interface IMsgEvent
{
    /// <summary>
    /// A class that implements both IInterEvent and IMsgEvent carries two Set_Active overloads,
    /// told apart only by these parameters.
    /// </summary>
    void Set_Active(int nMsgNo, object[] aobjValue);
}

public interface ITranslateEvent
{
    void ChangeTranslate(bool bOriginal);
}

public enum ETarToType
{
    MON_ATK = 0,
    GATHER = 1,
    USER_ATK = 2,
    GUILD_BUILD_ATK = 3,
    USER_RALLY_ATK = 4,
    EXPLORE_RALLY_ATK = 5,
    RALLY_MOVE = 6,
    USER_TRANSPORT = 7,
    USER_CONGRUENCE = 8,
    GUILD_BUILD_CONGRUENCE = 9,
    GUILD_BUILD_SAVE = 10,
    GUILD_BUILD_RALLY_ATK = 11,
    SUPER_GATHER_ATK = 12,
    ACASTLE_BUILD_ATK = 13,
    ACASTLE_BUILD_RALLY_ATK = 14,
    ACASTLE_BUILD_CONGRUENCE = 15,
    /// <summary>
    /// END = 16 equals the number of target kinds, MON_ATK at 0 through ACASTLE_BUILD_CONGRUENCE at
    /// 15.
    /// </summary>
    END = 16
}

public enum ETouchState
{
    NONE = 0,
    PRESS = 1,
    MOVE = 2,
    MULTI = 3,
    END = 4
}

public enum ETrFlag
{
    NONE = 0,
    WEAPON = 1,
    BOOK = 2,
    HORSE = 3,
    ETC = 4,
    END = 5
}

public enum ETutoKind
{
    NONE = -1,
    START = 0,
    GEN_MANAGE = 1,
    GEN_TRADE = 2,
    TR_MANAGE = 3,
    EMBASSY = 4,
    /// <summary>
    /// MAX = 5 is one past EMBASSY and counts only START through EMBASSY, so a loop from 0 to MAX
    /// leaves out NONE at -1.
    /// </summary>
    MAX = 5
}

public enum ETuto_Check
{
    TALK = 0,
    TIME = 1,
    TILE = 2,
    BASE_INTER = 3,
    BUILD_DOMESTIC = 4,
    BUILD_UPGRADE_AUTO_END = 5,
    BUILD_UPGRADE_END = 6,
    BUILD_MENU = 7,
    BUILD_MAKE_ARMY_BTN = 8,
    BUILD_MAKE_ARMY_NET = 9,
    CORPS_SET = 10,
    SELECT_FORMATION = 11,
    TROOP_SETTING = 12,
    TROOP_GEN_SET = 13,
    TROOP_ARMY_SET = 14,
    BATTLE_CORPS = 15,
    BUILD_UPGRADE = 16,
    STUDY = 17,
    GEN_MANAGE = 18,
    GEN_LVUP = 19,
    GEN_COMPOSE = 20,
    TR_LVUP = 21,
    OPTION = 22,
    MAX = 23
}

public enum EUseGeneralStat
{
    NONE = 0,
    STRENGTH = 1,
    LEADERSHIP = 2,
    INTELLECT = 3,
    /// <summary>
    /// Combined choices are plain numbers, not bit flags: STR_LEADER is 4, while STRENGTH |
    /// LEADERSHIP is 1 | 2 = 3, which is INTELLECT, so compare these values by equality rather than
    /// with bitwise masks.
    /// </summary>
    STR_LEADER = 4,
    STR_INT = 5,
    LEADER_INT = 6,
    ALL = 7,
    END = 8
}

public enum EUserInfoType
{
    BASE = 0,
    ARMY = 1,
    DOMESTIC = 2,
    MAX = 3
}

public enum EUserList_Item_Info
{
    POWER = 0,
    ENEMY_USER = 1,
    MAIN_BUILD_LV = 2,
    USER_LV = 3,
    /// <summary>
    /// SIZE is a real item with value 4; the end marker is END = 5.
    /// </summary>
    SIZE = 4,
    END = 5
}

public enum EUserValue
{
    POWER_RANK = 0,
    POWER = 1,
    ENEMY_USER_DAMAGE = 2,
    MY_USER_DAMAGE = 3,
    SIEGE_WIN = 4,
    SIEGE_LOSE = 5,
    DEF_SIEGE_WIN = 6,
    TOTAL_GENCNT = 7,
    STAR5_GENCNT = 8,
    STAR4_GENCNT = 9,
    STAR3_GENCNT = 10,
    WORLD_CORPS_CNT = 11,
    MOVE_SPEED = 12,
    CALL_ARMY_SPEED = 13,
    WEIGHT_UP = 14,
    /// <summary>
    /// Each troop type has a block of ten values in the same order, starting at 15, 25, 35 and 45,
    /// so a stat sits at the same offset within every block: NEAR_ARMY_HP 16 and CAVALRY_HP 26 are
    /// both at offset 1 of their blocks.
    /// </summary>
    NEAR_ARMY_CNT_MAX = 15,
    NEAR_ARMY_HP = 16,
    NEAR_ARMY_NEAR_ATK = 17,
    NEAR_ARMY_NEAR_DEF = 18,
    NEAR_ARMY_NEAR_CRI_PER = 19,
    NEAR_ARMY_NEAR_CRI = 20,
    NEAR_ARMY_FAR_ATK = 21,
    NEAR_ARMY_FAR_DEF = 22,
    NEAR_ARMY_FAR_CRI_PER = 23,
    NEAR_ARMY_FAR_CRI = 24,
    CAVALRY_CNT_MAX = 25,
    CAVALRY_HP = 26,
    CAVALRY_NEAR_ATK = 27,
    CAVALRY_NEAR_DEF = 28,
    CAVALRY_NEAR_CRI_PER = 29,
    CAVALRY_NEAR_CRI = 30,
    CAVALRY_FAR_ATK = 31,
    CAVALRY_FAR_DEF = 32,
    CAVALRY_FAR_CRI_PER = 33,
    CAVALRY_FAR_CRI = 34,
    ARCHER_CNT_MAX = 35,
    ARCHER_HP = 36,
    ARCHER_NEAR_ATK = 37,
    ARCHER_NEAR_DEF = 38,
    ARCHER_NEAR_CRI_PER = 39,
    ARCHER_NEAR_CRI = 40,
    ARCHER_FAR_ATK = 41,
    ARCHER_FAR_DEF = 42,
    ARCHER_FAR_CRI_PER = 43,
    ARCHER_FAR_CRI = 44,
    WIZARD_CNT_MAX = 45,
    WIZARD_HP = 46,
    WIZARD_NEAR_ATK = 47,
    WIZARD_NEAR_DEF = 48,
    WIZARD_NEAR_CRI_PER = 49,
    WIZARD_NEAR_CRI = 50,
    WIZARD_FAR_ATK = 51,
    WIZARD_FAR_DEF = 52,
    WIZARD_FAR_CRI_PER = 53,
    WIZARD_FAR_CRI = 54,
    /// <summary>
    /// PRODUCT_ values 55 to 58 and WORLD_PRODUCT_ values 59 to 62 list food, wood, stone and iron
    /// in the same order, so matching resources are four apart.
    /// </summary>
    PRODUCT_FOOD = 55,
    PRODUCT_WOOD = 56,
    PRODUCT_STONE = 57,
    PRODUCT_IRON = 58,
    WORLD_PRODUCT_FOOD = 59,
    WORLD_PRODUCT_WOOD = 60,
    WORLD_PRODUCT_STONE = 61,
    WORLD_PRODUCT_IRON = 62,
    BUILD_SPEED = 63,
    STUDY_SPEED = 64,
    STAMINA_SPEED = 65,
    CURE_SPEED = 66,
    INJURE_CNT_MAX = 67,
    CORPS_MOVE_SPEED_MONSTER = 68,
    /// <summary>
    /// MAX = 69 counts the values 0 through 68.
    /// </summary>
    MAX = 69
}

public enum EWarData_MyState
{
    DEF = 0,
    ATK = 1,
    RALLY_DEF = 2,
    RALLY_ATK = 3,
    EVENT_MONSTER_DEF = 4,
    EVENT_MONSTER_ATK = 5,
    HISTORIC_SITE_RALLY_ATK = 6,
    END = 7
}

public enum EWarEffKind
{
    /// <summary>
    /// NONE = -1 keeps FAR_ATK at 0, so the effect kinds run from 0 to 35 and END = 36 is their
    /// count.
    /// </summary>
    NONE = -1,
    FAR_ATK = 0,
    DAMAGE = 1,
    TALK = 2,
    TARGETTING = 3,
    GROGGY = 4,
    NEAR_ARMY_0_NEAR_ATK_0 = 5,
    NEAR_ARMY_0_NEAR_ATK_1 = 6,
    NEAR_ARMY_0_FAR_ATK = 7,
    NEAR_ARMY_1_NEAR_ATK = 8,
    NEAR_ARMY_1_FAR_ATK_0 = 9,
    NEAR_ARMY_1_FAR_ATK_1 = 10,
    CAVALRY_0_NEAR_ATK = 11,
    CAVALRY_0_NEAR_ATK_DUST = 12,
    CAVALRY_0_FAR_ATK = 13,
    CAVALRY_1_NEAR_ATK_0 = 14,
    CAVALRY_1_NEAR_ATK_1 = 15,
    CAVALRY_1_NEAR_ATK_1_DUST = 16,
    CAVALRY_1_FAR_ATK_IDLE = 17,
    CAVALRY_1_FAR_ATK = 18,
    ARCHER_0_NEAR_ATK = 19,
    ARCHER_0_FAR_ATK = 20,
    ARCHER_0_FAR_HIT = 21,
    ARCHER_1_NEAR_ATK = 22,
    ARCHER_1_FAR_ATK = 23,
    WIZARD_0_NEAR_ATK = 24,
    WIZARD_0_FAR_ATK_IDLE_0 = 25,
    WIZARD_0_FAR_ATK_IDLE_1 = 26,
    WIZARD_0_FAR_ATK = 27,
    WIZARD_0_FAR_HIT = 28,
    WIZARD_1_NEAR_ATK = 29,
    WIZARD_1_FAR_ATK_IDLE = 30,
    WIZARD_1_FAR_ATK = 31,
    WIZARD_1_FAR_HIT = 32,
    GOMU = 33,
    DEBUFF = 34,
    ACE = 35,
    END = 36
}

public enum EWarSoldierAni
{
    Idle = 0,
    Walk = 1,
    Run = 2,
    FarAtk = 3,
    NearAtk = 4,
    Die = 5,
    Groggy = 6,
    NearAtk2 = 7
}

public enum EWarState
{
    NONE = 0,
    LOADING = 1,
    START = 2,
    RPLAY_INIT = 3,
    DATA_READ = 4,
    PLAY_WAR = 5,
    WAR_END = 6,
    END = 7
}

public enum EWarTroopState
{
    IDLE = 0,
    MOVE = 1,
    ATK = 2,
    END = 3
}

public enum EWarType
{
    MONSTER = 0,
    USER = 1,
    HWANG = 2,
    END = 3
}

public enum EWeather
{
    NONE = 0,
    RAIN = 1,
    SNOW = 2,
    HAIL = 3,
    SLEET = 4,

    /// <summary>
    /// WEATHER_TYPE has the same value as NONE (0), and INTENSITY has the same value as RAIN (1). A
    /// switch therefore cannot use both names of a pair as case labels, and ToString on 0 or 1 may
    /// return either name.
    /// </summary>
    WEATHER_TYPE = 0,   // index into GameMgr.m_anWeatherOptionState
    INTENSITY = 1       // index into GameMgr.m_anWeatherOptionState
}

public enum EWorldChatType
{
    NORMAL = 0,
    END = 1
}

public enum EWorldEff
{
    /// <summary>
    /// These values are implicit, counting up from 0 to END = 4, so inserting a member shifts every
    /// value after it.
    /// </summary>
    CASTLE_NAME,
    DEFAULT_LV,
    GUILD_BUILD_NAME,
    CORPS_CNT,
    END
}

public enum EWorldMonAni
{
    Idle = 0,
    Walk = 1,
    Die = 2
}

public enum EWorldObj_Corps_ArmyAni
{
    Idle = 0,
    Move = 1,
    Run = 2,
    END = 3
}

public enum EWorldObj_Type
{
    USER = 0,
    GUILD = 1,
    MONSTER = 2,
    RES = 3,
    CORPS = 4,
    EXP = 5,
    KING = 6,
    TOWER = 7,
    EMPEROR_FLAG = 8,
    REBEL = 9,
    END = 10
}

public enum GatherState
{
    RECRUIT = 0,
    MOVE = 1,
    PLAY = 2,
    END = 3
}
