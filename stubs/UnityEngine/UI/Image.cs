// Stand-in for UnityEngine.UI.Image (Unity UI): keeps its sprite, material and fill amount;
// SetNativeSize sizes the rect to the sprite like Unity at 100 pixels per unit.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		Sprite m_pSprite;
		float m_fFillAmount = 1f;

		public Sprite sprite
		{
			get { return m_pSprite; }
			set { m_pSprite = value; }
		}

		public override Material material
		{
			get { return base.material; }
			set { base.material = value; }
		}

		public float fillAmount
		{
			get { return m_fFillAmount; }
			set { m_fFillAmount = Mathf.Clamp01(value); }
		}

		public override void SetNativeSize()
		{
			RectTransform pRect = rectTransform;
			if (m_pSprite == null || pRect == null)
			{
				return;
			}
			pRect.anchorMax = pRect.anchorMin;
			pRect.sizeDelta = new Vector2(m_pSprite.rect.width, m_pSprite.rect.height);
		}
	}
}
