namespace Stat
{
	/// <summary>
	/// Stat sources of a simulated general; MAX is the width of Simul_Gen.m_anStat rows (5).
	/// </summary>
	public class ETroopStatCnt
	{
		public const int MAX = 5;
	};
}
