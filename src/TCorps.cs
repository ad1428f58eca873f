/// <summary>
/// A ranked player's corps for the battle simulator: the formation and its troops, one entry per
/// slot the formation uses, in slot order.
/// </summary>
public class TCorps
{
	public sbyte			byFormation;
	public TCorpsTroop[]	apCorpsTroop;
}
