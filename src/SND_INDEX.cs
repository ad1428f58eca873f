/// <summary>
/// Effect sound numbers (snd/e{n}); each is the number in its name.
/// </summary>
public class SND_INDEX
{
	public const int EFF_0004 = 4;
};
