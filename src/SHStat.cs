namespace Brineto
{
	/// <summary>
	/// RATE_DIV divides every percent-style rate in Mula: value = base * rate / RATE_DIV + flat, so
	/// rates are in thousandths.
	/// </summary>
	public class SHStat
	{
		public const int RATE_DIV = 1000;
	};
}
