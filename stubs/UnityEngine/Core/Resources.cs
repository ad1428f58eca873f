// Stand-in for UnityEngine.Resources (Unity engine). Data files are read from Resources.Root (TextAsset
// from a file of any extension); a prefab path gives a blank prefab GameObject (not in the scene) carrying
// the component named like the path's last segment, with EngineLoop.FillFields applied; a texture file
// gives its image (Texture2D.LoadImage); other asset types are blank placeholders (LoadAll of a sprite
// with no file: a sliced sheet of blank sprites). Loaded assets are cached per path and type, like Unity's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Resources
	{
		// Cells of a sprite sheet that has no file (LoadAll).
		const int SPRITE_SHEET_CELLS = 100;
		static string s_strRoot;
		static readonly Dictionary<string, Object> s_dicCache = new Dictionary<string, Object>();
		static Dictionary<string, Type> s_dicTypes;
		static int s_nAssemblyCount;

		// Folder that plays the role of the Resources folders. Default: the first src/Resources found walking
		// up from the current directory, then from AppContext.BaseDirectory.
		public static string Root
		{
			get
			{
				if (s_strRoot == null)
				{
					s_strRoot = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory) ?? Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
				}
				return s_strRoot;
			}
			set { s_strRoot = value; }
		}

		static string FindRoot(string strStart)
		{
			for (DirectoryInfo pDir = string.IsNullOrEmpty(strStart) ? null : new DirectoryInfo(strStart); pDir != null; pDir = pDir.Parent)
			{
				string strCandidate = Path.Combine(pDir.FullName, "src", "Resources");
				if (Directory.Exists(strCandidate))
				{
					return strCandidate;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
			{
				return null;
			}
			Type tWant = systemTypeInstance ?? typeof(Object);
			string strKey = tWant.FullName + "|" + path;
			Object pCached;
			if (s_dicCache.TryGetValue(strKey, out pCached) && !Object.IsNull(pCached))
			{
				return pCached;
			}
			Object pAsset = LoadUncached(path, tWant);
			if (pAsset != null)
			{
				s_dicCache[strKey] = pAsset;
			}
			return pAsset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> listAll = new List<T>();
			string strDir = Path.Combine(Root, path ?? "");
			if (Directory.Exists(strDir))
			{
				List<string> listFiles = new List<string>(Directory.GetFiles(strDir));
				listFiles.Sort(StringComparer.Ordinal);
				foreach (string strFile in listFiles)
				{
					if (strFile.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					T pAsset = Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(strFile), typeof(T)) as T;
					if (pAsset != null)
					{
						listAll.Add(pAsset);
					}
				}
			}
			else
			{
				T pAsset = Load(path, typeof(T)) as T;
				if (pAsset != null)
				{
					listAll.Add(pAsset);
				}
				// A texture with no file here stands for a sheet the importer sliced into sprites: its
				// cells, as many as the largest sheet the game indexes.
				if (pAsset is Sprite && FindFile(path) == null)
				{
					for (int i = 1; i < SPRITE_SHEET_CELLS; i++)
					{
						listAll.Add((T)MakeBlank(typeof(T)));
					}
				}
			}
			return listAll.ToArray();
		}

		public static ResourceRequest LoadAsync(string path)
		{
			// The request is completed before it is returned here, while Unity's ResourceRequest
			// finishes on a later frame.
			ResourceRequest pRequest = new ResourceRequest();
			pRequest.m_pAsset = Load(path);
			pRequest.Complete();
			return pRequest;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> listFound = new List<Object>();
			foreach (GameObject pObj in EngineLoop.s_listObjects.ToArray())
			{
				if (pObj.m_bDestroyed)
				{
					continue;
				}
				// Only GameObjects and their components are searched here, and a GameObject that
				// matches skips its own components; for typeof(Object) Unity also lists those
				// components and all loaded assets.
				if (type.IsInstanceOfType(pObj))
				{
					listFound.Add(pObj);
					continue;
				}
				foreach (Component pComp in pObj.m_listComponents)
				{
					if (type.IsInstanceOfType(pComp))
					{
						listFound.Add(pComp);
					}
				}
			}
			return listFound.ToArray();
		}

		internal static void ClearCache()
		{
			s_dicCache.Clear();
		}

		static Object LoadUncached(string strPath, Type tWant)
		{
			string strName = strPath.TrimEnd('/');
			int nSlash = strName.LastIndexOf('/');
			if (nSlash >= 0)
			{
				strName = strName.Substring(nSlash + 1);
			}
			string strFile = FindFile(strPath);
			// Only a request for Object or TextAsset reads the file here, so Load<Texture2D> of an
			// image gives a blank, unloaded texture, while Unity gives the image.
			if (strFile != null && (tWant == typeof(Object) || tWant == typeof(TextAsset)))
			{
				string strExt = Path.GetExtension(strFile).ToLowerInvariant();
				Type tAsset = typeof(TextAsset);
				if (tWant == typeof(Object))
				{
					if (strExt == ".png" || strExt == ".jpg" || strExt == ".jpeg" || strExt == ".tga" || strExt == ".psd")
					{
						tAsset = FindEngineType("Texture2D") ?? tAsset;
					}
					else if (strExt == ".wav" || strExt == ".mp3" || strExt == ".ogg")
					{
						tAsset = FindEngineType("AudioClip") ?? tAsset;
					}
				}
				if (tAsset == typeof(TextAsset))
				{
					TextAsset pText = new TextAsset();
					pText.m_aBytes = File.ReadAllBytes(strFile);
					pText.name = strName;
					return pText;
				}
				Object pBlank = MakeBlank(tAsset);
				if (pBlank != null)
				{
					pBlank.name = strName;
				}
				if (pBlank is Texture2D)
				{
					((Texture2D)pBlank).LoadImage(File.ReadAllBytes(strFile));
				}
				return pBlank;
			}
			if (tWant == typeof(TextAsset))
			{
				return null;
			}
			// A path with no file still gives a new blank prefab here, while Unity's Load returns
			// null when nothing is found at the path.
			if (tWant == typeof(Object) || tWant == typeof(GameObject))
			{
				return MakePrefab(strPath, strName);
			}
			if (typeof(Component).IsAssignableFrom(tWant))
			{
				GameObject pPrefab = MakePrefab(strPath, strName);
				return pPrefab.GetComponent(tWant);
			}
			// Any other engine type gives a new blank asset even when no file exists, while Unity
			// returns null for a missing asset or one of another type.
			Object pAsset = MakeBlank(tWant);
			if (pAsset != null)
			{
				pAsset.name = strName;
			}
			return pAsset;
		}

		static string FindFile(string strPath)
		{
			string strFull = Path.Combine(Root, strPath);
			string strDir = Path.GetDirectoryName(strFull);
			string strBase = Path.GetFileName(strFull);
			if (!Directory.Exists(strDir) || strBase.Length == 0)
			{
				return null;
			}
			List<string> listFiles = new List<string>(Directory.GetFiles(strDir, strBase + ".*"));
			listFiles.Sort(StringComparer.Ordinal);
			foreach (string strFile in listFiles)
			{
				if (Path.GetFileNameWithoutExtension(strFile) == strBase && !strFile.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
				{
					return strFile;
				}
			}
			return File.Exists(strFull) ? strFull : null;
		}

		static GameObject MakePrefab(string strPath, string strName)
		{
			Type tComp = EngineLoop.PrefabType != null ? EngineLoop.PrefabType(strPath) : null;
			if (tComp == null)
			{
				tComp = FindComponentType(strName);
			}
			GameObject pPrefab = new GameObject(strName, true, false);
			if (tComp != null && typeof(Component).IsAssignableFrom(tComp) && !tComp.IsAbstract)
			{
				Component pComp = pPrefab.AddComponentInternal(tComp);
				if (pComp != null && !(pComp is Transform))
				{
					EngineLoop.FillFields(pComp);
				}
			}
			return pPrefab;
		}

		// A blank instance of an engine asset type (abstract types use their first concrete subclass).
		internal static Object MakeBlank(Type t)
		{
			if (t.IsAbstract)
			{
				Type tConcrete = null;
				foreach (Type tSub in SafeTypes(t.Assembly))
				{
					if (!tSub.IsAbstract && t.IsAssignableFrom(tSub) && !typeof(Component).IsAssignableFrom(tSub) && tSub != typeof(GameObject))
					{
						tConcrete = tSub;
						break;
					}
				}
				if (tConcrete == null)
				{
					return null;
				}
				t = tConcrete;
			}
			if (t == typeof(GameObject))
			{
				return new GameObject("GameObject", true, false);
			}
			try
			{
				return Cloner.NewInstance(t) as Object;
			}
			catch (Exception e)
			{
				Debug.LogWarning("Resources: cannot make a blank " + t.Name + ": " + e.Message);
				return null;
			}
		}

		static Type FindEngineType(string strName)
		{
			foreach (Type t in SafeTypes(typeof(Object).Assembly))
			{
				if (t.Name == strName && t.Namespace == "UnityEngine" && typeof(Object).IsAssignableFrom(t))
				{
					return t;
				}
			}
			return null;
		}

		// Component type by simple class name across loaded assemblies; game types win over engine types.
		static Type FindComponentType(string strName)
		{
			Assembly[] aAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (s_dicTypes == null || s_nAssemblyCount != aAssemblies.Length)
			{
				s_nAssemblyCount = aAssemblies.Length;
				s_dicTypes = new Dictionary<string, Type>();
				Assembly pEngine = typeof(Object).Assembly;
				foreach (Assembly pAsm in aAssemblies)
				{
					if (pAsm.IsDynamic)
					{
						continue;
					}
					foreach (Type t in SafeTypes(pAsm))
					{
						if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition)
						{
							continue;
						}
						Type tOld;
						if (!s_dicTypes.TryGetValue(t.Name, out tOld) || (tOld.Assembly == pEngine && t.Assembly != pEngine))
						{
							s_dicTypes[t.Name] = t;
						}
					}
				}
			}
			Type tFound;
			return s_dicTypes.TryGetValue(strName, out tFound) ? tFound : null;
		}

		static Type[] SafeTypes(Assembly pAsm)
		{
			try
			{
				return pAsm.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return Array.FindAll(e.Types, t => t != null);
			}
		}
	}
}
