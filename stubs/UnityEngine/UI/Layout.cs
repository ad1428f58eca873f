// Stand-in for UnityEngine.UI.LayoutGroup, GridLayoutGroup and Mask (Unity UI): they keep their settings
// (Unity's defaults); no layout or masking is done.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		RectOffset m_pPadding = new RectOffset();

		public RectOffset padding
		{
			get { return m_pPadding; }
			set { m_pPadding = value; }
		}
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Axis startAxis { get; set; }
		public int constraintCount { get; set; } = 2;
	}

	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}
}
