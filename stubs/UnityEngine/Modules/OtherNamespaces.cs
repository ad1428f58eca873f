// Stand-ins for small Unity namespaces used by the game:
// UnityEngine.Rendering (BlendMode, CullMode enums, with Unity's values), UnityEngine.Profiling
// (Profiler: no memory tracking here, so sizes are 0), and UnityEditor (the game only has a
// `using UnityEditor;` line; the namespace needs one type to exist).

namespace UnityEngine.Rendering
{
	public enum BlendMode
	{
		SrcAlpha = 5,
		OneMinusSrcAlpha = 10
	}

	public enum CullMode
	{
		Off = 0
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static int GetRuntimeMemorySize(Object o)
		{
			return 0;
		}
	}
}

namespace UnityEditor
{
	internal static class EditorStandIn
	{
	}
}
