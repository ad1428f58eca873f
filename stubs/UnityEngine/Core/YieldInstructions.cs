// Stand-in for Unity's yield instructions (Unity engine): YieldInstruction, CustomYieldInstruction,
// Coroutine, WaitForSeconds, WaitForEndOfFrame. Coroutine also holds the stand-in's scheduler state.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum EWait
		{
			NextFrame,
			Seconds,
			EndOfFrame,
			Async,
			Custom,
			Routine
		}

		internal MonoBehaviour m_pOwner;
		internal IEnumerator m_pRoutine;
		internal string m_strMethod;
		internal bool m_bDone;
		internal EWait m_eWait;
		internal int m_nFrame;
		internal float m_fWakeTime;
		internal object m_pWaitOn;

		internal Coroutine(MonoBehaviour pOwner, IEnumerator pRoutine, string strMethod)
		{
			m_pOwner = pOwner;
			m_pRoutine = pRoutine;
			m_strMethod = strMethod;
		}

		internal bool IsReady(bool bEndOfFrame)
		{
			if (m_eWait == EWait.EndOfFrame)
			{
				return bEndOfFrame && Time.frameCount >= m_nFrame;
			}
			// Only end-of-frame waits can resume in the frame they yielded; a WaitForSeconds(2)
			// yielded at Time.time 3 resumes in the first later frame whose Time.time is at least
			// 5.
			if (bEndOfFrame || Time.frameCount <= m_nFrame)
			{
				return false;
			}
			switch (m_eWait)
			{
			case EWait.Seconds:
				return Time.time >= m_fWakeTime;
			case EWait.Async:
				return ((AsyncOperation)m_pWaitOn).isDone;
			case EWait.Custom:
				try
				{
					return !((CustomYieldInstruction)m_pWaitOn).keepWaiting;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_bDone = true;
					return false;
				}
			case EWait.Routine:
				return ((Coroutine)m_pWaitOn).m_bDone;
			}
			return true;
		}

		// Runs the routine up to its next yield and records what it waits for.
		internal void Step()
		{
			while (!m_bDone)
			{
				if (Object.IsNull(m_pOwner))
				{
					m_bDone = true;
					return;
				}
				bool bMore;
				try
				{
					bMore = m_pRoutine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_bDone = true;
					return;
				}
				if (m_bDone)
				{
					return;
				}
				if (!bMore)
				{
					m_bDone = true;
					return;
				}
				object pYield = m_pRoutine.Current;
				m_nFrame = Time.frameCount;
				m_pWaitOn = pYield;
				if (pYield is WaitForSeconds)
				{
					m_eWait = EWait.Seconds;
					m_fWakeTime = Time.time + ((WaitForSeconds)pYield).m_fSeconds;
				}
				else if (pYield is WaitForEndOfFrame)
				{
					m_eWait = EWait.EndOfFrame;
					// Yielded during the end-of-frame pass, it waits for the next frame's pass
					// rather than resuming in this one.
					m_nFrame = Time.frameCount + (EngineLoop.s_bEndOfFrame ? 1 : 0);
				}
				else if (pYield is AsyncOperation)
				{
					m_eWait = EWait.Async;
				}
				else if (pYield is CustomYieldInstruction)
				{
					m_eWait = EWait.Custom;
				}
				else if (pYield is Coroutine)
				{
					m_eWait = EWait.Routine;
				}
				else if (pYield is IEnumerator)
				{
					Coroutine pChild = m_pOwner.StartRoutine((IEnumerator)pYield, null);
					if (pChild == null || pChild.m_bDone)
					{
						continue;
					}
					m_eWait = EWait.Routine;
					m_pWaitOn = pChild;
				}
				else
				{
					m_eWait = EWait.NextFrame;
				}
				return;
			}
		}
	}
}
