// Stand-in for UnityEngine.UI.Text (Unity UI): keeps its string and font settings. No font is rendered,
// so the mesh is empty; preferredWidth/Height are estimated from the characters (half the font size for
// narrow characters, the full size for wide ones such as Hangul and CJK; rich-text tags not counted).
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		static readonly Regex s_pTag = new Regex("</?[a-zA-Z]+(=[^>]*)?>");

		protected string m_Text = string.Empty;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public int fontSize { get; set; } = 14;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMaxSize { get; set; } = 40;

		public virtual float flexibleWidth
		{
			get { return -1f; }
		}

		public virtual float preferredWidth
		{
			get
			{
				float fMax = 0f;
				foreach (string strLine in Lines())
				{
					fMax = Mathf.Max(fMax, LineWidth(strLine));
				}
				return fMax;
			}
		}

		// Lines wrap at the rect's width when it has one.
		public virtual float preferredHeight
		{
			get
			{
				if (string.IsNullOrEmpty(m_Text))
				{
					return 0f;
				}
				RectTransform pRect = rectTransform;
				float fWrap = pRect != null ? pRect.rect.width : 0f;
				int nLines = 0;
				foreach (string strLine in Lines())
				{
					float fWidth = LineWidth(strLine);
					nLines += fWrap > 0f && fWidth > fWrap ? Mathf.CeilToInt(fWidth / fWrap) : 1;
				}
				return nLines * fontSize;
			}
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			toFill.Clear();
		}

		string[] Lines()
		{
			return s_pTag.Replace(m_Text ?? string.Empty, string.Empty).Split('\n');
		}

		float LineWidth(string strLine)
		{
			float fWidth = 0f;
			foreach (char c in strLine)
			{
				fWidth += c >= '\u1100' ? fontSize : fontSize * 0.5f;
			}
			return fWidth;
		}
	}
}
