// Stand-in for UnityEngine.Mesh and MeshFilter (Unity engine): hold the geometry, draw nothing.

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}
}
