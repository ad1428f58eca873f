// Stand-in for UnityEngine.Bounds (Unity engine): an axis-aligned box with real values.

namespace UnityEngine
{
	/// <summary>
	/// Only size, min and Encapsulate(Vector3) exist here, whereas Unity's Bounds also has center,
	/// extents, max, Contains and more.
	/// </summary>
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 size { get { return m_Extents * 2f; } }
		public Vector3 min { get { return m_Center - m_Extents; } }

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = m_Center - m_Extents;
			Vector3 hi = m_Center + m_Extents;
			lo = new Vector3(Mathf.Min(lo.x, point.x), Mathf.Min(lo.y, point.y), Mathf.Min(lo.z, point.z));
			hi = new Vector3(Mathf.Max(hi.x, point.x), Mathf.Max(hi.y, point.y), Mathf.Max(hi.z, point.z));
			m_Center = (lo + hi) * 0.5f;
			m_Extents = (hi - lo) * 0.5f;
		}
	}
}
