// The Unity engine stand-in's own driver (not Unity API): runs frames (messages, coroutines, invokes,
// deferred destroys, scene loads) and keeps the registry of live objects.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Called by SceneManager after the old scene's objects (not DontDestroyOnLoad ones) are destroyed,
		// to build the root objects of scene <build index>.
		public static Action<int> SceneBuilder;
		// Optional: resource path -> component type for a prefab (default: the class named like the path's last segment).
		public static Func<string, Type> PrefabType;
		// Optional: (declaring type, field name) -> length used by FillFields for serialized arrays (default 8).
		public static Func<Type, string, int> ArraySize;
		// Set by Application.Quit.
		public static bool QuitRequested;

		internal sealed class InvokeEntry
		{
			internal MonoBehaviour m_pOwner;
			internal string m_strMethod;
			internal float m_fNext;
			internal float m_fRate;

			internal InvokeEntry(MonoBehaviour pOwner, string strMethod, float fNext, float fRate)
			{
				m_pOwner = pOwner;
				m_strMethod = strMethod;
				m_fNext = fNext;
				m_fRate = fRate;
			}
		}

		internal static readonly List<GameObject> s_listObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_listBehaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> s_listStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_listRoutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> s_listInvokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_listDestroy = new List<KeyValuePair<Object, float>>();
		internal static bool s_bEndOfFrame;

		// One frame: advance Time, pending scene loads (Unity's EarlyUpdate preloading, before any script
		// runs), Start pending, FixedUpdate, Update, invokes, coroutines, LateUpdate, end-of-frame
		// coroutines, deferred destroys.
		public static void Frame(float fDelta)
		{
			Time.Advance(fDelta);
			SceneManager.ProcessPending();
			RunStarts();
			// FixedUpdate runs exactly once per frame whatever fDelta is, while Unity runs it once
			// per fixed timestep, so zero or several times in a frame.
			CallAll("FixedUpdate");
			CallAll("Update");
			RunInvokes();
			RunRoutines(false);
			CallAll("LateUpdate");
			s_bEndOfFrame = true;
			try
			{
				RunRoutines(true);
			}
			finally
			{
				s_bEndOfFrame = false;
			}
			// Destroys come after end-of-frame coroutines here, while Unity carries out Destroy
			// after the Update loop and before rendering, so before WaitForEndOfFrame resumes.
			RunDestroys();
			Input.EndFrame();
		}

		// Sends OnApplicationPause(bPause) to every active, enabled script.
		public static void Pause(bool bPause)
		{
			foreach (MonoBehaviour pMono in s_listBehaviours.ToArray())
			{
				if (!pMono.m_bDestroyed && pMono.m_bAwoken && pMono.isActiveAndEnabled)
				{
					Messages.Send(pMono, "OnApplicationPause", bPause);
				}
			}
		}

		public static void FillFields(Component c)
		{
			FieldFiller.Fill(c);
		}

		// Destroys every object (DontDestroyOnLoad ones too) and resets Time, the loaded scene index,
		// Resources' cache and QuitRequested.
		public static void Reset()
		{
			foreach (GameObject pObj in s_listObjects.ToArray())
			{
				if (!pObj.m_bDestroyed && ReferenceEquals(pObj.m_pTransform.m_pParent, null))
				{
					DestroyNow(pObj);
				}
			}
			s_listObjects.Clear();
			s_listBehaviours.Clear();
			s_listStart.Clear();
			s_listRoutines.Clear();
			s_listInvokes.Clear();
			s_listDestroy.Clear();
			Resources.ClearCache();
			SceneManager.ResetState();
			Time.ResetState();
			QuitRequested = false;
		}

		internal static void Register(MonoBehaviour pMono)
		{
			if (!pMono.m_bRegistered)
			{
				pMono.m_bRegistered = true;
				s_listBehaviours.Add(pMono);
			}
		}

		// Awake (once) and OnEnable for a script whose object is active in the scene.
		internal static void Wake(MonoBehaviour pMono)
		{
			GameObject pObj = pMono.m_pGameObject;
			if (pMono.m_bDestroyed || !pObj.m_bInScene || !pObj.activeInHierarchy)
			{
				return;
			}
			if (!pMono.m_bAwoken)
			{
				pMono.m_bAwoken = true;
				s_listStart.Add(pMono);
				Messages.Send(pMono, "Awake");
			}
			if (pMono.m_bEnabled && !pMono.m_bOnEnabled && !pMono.m_bDestroyed && pObj.activeInHierarchy)
			{
				pMono.m_bOnEnabled = true;
				Messages.Send(pMono, "OnEnable");
			}
		}

		// pRoot has just become active in the hierarchy.
		internal static void Awaken(GameObject pRoot)
		{
			if (!pRoot.m_bInScene || pRoot.m_bDestroyed || !pRoot.activeInHierarchy)
			{
				return;
			}
			foreach (Component pComp in pRoot.m_listComponents.ToArray())
			{
				MonoBehaviour pMono = pComp as MonoBehaviour;
				if (!ReferenceEquals(pMono, null))
				{
					Wake(pMono);
				}
			}
			foreach (Transform pChild in pRoot.m_pTransform.m_listChildren.ToArray())
			{
				if (pChild.m_pGameObject.m_bActiveSelf)
				{
					Awaken(pChild.m_pGameObject);
				}
			}
		}

		// pRoot has just become inactive in the hierarchy: OnDisable, and its coroutines stop.
		internal static void Deactivate(GameObject pRoot)
		{
			foreach (Component pComp in pRoot.m_listComponents.ToArray())
			{
				MonoBehaviour pMono = pComp as MonoBehaviour;
				if (ReferenceEquals(pMono, null))
				{
					continue;
				}
				StopRoutines(pMono);
				if (pMono.m_bOnEnabled)
				{
					pMono.m_bOnEnabled = false;
					Messages.Send(pMono, "OnDisable");
				}
			}
			foreach (Transform pChild in pRoot.m_pTransform.m_listChildren.ToArray())
			{
				if (pChild.m_pGameObject.m_bActiveSelf)
				{
					Deactivate(pChild.m_pGameObject);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour pMono)
		{
			GameObject pObj = pMono.m_pGameObject;
			if (ReferenceEquals(pObj, null) || !pObj.m_bInScene || pMono.m_bDestroyed || !pMono.m_bAwoken || !pObj.activeInHierarchy)
			{
				return;
			}
			if (pMono.m_bEnabled && !pMono.m_bOnEnabled)
			{
				pMono.m_bOnEnabled = true;
				Messages.Send(pMono, "OnEnable");
			}
			else if (!pMono.m_bEnabled && pMono.m_bOnEnabled)
			{
				pMono.m_bOnEnabled = false;
				Messages.Send(pMono, "OnDisable");
			}
		}

		// Brings a hierarchy made outside the scene (clone, filled child) into the scene and wakes it.
		internal static void Materialize(GameObject pRoot)
		{
			MarkInScene(pRoot);
			if (pRoot.activeInHierarchy)
			{
				Awaken(pRoot);
			}
		}

		static void MarkInScene(GameObject pObj)
		{
			pObj.m_bInScene = true;
			foreach (Component pComp in pObj.m_listComponents)
			{
				MonoBehaviour pMono = pComp as MonoBehaviour;
				if (!ReferenceEquals(pMono, null))
				{
					Register(pMono);
				}
			}
			foreach (Transform pChild in pObj.m_pTransform.m_listChildren)
			{
				MarkInScene(pChild.m_pGameObject);
			}
		}

		internal static void StopRoutines(MonoBehaviour pMono)
		{
			foreach (Coroutine pCo in s_listRoutines)
			{
				if (ReferenceEquals(pCo.m_pOwner, pMono))
				{
					pCo.m_bDone = true;
				}
			}
		}

		static bool IsRunnable(MonoBehaviour pMono)
		{
			return !pMono.m_bDestroyed && pMono.m_bEnabled && pMono.m_pGameObject.m_bInScene && pMono.m_pGameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			for (int nPass = 0; nPass < 100 && s_listStart.Count > 0; nPass++)
			{
				MonoBehaviour[] aPending = s_listStart.ToArray();
				s_listStart.Clear();
				bool bAny = false;
				foreach (MonoBehaviour pMono in aPending)
				{
					if (pMono.m_bDestroyed || pMono.m_bStarted)
					{
						continue;
					}
					if (!IsRunnable(pMono))
					{
						s_listStart.Add(pMono);
						continue;
					}
					pMono.m_bStarted = true;
					bAny = true;
					Messages.Send(pMono, "Start");
				}
				if (!bAny)
				{
					break;
				}
			}
		}

		static void CallAll(string strMessage)
		{
			int nCount = s_listBehaviours.Count;
			for (int i = 0; i < nCount && i < s_listBehaviours.Count; i++)
			{
				MonoBehaviour pMono = s_listBehaviours[i];
				if (pMono.m_bStarted && IsRunnable(pMono))
				{
					Messages.Send(pMono, strMessage);
				}
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry pEntry in s_listInvokes.ToArray())
			{
				if (Object.IsNull(pEntry.m_pOwner))
				{
					s_listInvokes.Remove(pEntry);
					continue;
				}
				GameObject pObj = pEntry.m_pOwner.m_pGameObject;
				if (Time.time < pEntry.m_fNext || (!ReferenceEquals(pObj, null) && !pObj.activeInHierarchy))
				{
					continue;
				}
				System.Reflection.MethodInfo pMethod = Messages.Find(pEntry.m_pOwner.GetType(), pEntry.m_strMethod, 0);
				if (pMethod == null)
				{
					Debug.LogError("Trying to Invoke method: " + pEntry.m_pOwner.GetType().Name + "." + pEntry.m_strMethod + " couldn't be called.");
					s_listInvokes.Remove(pEntry);
					continue;
				}
				Messages.Invoke(pEntry.m_pOwner, pMethod, Messages.s_aNoArgs);
				if (pEntry.m_fRate <= 0f)
				{
					s_listInvokes.Remove(pEntry);
					continue;
				}
				pEntry.m_fNext += pEntry.m_fRate;
				if (pEntry.m_fNext <= Time.time)
				{
					pEntry.m_fNext = Time.time + pEntry.m_fRate;
				}
			}
		}

		static void RunRoutines(bool bEndOfFrame)
		{
			foreach (Coroutine pCo in s_listRoutines.ToArray())
			{
				if (!pCo.m_bDone && Object.IsNull(pCo.m_pOwner))
				{
					pCo.m_bDone = true;
				}
				if (!pCo.m_bDone && pCo.IsReady(bEndOfFrame))
				{
					pCo.Step();
				}
			}
			s_listRoutines.RemoveAll(pCo => pCo.m_bDone);
		}

		internal static void QueueDestroy(Object pObj, float fDelay)
		{
			s_listDestroy.Add(new KeyValuePair<Object, float>(pObj, Time.time + Math.Max(0f, fDelay)));
		}

		static void RunDestroys()
		{
			for (int nPass = 0; nPass < 100; nPass++)
			{
				List<Object> listDue = new List<Object>();
				for (int i = s_listDestroy.Count - 1; i >= 0; i--)
				{
					if (s_listDestroy[i].Value <= Time.time)
					{
						listDue.Add(s_listDestroy[i].Key);
						s_listDestroy.RemoveAt(i);
					}
				}
				if (listDue.Count == 0)
				{
					break;
				}
				listDue.Reverse();
				foreach (Object pObj in listDue)
				{
					DestroyNow(pObj);
				}
			}
			Compact();
		}

		internal static void Compact()
		{
			s_listObjects.RemoveAll(pObj => pObj.m_bDestroyed);
			s_listBehaviours.RemoveAll(pMono => pMono.m_bDestroyed);
			s_listStart.RemoveAll(pMono => pMono.m_bDestroyed);
			s_listInvokes.RemoveAll(pEntry => pEntry.m_pOwner.m_bDestroyed);
		}

		internal static void DestroyNow(Object pTarget)
		{
			if (pTarget.m_bDestroyed)
			{
				return;
			}
			GameObject pObj = pTarget as GameObject;
			if (!ReferenceEquals(pObj, null))
			{
				DestroyGameObject(pObj);
				return;
			}
			Component pComp = pTarget as Component;
			if (!ReferenceEquals(pComp, null))
			{
				DestroyComponent(pComp);
				return;
			}
			pTarget.m_bDestroyed = true;
		}

		static void DestroyGameObject(GameObject pRoot)
		{
			List<GameObject> listAll = new List<GameObject>();
			CollectTree(pRoot, listAll);
			if (pRoot.m_bInScene)
			{
				foreach (GameObject pObj in listAll)
				{
					foreach (Component pComp in pObj.m_listComponents.ToArray())
					{
						MonoBehaviour pMono = pComp as MonoBehaviour;
						if (!ReferenceEquals(pMono, null) && pMono.m_bOnEnabled)
						{
							pMono.m_bOnEnabled = false;
							Messages.Send(pMono, "OnDisable");
						}
					}
				}
				foreach (GameObject pObj in listAll)
				{
					foreach (Component pComp in pObj.m_listComponents.ToArray())
					{
						MonoBehaviour pMono = pComp as MonoBehaviour;
						if (!ReferenceEquals(pMono, null))
						{
							StopRoutines(pMono);
							if (pMono.m_bAwoken)
							{
								Messages.Send(pMono, "OnDestroy");
							}
						}
					}
				}
			}
			Transform pParent = pRoot.m_pTransform.m_pParent;
			if (!ReferenceEquals(pParent, null))
			{
				Object.RemoveRef(pParent.m_listChildren, pRoot.m_pTransform);
				pRoot.m_pTransform.m_pParent = null;
			}
			foreach (GameObject pObj in listAll)
			{
				foreach (Component pComp in pObj.m_listComponents)
				{
					pComp.m_bDestroyed = true;
				}
				pObj.m_bDestroyed = true;
			}
		}

		static void CollectTree(GameObject pObj, List<GameObject> listAll)
		{
			listAll.Add(pObj);
			foreach (Transform pChild in pObj.m_pTransform.m_listChildren)
			{
				CollectTree(pChild.m_pGameObject, listAll);
			}
		}

		static void DestroyComponent(Component pComp)
		{
			if (pComp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			MonoBehaviour pMono = pComp as MonoBehaviour;
			GameObject pObj = pComp.m_pGameObject;
			if (!ReferenceEquals(pMono, null) && !ReferenceEquals(pObj, null) && pObj.m_bInScene)
			{
				if (pMono.m_bOnEnabled)
				{
					pMono.m_bOnEnabled = false;
					Messages.Send(pMono, "OnDisable");
				}
				StopRoutines(pMono);
				if (pMono.m_bAwoken)
				{
					Messages.Send(pMono, "OnDestroy");
				}
			}
			if (!ReferenceEquals(pObj, null))
			{
				Object.RemoveRef(pObj.m_listComponents, pComp);
			}
			pComp.m_bDestroyed = true;
		}

		// Scene change: every root object not marked DontDestroyOnLoad goes now.
		internal static void DestroySceneObjects()
		{
			foreach (GameObject pObj in s_listObjects.ToArray())
			{
				if (!pObj.m_bDestroyed && pObj.m_bInScene && !pObj.m_bDontDestroy && ReferenceEquals(pObj.m_pTransform.m_pParent, null))
				{
					DestroyNow(pObj);
				}
			}
			Compact();
			s_listRoutines.RemoveAll(pCo => pCo.m_bDone);
		}
	}
}
