// Stand-in for UnityEngine.GL (Unity engine): immediate-mode drawing; there is no screen here,
// so every call does nothing.

namespace UnityEngine
{
	public static class GL
	{
		public const int QUADS = 7;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}
}
