/// <summary>
/// Names gauge value kinds: USER_EXP alone, followed by the END terminator.
/// </summary>
public enum EGageValueType
{
    USER_EXP,

    END
}
