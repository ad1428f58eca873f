// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of game scripts. Its messages (Awake, Start,
// Update, ...) are called by name by EngineLoop; here are coroutines and InvokeRepeating.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bOnEnabled;
		internal bool m_bStarted;
		internal bool m_bRegistered;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartRoutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo pMethod = Messages.Find(GetType(), methodName, 0);
			if (pMethod == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator pRoutine = Messages.Invoke(this, pMethod, Messages.s_aNoArgs) as IEnumerator;
			if (pRoutine == null)
			{
				return null;
			}
			return StartRoutine(pRoutine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine pCo in EngineLoop.s_listRoutines.ToArray())
			{
				if (ReferenceEquals(pCo.m_pOwner, this) && pCo.m_strMethod == methodName)
				{
					pCo.m_bDone = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopRoutines(this);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// Any repeatRate is queued as given here, while Unity rejects a repeat rate that is
			// zero or below its small positive minimum.
			EngineLoop.s_listInvokes.Add(new EngineLoop.InvokeEntry(this, methodName, Time.time + time, repeatRate));
		}

		internal Coroutine StartRoutine(IEnumerator pRoutine, string strMethod)
		{
			if (pRoutine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (m_bDestroyed || (!ReferenceEquals(m_pGameObject, null) && (!m_pGameObject.m_bInScene || !m_pGameObject.activeInHierarchy)))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine pCo = new Coroutine(this, pRoutine, strMethod);
			EngineLoop.s_listRoutines.Add(pCo);
			pCo.Step();
			return pCo;
		}
	}
}
