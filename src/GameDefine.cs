/// <summary>
/// Fixed game values and the small enums of Castle_Def, Chat_Data and CorpsData. The name lengths are the
/// byte lengths of strings on the wire (48 for names, 3 for tags, as everywhere else).
/// </summary>
public class GameDefine
{
	public const int MAX_NAME_LENGTH = 48;
	public const int MAX_CHR_NAME_LENGTH = 48;
	public const int MAX_TAG_LENGTH = 3;
	/// <summary>
	/// A chat line names at most two users.
	/// </summary>
	public const int CHAT_PARAM_SIZE = 2;
	/// <summary>
	/// Denominator of the study percents, thousandths as in Mula (SHStat.RATE_DIV).
	/// </summary>
	public const int PER_DENO = 1000;
	/// <summary>
	/// A castle covers its tile and the next one on each axis (2 by 2); the map centres it on +1.
	/// </summary>
	public const int UNIT_SLOT_TILE_AMOUNT = 1;

	/// <summary>
	/// Formation slots of a corps (TFormationData.aeAtkType).
	/// </summary>
	public enum ON_WAR_TROOP_INDEX
	{
		ON_WAR_TROOP_INDEX_MAX = 12,
	}

	/// <summary>
	/// Attack type of an unused formation slot, EAtkType.NONE (0).
	/// </summary>
	public enum ON_WAR_MON_TYPE
	{
		ON_WAR_MON_TYPE_NONE = 0,
	}

	/// <summary>
	/// Resource amounts a corps carries in the corps reply, one Int64 each (CorpsData.m_alResCnt).
	/// </summary>
	public enum PD_RESOURCE_TYPE
	{
		PD_RESOURCE_TYPE_MAX = 5,
	}

	/// <summary>
	/// Building kind of the castle wall, whose first upgrade value is the defence maximum.
	/// </summary>
	public enum DEF_BUILDING_INDEX
	{
		CASTLE = (int)EBuildName.CASTLE_GATE,
	}

	/// <summary>
	/// Slot of the castle wall's upgrade values (anValue) that holds the defence value.
	/// </summary>
	public enum EBNV
	{
		BAM_DAMPER = 0,
	}

	/// <summary>
	/// Study value slot that raises the castle defence, EStudySkill.CASTLE_DEF.
	/// </summary>
	public enum PE
	{
		fire_castle = EStudySkill.CASTLE_DEF,
	}

	/// <summary>
	/// Castle defence state: burning or being repaired.
	/// </summary>
	public enum EREBUILD
	{
		NONE = 0,
		FIRE = 1,
		CURE = 2,
	}

	/// <summary>
	/// Rows of Tool_Data.m_alEtcValue for the castle defence, named after EEtcValue rows.
	/// </summary>
	public enum ET
	{
		FIRE_CASTLE = EEtcValue.CASTLE_DEF_FIRE_VALUE,
		CURE_CASTLE = EEtcValue.CASTLE_DEF_CURE_VALUE,
		FIRE_CASTLE_CASH = EEtcValue.CASTLE_DEF_FIRE_END_CASH,
		CURE_CASTLE_CASH = EEtcValue.CASTLE_DEF_CURE_CASH,
	}
};
