/// <summary>
/// StringList.Get_Time(int, long) format modes; HMS is mode 0, d h:mm:ss.
/// </summary>
public class ETime
{
	public const int HMS = 0;
};
