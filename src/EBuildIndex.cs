/// <summary>
/// Building kinds passed to User_Data.Get_PossessBuildLV. MAIN_BUILDING is the headquarters,
/// EBuildName.MAIN.
/// </summary>
public class EBuildIndex
{
	public const int MAIN_BUILDING = (int)EBuildName.MAIN;
};
