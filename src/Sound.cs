/*
 * Plays one looping background track and any number of effect sounds, loading each clip by number
 * from an asset bundle file or, failing that, from Resources, and keeping loaded audio in a pool.
 * PlayEffSound(int) only queues effect requests. Update turns each queued request into a child
 * GameObject with its own AudioSource, and SoundCheck destroys each effect object once it has
 * finished. SoundCheck also calls PlayBgSound with the stored number every frame while IS_Play
 * holds, so a track that was stopped, or muted and then unmuted, resumes on a later frame.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Sound : Mgr
{

	public class SndData
	{
		public int nNo;
		public AudioClip	clip;
	}


	static Sound m_cSound;
	/// <summary>
	/// Created on first access with its own AudioListener and kept across scene loads; Init reads
	/// the saved option flags at that moment, so m_pMgr must already hold them.
	/// </summary>
	public static Sound		Instance
	{
		get
		{
			if( m_cSound == null )
			{
				m_cSound = (Sound)UtilClass.SetInstance(typeof(Sound));
				m_cSound.gameObject.AddComponent<AudioListener>();
				m_cSound.Init();
				
				DontDestroyOnLoad(m_cSound.gameObject);
			}
			
			return m_cSound;
		}
	}

	bool bPause = false;
	
	private int		nBgSoundNo	= -1;

	bool		IsBGPlay = true;
	bool		IsEffPlay = true;

	GameObject	PlayBgSnd;
	List<GameObject> PlayEfSnd = new List<GameObject>();


	public void Init()
	{
		// Option flag 0 controls background music and flag 1 controls effects.
		if( m_pMgr.m_abOptionState[0] )
			SetBgState(true);
		else
			SetBgState(false);
		
		if( m_pMgr.m_abOptionState[1] )
			SetEffState(true);
		else
			SetEffState(false);
	}

	#region status

	public void SetEffState(bool bPlay)
	{
		IsEffPlay = bPlay;
		
		StopEff();
	}
	
	public void SetBgState(bool bPlay)
	{
		IsBGPlay = bPlay;
		
		StopBG();
	}
	
	public bool IS_Play()
	{
		// True in every main state ordered at or after PLAY, while IS_WEATHER_Play accepts PLAY
		// only.
		if( m_pMgr.m_eMainState < EMainState.PLAY )
			return false;

		if( nBgSoundNo < 0 )
			return false;

		return !bPause;
	}

	public bool IS_WEATHER_Play()
	{
		if( m_pMgr.m_eMainState != EMainState.PLAY )
			return false;
		
		if( nBgSoundNo < 0 )
			return false;
		
		return !bPause;
	}

	void OnApplicationPause(bool pauseStatus)
	{
	}

	public void OnPause()
	{
		// This only blocks SoundCheck from restarting the background track; a track that is
		// already playing keeps playing.
		bPause = true;

	}

	public void OnResume()
	{
		bPause = false;
	}
	#endregion status


	#region PlayFunc
	
	public void AllStop()
	{
		StopBG();
		StopEff();
	}

	public void PlayBgSound( int no )
	{
		// The holder object is created on the first call, even when no is negative.
		if( PlayBgSnd == null )
		{
			PlayBgSnd = new GameObject();
			PlayBgSnd.transform.SetParent(gameObject.transform);
			PlayBgSnd.AddComponent<AudioSource>();
			PlayBgSnd.name = new StringBuilder(string.Empty).Append("Bg_").Append(no).ToString();
		}
		
		// A negative number records "no track", which makes IS_Play false so SoundCheck stops
		// restarting it.
		if( no < 0 )
		{
			nBgSoundNo = no;
			
			StopBG();
			
			return;
		}
		
		AudioSource	ac = PlayBgSnd.GetComponent<AudioSource>();
		// Makes the per-frame call from SoundCheck do nothing while the wanted track is already
		// playing.
		if( nBgSoundNo == no && ac.isPlaying )
			return;
		
		// With background music muted only the number is stored, so the track starts once the
		// option is on again and SoundCheck calls here.
		if( !IsBGPlay )
		{
			nBgSoundNo = no;
			
			return;
		}
		
		// Track 3, for example, loads "snd/b3" and plays it looped.
		string	strPath = new StringBuilder(string.Empty).Append("snd/b").Append(no).ToString();
		
		ac.Stop();
		
		AudioClip	Clip = Load( strPath );
		// On a failed load nBgSoundNo keeps the previous number, so SoundCheck plays the previous
		// track again on the next frame.
		if( Clip == null )
			return;
		
		PlayBgSnd.name = new StringBuilder(string.Empty).Append("Bg_").Append(no).ToString();
		
		ac.clip = Clip;
		ac.loop = true;
		
		ac.Play();
		
		nBgSoundNo = no;
	}

	public bool IS_EffPlay()
	{
		return IsEffPlay;
	}

	List<SndData> EfSndClip = new List<SndData>();

	List<int> listPlayEffNo = new List<int>();

	public void PlayEffSound( int no )
	{
		if( !IsEffPlay )
			return;

		// A number already queued for this frame is ignored, so several requests in one frame play
		// the sound once.
		for( int i=listPlayEffNo.Count-1; i>-1; --i )
		{
			if( listPlayEffNo[i] == no )
				return;
		}

		listPlayEffNo.Add(no);
	}

	void PlayEffSound()
	{
		if( listPlayEffNo.Count < 1 )
			return;

		for( int i=listPlayEffNo.Count-1; i>-1; --i )
		{
			int nNo = listPlayEffNo[i];

			string	strPath = new StringBuilder(string.Empty).Append("snd/e").Append(nNo).ToString();

			AudioClip	Clip = null;
			// Clips found once are kept in EfSndClip and reused; a failed load is not stored, so
			// it is tried again on every request.
			for( int j=0,jmax=EfSndClip.Count; j<jmax; ++j )
			{
				SndData	Snd = EfSndClip[j];
				
				if( nNo == Snd.nNo )
				{
					Clip = Snd.clip;
					break;
				}
			}

			if( Clip == null )
			{
				Clip = Load( strPath );
				if( Clip == null )
					continue;
				
				SndData	Snd = new SndData();
				Snd.nNo = nNo;
				Snd.clip = Clip;
				
				EfSndClip.Add(Snd);
			}
			
			if( Clip == null )
				return;

			GameObject	obj = new GameObject();

			obj.transform.SetParent(gameObject.transform);
			
			obj.name = new StringBuilder(string.Empty).Append("Eff_").Append(nNo).ToString();
			
			obj.AddComponent<AudioSource>();
			AudioSource		ac = obj.GetComponent<AudioSource>();
			
			ac.clip = Clip;

			// Effect 0 loops, so its object never stops playing and stays until StopEff.
			if( nNo == 0 )
				ac.loop = true;
			else
				ac.loop = false;

			ac.Play();
			
			PlayEfSnd.Add(obj);

		}

		listPlayEffNo.Clear();
	}

	
	public void StopBG()
	{
		if( PlayBgSnd != null )
		{
			AudioSource	ac = PlayBgSnd.GetComponent<AudioSource>();

			ac.Stop();
		}
	}


	public void StopEff()
	{
		listPlayEffNo.Clear();

		// Setting j to -1 after a removal restarts the scan at 0, since Remove shifts the list;
		// the loop ends only when the list is empty.
		for(int j=0;j<PlayEfSnd.Count;j++)
		{
			GameObject	go = PlayEfSnd[j];
			
			Destroy(go, 0f);
			PlayEfSnd.Remove(go);
			j = -1;
		}
	}

	#endregion playfunc


	List<AssetAudio> m_plistAsset = new List<AssetAudio>();

	void Update()
	{
		SoundCheck();
		PlayEffSound();
	}
	
	
	void SoundCheck()
	{
		if( IS_Play() )
		{
			PlayBgSound( nBgSoundNo );
		}

		// Same restart-after-removal scan as StopEff, but it removes only sources that have
		// stopped.
		for(int j=0;j<PlayEfSnd.Count;j++)
		{
			GameObject	go = PlayEfSnd[j];
			
			AudioSource	ac = go.GetComponent<AudioSource>();
			if( !ac.isPlaying )
			{
				Destroy(go, 0f);
				PlayEfSnd.Remove(go);
				j = -1;
			}
		}
	}
	

	public void Asset_DestroyAll()
	{
		// Passing -1 also stops SoundCheck from replaying the track while the bundles are
		// unloaded.
		PlayBgSound( -1 );
		StopEff();
		
		for( int i=m_plistAsset.Count-1; i>-1; --i )
		{
			if( m_plistAsset[i].pBundle != null )
				m_plistAsset[i].pBundle.Unload(true);
		}
		
		m_plistAsset.Clear();
	}

	public AssetAudio Get_AssetAudio( string strName )
	{
		for( int i=m_plistAsset.Count-1; i>-1; --i )
		{
			if( m_plistAsset[i].strName.Equals(strName) )
				return m_plistAsset[i];
		}

		return null;
	}

	/// <summary>
	/// Looks the path up in the pool. On a miss it tries the bundle file in the base path's "snd/"
	/// folder, named by the encoded file name with a .mp3 or .ogg extension, then falls back to
	/// Resources.Load on the bare path. Only a found asset is pooled, and the result is null when
	/// nothing loads or the asset is not an AudioClip.
	/// </summary>
	public AudioClip Get_AudioPool( string strPath, bool bMp3 )
	{
		AssetAudio	aa = Get_AssetAudio(strPath);
		if( aa == null )
		{
			aa = new AssetAudio();

			aa.strName = strPath;

			string	strFile;
			if( bMp3 )
				strFile = strPath + ".mp3";
			else
				strFile = strPath + ".ogg";

			string	path = m_pUtil.GetBasePath() + "snd/" + UtilClass.Get_FileName_Encode(strFile);
			if( File.Exists(path) )
			{
				AssetBundle		pBundle = AssetBundle.LoadFromFile(path);
				if( pBundle != null )
				{
					aa.pBundle = pBundle;
					aa.pObj = pBundle.LoadAsset("Assets/"+strFile);
				}
			}

			if( aa.pObj == null )
				aa.pObj = Resources.Load(strPath);

			if( aa.pObj != null )
				m_plistAsset.Add(aa);
		}

		return aa.pObj as AudioClip;
	}

	public AudioClip Load( string Path )
	{
		return Get_AudioPool( Path, true );
	}

	public AudioClip LoadSource( string Path )
	{
		return Get_AudioPool( Path, false );
	}
}
