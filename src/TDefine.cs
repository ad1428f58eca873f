/// <summary>
/// Fixed game values of User_Data. MAX_USER_NAME and GUNILD_MAX_TAG are the byte lengths of
/// names and guild tags on the wire (48 and 3 as everywhere else). CORPSMAX is the corps count, as
/// many as EGenState has CORPS states (8); the corps list reply carries that many. Percents of the
/// study arrays are in thousandths, as in Mula (SHStat.RATE_DIV).
/// </summary>
public class TDefine
{
	public const int MAX_USER_NAME = 48;
	public const int GUNILD_MAX_TAG = 3;
	public const int CORPSMAX = 8;
	public const int STUDYMAX = 100;
	public const int TRBUY = 5;
	public const int MAXSTAMINA = 100;
	public const int CALCSTAMINA = 360;
	public const int STUDYMULTIPLEDIVIDE = 1000;
	public const long FDEVIDE = 1000;
};
