// Stand-in for UnityEngine.GameObject (Unity engine): a scene object holding a transform and components.
// Activation and AddComponent send Awake/OnEnable like Unity (see EngineLoop). Objects that are not in the
// scene (prefab assets from Resources) get no messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[ThreadStatic] internal static GameObject s_pCtorOwner;

		internal Transform m_pTransform;
		internal readonly List<Component> m_listComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bInScene;
		internal bool m_bDontDestroy;
		string m_strTag = "Untagged";

		public GameObject() : this("New Game Object", false, true)
		{
		}

		public GameObject(string name) : this(name, false, true)
		{
		}

		internal GameObject(string strName, bool bRect, bool bInScene)
		{
			name = strName;
			m_bInScene = bInScene;
			m_pTransform = (Transform)CreateComponent(bRect ? typeof(RectTransform) : typeof(Transform));
			m_listComponents.Add(m_pTransform);
			EngineLoop.s_listObjects.Add(this);
		}

		public Transform transform { get { return m_pTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any int is kept as the layer here, while Unity checks the value against its 0 to 31
		/// layer range.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_strTag; }
			// Any tag string is kept here, while Unity throws for a tag that is not defined in the
			// project.
			set { m_strTag = value ?? "Untagged"; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform pTr = m_pTransform; !ReferenceEquals(pTr, null); pTr = pTr.m_pParent)
				{
					if (!pTr.m_pGameObject.m_bActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value || m_bDestroyed)
			{
				m_bActiveSelf = value;
				return;
			}
			bool bBefore = activeInHierarchy;
			m_bActiveSelf = value;
			bool bAfter = activeInHierarchy;
			if (bBefore != bAfter && m_bInScene)
			{
				if (bAfter)
				{
					EngineLoop.Awaken(this);
				}
				else
				{
					EngineLoop.Deactivate(this);
				}
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component pComp in m_listComponents)
			{
				if (pComp is T)
				{
					return (T)(object)pComp;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component pComp in m_listComponents)
			{
				if (type.IsInstanceOfType(pComp))
				{
					return pComp;
				}
			}
			return null;
		}

		internal void CollectComponents<T>(List<T> listFound)
		{
			foreach (Component pComp in m_listComponents)
			{
				if (pComp is T)
				{
					listFound.Add((T)(object)pComp);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponentInternal(componentType);
		}

		internal Component AddComponentInternal(Type tComp)
		{
			if (tComp == null || !typeof(Component).IsAssignableFrom(tComp) || tComp.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add '" + tComp + "'");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(tComp))
			{
				if (tComp == typeof(RectTransform) && !(m_pTransform is RectTransform))
				{
					return ReplaceTransform();
				}
				return m_pTransform;
			}
			foreach (RequireComponent pReq in tComp.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type tReq in new Type[] { pReq.m_tType0, pReq.m_tType1, pReq.m_tType2 })
				{
					if (tReq != null && !tReq.IsAbstract && GetComponent(tReq) == null)
					{
						AddComponentInternal(tReq);
					}
				}
			}
			Component pComp = CreateComponent(tComp);
			m_listComponents.Add(pComp);
			MonoBehaviour pMono = pComp as MonoBehaviour;
			if (!ReferenceEquals(pMono, null) && m_bInScene)
			{
				EngineLoop.Register(pMono);
				if (activeInHierarchy)
				{
					EngineLoop.Wake(pMono);
				}
			}
			return pComp;
		}

		// Makes a component of this object without messages or requirements.
		internal Component CreateComponent(Type tComp)
		{
			GameObject pPrev = s_pCtorOwner;
			s_pCtorOwner = this;
			try
			{
				Component pComp = (Component)Activator.CreateInstance(tComp, true);
				pComp.m_pGameObject = this;
				return pComp;
			}
			finally
			{
				s_pCtorOwner = pPrev;
			}
		}

		RectTransform ReplaceTransform()
		{
			Transform pOld = m_pTransform;
			RectTransform pNew = (RectTransform)CreateComponent(typeof(RectTransform));
			pNew.CopyLocalFrom(pOld);
			pNew.m_pParent = pOld.m_pParent;
			pNew.m_listChildren.AddRange(pOld.m_listChildren);
			foreach (Transform pChild in pNew.m_listChildren)
			{
				pChild.m_pParent = pNew;
			}
			if (!ReferenceEquals(pOld.m_pParent, null))
			{
				List<Transform> listSiblings = pOld.m_pParent.m_listChildren;
				listSiblings[listSiblings.FindIndex(pTr => ReferenceEquals(pTr, pOld))] = pNew;
			}
			m_listComponents[m_listComponents.FindIndex(pComp => ReferenceEquals(pComp, pOld))] = pNew;
			m_pTransform = pNew;
			pOld.m_bDestroyed = true;
			return pNew;
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			string[] aPart = name.Trim('/').Split('/');
			foreach (GameObject pObj in EngineLoop.s_listObjects.ToArray())
			{
				if (pObj.m_bDestroyed || !pObj.m_bInScene || pObj.name != aPart[aPart.Length - 1] || !pObj.activeInHierarchy)
				{
					continue;
				}
				if (aPart.Length == 1)
				{
					return pObj;
				}
				// A path must match the names of the parents upward; a leading '/' anchors it at a root.
				Transform pTr = pObj.m_pTransform;
				bool bMatch = true;
				for (int i = aPart.Length - 2; i >= 0 && bMatch; i--)
				{
					pTr = pTr.m_pParent;
					bMatch = !ReferenceEquals(pTr, null) && pTr.m_pGameObject.name == aPart[i];
				}
				if (bMatch && (!name.StartsWith("/") || ReferenceEquals(pTr.m_pParent, null)))
				{
					return pObj;
				}
			}
			return null;
		}
	}
}
