/// <summary>
/// Formation numbers (rows of the formation table) that the battle simulation treats
/// specially, in the order Simul_Corps handles them.
/// </summary>
public class EFormation
{
	public const int HOOK = 0;
	public const int ANCIENT = 1;
	public const int FISH_SCALE = 2;
	public const int CRANE = 3;
	public const int ARROW = 4;
	public const int SNAKE_FORM = 5;
	public const int ELBOW_BOX = 6;
	public const int WILD_GOOSE = 7;
	public const int LINE = 8;
	public const int FOLD_BACKS = 9;
	public const int INCLINATION = 10;
	public const int FIN_ENCIRCLE = 11;
};
