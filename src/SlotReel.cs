/*
 * Scrolls a column of item icons down in local Y, from +m_fEndY to -m_fEndY. It speeds up, then
 * brakes near the end. StartSlot puts the result icon on child 0 and random shop icons on the
 * other children, then resets the position. Update moves the reel while m_bStart is set, and
 * StopSlot jumps straight to the end.
 */
using UnityEngine;
using UnityEngine.UI;

//==================================================================================
//  < SlotReel > 
//  슬롯 회전
//==================================================================================
public class SlotReel : Mgr
{
	//==============================================================================
	//< private Variable >
	//==============================================================================
	private float	m_fEndY;
	private float	m_fSpeed;
	private float	m_fMaxSpeed;

	public bool	m_bStart;
	
	//==============================================================================
	//< private Method >
	//==============================================================================
	void Start()
	{
		// For example, a height of 880 gives m_fEndY = 400, so the reel travels from 400 to -400.
		m_fEndY = (GetComponent<RectTransform>().rect.height - 80f) / 2.0f;
		m_fSpeed = 1f;
		m_fMaxSpeed = 5f;
		m_bStart = false;
	}

	private void Update()
	{
		if (m_bStart)
		{
			// This exact float check holds once stopped, because the end position is always
			// assigned as exactly -m_fEndY.
			if (transform.localPosition.y != -m_fEndY)
			{
				float fPosY = transform.localPosition.y - m_fSpeed;

				// Within 300 units above the end, speed drops 0.2 per frame while it is above 2.
				// Elsewhere it rises 0.1 per frame up to m_fMaxSpeed. Both steps are per frame, so
				// the timing depends on frame rate.
				if (fPosY < -m_fEndY + 300 && fPosY > -m_fEndY)
				{
					if (m_fSpeed > 2f)
						m_fSpeed -= 0.2f;
				}
				else if (fPosY < -m_fEndY)
				{
					// An overshoot snaps to the end and stops the reel.
					fPosY = -m_fEndY;
					m_bStart = false;
				}
				else if (m_fSpeed < m_fMaxSpeed)
				{
					m_fSpeed += 0.1f;
				}

				transform.localPosition = new Vector3(transform.localPosition.x, fPosY, transform.localPosition.z);
			}
		}
	}
	
	//==============================================================================
	//< public Method >
	//==============================================================================
	// 슬롯 회전 시작
	public void StartSlot(int nResultItemIdx, int[] anNoItemIdx)
	{
		// Asks for one random shop index for each child after the first, passing anNoItemIdx so
		// those items are left out.
		int[] anRandIdx = m_pUtil.GetRandomNo(transform.childCount - 1, 0, m_pTool.m_apShop.Length, anNoItemIdx);

		Image image = transform.GetChild(0).GetComponent<Image>();
		image.sprite = m_pRes.Get_ItemKindIcon(EItemKind.SHOP, nResultItemIdx);

		for (int i = 1; i < transform.childCount; i++)
		{
			image = transform.GetChild(i).GetComponent<Image>(); 
			image.sprite = m_pRes.Get_ItemKindIcon(EItemKind.SHOP, anRandIdx[i - 1]);
		}

		// Starting at +m_fEndY with speed reset to 1 makes every spin run the full distance from
		// rest.
		transform.localPosition = new Vector3(transform.localPosition.x, m_fEndY, transform.localPosition.z);

		m_fSpeed = 1f;
		m_bStart = true;
	}

	// 슬롯 회전 강제 종료
	public void StopSlot()
	{
		// Skips the animation and puts the reel straight at its end position.
		float fPosY = -m_fEndY;
		m_bStart = false;
		transform.localPosition = new Vector3(transform.localPosition.x, fPosY, transform.localPosition.z);
	}
}
