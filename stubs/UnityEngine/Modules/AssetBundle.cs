// Stand-in for UnityEngine.AssetBundle and AssetBundleCreateRequest (Unity AssetBundle module).
// A bundle opens when its file exists (null otherwise, as in Unity), but Unity's bundle format is
// not read here: it yields no assets (LoadAsset returns null, sub-asset lists are empty).
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		internal string m_strPath;

		public static AssetBundle LoadFromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			AssetBundle pBundle = new AssetBundle();
			pBundle.m_strPath = path;
			pBundle.name = Path.GetFileName(path);
			return pBundle;
		}

		// The game reads assetBundle right away; as in Unity, that finishes the load on the spot.
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest pReq = new AssetBundleCreateRequest();
			pReq.m_pBundle = LoadFromFile(path);
			pReq.Complete();
			return pReq;
		}

		public Object LoadAsset(string name)
		{
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}

		public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
		{
			return new T[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_pBundle;

		public AssetBundle assetBundle { get { return m_pBundle; } }
	}
}
