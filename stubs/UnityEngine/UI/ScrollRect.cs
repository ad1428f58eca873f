// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): keeps its content, scrollbars and normalized
// positions (0 until set, as Unity reports for content that fits); nothing scrolls by itself. The object
// references are serialized fields, as in Unity, so EngineLoop.FillFields gives them blank objects.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] Scrollbar m_HorizontalScrollbar;
		[SerializeField] Scrollbar m_VerticalScrollbar;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public Scrollbar horizontalScrollbar
		{
			get { return m_HorizontalScrollbar; }
			set { m_HorizontalScrollbar = value; }
		}

		public Scrollbar verticalScrollbar
		{
			get { return m_VerticalScrollbar; }
			set { m_VerticalScrollbar = value; }
		}

		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
	}
}
