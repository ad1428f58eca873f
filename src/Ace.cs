/*
 * Keeps a particle effect 5 units above a target while the target stands still, and stops and
 * clears it while the target moves. Start_Eff must set the target before Update runs, and a
 * deactivated target hides this object.
 */
using UnityEngine;

public class Ace : MonoBehaviour
{
	[SerializeField]
	public ParticleSystem m_pParticle;

	Transform m_tfTarget;
	Vector3   m_vPrevPos;
	bool      m_bMove;

	void Update()
	{
		if (m_tfTarget.gameObject.activeSelf == false)
			EndEff();

		if (m_vPrevPos != m_tfTarget.position)
			m_bMove = true;
		else
			m_bMove = false;

		if (m_bMove == false)
			Move_Eff();
		else if (m_pParticle.isPlaying)
		{
			m_pParticle.Stop();
			m_pParticle.Clear();
		}

		m_vPrevPos = m_tfTarget.position;
	}

	void Move_Eff()
	{
		transform.position = m_tfTarget.position + new Vector3(0f, 5f, 0f);

		if (m_pParticle.isPlaying == false) 
			m_pParticle.Play();
	}

	public void Start_Eff(Transform tfTarget)
	{
		m_bMove    = false;
		m_tfTarget = tfTarget;
		m_vPrevPos = m_tfTarget.position;
	}

	public void EndEff()
	{
		gameObject.SetActive(false);
	}
}
