/// <summary>
/// StringList.Get_Time(int, long) format modes; HHMMSS is mode 0, d h:mm:ss.
/// </summary>
public class ETimeInterval
{
	public const int HHMMSS = 0;
};
