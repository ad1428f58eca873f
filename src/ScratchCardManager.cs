using UnityEngine;

/// <summary>
/// Scratch card of the lottery event: the card surface is split into a grid of cells, a finger
/// held on the card scratches the cells under it, and GetProgress reports the scratched share.
/// Drawing the revealed part is left to the card's own graphics.
/// </summary>
public class ScratchCardManager : MonoBehaviour
{
	/// <summary>
	/// The scratchable surface; its size sets the grid.
	/// </summary>
	[SerializeField]
	private RectTransform	m_rtfArea;
	[SerializeField]
	private int				m_nCellX = 16;
	[SerializeField]
	private int				m_nCellY = 8;
	/// <summary>
	/// Radius of the finger in screen pixels.
	/// </summary>
	[SerializeField]
	private float			m_fBrush = 32.0f;
	/// <summary>
	/// Margin the owner adds around the card in SetClickRevisionPosition.
	/// </summary>
	[SerializeField]
	private float			m_fMargin = 64.0f;

	private Vector3			m_v3Revision;
	private bool[]			m_abScratch;
	private int				m_nScratchCnt;

	/// <summary>
	/// Screen point the touch positions are measured from: the card's lower-left corner less the
	/// margin on both axes.
	/// </summary>
	public void SetClickRevisionPosition(Vector3 v3Pos)
	{
		m_v3Revision = v3Pos;
		m_abScratch = new bool[m_nCellX * m_nCellY];
		m_nScratchCnt = 0;
	}

	/// <summary>
	/// Scratched share of the card, 0 to 1.
	/// </summary>
	public float GetProgress()
	{
		if (m_abScratch == null || m_abScratch.Length == 0)
		{
			return 0.0f;
		}
		return (float)m_nScratchCnt / m_abScratch.Length;
	}

	void Update()
	{
		if (m_abScratch == null || m_rtfArea == null)
		{
			return;
		}

		for (int i = Input.touchCount - 1; i > -1; i--)
		{
			Scratch(Input.GetTouch(i).position);
		}
	}

	private void Scratch(Vector2 v2Touch)
	{
		float fW = m_rtfArea.rect.width;
		float fH = m_rtfArea.rect.height;
		if (fW <= 0.0f || fH <= 0.0f)
		{
			return;
		}

		// Position on the card, with (0, 0) at its lower-left corner.
		float fX = v2Touch.x - m_v3Revision.x - m_fMargin;
		float fY = v2Touch.y - m_v3Revision.y - m_fMargin;
		float fCellW = fW / m_nCellX;
		float fCellH = fH / m_nCellY;

		for (int y = 0; y < m_nCellY; y++)
		{
			for (int x = 0; x < m_nCellX; x++)
			{
				int nIdx = y * m_nCellX + x;
				if (m_abScratch[nIdx])
				{
					continue;
				}

				// A cell is scratched when its centre lies under the finger.
				float fDX = (x + 0.5f) * fCellW - fX;
				float fDY = (y + 0.5f) * fCellH - fY;
				if (fDX * fDX + fDY * fDY <= m_fBrush * m_fBrush)
				{
					m_abScratch[nIdx] = true;
					m_nScratchCnt++;
				}
			}
		}
	}
}
