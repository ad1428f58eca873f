// Part of the Unity engine stand-in (not Unity API): EngineLoop.FillFields. Gives a component blank objects
// in its empty serialized fields, as a prefab would hold them: child GameObjects for GameObject/Component
// fields, blank assets for other engine objects, arrays (EngineLoop.ArraySize, default 8), empty lists,
// new [Serializable] values. Components made this way are filled one level deeper only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class FieldFiller
	{
		const int MAX_COMPONENT_DEPTH = 2;
		const int MAX_VALUE_DEPTH = 8;

		internal static void Fill(Component pComp)
		{
			if (Object.IsNull(pComp))
			{
				return;
			}
			FillComponent(pComp, 0);
		}

		static void FillComponent(Component pComp, int nDepth)
		{
			FillObject(pComp, pComp.GetType(), pComp, nDepth, new List<Type>());
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object) || t == typeof(ValueType);
		}

		static void FillObject(object pTarget, Type tType, Component pOwner, int nDepth, List<Type> listGuard)
		{
			for (Type t = tType; t != null && !IsCoreType(t); t = t.BaseType)
			{
				foreach (FieldInfo pField in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.IsSerialized(pField))
					{
						continue;
					}
					Type tField = pField.FieldType;
					object pCur = pField.GetValue(pTarget);
					// The struct is boxed in pCur, filled in place and written back; listGuard
					// holds the types being filled, so a type nested in itself is skipped and
					// nesting stops at 8.
					if (tField.IsValueType)
					{
						if (IsFillableStruct(tField) && listGuard.Count < MAX_VALUE_DEPTH && !listGuard.Contains(tField))
						{
							listGuard.Add(tField);
							FillObject(pCur, tField, pOwner, nDepth, listGuard);
							listGuard.RemoveAt(listGuard.Count - 1);
							pField.SetValue(pTarget, pCur);
						}
						continue;
					}
					// Only fields holding null, or an engine object that Object.IsNull reports as
					// null, are filled.
					if (pCur is Object ? !Object.IsNull((Object)pCur) : pCur != null)
					{
						continue;
					}
					object pNew = MakeValue(tField, pField.DeclaringType, pField.Name, pOwner, nDepth, listGuard);
					if (pNew != null)
					{
						pField.SetValue(pTarget, pNew);
					}
				}
			}
		}

		static bool IsFillableStruct(Type t)
		{
			return !t.IsPrimitive && !t.IsEnum && t.Assembly != typeof(Object).Assembly && t.Assembly != typeof(object).Assembly
				&& t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsFillableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& t.IsDefined(typeof(SerializableAttribute), false) && !t.ContainsGenericParameters;
		}

		static object MakeValue(Type tField, Type tDeclaring, string strName, Component pOwner, int nDepth, List<Type> listGuard)
		{
			if (tField == typeof(string))
			{
				return "";
			}
			if (tField == typeof(GameObject))
			{
				return MakeChild(pOwner, strName, null, nDepth);
			}
			if (typeof(Component).IsAssignableFrom(tField))
			{
				if (tField.IsAbstract || tField == typeof(Component) || tField == typeof(Behaviour) || tField == typeof(MonoBehaviour))
				{
					return null;
				}
				GameObject pChild = MakeChild(pOwner, strName, tField, nDepth);
				return pChild == null ? null : (object)pChild.GetComponent(tField);
			}
			if (typeof(Object).IsAssignableFrom(tField))
			{
				Object pBlank = Resources.MakeBlank(tField);
				if (pBlank != null)
				{
					pBlank.name = strName;
				}
				return pBlank;
			}
			if (tField.IsArray && tField.GetArrayRank() == 1)
			{
				Type tElem = tField.GetElementType();
				if (!IsFillableElement(tElem))
				{
					return null;
				}
				// Length is EngineLoop.ArraySize(declaring type, field name) or 8, and a negative
				// answer gives an empty array; element 2 of a GameObject array named items becomes
				// a child named items_2.
				int nLen = EngineLoop.ArraySize != null ? EngineLoop.ArraySize(tDeclaring, strName) : 8;
				Array aNew = Array.CreateInstance(tElem, Math.Max(0, nLen));
				for (int i = 0; i < aNew.Length; i++)
				{
					if (tElem.IsValueType)
					{
						if (IsFillableStruct(tElem) && !listGuard.Contains(tElem))
						{
							object pBox = aNew.GetValue(i);
							listGuard.Add(tElem);
							FillObject(pBox, tElem, pOwner, nDepth, listGuard);
							listGuard.RemoveAt(listGuard.Count - 1);
							aNew.SetValue(pBox, i);
						}
						continue;
					}
					aNew.SetValue(MakeValue(tElem, tDeclaring, strName + "_" + i, pOwner, nDepth, listGuard), i);
				}
				return aNew;
			}
			if (tField.IsGenericType && tField.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(tField);
			}
			if (IsFillableClass(tField) && listGuard.Count < MAX_VALUE_DEPTH && !listGuard.Contains(tField))
			{
				object pNew = Cloner.NewInstance(tField);
				listGuard.Add(tField);
				FillObject(pNew, tField, pOwner, nDepth, listGuard);
				listGuard.RemoveAt(listGuard.Count - 1);
				return pNew;
			}
			return null;
		}

		static bool IsFillableElement(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && (t.Assembly == typeof(Object).Assembly || IsFillableStruct(t))) || IsFillableClass(t);
		}

		// A child GameObject named after the field, made outside the scene, filled, then put under the owner.
		static GameObject MakeChild(Component pOwner, string strName, Type tComp, int nDepth)
		{
			GameObject pChild = new GameObject(strName, true, false);
			if (tComp != null && !typeof(Transform).IsAssignableFrom(tComp))
			{
				Component pComp = pChild.AddComponentInternal(tComp);
				if (pComp == null)
				{
					return null;
				}
				// A component made at depth 0 is filled at depth 1, but components made there are
				// not, since 2 is not below 2.
				if (nDepth + 1 < MAX_COMPONENT_DEPTH)
				{
					FillComponent(pComp, nDepth + 1);
				}
			}
			if (!Object.IsNull(pOwner) && !ReferenceEquals(pOwner.m_pGameObject, null))
			{
				pChild.m_pTransform.SetParentInternal(pOwner.m_pGameObject.m_pTransform, false);
			}
			else
			{
				EngineLoop.Materialize(pChild);
			}
			return pChild;
		}
	}
}
