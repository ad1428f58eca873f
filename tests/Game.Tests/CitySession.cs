using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one per process, so every test that runs the game is in this collection
// (run one after another), and the job tests share one start to the city.
[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<CitySession>
{
}

/// <summary>
/// The server stand-in and the player, started once to the city screen. ToCity() brings the player
/// back to the bare city screen (starting anew if another test ended the run), Do() runs a player
/// command, Requests() gives the server's request lines since the last ToCity().
/// </summary>
public class CitySession : IDisposable
{
	public const float		TIME_LIMIT	= 60.0f;

	public readonly GameServerStandIn	m_pServer = new GameServerStandIn();
	public readonly PlayerHost			m_pHost;
	public readonly TextWriter			m_pLog;
	readonly StringWriter				m_pLogText = new StringWriter();
	readonly List<string>				m_listLine = new List<string>();
	readonly string						m_strDataDir = Path.Combine(Path.GetTempPath(), "city_session_" + Guid.NewGuid().ToString("N"));

	public CitySession()
	{
		m_pLog = TextWriter.Synchronized(m_pLogText);
		UnityEngine.Debug.Out = m_pLog;
		string strResources = PlayerHost.Default_ResourcesRoot();
		Environment.SetEnvironmentVariable("GAME_DAT_DIR", Path.Combine(strResources, "dat"));
		GameServerStandIn.OnLog += Add_Line;
		m_pServer.Start(0);
		m_pHost = new PlayerHost(m_strDataDir, strResources);
	}

	void Add_Line(string strLine)
	{
		lock (m_listLine)
			m_listLine.Add(strLine);
	}

	/// <summary>
	/// The bare city screen: no screen over the base, no popup; a new start when the run has ended
	/// or left the city scene.
	/// </summary>
	public void ToCity()
	{
		if (!m_pHost.IS_City())
		{
			Environment.SetEnvironmentVariable("GAME_LOGIN_PORT", m_pServer.Port.ToString());
			UnityEngine.Debug.Out = m_pLog;
			if (SceneManager.LoadedIndex == (int)EMainState.PLAY && InterPopup.Instance != null)
				InterPopup.Instance.State_Change(EInterState.Inter_BaseInter);
			if (!m_pHost.IS_City())
			{
				m_pHost.Start();
				if (!m_pHost.RunUntil(m_pHost.IS_City, TIME_LIMIT))
					Assert.Fail("no city screen:\n" + m_pHost.Execute("show") + Log());
			}
		}
		lock (m_listLine)
			m_listLine.Clear();
	}

	/// <summary>
	/// The engine log so far (a test takes its length before a run and looks at the rest after it).
	/// </summary>
	public string Log()
	{
		lock (m_pLog)
			return m_pLogText.ToString();
	}

	/// <summary>
	/// The active objects of that class in the loaded scenes, in the order the player's
	/// "call Class#n" counts them.
	/// </summary>
	public static IEnumerable<T> Shown<T>() where T : Component
	{
		FieldInfo pInScene = typeof(GameObject).GetField("m_bInScene", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(T)))
		{
			T pShown = (T)pObj;
			if (pShown.gameObject.activeInHierarchy && (bool)pInScene.GetValue(pShown.gameObject))
				yield return pShown;
		}
	}

	public string Do(string strLine)
	{
		return m_pHost.Execute(strLine);
	}

	/// <summary>
	/// Taps the screen point where the centre of the object's box (what a tap's ray meets) is seen.
	/// </summary>
	public string Tap(Component pObj)
	{
		BoxCollider pBox = pObj.GetComponent<BoxCollider>();
		return Tap(pObj.transform.position + pObj.transform.rotation * pBox.center);
	}

	/// <summary>
	/// Taps the screen point where the world point is seen.
	/// </summary>
	public string Tap(Vector3 v3World)
	{
		Vector3 v3Screen = Camera.main.WorldToScreenPoint(v3World);
		return Do(string.Format(CultureInfo.InvariantCulture, "tap {0:0} {1:0}", v3Screen.x, v3Screen.y));
	}

	/// <summary>
	/// Runs frames until the server has logged a request of that name (true) or the time is up.
	/// </summary>
	public bool WaitRequest(EProtocol eRequest, float fSeconds = 10.0f)
	{
		return m_pHost.RunUntil(() => Requests().Any(s => s.StartsWith(eRequest + "(")), fSeconds);
	}

	/// <summary>
	/// The food the server holds, asked for (RES_CASTLE_RESOURCE; the client's own grows with its
	/// harvests).
	/// </summary>
	public long Server_Food()
	{
		int nSent = Requests().Count(s => s.StartsWith(EProtocol.REQ_CASTLE_RESOURCE + "("));
		GameMgr.Instance.m_pUserData.Sync_ResCnt();
		Assert.True(m_pHost.RunUntil(() => Requests().Count(s => s.StartsWith(EProtocol.REQ_CASTLE_RESOURCE + "(")) > nSent, 10.0f));
		Do("wait 0.5");
		return GameMgr.Instance.m_pUserData.m_alRes[(int)EResItem.FOOD];
	}

	/// <summary>
	/// The request lines ("REQ_NAME(id) n B: hex |text|") logged since the last ToCity().
	/// </summary>
	public List<string> Requests()
	{
		lock (m_listLine)
			return m_listLine.Select(s => s.Substring(s.IndexOf("] ") + 2)).Where(s => s.StartsWith("REQ_")).ToList();
	}

	public void Dispose()
	{
		GameServerStandIn.OnLog -= Add_Line;
		m_pHost.Stop();
		m_pServer.Stop();
		try
		{
			Directory.Delete(m_strDataDir, true);
		}
		catch (IOException)
		{
		}
	}
}

/// <summary>
/// A server stand-in with settings of its own (fnSet) and a player of its own on a fresh data
/// folder, not started yet; disposing ends both, so that the shared session starts anew at its next
/// ToCity. Request lines go through the shared session's (the engine and the server log are one
/// per process).
/// </summary>
public sealed class OwnSession : IDisposable
{
	public readonly GameServerStandIn	m_pServer = new GameServerStandIn();
	public readonly PlayerHost			m_pHost;
	readonly string						m_strDataDir = Path.Combine(Path.GetTempPath(), "own_session_" + Guid.NewGuid().ToString("N"));
	readonly TextWriter					m_pOldLog = UnityEngine.Debug.Out;

	public OwnSession(Action<GameServerStandIn> fnSet = null)
	{
		if (fnSet != null)
			fnSet(m_pServer);
		m_pServer.Start(0);		// the first free port from 20000 up (RES_LOGIN carries it as an i16)
		Environment.SetEnvironmentVariable("GAME_LOGIN_PORT", m_pServer.Port.ToString());
		m_pHost = new PlayerHost(m_strDataDir, PlayerHost.Default_ResourcesRoot());
	}

	public void Dispose()
	{
		m_pHost.Stop();
		m_pServer.Stop();
		UnityEngine.Debug.Out = m_pOldLog;
		try
		{
			Directory.Delete(m_strDataDir, true);
		}
		catch (IOException)
		{
		}
	}
}
