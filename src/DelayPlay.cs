using UnityEngine;

/// <summary>
/// Pooled battle effect (War.Start_Eff): its parts are shown m_fDelay seconds after activation, and
/// the whole object hides itself once m_fLifeTime has passed, which hands it back to the pool.
/// </summary>
public class DelayPlay : MonoBehaviour
{
	[SerializeField]
	private GameObject[]	m_aobjPlay;
	[SerializeField]
	private float			m_fDelay = 0.0f;
	[SerializeField]
	private float			m_fLifeTime = 1.0f;

	private float			m_fTime;
	private bool			m_bPlay;

	/// <summary>
	/// The effect is authored at scale 1; War passes the troop's scale.
	/// </summary>
	public void Set_Size(float fScale)
	{
		// A scale of 0 means no scale was given.
		if (fScale <= 0.0f)
		{
			fScale = 1.0f;
		}
		transform.localScale = new Vector3(fScale, fScale, fScale);
	}

	void OnEnable()
	{
		m_fTime = 0.0f;
		m_bPlay = false;
		Set_PlayActive(false);
	}

	void Update()
	{
		// Battle effects follow the play speed, so the timer uses the scaled frame time.
		m_fTime += Time.deltaTime;

		if (!m_bPlay && m_fTime >= m_fDelay)
		{
			m_bPlay = true;
			Set_PlayActive(true);
		}

		if (m_fTime >= m_fDelay + m_fLifeTime)
		{
			gameObject.SetActive(false);
		}
	}

	private void Set_PlayActive(bool bActive)
	{
		if (m_aobjPlay == null)
		{
			return;
		}

		for (int i = m_aobjPlay.Length - 1; i > -1; i--)
		{
			if (m_aobjPlay[i] != null)
			{
				m_aobjPlay[i].SetActive(bActive);
			}
		}
	}
}
