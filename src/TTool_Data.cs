/// <summary>
/// Table constants.
/// </summary>
public class TTool_Data
{
	/// <summary>
	/// Active research skills by their EStudySkill number (TStudyDataValue.bySkill): ENF raises the
	/// corps maximum and reloads the corps list, DEL hands out emergency resources, STAM restores
	/// stamina.
	/// </summary>
	public enum EActiveSkill
	{
		ENF = EStudySkill.ACTIVE_CORPS_MAX,
		DEL = EStudySkill.ACTIVE_PRODUCT_RES,
		STAM = EStudySkill.ACTIVE_STAMINA,
	}
};
