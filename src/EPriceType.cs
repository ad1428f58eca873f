/// <summary>
/// Price types: three cash point kinds (0-2), four resources (3-6), MONEY, MONEY_AND_CASHPOINT, END
/// 9.
/// </summary>
public enum EPriceType
{
	CASHPOINT_ALL,
    REVERT_CASHPOINT,
    CASHPOINT,
	FOOD,
	WOOD,
	STONE,
	IRON,
	MONEY,
    MONEY_AND_CASHPOINT,

	END
}
