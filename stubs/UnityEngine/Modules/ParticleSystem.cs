// Stand-in for UnityEngine.ParticleSystem, its modules and ParticleCollisionEvent (Unity
// ParticleSystem module). The system keeps its settings and whether it is playing; no particle
// is simulated or drawn, so none ever collides. The module structs write through to their
// system, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		internal bool m_bPlaying;
		internal Color m_startColor = Color.white;
		internal bool m_bPlayOnAwake = true;
		internal MinMaxCurve m_rateOverTime = new MinMaxCurve(10f, 10f);
		internal bool m_bSizeOverLifetime;
		internal MinMaxCurve m_sizeOverLifetime = new MinMaxCurve(1f, 1f);

		public Color startColor { get { return m_startColor; } set { m_startColor = value; } }
		public bool isPlaying { get { return m_bPlaying; } }
		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(this); } }

		public void Play()
		{
			m_bPlaying = true;
		}

		public void Stop()
		{
			m_bPlaying = false;
		}

		/// <summary>
		/// Empty in this stub; Unity removes the live particles.
		/// </summary>
		public void Clear()
		{
		}

		/// <summary>
		/// Empty here; Unity emits count particles at once.
		/// </summary>
		public void Emit(int count)
		{
		}

		/// <summary>
		/// Always empties the list and returns 0, whereas Unity fills it with the collisions and
		/// returns their count.
		/// </summary>
		public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
		{
			collisionEvents.Clear();
			return 0;
		}

		public struct MinMaxCurve
		{
			private float m_fMin;
			private float m_fMax;

			public MinMaxCurve(float min, float max)
			{
				m_fMin = min;
				m_fMax = max;
			}

			public float constantMin { get { return m_fMin; } }
			public float constantMax { get { return m_fMax; } }
		}

		public struct MainModule
		{
			private ParticleSystem m_pSystem;

			internal MainModule(ParticleSystem pSystem)
			{
				m_pSystem = pSystem;
			}

			public bool playOnAwake { get { return m_pSystem.m_bPlayOnAwake; } set { m_pSystem.m_bPlayOnAwake = value; } }
		}

		public struct EmissionModule
		{
			private ParticleSystem m_pSystem;

			internal EmissionModule(ParticleSystem pSystem)
			{
				m_pSystem = pSystem;
			}

			public MinMaxCurve rateOverTime { get { return m_pSystem.m_rateOverTime; } }
		}

		public struct SizeOverLifetimeModule
		{
			private ParticleSystem m_pSystem;

			internal SizeOverLifetimeModule(ParticleSystem pSystem)
			{
				m_pSystem = pSystem;
			}

			public bool enabled { get { return m_pSystem.m_bSizeOverLifetime; } set { m_pSystem.m_bSizeOverLifetime = value; } }
			public MinMaxCurve size { get { return m_pSystem.m_sizeOverLifetime; } set { m_pSystem.m_sizeOverLifetime = value; } }
		}
	}

	public struct ParticleCollisionEvent
	{
		internal Vector3 m_vIntersection;

		public Vector3 intersection { get { return m_vIntersection; } }
	}
}
