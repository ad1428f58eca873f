/// <summary>
/// StringList.Get_Time(int, long) format modes; BAR is mode 0, d h:mm:ss.
/// </summary>
public class EDateStrLv
{
	public const int BAR = 0;
};
