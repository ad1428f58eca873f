/// <summary>
/// Gives index positions 0 to 77 for study values, with MAX 78 as the count of members before it.
/// TArmyData.Get_StatValue uses them as indices into m_pUser.m_anStudyValue_Per, whose entry scales
/// a base stat in thousandths. It also uses them to index m_pUser.m_anStudyValue, whose entry adds
/// a flat amount.
/// </summary>
public class EStudySkill
{
	public const int CALL_ARMY_SPEED = 0;
	/// <summary>
	/// The per-army blocks of four run in the order near army, cavalry, archer, wizard, the same
	/// order as the EArmyType cases in Get_StatValue. Inserting a member inside a block would shift
	/// every later index.
	/// </summary>
	public const int NEAR_ARMY_NEAR_ATK = 1;
	public const int CAVALRY_NEAR_ATK = 2;
	public const int ARCHER_NEAR_ATK = 3;
	public const int WIZARD_NEAR_ATK = 4;
	public const int NEAR_ARMY_NEAR_CRI_PER = 5;
	public const int CAVALRY_NEAR_CRI_PER = 6;
	public const int ARCHER_NEAR_CRI_PER = 7;
	public const int WIZARD_NEAR_CRI_PER = 8;
	public const int NEAR_ARMY_NEAR_CRI = 9;
	public const int CAVALRY_NEAR_CRI = 10;
	public const int ARCHER_NEAR_CRI = 11;
	public const int WIZARD_NEAR_CRI = 12;
	public const int NEAR_ARMY_FAR_ATK = 13;
	public const int CAVALRY_FAR_ATK = 14;
	public const int ARCHER_FAR_ATK = 15;
	public const int WIZARD_FAR_ATK = 16;
	public const int NEAR_ARMY_FAR_CRI_PER = 17;
	public const int CAVALRY_FAR_CRI_PER = 18;
	public const int ARCHER_FAR_CRI_PER = 19;
	public const int WIZARD_FAR_CRI_PER = 20;
	public const int NEAR_ARMY_FAR_CRI = 21;
	public const int CAVALRY_FAR_CRI = 22;
	public const int ARCHER_FAR_CRI = 23;
	public const int WIZARD_FAR_CRI = 24;
	public const int CALL_ARMY_CNT = 25;
	public const int WORLD_CORPS_CNT = 26;
	/// <summary>
	/// The HP block at 27 to 30 serves the HP stat. Entries 33 to 40 hold near defense and then far
	/// defense, in the same four-army order.
	/// </summary>
	public const int NEAR_ARMY_HP = 27;
	public const int CAVALRY_HP = 28;
	public const int ARCHER_HP = 29;
	public const int WIZARD_HP = 30;
	public const int CORPS_MOVE_SPEED = 31;
	public const int TROOP_CNT_MAX = 32;
	public const int NEAR_ARMY_NEAR_DEF = 33;
	public const int CAVALRY_NEAR_DEF = 34;
	public const int ARCHER_NEAR_DEF = 35;
	public const int WIZARD_NEAR_DEF = 36;
	public const int NEAR_ARMY_FAR_DEF = 37;
	public const int CAVALRY_FAR_DEF = 38;
	public const int ARCHER_FAR_DEF = 39;
	public const int WIZARD_FAR_DEF = 40;
	/// <summary>
	/// PRODUCT_* at 41 to 44 and WORLD_PRODUCT_* at 45 to 48 share the food, wood, stone, iron
	/// order.
	/// </summary>
	public const int PRODUCT_FOOD = 41;
	public const int PRODUCT_WOOD = 42;
	public const int PRODUCT_STONE = 43;
	public const int PRODUCT_IRON = 44;
	public const int WORLD_PRODUCT_FOOD = 45;
	public const int WORLD_PRODUCT_WOOD = 46;
	public const int WORLD_PRODUCT_STONE = 47;
	public const int WORLD_PRODUCT_IRON = 48;
	public const int WEIGHT_UP = 49;
	public const int STORAGE_UP = 50;
	public const int BUILD_SPEED = 51;
	public const int STAMINA_SPEED = 52;
	public const int CORPS_MOVE_SPEED_MONSTER = 53;
	public const int INJURE_CNT_MAX = 54;
	public const int STUDY_SPEED = 55;
	public const int CURE_SPEED = 56;
	public const int WAR_INJURE_PER = 57;
	public const int PRODUCT_RATE = 58;
	public const int NEAR_ARMY_TROOP_CNT_MAX = 59;
	public const int CAVALRY_TROOP_CNT_MAX = 60;
	public const int ARCHER_TROOP_CNT_MAX = 61;
	public const int WIZARD_TROOP_CNT_MAX = 62;
	public const int CASTLE_DEF = 63;
	public const int WORLD_PRODUCT_CASH = 64;
	public const int ACTIVE_CALL_CORPS = 65;
	public const int ACTIVE_CORPS_MAX = 66;
	public const int ACTIVE_CORPS_INJURY = 67;
	public const int ACTIVE_CORPS_DIE = 68;
	public const int ACTIVE_PRODUCT_RES = 69;
	public const int ACTIVE_STAMINA = 70;
	public const int ACTIVE_WORLD_PRODUCT_SPEED = 71;
	public const int GUILD_MEMBER_MAX = 72;
	public const int GUILD_FLAG_MAX = 73;
	public const int GUILD_SUPPORT_CORPS_MAX = 74;
	public const int GUILD_HELP = 75;
	public const int GUILD_OCC_CORPS_MAX = 76;
	public const int GUILD_TAX = 77;
	/// <summary>
	/// No member is above 77, so an array sized with MAX covers every member.
	/// </summary>
	public const int MAX = 78;
};
