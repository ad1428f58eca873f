// Stand-in for UnityEngine.Physics, Ray and RaycastHit (Unity engine): plain ray/box geometry. A ray
// meets the enabled box colliders of the active objects in the loaded scenes (BoxCollider is the only
// collider the code and the scenes use); hits come nearest first.
using System.Collections.Generic;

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
		private float m_fDistance;
		private Collider m_pCollider;

		internal RaycastHit(Vector3 point, float distance, Collider collider)
		{
			m_Point = point;
			m_fDistance = distance;
			m_pCollider = collider;
		}

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_fDistance; } }
		public Collider collider { get { return m_pCollider; } }
		public Transform transform { get { return m_pCollider == null ? null : m_pCollider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			RaycastHit[] aHit = RaycastAll(ray, maxDistance);
			hitInfo = aHit.Length > 0 ? aHit[0] : default(RaycastHit);
			return aHit.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> listHit = new List<RaycastHit>();
			foreach (GameObject pObj in EngineLoop.s_listObjects)
			{
				if (pObj.m_bDestroyed || !pObj.m_bInScene || !pObj.activeInHierarchy)
					continue;
				foreach (Component pComp in pObj.m_listComponents)
				{
					BoxCollider pBox = pComp as BoxCollider;
					float fDistance;
					if (pBox != null && pBox.enabled && pBox.Intersect(ray, maxDistance, out fDistance))
						listHit.Add(new RaycastHit(ray.origin + ray.direction * fDistance, fDistance, pBox));
				}
			}
			listHit.Sort((a, b) => a.distance.CompareTo(b.distance));
			return listHit.ToArray();
		}
	}
}
