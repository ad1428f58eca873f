// Stand-in for UnityEngine.Rect (Unity engine): a 2D rectangle (position and size) with real values.

namespace UnityEngine
{
	public struct Rect
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public Rect(Vector2 position, Vector2 size)
		{
			m_XMin = position.x;
			m_YMin = position.y;
			m_Width = size.x;
			m_Height = size.y;
		}

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		// Like Unity: a negative width or height is allowed and the test uses the real min and max.
		public bool Contains(Vector2 point)
		{
			float xMin = Mathf.Min(m_XMin, m_XMin + m_Width);
			float xMax = Mathf.Max(m_XMin, m_XMin + m_Width);
			float yMin = Mathf.Min(m_YMin, m_YMin + m_Height);
			float yMax = Mathf.Max(m_YMin, m_YMin + m_Height);
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString()
		{
			return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
