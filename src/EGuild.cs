/// <summary>
/// Guild screen constants.
/// </summary>
public class EGuild
{
	/// <summary>
	/// Guide-effect anchors of Inter_Guild (atfTutoEff): the donation button and the help button.
	/// </summary>
	public enum STATE
	{
		DONATE_CHECK = 0,
		HELP_UPGRADE = 1,
	}
};
