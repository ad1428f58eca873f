// Stand-in for UnityEngine.RectTransform (Unity engine): a UI transform with anchors, pivot and size.
// Values are stored; localPosition.xy = parent rect anchor point + anchoredPosition, rect from the anchors
// and sizeDelta, as Unity computes them (no layout pass).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_vAnchoredPos = new Vector2(0f, 0f);
		Vector2 m_vSizeDelta = new Vector2(100f, 100f);
		Vector2 m_vAnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_vAnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_vPivot = new Vector2(0.5f, 0.5f);

		internal override Vector3 LocalPos
		{
			get
			{
				Vector2 vRef = AnchorReference();
				return new Vector3(vRef.x + m_vAnchoredPos.x, vRef.y + m_vAnchoredPos.y, m_vLocalPos.z);
			}
			set
			{
				Vector2 vRef = AnchorReference();
				m_vAnchoredPos = new Vector2(value.x - vRef.x, value.y - vRef.y);
				m_vLocalPos = new Vector3(0f, 0f, value.z);
			}
		}

		public Vector2 anchoredPosition { get { return m_vAnchoredPos; } set { m_vAnchoredPos = value; } }
		public Vector2 sizeDelta { get { return m_vSizeDelta; } set { m_vSizeDelta = value; } }
		public Vector2 anchorMin { get { return m_vAnchorMin; } set { m_vAnchorMin = value; } }
		public Vector2 anchorMax { get { return m_vAnchorMax; } set { m_vAnchorMax = value; } }
		public Vector2 pivot { get { return m_vPivot; } set { m_vPivot = value; } }

		public Vector2 offsetMin
		{
			get { return new Vector2(m_vAnchoredPos.x - m_vSizeDelta.x * m_vPivot.x, m_vAnchoredPos.y - m_vSizeDelta.y * m_vPivot.y); }
			set
			{
				Vector2 vOffset = value - offsetMin;
				m_vSizeDelta -= vOffset;
				m_vAnchoredPos += new Vector2(vOffset.x * (1f - m_vPivot.x), vOffset.y * (1f - m_vPivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return new Vector2(m_vAnchoredPos.x + m_vSizeDelta.x * (1f - m_vPivot.x), m_vAnchoredPos.y + m_vSizeDelta.y * (1f - m_vPivot.y)); }
			set
			{
				Vector2 vOffset = value - offsetMax;
				m_vSizeDelta += vOffset;
				m_vAnchoredPos += new Vector2(vOffset.x * m_vPivot.x, vOffset.y * m_vPivot.y);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 vParent = ParentSize();
				float fW = vParent.x * (m_vAnchorMax.x - m_vAnchorMin.x) + m_vSizeDelta.x;
				float fH = vParent.y * (m_vAnchorMax.y - m_vAnchorMin.y) + m_vSizeDelta.y;
				return new Rect(-m_vPivot.x * fW, -m_vPivot.y * fH, fW, fH);
			}
		}

		Vector2 ParentSize()
		{
			RectTransform pParent = m_pParent as RectTransform;
			// A RectTransform whose parent is not a RectTransform is measured against a zero-size
			// parent here, so its rect is just sizeDelta, while Unity sizes a root Canvas from the
			// screen.
			if (ReferenceEquals(pParent, null))
			{
				return new Vector2(0f, 0f);
			}
			Rect rc = pParent.rect;
			return new Vector2(rc.width, rc.height);
		}

		// The point of the parent rect (in parent space) from which anchoredPosition is measured.
		Vector2 AnchorReference()
		{
			RectTransform pParent = m_pParent as RectTransform;
			if (ReferenceEquals(pParent, null))
			{
				return new Vector2(0f, 0f);
			}
			Rect rc = pParent.rect;
			float fX = m_vAnchorMin.x + (m_vAnchorMax.x - m_vAnchorMin.x) * m_vPivot.x;
			float fY = m_vAnchorMin.y + (m_vAnchorMax.y - m_vAnchorMin.y) * m_vPivot.y;
			return new Vector2(rc.x + rc.width * fX, rc.y + rc.height * fY);
		}

		internal void CopyRectFrom(RectTransform pSrc)
		{
			m_vAnchoredPos = pSrc.m_vAnchoredPos;
			m_vSizeDelta = pSrc.m_vSizeDelta;
			m_vAnchorMin = pSrc.m_vAnchorMin;
			m_vAnchorMax = pSrc.m_vAnchorMax;
			m_vPivot = pSrc.m_vPivot;
		}
	}
}
