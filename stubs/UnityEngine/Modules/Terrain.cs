// Stand-in for UnityEngine.Terrain and TerrainData (Unity Terrain module).
// A TerrainData holds a heightmap (normalised heights, flat by default) and a size; the sizes
// default to those of a terrain newly made in the Unity editor (1000 x 600 x 1000, 513 samples).

namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		internal TerrainData m_pData = new TerrainData();

		public TerrainData terrainData { get { return m_pData; } }
	}

	public class TerrainData : Object
	{
		internal int m_nResolution = 513;
		internal Vector3 m_vSize = new Vector3(1000f, 600f, 1000f);
		internal float[,] m_afHeights;

		public int heightmapWidth { get { return m_nResolution; } }
		public int heightmapHeight { get { return m_nResolution; } }
		public Vector3 size { get { return m_vSize; } }

		// Height in world units of sample (x, y); samples outside the map take the nearest edge.
		public float GetHeight(int x, int y)
		{
			if (m_afHeights == null)
			{
				return 0f;
			}
			int nMax = m_nResolution - 1;
			x = x < 0 ? 0 : (x > nMax ? nMax : x);
			y = y < 0 ? 0 : (y > nMax ? nMax : y);
			return m_afHeights[y, x] * m_vSize.y;
		}
	}
}
