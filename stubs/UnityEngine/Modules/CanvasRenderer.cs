// Stand-in for UnityEngine.CanvasRenderer, UIVertex and TextAnchor (Unity UI core, UnityEngine
// namespace): CanvasRenderer draws nothing; UIVertex holds a vertex position.

namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
	}

	public struct UIVertex
	{
		public Vector3 position;
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleCenter = 4,
		MiddleRight = 5
	}
}
