/*
 * Keeps an AudioSource enabled only while m_pSnd.IS_EffPlay() is true, rechecking every frame.
 */
using UnityEngine;

public class SoundCheck : Mgr 
{
	[SerializeField] private AudioSource pAudio;

	void Start () 
	{
		pAudio.enabled = m_pSnd.IS_EffPlay();
	}
	
	void Update () 
	{
		if(pAudio.enabled != m_pSnd.IS_EffPlay())
		{
			pAudio.enabled = m_pSnd.IS_EffPlay();
		}
	}
}
