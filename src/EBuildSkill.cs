/// <summary>
/// Values index skill slots; MAX is the count, so new entries must go before it and MAX must be
/// raised.
/// </summary>
public class EBuildSkill
{
	public const int CASTLE_SIZE			= 0;
	public const int WORLD_PRODUCT_SPEED	= 1;		// 생산속도
	public const int NEAR_ARMY_TROOP_CNT_MAX= 2;		// 근접
	public const int CAVALRY_TROOP_CNT_MAX	= 3;		// 탄병
	public const int ARCHER_TROOP_CNT_MAX	= 4;		// 궁병
	public const int WIZARD_TROOP_CNT_MAX	= 5;		// 원병
	public const int RES_DEF_FOOD			= 6;
	public const int RES_DEF_WOOD			= 7;
	public const int RES_DEF_STONE			= 8;
	public const int RES_DEF_IRON			= 9;
	public const int CALL_ARMY_SPEED		=10;		// 속도 업
	public const int HELP_CNT				=11;		// 도움 수 증가
	public const int INJURE_CNT_MAX			=12;		// 부상병 확률 증가
	public const int CURE_SPEED				=13;		// 치료 속도 업
	public const int OCC_CORPS_MAX			=14;		// 주문 수 증가
	public const int TR_BASE_CNT_MAX		=15;		// 수송병 증가
	public const int GEN_BASE_CNT_MAX		=16;		// 사령관 증가
	public const int GEN_TRADE_MAX			=17;		// 자동교환횟수 증가
	public const int CASTLE_DEF				=18;		// 본성 방어력 증가
	public const int CALL_ARMY_MAX			=19;		// 원정 가능 수
	public const int GUILD_OCC_CORPS_MAX	=20;		// 주문수 증가
	public const int SCOUT_TOWER			=21;		// 지도 열람수 증가

	public const int MAX					=22;
}
