// Stand-in for UnityEngine.Screen and SleepTimeout (Unity engine): a settable screen size, default 1280x720.
namespace UnityEngine
{
	public class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
