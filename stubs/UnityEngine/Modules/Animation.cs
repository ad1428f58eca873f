// Stand-in for UnityEngine.Animation, Animator and AnimatorStateInfo (Unity Animation module).
// Nothing is animated. The Animator keeps the state it was told to play, its time and its set
// triggers; it has no controller, so no state carries a tag.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		internal string m_strPlaying;

		// No clips exist here, so like Unity with a missing clip this returns false.
		public bool Play(string animation)
		{
			m_strPlaying = animation;
			return false;
		}
	}

	public class Animator : Behaviour
	{
		internal string m_strState = "";
		internal double m_dTime;
		internal HashSet<string> m_setTriggers = new HashSet<string>();

		public bool isInitialized { get { return true; } }

		public void Play(string stateName)
		{
			m_strState = stateName;
			m_dTime = 0.0;
		}

		public void SetTrigger(string name)
		{
			m_setTriggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			m_setTriggers.Remove(name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_strState);
		}

		public double GetTime()
		{
			return m_dTime;
		}

		public void SetTime(double time)
		{
			m_dTime = time;
		}
	}

	public struct AnimatorStateInfo
	{
		private string m_strName;

		internal AnimatorStateInfo(string name)
		{
			m_strName = name;
		}

		public bool IsName(string name)
		{
			return m_strName == name;
		}

		public bool IsTag(string tag)
		{
			return false;
		}
	}
}
