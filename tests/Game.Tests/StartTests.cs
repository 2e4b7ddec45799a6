using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Game.GlobalData;
using Game.Scene.Page;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start, as the player runs it: splash, title, and for a device the server knows, sign-in
	/// and the home page.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void KnownPlayerSignsInToTheHomePage()
		{
			string repo = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(repo, "stubs", "GameServer")))
			{
				repo = Path.GetDirectoryName(repo);
			}
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Process server = Process.Start(new ProcessStartInfo("dotnet", "run --project \"" + Path.Combine(repo, "stubs", "GameServer") + "\" -- " + port) { RedirectStandardOutput = true });
			try
			{
				// The server's first line names the seed player's device id: "... (seed device id X)".
				string line = server.StandardOutput.ReadLine();
				while (line != null && !line.Contains("seed device id"))
				{
					line = server.StandardOutput.ReadLine();
				}
				Assert.NotNull(line);
				string deviceId = line.Substring(line.LastIndexOf(' ') + 1).TrimEnd(')');
				Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
				Game.Api.APIs.SERVER_HOST = "http://127.0.0.1:" + port;
				string data = Path.Combine(Path.GetTempPath(), "start_test_" + port);
				Directory.CreateDirectory(data);
				Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
				File.WriteAllText(Path.Combine(data, "Galdetra_Player_Device_Id.txt"), deviceId);

				global::Player.Program.Start("Splash");
				global::Player.Program.Wait(3f);
				Assert.True(UICamera.SimulateClick(global::Player.Program.Find("UIContainer/LinkStart/linkStart")));
				for (int i = 0; i < 60 && GameObject.Find("mypageView") == null; i++)
				{
					global::Player.Program.Wait(0.5f);
				}

				JsonData seed = JsonMapper.ToObject(File.ReadAllText(Path.Combine(repo, "stubs", "GameServer", "seed.json")))["signin"]["player"];
				Assert.Equal((string)seed["name"], PlayerData.playerSignInResponseData.player.name);
				Assert.Equal((int)seed["_lv"], PlayerData.playerSignInResponseData.player._lv);
				Assert.NotNull(GameObject.Find("mypageView").GetComponent<PageScript>());
			}
			finally
			{
				server.Kill(true);
			}
		}
	}
}
