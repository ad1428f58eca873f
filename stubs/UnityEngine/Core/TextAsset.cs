// Stand-in for UnityEngine.TextAsset (Unity engine): the bytes of a data file loaded by Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_aBytes = new byte[0];

		public byte[] bytes { get { return m_aBytes; } }
	}
}
