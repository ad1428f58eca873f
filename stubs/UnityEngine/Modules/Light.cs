// Stand-in for UnityEngine.Light, RenderSettings and QualitySettings (Unity engine): they hold
// the values the game sets; nothing is lit or rendered.

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static Color ambientEquatorColor { get; set; }
	}

	public static class QualitySettings
	{
		internal static int s_nLevel;

		public static void SetQualityLevel(int index)
		{
			s_nLevel = index;
		}
	}
}
