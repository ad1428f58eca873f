using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start, as a person would see it: logo, guest login, loading, the city screen, against the
// server stand-in on this machine; then a second start that logs in with the UID saved in
// PlayerPrefs instead of joining anew.
[Collection("Game")]
public class StartTests
{
	const float TIME_LIMIT = 60.0f;

	[Fact]
	public void GuestStartReachesTheCityAndTheNextStartLogsInWithTheSavedUid()
	{
		string strDataDir = Path.Combine(Path.GetTempPath(), "start_test_" + Guid.NewGuid().ToString("N"));
		TextWriter pLog = TextWriter.Synchronized(new StringWriter());
		TextWriter pOldLog = UnityEngine.Debug.Out;
		UnityEngine.Debug.Out = pLog;

		string strResources = PlayerHost.Default_ResourcesRoot();
		Environment.SetEnvironmentVariable("GAME_DAT_DIR", Path.Combine(strResources, "dat"));
		GameServerStandIn pServer = new GameServerStandIn();
		pServer.Start(0);		// the first free port from 20000 up (RES_LOGIN carries it as an i16)
		Environment.SetEnvironmentVariable("GAME_LOGIN_PORT", pServer.Port.ToString());

		PlayerHost pHost = new PlayerHost(strDataDir, strResources);
		try
		{
			int nFirstUID = pServer.m_nUID;
			pHost.Start();
			if (!pHost.RunUntil(pHost.IS_City, TIME_LIMIT))
				Assert.Fail("no city screen:\n" + pHost.Execute("show") + pLog);
			string strShow = pHost.Execute("show");
			Assert.Contains("screens: Inter_BaseInter\n", strShow);
			Assert.Contains("user: Player" + nFirstUID + " (uid " + nFirstUID + ")", strShow);
			Assert.Contains("Domestic/txtPower:", strShow);
			Assert.Equal(nFirstUID.ToString(), PlayerPrefs.GetString("MyUserUID_1", "0"));

			// A fresh guest would now get another UID; the saved one must be used instead.
			pServer.m_nUID = nFirstUID + 1;
			pHost.Start();
			if (!pHost.RunUntil(pHost.IS_City, TIME_LIMIT))
				Assert.Fail("no city screen on the second start:\n" + pHost.Execute("show") + pLog);
			Assert.Contains("user: Player" + nFirstUID + " (uid " + nFirstUID + ")", pHost.Execute("show"));
		}
		finally
		{
			pHost.Stop();
			pServer.Stop();
			UnityEngine.Debug.Out = pOldLog;
			try
			{
				Directory.Delete(strDataDir, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
