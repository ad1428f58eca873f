/*
 * Pulses an Image between fully transparent and a given color at fMaxAlpha, reversing direction
 * every 0.5 seconds. Set_Color also fetches the Image from this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMark_Ani : Mgr 
{
	private float m_fTime;

	[SerializeField]private Image m_img;

	private int m_nMode;

	private Color m_colStart = Color.white;
	private Color m_colEnd = Color.white;

	public void Set_Color( float fMaxAlpha, Color colAdd )
	{
		m_colStart = new Color (colAdd.r, colAdd.g, colAdd.b, 0.0f);
		m_colEnd = new Color (colAdd.r, colAdd.g, colAdd.b, fMaxAlpha);
		m_nMode = 0;
		m_img = GetComponent<Image> ();
	}

	void Update () 
	{
		float fTime = 0.5f;

		m_fTime += Time.smoothDeltaTime;
		
		if (m_fTime>fTime)
		{
			m_nMode = 1-m_nMode;
			// The loop keeps the remainder under 0.5 after a long frame, e.g. 1.2 becomes 0.2, but
			// the direction flips only once.
			while (m_fTime > fTime)
			{
				m_fTime -= fTime;
			}
		}
		
		m_img.color = (m_nMode==0) ? Color.Lerp(m_colStart, m_colEnd, m_fTime/fTime) : Color.Lerp(m_colEnd, m_colStart, m_fTime/fTime);
	}
}
