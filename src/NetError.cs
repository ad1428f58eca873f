/// <summary>
/// Reply code; 0 is success.
/// </summary>
public class NetError
{
	public const int NONE = 0;
};
