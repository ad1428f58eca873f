// Stand-in for UnityEngine.RectOffset (Unity engine): edge offsets of a layout (only the ones the game reads).

namespace UnityEngine
{
	public class RectOffset
	{
		public int left { get; set; }
		public int top { get; set; }
	}
}
