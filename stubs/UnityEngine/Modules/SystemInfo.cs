// Stand-in for UnityEngine.SystemInfo (Unity engine).
// deviceUniqueIdentifier is stable per machine and user: a SHA-1 hex string of both names,
// like Unity's 40-hex-digit desktop identifier.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string s_strDeviceId;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_strDeviceId == null)
				{
					byte[] aby = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					s_strDeviceId = Convert.ToHexString(aby).ToLowerInvariant();
				}
				return s_strDeviceId;
			}
		}
	}
}
