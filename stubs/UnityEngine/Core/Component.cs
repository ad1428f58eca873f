// Stand-in for UnityEngine.Component (Unity engine): a part attached to a GameObject. Component lookups
// are unconstrained generics so that interfaces work, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_pGameObject;

		public Component()
		{
			// A component made by AddComponent knows its GameObject already inside its constructor.
			m_pGameObject = GameObject.s_pCtorOwner;
		}

		public GameObject gameObject { get { return m_pGameObject; } }

		public Transform transform
		{
			get { return ReferenceEquals(m_pGameObject, null) ? null : m_pGameObject.m_pTransform; }
		}

		/// <summary>
		/// This is read-only here, while Unity's Component.tag can also be set.
		/// </summary>
		public string tag
		{
			get { return ReferenceEquals(m_pGameObject, null) ? "Untagged" : m_pGameObject.tag; }
		}

		public T GetComponent<T>()
		{
			return ReferenceEquals(m_pGameObject, null) ? default(T) : m_pGameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform pTr = transform; !ReferenceEquals(pTr, null); pTr = pTr.m_pParent)
			{
				if (!pTr.m_pGameObject.activeInHierarchy)
				{
					continue;
				}
				T pFound = pTr.m_pGameObject.GetComponent<T>();
				if (pFound != null)
				{
					return pFound;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Only the forms without includeInactive exist here; Unity also has includeInactive
		/// overloads for these lookups.
		/// </summary>
		public T[] GetComponentsInParent<T>()
		{
			List<T> listFound = new List<T>();
			for (Transform pTr = transform; !ReferenceEquals(pTr, null); pTr = pTr.m_pParent)
			{
				if (pTr.m_pGameObject.activeInHierarchy)
				{
					pTr.m_pGameObject.CollectComponents(listFound);
				}
			}
			return listFound.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] aFound = GetComponentsInChildren<T>();
			return aFound.Length > 0 ? aFound[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> listFound = new List<T>();
			if (!ReferenceEquals(m_pGameObject, null) && m_pGameObject.activeInHierarchy)
			{
				CollectInChildren(m_pGameObject, listFound);
			}
			return listFound.ToArray();
		}

		static void CollectInChildren<T>(GameObject pObj, List<T> listFound)
		{
			pObj.CollectComponents(listFound);
			foreach (Transform pChild in pObj.m_pTransform.m_listChildren.ToArray())
			{
				if (pChild.m_pGameObject.m_bActiveSelf)
				{
					CollectInChildren(pChild.m_pGameObject, listFound);
				}
			}
		}
	}
}
