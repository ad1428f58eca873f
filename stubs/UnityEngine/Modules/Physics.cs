// Stand-in for UnityEngine.Physics, Ray and RaycastHit (Unity engine).
// There is no physics scene here: no collider is ever hit, so Raycast returns false and
// RaycastAll returns an empty array.

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	public struct RaycastHit
	{
		private Vector3 m_Point;
		private Transform m_Transform;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Transform transform { get { return m_Transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			return new RaycastHit[0];
		}
	}
}
