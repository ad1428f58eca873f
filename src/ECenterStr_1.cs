/// <summary>
/// Centre message ids; each is the number in its name.
/// </summary>
public class ECenterStr_1
{
	public const int _5 = 5;
	public const int _7 = 7;
	public const int _8 = 8;
	public const int _9 = 9;
	public const int _62 = 62;
	public const int _64 = 64;
};
