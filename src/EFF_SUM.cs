/// <summary>
/// Base, per-mille and flat slots of Mula.Get_UserInfoEffValue.
/// </summary>
public enum EFF_SUM
{
    SUM = 2,
    PER = 3,
    SUB = 4
}
