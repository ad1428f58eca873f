/// <summary>
/// One troop of a ranked player's corps: army type, level, counts and the general leading it.
/// </summary>
public class TCorpsTroop
{
	public EArmyType	eArmyType;
	public int			nLV;
	public int			nMaxNum;
	public int			nNum;
	/// <summary>
	/// General of the troop; null when it has none.
	/// </summary>
	public TGen			pGen;
	/// <summary>
	/// Formation slot the simulator put this troop in (Simul_Corps.Set_WarCorps).
	/// </summary>
	public int			nTempPosition;
}
