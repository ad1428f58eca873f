/// <summary>
/// A player as the battle simulator takes it (Make_SimulData.Set_DefUser / Set_AtkUser): who the
/// player is, the research levels and the corps.
/// </summary>
public class TRankInfo
{
	public long			lUID;
	public string		strName;
	public string		strTag;
	public int			nLV;
	/// <summary>
	/// Research levels [study kind][entry]; Simul_Corps.Set_StudyValue reads rows STRENGTH and LEADER.
	/// </summary>
	public int[][]		anUserStudy;
	/// <summary>
	/// The player's corps, indexed by corps number.
	/// </summary>
	public TCorps[]		apCorps;
}
