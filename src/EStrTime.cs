/// <summary>
/// StringList.Get_Time(int, long) format modes: HMS is mode 0, d h:mm:ss; HMSC mode 3, which
/// drops the hours when there are none.
/// </summary>
public class EStrTime
{
	public const int HMS = 0;
	public const int HMSC = 3;
};
