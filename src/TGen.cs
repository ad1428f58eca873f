/// <summary>
/// General of one troop in a ranked player's corps, as the battle simulator reads it: table index,
/// promotion count, level, beads and treasure.
/// </summary>
public class TGen
{
	public short	shGenIdx;
	public sbyte	byUpCnt;
	public short	shGenLv;
	/// <summary>
	/// Three groups of 6 bead values, one group per stat (strength, leadership, intellect); only
	/// the first 5 of each group are used.
	/// </summary>
	public sbyte[]	abyBead = new sbyte[18];
	public short	shTreaToolIdx;
	/// <summary>
	/// Skill index of the treasure.
	/// </summary>
	public short	shTreaSp;
	public short	shTreaLv;
}
