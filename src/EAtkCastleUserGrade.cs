/// <summary>
/// Siege grades. NONE is 0, EMPEROR 1, the eight buff grades 2 to 9 and the eight
/// debuff grades 10 to 17; EACG_0 and EACGG_17 bound the 18 grade records.
/// </summary>
public enum EAtkCastleUserGrade
{
    NONE = 0,
    EACG_0 = 0,
    EMPEROR = 1,
    COMMANDER = 2,
    MINISTER = 3,
    PYOKI = 4,
    SAKONG = 5,
    KEOKI = 6,
    TAEWI = 7,
    WI = 8,
    SADO = 9,
    TRAITOR = 10,
    SLAVE = 11,
    PRISONER = 12,
    SERVANT = 13,
    THIEF = 14,
    BEGGAR = 15,
    FOOL = 16,
    CLOWN = 17,
    EACGG_17 = 17,
    MAX = 18
}
