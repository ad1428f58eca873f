// Stand-in for KochavaUnity.Tracker (Kochava attribution SDK for Unity): nothing is sent; each call only logs.
using UnityEngine;

namespace KochavaUnity
{
	public static class Tracker
	{
		public static class Config
		{
			public static void setAppGuid(string appGuid)
			{
				Debug.Log("Kochava: app guid " + appGuid);
			}

			public static void setLogLevel(int logLevel)
			{
				Debug.Log("Kochava: log level " + logLevel);
			}

			public static void setRetrieveAttribution(bool retrieve)
			{
				Debug.Log("Kochava: retrieve attribution " + retrieve);
			}

			public static void setAppLimitAdTracking(bool limit)
			{
				Debug.Log("Kochava: limit ad tracking " + limit);
			}
		}

		public static class Android
		{
			// No device here is a Kindle.
			public static bool isKindle()
			{
				return false;
			}
		}

		public static void Initialize()
		{
			Debug.Log("Kochava: initialize");
		}

		public static void SendEvent(string eventName, string eventData)
		{
			Debug.Log("Kochava: event " + eventName + " " + eventData);
		}
	}
}
