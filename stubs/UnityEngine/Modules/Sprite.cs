// Stand-in for UnityEngine.Sprite (Unity engine): a rectangle of a texture, with real values.

namespace UnityEngine
{
	public class Sprite : Object
	{
		internal Texture2D m_pTexture;
		internal Rect m_rect;
		internal Vector2 m_vPivot;
		internal float m_fPixelsPerUnit;

		// Every sprite Unity loads has its texture; a blank sprite asset gets an empty one.
		public Texture2D texture { get { return m_pTexture ?? (m_pTexture = new Texture2D(0, 0)); } }
		public Rect rect { get { return m_rect; } }

		// pivot is relative to the rectangle (0.5, 0.5 = centre), as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite pSprite = new Sprite();
			pSprite.m_pTexture = texture;
			pSprite.m_rect = rect;
			pSprite.m_vPivot = pivot;
			pSprite.m_fPixelsPerUnit = pixelsPerUnit;
			if (texture != null)
			{
				pSprite.name = texture.name;
			}
			return pSprite;
		}
	}
}
