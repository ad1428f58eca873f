// Stand-in for UnityEngine.Random (Unity engine): a seeded pseudo-random source.
// The sequence differs from Unity's; the game seeds it with the clock only.

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_pRandom = new System.Random();

		public static void InitState(int seed)
		{
			s_pRandom = new System.Random(seed);
		}

		// The max is excluded; when max <= min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return min + (int)(s_pRandom.NextInt64((long)max - min));
			}
			if (min > max)
			{
				return min - (int)(s_pRandom.NextInt64((long)min - max));
			}
			return min;
		}

		// Both ends are included.
		public static float Range(float min, float max)
		{
			float t = (s_pRandom.Next() & 0x7FFFFF) / 8388607f;
			return min + (max - min) * t;
		}
	}
}
