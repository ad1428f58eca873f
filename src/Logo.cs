/*
 * Plays the intro movie on start, then calls InitStart on the shared KochavaMgr instance.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    public PlayIntroMovie   m_pMovie;

    void Awake()
    {
    }

    // Use this for initialization
    void Start ()
	{
        m_pMovie.StartMovie();

        KochavaMgr.Instance.InitStart();
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
}
