/// <summary>
/// Centre message ids. The GS_ ids are the numbers in their names.
/// </summary>
public class ECenterMsg
{
	public const int BOOKMARK_ADD_ERR = 0;
	public const int CONNECT = 1;
	public const int ITEMFULL = 2;
	public const int ITEMUSE = 3;
	public const int ITEMUSEERR = 4;
	public const int MsgCenter_BuyProductItem_1 = 5;
	public const int NOT_HAVE_BUILD = 6;
	public const int RESETUSE = 7;
	public const int SEND_EMPEROR_ERR = 8;
	public const int GS_076 = 76;
	public const int GS_130 = 130;
	public const int GS_303 = 303;
	public const int GS_325 = 325;
};
