// Stands in for the Unity player: console entry. Starts the player (PlayerHost) and reads commands
// from standard input, one a line, printing what the screen would show. Frames run while it waits
// for input, in real time (the network is real).
// Usage: Player [data folder]   (default: env PLAYER_DATA_DIR, else ./PlayerData)
// Env PLAYER_LOG names a file for the engine's log lines (default: standard error).
using System;
using System.IO;
using System.Threading;

internal static class Program
{
	public static int Main(string[] args)
	{
		string strDataDir = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PLAYER_DATA_DIR");
		string strLog = Environment.GetEnvironmentVariable("PLAYER_LOG");
		if (!string.IsNullOrEmpty(strLog))
		{
			StreamWriter pLog = new StreamWriter(strLog, false);
			pLog.AutoFlush = true;
			UnityEngine.Debug.Out = pLog;
		}

		PlayerHost pHost = new PlayerHost(strDataDir);
		pHost.Start();
		Console.WriteLine("player started, data in " + pHost.m_strDataDir);

		// Lines are read on their own thread so that frames keep running between commands.
		string strPending = null;
		bool bEnd = false;
		object pLock = new object();
		Thread pReader = new Thread(() =>
		{
			string strLine;
			while ((strLine = Console.In.ReadLine()) != null)
			{
				lock (pLock)
				{
					while (strPending != null)
						Monitor.Wait(pLock);
					strPending = strLine;
				}
			}
			lock (pLock)
				bEnd = true;
		});
		pReader.IsBackground = true;
		pReader.Start();

		while (!UnityEngine.EngineLoop.QuitRequested)
		{
			string strLine = null;
			bool bStop;
			lock (pLock)
			{
				strLine = strPending;
				bStop = bEnd && strPending == null;
			}
			if (strLine != null)
			{
				Console.Write(pHost.Execute(strLine));
				Console.Out.Flush();
				lock (pLock)
				{
					strPending = null;
					Monitor.PulseAll(pLock);
				}
				if (strLine.Trim() == "quit")
					break;
				continue;
			}
			if (bStop)
				break;
			pHost.RunFrames(1.0f / PlayerHost.FPS);
		}

		pHost.Stop();
		return 0;
	}
}
