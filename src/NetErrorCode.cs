/// <summary>
/// Reply code; 0 is success.
/// </summary>
public class NetErrorCode
{
	public const ushort EC_OK = 0;
};
