/// <summary>
/// Menu constants.
/// </summary>
public class EMenu
{
	/// <summary>
	/// Positions of StringList.Get_BaseMenuTitle.
	/// </summary>
	public enum NAME
	{
		POST = 0,
	}
};
