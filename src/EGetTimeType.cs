/// <summary>
/// Format modes of StringList.Get_Time.
/// </summary>
public enum EGetTimeType
{
    DHMSNORMAL = 0
}
