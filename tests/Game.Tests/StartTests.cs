using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Game.GlobalData;
using Game.Scenario;
using Game.Scene.Page;
using Game.Scene.Tutorial;
using LitJson;
using UnityEngine;
using Utage;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start, as the player runs it: splash, title, and for a device the server knows, sign-in
	/// and the home page.
	/// </summary>
	[Collection("player")]
	public class StartTests
	{
		static string Repo([CallerFilePath] string file = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
		}

		/// <summary>
		/// Starts the game server stand-in on a free port and points the game and its persistent
		/// folder (empty) at it; gives the seed player's device id.
		/// </summary>
		static Process StartServer(string repo, string data, out string deviceId)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Process server = Process.Start(new ProcessStartInfo("dotnet", "run --project \"" + Path.Combine(repo, "stubs", "GameServer") + "\" -- " + port) { RedirectStandardOutput = true });
			// The server's first line names the seed player's device id: "... (seed device id X)".
			string line = server.StandardOutput.ReadLine();
			while (line != null && !line.Contains("seed device id"))
			{
				line = server.StandardOutput.ReadLine();
			}
			Assert.NotNull(line);
			deviceId = line.Substring(line.LastIndexOf(' ') + 1).TrimEnd(')');
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
			Game.Api.APIs.SERVER_HOST = "http://127.0.0.1:" + port;
			Directory.CreateDirectory(data);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
			return server;
		}

		[Fact]
		public void KnownPlayerSignsInToTheHomePage()
		{
			string shown = Session.Play(Session.Home + "show UIContainer/coreContainer/mypageView\nshow UIContainer/header");
			Assert.Contains("txt_name \"" + Session.Server.player.name + "\"", shown);
			Assert.Contains("txt_level \"3\"", shown);
			Assert.Contains("lblLevel \"005\"", shown);
		}

		[Fact]
		public void NewInstallGoesFromTheTitleThroughTheTutorialScenarioToItsFirstPage()
		{
			string data = Path.Combine(Path.GetTempPath(), "start_test_new_" + Process.GetCurrentProcess().Id);
			string deviceId;
			Process server = StartServer(Repo(), data, out deviceId);
			try
			{
				Type player = Type.GetType("Player.Program, Player", true);
				// A new install has no signed-in player (and so no guest) from an earlier test.
				PlayerData.playerSignInResponseData = null;
				Game.Scene.PlayerSceneData.GetInstance().guestBattleInfo = null;
				player.GetMethod("Start").Invoke(null, new object[] { "Splash" });
				player.GetMethod("Wait").Invoke(null, new object[] { 3f });
				Assert.True(UICamera.SimulateClick((GameObject)player.GetMethod("Find").Invoke(null, new object[] { "UIContainer/LinkStart/linkStart" })));
				// The tutorial's first step is its opening scenario, played by the scenario scene's
				// "AdvEngine" object; its end closes the scenario again.
				for (int i = 0; i < 3000 && GameObject.Find("AdvEngine") == null; i++)
				{
					System.Threading.Thread.Sleep(Engine.PendingRequests > 0 ? 2 : 0);
					Engine.RunFrame();
				}
				Assert.Equal("0110", TutorialController.getInstance().currentPage);
				Assert.Equal("Tutorial_1", GameObject.Find("AdvEngine").GetComponent<AdvEngine>().ScenarioName);
				// The scenario's end takes the new player, with no sign-in yet, into the battle
				// scene with the tutorial's own battle data, where the tutorial's first page opens.
				for (int i = 0; i < 40 && GameObject.Find("tutorialBattlePrefb") == null; i++)
				{
					player.GetMethod("Wait").Invoke(null, new object[] { 0.5f });
				}
				Assert.False(ScenarioController.GetInstance().isInScenario);
				Assert.Equal("Galdetra", Application.loadedLevelName);
				Assert.Equal(new[] { "ルーク", "エリナ", "ミナ" }, BattleData.battleResponsData.player.characters.ConvertAll(c => c.name).ToArray());
				Assert.Equal("0115", TutorialController.getInstance().currentPage);
				Assert.NotNull(GameObject.Find("tutorialBattlePrefb"));
			}
			finally
			{
				server.Kill(true);
				if (Directory.Exists(data))
				{
					Directory.Delete(data, true);
				}
			}
		}
	}
}
