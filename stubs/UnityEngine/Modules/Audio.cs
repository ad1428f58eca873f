// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity Audio module).
// No sound is played. A looping source with a clip counts as playing from Play() to Stop();
// a one-shot clip is over at once, since nothing is played.

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		internal bool m_bPlaying;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get { return m_bPlaying && loop && clip != null; } }

		public void Play()
		{
			m_bPlaying = true;
		}

		public void Stop()
		{
			m_bPlaying = false;
		}
	}
}
