// Stand-in for UnityEngine.Time (Unity engine): frame time advanced by EngineLoop.Frame(delta).
// realtimeSinceStartup is the sum of unscaled frame deltas, so a driven run is deterministic.
namespace UnityEngine
{
	public class Time
	{
		static float s_fTimeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_fTimeScale; }
			set { s_fTimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float fDelta)
		{
			if (fDelta < 0f)
			{
				fDelta = 0f;
			}
			frameCount++;
			realtimeSinceStartup += fDelta;
			deltaTime = fDelta * s_fTimeScale;
			time += deltaTime;
			smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
		}

		internal static void ResetState()
		{
			time = 0f;
			deltaTime = 0f;
			smoothDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			s_fTimeScale = 1f;
		}
	}
}
