/// <summary>
/// Message box buttons: NO is 0, YES 1, ETC 2, ETC_OBJ 3, END 4.
/// </summary>
public enum EMsgBtn
{
	NO,
	YES,
	ETC,
    ETC_OBJ,

	END
}
