// Stand-in for UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer, TrailRenderer; Unity engine): they hold their materials and draw nothing.

namespace UnityEngine
{
	public class Renderer : Component
	{
		internal Material[] m_aMaterials = new Material[0];

		public Material[] materials
		{
			get { return (Material[])m_aMaterials.Clone(); }
			set { m_aMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			get { return m_aMaterials.Length > 0 ? m_aMaterials[0] : null; }
			set
			{
				if (m_aMaterials.Length == 0)
				{
					m_aMaterials = new Material[1];
				}
				m_aMaterials[0] = value;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;

		public void Clear()
		{
		}
	}
}
