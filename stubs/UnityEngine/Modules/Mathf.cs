// Stand-in for UnityEngine.Mathf (Unity engine): float math helpers with real values.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		// Like Unity: halves round to the even integer.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		/// <summary>
		/// Clamp01 and CeilToInt are internal in this stub, so code outside the assembly cannot
		/// call them, unlike Unity's public Mathf.Clamp01 and Mathf.CeilToInt.
		/// </summary>
		internal static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		internal static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}
	}
}
