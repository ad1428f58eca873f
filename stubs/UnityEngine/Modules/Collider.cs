// Stand-in for UnityEngine.Collider and BoxCollider (Unity Physics module): hold the enabled
// flag only; nothing collides (see Physics).

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
	}

	public class BoxCollider : Collider
	{
	}
}
