// Stand-in for UnityEngine.Object (Unity engine): base of every engine object. A destroyed object compares
// equal to null, as in Unity. Instantiate deep-clones GameObject hierarchies (see Cloner), Destroy is deferred
// to the end of the frame (see EngineLoop).
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		string m_strName = "";

		public string name
		{
			get
			{
				Component pComp = this as Component;
				if (pComp != null && !ReferenceEquals(pComp.m_pGameObject, null))
				{
					return pComp.m_pGameObject.name;
				}
				return m_strName;
			}
			set
			{
				Component pComp = this as Component;
				if (pComp != null && !ReferenceEquals(pComp.m_pGameObject, null))
				{
					pComp.m_pGameObject.name = value;
					return;
				}
				m_strName = value ?? "";
			}
		}

		/// <summary>
		/// The flags are only stored here and nothing in this stub reads them, while Unity uses
		/// them to hide objects and to keep them from being saved or unloaded.
		/// </summary>
		public HideFlags hideFlags { get; set; }

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_bDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool bXNull = IsNull(x);
			bool bYNull = IsNull(y);
			if (bXNull || bYNull)
			{
				return bXNull && bYNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// List.Remove would use Equals, under which all destroyed objects are equal.
		internal static void RemoveRef<T>(System.Collections.Generic.List<T> list, T item) where T : Object
		{
			int nIndex = list.FindIndex(pItem => ReferenceEquals(pItem, item));
			if (nIndex >= 0)
			{
				list.RemoveAt(nIndex);
			}
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Cloner.Instantiate(original, true, position, rotation, parent);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Instantiate(original, true, position, rotation, parent);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null))
			{
				return;
			}
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			// allowDestroyingAssets is ignored here, so an asset is destroyed like any object,
			// while Unity refuses to destroy an asset unless it is true.
			if (ReferenceEquals(obj, null))
			{
				return;
			}
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject pObj = target as GameObject;
			if (ReferenceEquals(pObj, null) && target is Component)
			{
				pObj = ((Component)target).m_pGameObject;
			}
			if (IsNull(pObj))
			{
				return;
			}
			// Here a child object's root is walked to and marked, so the whole hierarchy survives,
			// while Unity warns and works only on root GameObjects and components on them.
			Transform pRoot = pObj.m_pTransform;
			while (!ReferenceEquals(pRoot.m_pParent, null))
			{
				pRoot = pRoot.m_pParent;
			}
			pRoot.m_pGameObject.m_bDontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject pObj in EngineLoop.s_listObjects.ToArray())
			{
				if (pObj.m_bDestroyed || !pObj.m_bInScene || !pObj.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(pObj))
				{
					return pObj;
				}
				Component pComp = pObj.GetComponent(type);
				if (!ReferenceEquals(pComp, null))
				{
					return pComp;
				}
			}
			return null;
		}
	}
}
