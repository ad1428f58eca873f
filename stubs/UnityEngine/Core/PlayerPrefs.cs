// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value preferences kept in a text file
// (PlayerPrefs.FilePath, default persistentDataPath/PlayerPrefs.txt), rewritten on every Set so that a
// later process sees the values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		static string s_strFilePath;
		static string s_strLoadedPath;
		static readonly Dictionary<string, object> s_dicValues = new Dictionary<string, object>();

		public static string FilePath
		{
			get { return s_strFilePath ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
			set { s_strFilePath = value; }
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object pValue = Get(key);
			return pValue is int ? (int)pValue : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object pValue = Get(key);
			return pValue is float ? (float)pValue : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object pValue = Get(key);
			return pValue is string ? (string)pValue : defaultValue;
		}

		static object Get(string strKey)
		{
			EnsureLoaded();
			object pValue;
			return strKey != null && s_dicValues.TryGetValue(strKey, out pValue) ? pValue : null;
		}

		static void Set(string strKey, object pValue)
		{
			if (strKey == null)
			{
				return;
			}
			EnsureLoaded();
			s_dicValues[strKey] = pValue;
			Write();
		}

		static void EnsureLoaded()
		{
			string strPath = FilePath;
			// Changing FilePath makes the next Get or Set read the new file, dropping the values
			// read from the old one.
			if (strPath == s_strLoadedPath)
			{
				return;
			}
			s_strLoadedPath = strPath;
			s_dicValues.Clear();
			if (!File.Exists(strPath))
			{
				return;
			}
			foreach (string strLine in File.ReadAllLines(strPath, Encoding.UTF8))
			{
				// Each line is a type tag, key and value, tab-separated and escaped:
				// SetFloat("vol", 0.5f) writes f, vol, 0.5; lines without three parts, unknown
				// tags and numbers that fail to parse are skipped.
				string[] aPart = strLine.Split('\t');
				if (aPart.Length != 3)
				{
					continue;
				}
				string strKey = Unescape(aPart[1]);
				string strValue = Unescape(aPart[2]);
				if (aPart[0] == "i")
				{
					int nValue;
					if (int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
					{
						s_dicValues[strKey] = nValue;
					}
				}
				else if (aPart[0] == "f")
				{
					float fValue;
					if (float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
					{
						s_dicValues[strKey] = fValue;
					}
				}
				else if (aPart[0] == "s")
				{
					s_dicValues[strKey] = strValue;
				}
			}
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_dicValues)
			{
				string strType = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string strValue = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(strType).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(strValue)).Append('\n');
			}
			try
			{
				string strPath = FilePath;
				string strDir = Path.GetDirectoryName(strPath);
				if (!string.IsNullOrEmpty(strDir))
				{
					Directory.CreateDirectory(strDir);
				}
				File.WriteAllText(strPath, sb.ToString(), new UTF8Encoding(false));
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: cannot write " + FilePath + ": " + e.Message);
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
