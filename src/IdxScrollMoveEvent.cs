using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Horizontal paged list: the cells of a ScrollRect content sit one cell width apart around its
/// centre, and the list always comes to rest with one cell centred. Screens poll Get_NowIdx to
/// follow a swipe and call Select_Pos to move the list themselves.
/// </summary>
public class IdxScrollMoveEvent : MonoBehaviour
{
	[SerializeField]
	private ScrollRect		m_pScroll;
	/// <summary>
	/// Any rect with the size of one cell, usually the cell prefab.
	/// </summary>
	[SerializeField]
	private RectTransform	m_rtfOneSize;
	/// <summary>
	/// Snap speed in cells per second.
	/// </summary>
	[SerializeField]
	private float			m_fMoveSpeed = 8.0f;

	private int				m_nNowIdx;
	private int				m_nMaxIdx;
	private int				m_nTargetIdx;
	private bool			m_bMove;
	private bool			m_bTouch;

	private RectTransform	m_rtfContent { get { return m_pScroll.content; } }

	public Vector2 Get_OneSize()
	{
		return m_rtfOneSize.sizeDelta;
	}

	/// <summary>
	/// Index of the cell nearest the centre.
	/// </summary>
	public int Get_NowIdx()
	{
		return m_nNowIdx;
	}

	/// <summary>
	/// Index of the last cell (cell count - 1), as set by the last SizeReset.
	/// </summary>
	public int Get_MaxCnt()
	{
		return m_nMaxIdx;
	}

	/// <summary>
	/// True while the list is being dragged or is still sliding to a cell.
	/// </summary>
	public bool Get_MoveState()
	{
		return m_bTouch || m_bMove;
	}

	/// <summary>
	/// Re-reads the cell count after the owner has changed the content width.
	/// </summary>
	public void SizeReset()
	{
		float fOne = Get_OneSize().x;
		m_nMaxIdx = (fOne > 0.0f) ? Mathf.RoundToInt(m_rtfContent.sizeDelta.x / fOne) - 1 : 0;
		if (m_nMaxIdx < 0)
		{
			m_nMaxIdx = 0;
		}

		m_nNowIdx = Clamp_Idx(m_nNowIdx);
		m_nTargetIdx = m_nNowIdx;
		m_bMove = false;
		Set_ContentX(Get_IdxX(m_nNowIdx));
	}

	/// <summary>
	/// Centres cell nIdx: at once with bDirect, otherwise by sliding there.
	/// </summary>
	public void Select_Pos(int nIdx, bool bDirect)
	{
		m_nTargetIdx = Clamp_Idx(nIdx);

		if (bDirect)
		{
			m_bMove = false;
			m_nNowIdx = m_nTargetIdx;
			Set_ContentX(Get_IdxX(m_nNowIdx));
		}
		else
		{
			m_bMove = true;
		}
	}

	void Update()
	{
		if (m_pScroll == null || m_rtfOneSize == null)
		{
			return;
		}

		// A finger on the screen means the ScrollRect is being dragged; the owner's animation
		// gives way to it.
		if (Input.touchCount > 0)
		{
			m_bTouch = true;
			m_bMove = false;
			m_nNowIdx = Get_PosIdx();
			return;
		}

		// On release the nearest cell becomes the target.
		if (m_bTouch)
		{
			m_bTouch = false;
			m_nTargetIdx = Get_PosIdx();
			m_bMove = true;
		}

		if (!m_bMove)
		{
			return;
		}

		float fX = m_rtfContent.anchoredPosition.x;
		float fTargetX = Get_IdxX(m_nTargetIdx);
		fX = Mathf.Clamp(fTargetX, fX - m_fMoveSpeed * Get_OneSize().x * Time.deltaTime, fX + m_fMoveSpeed * Get_OneSize().x * Time.deltaTime);
		Set_ContentX(fX);

		m_nNowIdx = Get_PosIdx();
		if (fX == fTargetX)
		{
			m_nNowIdx = m_nTargetIdx;
			m_bMove = false;
		}
	}

	/// <summary>
	/// Content x at which cell nIdx is centred. Cells are laid out from -(width - one) / 2, so with
	/// 5 cells of 100 cell 0 is centred at x 200 and cell 4 at x -200.
	/// </summary>
	private float Get_IdxX(int nIdx)
	{
		return (m_nMaxIdx * 0.5f - nIdx) * Get_OneSize().x;
	}

	private int Get_PosIdx()
	{
		float fOne = Get_OneSize().x;
		if (fOne <= 0.0f)
		{
			return 0;
		}
		return Clamp_Idx(Mathf.RoundToInt(m_nMaxIdx * 0.5f - m_rtfContent.anchoredPosition.x / fOne));
	}

	private int Clamp_Idx(int nIdx)
	{
		if (nIdx < 0)			return 0;
		if (nIdx > m_nMaxIdx)	return m_nMaxIdx;
		return nIdx;
	}

	private void Set_ContentX(float fX)
	{
		m_rtfContent.anchoredPosition = new Vector2(fX, m_rtfContent.anchoredPosition.y);
	}
}
