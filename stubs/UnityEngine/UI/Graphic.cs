// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, VertexHelper and GraphicRaycaster (Unity UI):
// a graphic keeps its colour, material and raycast flag; nothing is drawn, so meshes stay empty.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_color = Color.white;
		bool m_bRaycastTarget = true;
		protected Material m_Material;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_bRaycastTarget; }
			set { m_bRaycastTarget = value; }
		}

		public virtual Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		public virtual void SetNativeSize()
		{
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class VertexHelper
	{
		readonly List<UIVertex> m_listStream = new List<UIVertex>();

		public void Clear()
		{
			m_listStream.Clear();
		}

		// The vertices as a triangle list, six per quad, as Unity gives them.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			if (stream == null)
			{
				return;
			}
			stream.Clear();
			stream.AddRange(m_listStream);
		}
	}

	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
