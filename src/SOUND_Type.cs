/// <summary>
/// Sound numbers: BG_01 is the city music (the world map plays 1 and battle 2); PIGEON_FLY an
/// effect (snd/e{n}).
/// </summary>
public class SOUND
{
	public const int BG_01 = 0;
	public const int PIGEON_FLY = 21;
};
