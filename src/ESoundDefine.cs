/// <summary>
/// Effect sound numbers (snd/e{n}); EffButtonOk is the button sound, 1.
/// </summary>
public class ESoundDefine
{
	public const int EffButtonOk = 1;
	public const int EffError = 13;
};
