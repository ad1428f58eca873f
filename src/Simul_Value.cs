/// <summary>
/// Fixed values of the battle simulation (Make_SimulData).
/// </summary>
public class Simul_Value
{
	/// <summary>
	/// Version written at the head of the simulation data.
	/// </summary>
	public const int SIMUL_DATA_VER = 1;
	/// <summary>
	/// Troops lost per thousand each turn while burning.
	/// </summary>
	public const int FIRE_PER = 50;
	/// <summary>
	/// Target order of each formation slot: row n lists the 12 enemy slots that troop n tries in
	/// turn, nearest slot number first.
	/// </summary>
	public static readonly int[,] TARGET_POSITION = new int[12, 12]
	{
		{  0,  1,  2,  3,  4,  5,  6,  7,  8,  9, 10, 11 },
		{  1,  0,  2,  3,  4,  5,  6,  7,  8,  9, 10, 11 },
		{  2,  1,  3,  0,  4,  5,  6,  7,  8,  9, 10, 11 },
		{  3,  2,  4,  1,  5,  0,  6,  7,  8,  9, 10, 11 },
		{  4,  3,  5,  2,  6,  1,  7,  0,  8,  9, 10, 11 },
		{  5,  4,  6,  3,  7,  2,  8,  1,  9,  0, 10, 11 },
		{  6,  5,  7,  4,  8,  3,  9,  2, 10,  1, 11,  0 },
		{  7,  6,  8,  5,  9,  4, 10,  3, 11,  2,  1,  0 },
		{  8,  7,  9,  6, 10,  5, 11,  4,  3,  2,  1,  0 },
		{  9,  8, 10,  7, 11,  6,  5,  4,  3,  2,  1,  0 },
		{ 10,  9, 11,  8,  7,  6,  5,  4,  3,  2,  1,  0 },
		{ 11, 10,  9,  8,  7,  6,  5,  4,  3,  2,  1,  0 }
	};
};
