// Stand-in for UnityEngine.Material and Shader (Unity engine): a material keeps its shader and
// main texture; the other shader properties are accepted and not kept, since nothing is drawn.

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader pShader = new Shader();
			pShader.name = name;
			return pShader;
		}
	}

	public class Material : Object
	{
		internal Shader m_pShader;

		public Material(Shader shader)
		{
			m_pShader = shader;
		}

		public Texture mainTexture { get; set; }

		public void SetColor(string name, Color value)
		{
		}

		public void SetInt(string name, int value)
		{
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
		}

		public void SetTextureScale(string name, Vector2 value)
		{
		}

		public bool SetPass(int pass)
		{
			return true;
		}
	}
}
