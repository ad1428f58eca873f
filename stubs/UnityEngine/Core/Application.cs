// Stand-in for UnityEngine.Application (Unity engine): settable paths, platform, language and version.
// Quit sets EngineLoop.QuitRequested; OpenURL and CaptureScreenshot only log.
using System;
using System.IO;

namespace UnityEngine
{
	public class Application
	{
		static string s_strDataPath;
		static string s_strPersistentDataPath;

		/// <summary>
		/// Paths, platform, language and version are settable here, while Unity's are read-only and
		/// report the running player.
		/// </summary>
		public static string dataPath
		{
			get { return s_strDataPath ?? (s_strDataPath = AppContext.BaseDirectory.TrimEnd('/', '\\')); }
			set { s_strDataPath = value; }
		}

		public static string persistentDataPath
		{
			get
			{
				if (s_strPersistentDataPath == null)
				{
					string strBase = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					if (string.IsNullOrEmpty(strBase))
					{
						strBase = Path.GetTempPath();
					}
					s_strPersistentDataPath = Path.Combine(strBase, "unity-standin");
				}
				return s_strPersistentDataPath;
			}
			set { s_strPersistentDataPath = value; }
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get; set; } = "1.0";

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void CaptureScreenshot(string filename)
		{
			Debug.Log("Application.CaptureScreenshot: " + filename);
		}
	}
}
