/// <summary>
/// Defender scout levels from which the guild war lists reveal a detail: the end time, the
/// coordinates (sense) and the troops (tunnel). Leaders see troops above level 10 elsewhere.
/// </summary>
public class SGame
{
	public const int LV_GUILDWAR_ENDTIME = 7;
	public const int LV_GUILDWAR_SENCE = 9;
	public const int LV_GUILDWAR_TUNNEL = 11;
};
