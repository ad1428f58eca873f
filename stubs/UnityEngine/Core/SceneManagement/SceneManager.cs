// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scene loads by build index. A load
// happens at the start of the next frame, before its FixedUpdate (EngineLoop.Frame): the old scene's objects
// go (not DontDestroyOnLoad ones), then EngineLoop.SceneBuilder(index) makes the new roots.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		sealed class PendingLoad
		{
			internal int m_nIndex;
			internal AsyncOperation m_pOp;
		}

		static readonly List<PendingLoad> s_listPending = new List<PendingLoad>();

		// Build index of the scene loaded last (stand-in's own; -1 before any load).
		public static int LoadedIndex { get; private set; } = -1;

		public static void LoadScene(int sceneBuildIndex)
		{
			s_listPending.Add(new PendingLoad { m_nIndex = sceneBuildIndex });
		}

		// progress goes to 0.9 on the next frame and stays there while allowSceneActivation is false; the
		// scene is loaded (isDone) on a later frame.
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			AsyncOperation pOp = new AsyncOperation();
			s_listPending.Add(new PendingLoad { m_nIndex = sceneBuildIndex, m_pOp = pOp });
			return pOp;
		}

		internal static void ProcessPending()
		{
			if (s_listPending.Count == 0)
			{
				return;
			}
			PendingLoad pLoad = s_listPending[0];
			if (pLoad.m_pOp != null)
			{
				if (pLoad.m_pOp.m_fProgress < 0.9f)
				{
					pLoad.m_pOp.m_fProgress = 0.9f;
					return;
				}
				if (!pLoad.m_pOp.allowSceneActivation)
				{
					return;
				}
			}
			s_listPending.RemoveAt(0);
			EngineLoop.DestroySceneObjects();
			LoadedIndex = pLoad.m_nIndex;
			if (EngineLoop.SceneBuilder != null)
			{
				try
				{
					EngineLoop.SceneBuilder(pLoad.m_nIndex);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (pLoad.m_pOp != null)
			{
				pLoad.m_pOp.Complete();
			}
		}

		internal static void ResetState()
		{
			s_listPending.Clear();
			LoadedIndex = -1;
		}
	}
}
