/// <summary>
/// Reply codes of the shop requests; NO_ERROR is success, 0.
/// </summary>
public class ErrorManager
{
	public const ushort NO_ERROR = 0;
};
