// Stand-in for UnityEngine.Collider and BoxCollider (Unity Physics module): the enabled flag, and a
// box collider's center and size in its transform's space (as in Unity: size (1,1,1) at the origin
// by default). Physics.Raycast meets the boxes.

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// Distance along the ray (its direction is normalized) to where it enters the box, if it does
		// within fMaxDistance; a ray starting inside the box does not meet it (as in Unity).
		internal bool Intersect(Ray ray, float fMaxDistance, out float fDistance)
		{
			fDistance = 0f;
			Transform tf = transform;
			// The ray in the box's space: points map through the transform, so the parameter along
			// the ray stays the world distance.
			Vector3 vOrigin = tf.ToLocal(ray.origin);
			Vector3 vDir = tf.ToLocal(ray.origin + ray.direction) - vOrigin;
			Vector3 vMin = center - size * 0.5f;
			Vector3 vMax = center + size * 0.5f;
			float fEnter = float.NegativeInfinity;
			float fExit = float.PositiveInfinity;
			float[] afO = { vOrigin.x, vOrigin.y, vOrigin.z };
			float[] afD = { vDir.x, vDir.y, vDir.z };
			float[] afMin = { vMin.x, vMin.y, vMin.z };
			float[] afMax = { vMax.x, vMax.y, vMax.z };
			for (int i = 0; i < 3; ++i)
			{
				if (System.Math.Abs(afD[i]) < 1e-9f)
				{
					if (afO[i] < afMin[i] || afO[i] > afMax[i])
						return false;
					continue;
				}
				float fT1 = (afMin[i] - afO[i]) / afD[i];
				float fT2 = (afMax[i] - afO[i]) / afD[i];
				fEnter = System.Math.Max(fEnter, System.Math.Min(fT1, fT2));
				fExit = System.Math.Min(fExit, System.Math.Max(fT1, fT2));
			}
			if (fEnter > fExit || fEnter < 0f || fEnter > fMaxDistance)
				return false;
			fDistance = fEnter;
			return true;
		}
	}
}
