/// <summary>
/// StringList.Get_Time(int, long) format modes.
/// </summary>
public enum ETimeCase
{
    NORMAL_SERVER_1 = 0,
}
