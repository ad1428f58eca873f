// Stand-in for UnityEngine.Debug (Unity engine): log lines go to the settable TextWriter Debug.Out
// (default Console.Error).
using System;
using System.IO;

namespace UnityEngine
{
	public class Debug
	{
		public static TextWriter Out { get; set; } = Console.Error;

		/// <summary>
		/// This is settable and starts false, while Unity's is read-only and reports the build.
		/// </summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}

		static void Write(string strPrefix, object pMessage)
		{
			TextWriter pOut = Out;
			if (pOut != null)
			{
				pOut.WriteLine(strPrefix + (pMessage == null ? "Null" : pMessage.ToString()));
			}
		}
	}
}
