// Part of the Unity engine stand-in (not Unity API): finds and calls MonoBehaviour messages
// (Awake, Start, Update, ...) by name, public or private, declared in the class or a base class.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal static readonly object[] s_aNoArgs = new object[0];
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_dicCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo Find(Type tType, string strName, int nArgs)
		{
			Dictionary<string, MethodInfo> dicType;
			// Lookups are cached per type under name/argument count, and misses are cached too, as
			// null.
			if (!s_dicCache.TryGetValue(tType, out dicType))
			{
				dicType = new Dictionary<string, MethodInfo>();
				s_dicCache[tType] = dicType;
			}
			string strKey = strName + "/" + nArgs;
			MethodInfo pFound;
			if (dicType.TryGetValue(strKey, out pFound))
			{
				return pFound;
			}
			// The most derived matching method wins.
			for (Type t = tType; t != null && pFound == null; t = t.BaseType)
			{
				foreach (MethodInfo pMethod in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (pMethod.Name == strName && !pMethod.IsAbstract && !pMethod.ContainsGenericParameters && pMethod.GetParameters().Length == nArgs)
					{
						pFound = pMethod;
						break;
					}
				}
			}
			dicType[strKey] = pFound;
			return pFound;
		}

		internal static object Invoke(object pTarget, MethodInfo pMethod, object[] aArgs)
		{
			try
			{
				// DoNotWrapExceptions makes the logged exception the message's own rather than a
				// TargetInvocationException.
				return pMethod.Invoke(pTarget, BindingFlags.DoNotWrapExceptions, null, aArgs, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// Sends a parameterless message; a Start returning IEnumerator runs as a coroutine.
		internal static void Send(MonoBehaviour pMono, string strName)
		{
			MethodInfo pMethod = Find(pMono.GetType(), strName, 0);
			if (pMethod == null)
			{
				return;
			}
			object pRet = Invoke(pMono, pMethod, s_aNoArgs);
			System.Collections.IEnumerator pRoutine = pRet as System.Collections.IEnumerator;
			if (pRoutine != null && strName == "Start")
			{
				pMono.StartRoutine(pRoutine, null);
			}
		}

		internal static void Send(MonoBehaviour pMono, string strName, object pArg)
		{
			MethodInfo pMethod = Find(pMono.GetType(), strName, 1);
			if (pMethod != null)
			{
				Invoke(pMono, pMethod, new object[] { pArg });
			}
		}
	}
}
