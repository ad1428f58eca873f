using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Intro movie of the logo scene. No video is played here: the movie counts as ended after
/// m_fMovieTime seconds (the next frame by default), and the login scene follows.
/// </summary>
public class PlayIntroMovie : MonoBehaviour
{
	[SerializeField]
	private float	m_fMovieTime = 0.0f;

	private bool	m_bPlay;
	private float	m_fTime;

	public void StartMovie()
	{
		m_bPlay = true;
		m_fTime = 0.0f;
	}

	void Update()
	{
		if (!m_bPlay)
		{
			return;
		}

		// Update runs after Logo.Start, so the tracking init there is already done.
		m_fTime += Time.deltaTime;
		if (m_fTime < m_fMovieTime)
		{
			return;
		}

		m_bPlay = false;
		// Scenes are loaded by build index, which follows the EMainState order.
		SceneManager.LoadScene((int)EMainState.LOGIN);
	}
}
