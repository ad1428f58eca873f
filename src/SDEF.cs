/// <summary>
/// TROOP_ARMY_MAX is the number of formation slots, 12 (TFormationData.aeAtkType).
/// </summary>
public class SDEF
{
	public const int TROOP_ARMY_MAX = 12;
};
