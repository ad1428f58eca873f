/// <summary>
/// Effect sound numbers (snd/e{n}).
/// </summary>
public class EFF_SND
{
	public const int BEAD_GRADE = 20;
};
