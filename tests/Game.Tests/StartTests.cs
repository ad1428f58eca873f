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
		using (OwnSession pOwn = new OwnSession())
		{
			GameServerStandIn pServer = pOwn.m_pServer;
			PlayerHost pHost = pOwn.m_pHost;
			StringWriter pLog = new StringWriter();
			UnityEngine.Debug.Out = TextWriter.Synchronized(pLog);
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
	}
}
