// Part of the Unity engine stand-in (not Unity API): Object.Instantiate. A GameObject hierarchy is cloned
// with new components of the same types; serialized fields are copied as Unity does (arrays, lists and
// [Serializable] values deep, references into the cloned hierarchy remapped to the clones, other object
// references kept). Engine components copy all their own fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object s_pSkip = new object();
		static readonly Assembly s_pEngine = typeof(Object).Assembly;

		internal static Object Instantiate(Object pOriginal, bool bPlace, Vector3 vPos, Quaternion qRot, Transform pParent)
		{
			if (ReferenceEquals(pOriginal, null))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject pSrcObj = pOriginal as GameObject;
			if (ReferenceEquals(pSrcObj, null) && pOriginal is Component)
			{
				pSrcObj = ((Component)pOriginal).m_pGameObject;
			}
			if (ReferenceEquals(pSrcObj, null))
			{
				Object pCopy = pOriginal.ShallowCopy();
				pCopy.m_bDestroyed = false;
				pCopy.name = pOriginal.name + "(Clone)";
				return pCopy;
			}
			Dictionary<Object, Object> dicMap = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			GameObject pClone = CloneTree(pSrcObj, dicMap);
			pClone.name = pSrcObj.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in dicMap)
			{
				if (kv.Key is Component && !(kv.Key is Transform))
				{
					CopyFields(kv.Key, kv.Value, kv.Key.GetType(), dicMap);
				}
			}
			if (bPlace)
			{
				if (!ReferenceEquals(pParent, null))
				{
					pClone.m_pTransform.SetParentInternal(pParent, false);
				}
				pClone.m_pTransform.position = vPos;
				pClone.m_pTransform.rotation = qRot;
			}
			else if (!ReferenceEquals(pSrcObj.m_pTransform.m_pParent, null))
			{
				pClone.m_pTransform.position = pSrcObj.m_pTransform.position;
				pClone.m_pTransform.rotation = pSrcObj.m_pTransform.rotation;
			}
			if (ReferenceEquals(pClone.m_pTransform.m_pParent, null) || pClone.m_pTransform.m_pParent.m_pGameObject.m_bInScene)
			{
				EngineLoop.Materialize(pClone);
			}
			Object pResult;
			dicMap.TryGetValue(pOriginal, out pResult);
			return pResult;
		}

		static GameObject CloneTree(GameObject pSrc, Dictionary<Object, Object> dicMap)
		{
			GameObject pDst = new GameObject(pSrc.name, pSrc.m_pTransform is RectTransform, false);
			pDst.m_bActiveSelf = pSrc.m_bActiveSelf;
			pDst.tag = pSrc.tag;
			pDst.layer = pSrc.layer;
			pDst.isStatic = pSrc.isStatic;
			pDst.hideFlags = pSrc.hideFlags;
			pDst.m_pTransform.CopyLocalFrom(pSrc.m_pTransform);
			dicMap[pSrc] = pDst;
			dicMap[pSrc.m_pTransform] = pDst.m_pTransform;
			foreach (Component pComp in pSrc.m_listComponents)
			{
				if (pComp is Transform)
				{
					continue;
				}
				Component pNew = pDst.CreateComponent(pComp.GetType());
				Behaviour pBeh = pNew as Behaviour;
				if (!ReferenceEquals(pBeh, null))
				{
					pBeh.m_bEnabled = ((Behaviour)pComp).m_bEnabled;
				}
				pNew.hideFlags = pComp.hideFlags;
				pDst.m_listComponents.Add(pNew);
				dicMap[pComp] = pNew;
			}
			foreach (Transform pChild in pSrc.m_pTransform.m_listChildren)
			{
				GameObject pChildClone = CloneTree(pChild.m_pGameObject, dicMap);
				pChildClone.m_pTransform.m_pParent = pDst.m_pTransform;
				pDst.m_pTransform.m_listChildren.Add(pChildClone.m_pTransform);
			}
			return pDst;
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);
		}

		internal static bool IsSerialized(FieldInfo pField)
		{
			if (pField.IsStatic || pField.IsLiteral || pField.IsInitOnly || pField.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			// A private field marked only [SerializeReference] is not copied here, though Unity
			// serializes it.
			return pField.IsPublic || pField.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object pSrc, object pDst, Type tType, Dictionary<Object, Object> dicMap)
		{
			for (Type t = tType; t != null && !IsCoreType(t); t = t.BaseType)
			{
				bool bEngine = t.Assembly == s_pEngine;
				foreach (FieldInfo pField in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (bEngine ? (pField.IsStatic || pField.IsLiteral) : !IsSerialized(pField))
					{
						continue;
					}
					object pValue = CopyValue(pField.GetValue(pSrc), bEngine, dicMap, 0);
					if (!ReferenceEquals(pValue, s_pSkip))
					{
						pField.SetValue(pDst, pValue);
					}
				}
			}
		}

		static object CopyValue(object pValue, bool bEngine, Dictionary<Object, Object> dicMap, int nDepth)
		{
			if (pValue == null)
			{
				return null;
			}
			Type t = pValue.GetType();
			if (t.IsPrimitive || t.IsEnum || pValue is string || pValue is decimal)
			{
				return pValue;
			}
			Object pObj = pValue as Object;
			if (!ReferenceEquals(pObj, null))
			{
				Object pMapped;
				return dicMap.TryGetValue(pObj, out pMapped) ? pMapped : pObj;
			}
			if (nDepth > 8)
			{
				return bEngine ? pValue : s_pSkip;
			}
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array aSrc = (Array)pValue;
				Array aDst = Array.CreateInstance(t.GetElementType(), aSrc.Length);
				for (int i = 0; i < aSrc.Length; i++)
				{
					object pElem = CopyValue(aSrc.GetValue(i), bEngine, dicMap, nDepth + 1);
					if (!ReferenceEquals(pElem, s_pSkip))
					{
						aDst.SetValue(pElem, i);
					}
				}
				return aDst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList listSrc = (IList)pValue;
				IList listDst = (IList)Activator.CreateInstance(t);
				foreach (object pElem in listSrc)
				{
					object pCopy = CopyValue(pElem, bEngine, dicMap, nDepth + 1);
					listDst.Add(ReferenceEquals(pCopy, s_pSkip) ? null : pCopy);
				}
				return listDst;
			}
			if (t.Assembly == s_pEngine && t.IsValueType)
			{
				return pValue;
			}
			// A null field of such a class type has already been returned as null above, while
			// Unity's serializer gives that field a new instance.
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly)
			{
				object pCopy = t.IsValueType ? pValue : NewInstance(t);
				if (pCopy == null)
				{
					return bEngine ? pValue : s_pSkip;
				}
				CopyFields(pValue, pCopy, t, dicMap);
				return pCopy;
			}
			return bEngine ? pValue : s_pSkip;
		}

		internal static object NewInstance(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			internal static readonly ReferenceComparer Instance = new ReferenceComparer();

			public bool Equals(Object a, Object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(Object o)
			{
				return RuntimeHelpers.GetHashCode(o);
			}
		}
	}
}
