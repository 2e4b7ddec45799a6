using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game.Api.Model.PlayerSignIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Job tests run one after another: they share the server stand-in of this process.
	/// </summary>
	[CollectionDefinition("player", DisableParallelization = true)]
	public class PlayerCollection
	{
	}

	/// <summary>
	/// A job as a user runs it: the game server stand-in (stubs/GameServer) in this process on a free
	/// port, begun afresh from its seed, and the player (stubs/Player) as its own process with a fresh
	/// persistent folder, fed the session's commands on standard input.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// From the splash through the title's tap to the seed player's home page.
		/// </summary>
		public const string Home = "wait 3\ntap UIContainer/LinkStart/linkStart\nwait 5\n";

		static string host;

		/// <summary>
		/// The server's state: the seed player as the requests of the session left it.
		/// </summary>
		public static PlayerSignInResponse Server
		{
			get { return GameServer.State.player; }
		}

		/// <summary>
		/// Runs the commands (a 'quit' is added) on the seed player's device, or on a new install;
		/// gives what the player printed on standard output (what 'show' prints, and the player's
		/// own lines). The script log (standard error) is kept in the output's Log. The server
		/// begins from its seed, changed by prepare, or goes on from the last session (again).
		/// </summary>
		public static string Play(string commands, bool newInstall = false, string args = "", Action prepare = null, bool again = false)
		{
			lock (typeof(Session))
			{
				if (host == null)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					int port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
					HttpListener listener = GameServer.Program.Start(port, null);
					new Thread(() => GameServer.Program.Serve(listener)) { IsBackground = true }.Start();
					host = "http://127.0.0.1:" + port;
				}
				else if (!again)
				{
					GameServer.State.Load(null);
				}
				if (prepare != null)
				{
					prepare();
				}
			}
			string data = Path.Combine(Path.GetTempPath(), "session_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			if (!newInstall)
			{
				File.WriteAllText(Path.Combine(data, "Galdetra_Player_Device_Id.txt"), GameServer.State.seedDeviceId);
			}
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" " + args);
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.WorkingDirectory = data;
			start.Environment["GAME_SERVER"] = host;
			start.Environment["UNITY_PERSISTENT_DATA_PATH"] = data;
			try
			{
				using (Process player = Process.Start(start))
				{
					System.Threading.Tasks.Task<string> output = player.StandardOutput.ReadToEndAsync();
					System.Threading.Tasks.Task<string> log = player.StandardError.ReadToEndAsync();
					player.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
					player.StandardInput.Close();
					if (!player.WaitForExit(180000))
					{
						player.Kill(true);
					}
					Log = log.Result;
					return output.Result;
				}
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}

		/// <summary>
		/// The script log of the last session (Debug.Log lines, exceptions).
		/// </summary>
		public static string Log;
	}
}
