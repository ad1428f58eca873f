/// <summary>
/// Guild building kinds. EXP - GATE is the building table row of the expedition camp, the row
/// Select_ObjMenu names it with (39).
/// </summary>
public class GUILD_BUILD
{
	public const int GATE = 0;
	public const int EXP = 39;
};
