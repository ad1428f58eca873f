// Stand-in for UnityEngine.Analytics (Unity Analytics module): nothing is sent anywhere;
// CustomEvent only writes the event to the log (Debug.Log).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder sb = new StringBuilder("Analytics.CustomEvent " + customEventName);
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> kv in eventData)
				{
					sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
				}
			}
			Debug.Log(sb.ToString());
			return AnalyticsResult.Ok;
		}
	}
}
