// Stand-in for UnityEngine.AsyncOperation and ResourceRequest (Unity engine): a pending operation that
// completes on a later frame. Inside the assembly, Complete() finishes it, or m_fnPoll (checked on each
// read of isDone/progress) reports when it is finished.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_bDone;
		internal float m_fProgress;
		internal Func<bool> m_fnPoll;
		bool m_bAllowSceneActivation = true;

		public bool isDone
		{
			get
			{
				Poll();
				return m_bDone;
			}
		}

		public float progress
		{
			get
			{
				Poll();
				return m_fProgress;
			}
		}

		public bool allowSceneActivation
		{
			get { return m_bAllowSceneActivation; }
			set { m_bAllowSceneActivation = value; }
		}

		internal void Complete()
		{
			m_fProgress = 1f;
			m_bDone = true;
		}

		void Poll()
		{
			if (!m_bDone && m_fnPoll != null && m_fnPoll())
			{
				Complete();
			}
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_pAsset;

		public Object asset { get { return m_pAsset; } }
	}
}
