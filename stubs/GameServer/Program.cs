// Stand-in for the game's real server: console entry. Runs GameServerStandIn on 127.0.0.1 until
// killed (SIGTERM, Ctrl+C) or until stdin is closed (when stdin is /dev/null it is not watched).
// Port: first argument, else env GAME_LOGIN_PORT (the client's login-server setting, NetMng), else
// 20000; at most 32767. Env GAME_TUTORIAL=1 sends the tutorials unfinished, GAME_DAT_DIR names the
// folder of the client's data tables.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		string strPort = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_LOGIN_PORT");
		int nPort = GameServerStandIn.DEFAULT_PORT;
		if (!string.IsNullOrEmpty(strPort) && (!int.TryParse(strPort.Trim(), out nPort) || nPort < 1 || nPort > GameServerStandIn.MAX_PORT))
		{
			Console.Error.WriteLine("port must be 1.." + GameServerStandIn.MAX_PORT + ": " + strPort);
			return 2;
		}

		GameServerStandIn pServer = new GameServerStandIn();
		pServer.Start(nPort);

		ManualResetEvent pDone = new ManualResetEvent(false);
		Console.CancelKeyPress += (object sender, ConsoleCancelEventArgs e) =>
		{
			e.Cancel = true;
			pDone.Set();
		};
		using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, (PosixSignalContext ctx) =>
		{
			ctx.Cancel = true;
			pDone.Set();
		}))
		{
			if (!IS_StdinNull())
			{
				Thread pStdin = new Thread(() =>
				{
					try
					{
						while (Console.In.ReadLine() != null) { }
					}
					catch (Exception)
					{
					}
					pDone.Set();
				});
				pStdin.IsBackground = true;
				pStdin.Start();
			}

			pDone.WaitOne();
		}

		pServer.Stop();
		return 0;
	}

	// A background job's stdin is /dev/null: its end would stop the server at once.
	private static bool IS_StdinNull()
	{
		try
		{
			FileSystemInfo pTarget = new FileInfo("/proc/self/fd/0").ResolveLinkTarget(false);
			return pTarget != null && pTarget.FullName == "/dev/null";
		}
		catch (Exception)
		{
			return false;
		}
	}
}
