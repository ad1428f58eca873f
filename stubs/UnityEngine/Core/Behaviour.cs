// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled or disabled.
// On a MonoBehaviour, changing enabled sends OnEnable/OnDisable like Unity.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
				{
					return;
				}
				m_bEnabled = value;
				MonoBehaviour pMono = this as MonoBehaviour;
				if (!ReferenceEquals(pMono, null))
				{
					EngineLoop.EnabledChanged(pMono);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_bEnabled && !ReferenceEquals(m_pGameObject, null) && m_pGameObject.activeInHierarchy; }
		}
	}
}
