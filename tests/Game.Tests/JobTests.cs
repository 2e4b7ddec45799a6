using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game.Api;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.Events;
using Game.GlobalData;
using Game.Manager;
using Game.Scene;
using Game.Scene.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game server stand-in on a free loopback port, and the seed player's device signed in
	/// with an access token, as the game's start does.
	/// </summary>
	public class GameServerFixture : IDisposable
	{
		public Process server;
		public string host;
		public string data;

		static string Source([System.Runtime.CompilerServices.CallerFilePath] string file = "")
		{
			return file;
		}

		public GameServerFixture()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// The server built beside the tests, else built and run from the checkout.
			string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
			string arguments = File.Exists(dll) ? "\"" + dll + "\" " + port : "run --project \"" + Path.Combine(Path.GetDirectoryName(Source()), "..", "..", "stubs", "GameServer") + "\" -- " + port;
			server = Process.Start(new ProcessStartInfo("dotnet", arguments) { RedirectStandardOutput = true });
			string line = server.StandardOutput.ReadLine();
			while (line != null && !line.Contains("seed device id"))
			{
				line = server.StandardOutput.ReadLine();
			}
			Assert.NotNull(line);
			// The server logs each request; the log is read on so that it never blocks on a full pipe.
			System.Threading.Tasks.Task.Run(() => server.StandardOutput.ReadToEnd());
			host = "http://127.0.0.1:" + port;
			data = Path.Combine(Path.GetTempPath(), "job_tests_" + port);
			Directory.CreateDirectory(data);
			File.WriteAllText(Path.Combine(data, BELAuthLogic.Galdetra_Player_DEVICE_ID_File_Name), line.Substring(line.LastIndexOf(' ') + 1).TrimEnd(')'));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
			APIs.SERVER_HOST = host;
			LoadManager.LoadMasterCSVData();
			JobTests.LoadScene();
			bool? signedIn = JobTests.Call<BELAuthLogic>(null).ok;
			Assert.True(signedIn);
		}

		public void Dispose()
		{
			// The scene controller lets go of this test scene's objects.
			SceneController.Reset();
			server.Kill(true);
		}
	}

	/// <summary>
	/// What every request of the jobs rests on, against the server stand-in: a BEL*Logic class sends
	/// its request and applies the reply to the signed-in player's local state.
	/// </summary>
	public class JobTests : IClassFixture<GameServerFixture>
	{
		static PlayerSignInResponseData Me
		{
			get { return PlayerData.playerSignInResponseData; }
		}

		public JobTests(GameServerFixture server)
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", server.data);
			APIs.SERVER_HOST = server.host;
			BattleEnemyDropManager.isUsingLocalBattleData = false;
			LoadScene();
			// Each test starts from the server's state, signed in as Main does it.
			PlayerSignInResponse reply = null;
			EngineEventManager.EventCallback signedIn = e => reply = (PlayerSignInResponse)((object[])e.eventParams)[0];
			EngineEventManager.GetInstance().AddEventListener("player signin", signedIn);
			try
			{
				GameObject host = new GameObject("signin");
				host.AddComponent<BELPlayerSigninLogic>();
				for (int i = 0; i < 60 && reply == null; i++)
				{
					Frame();
				}
			}
			finally
			{
				EngineEventManager.GetInstance().RemoveEventListener("player signin", signedIn);
			}
			Assert.NotNull(reply);
			PlayerData.GetPlayerData(reply);
		}

		/// <summary>
		/// The Main scene's objects that the logic classes and the popups look up.
		/// </summary>
		internal static void LoadScene()
		{
			Engine.Scenes["JobTests"] = () =>
			{
				GameObject container = new GameObject("UIContainer");
				new GameObject("coreContainer").transform.SetParent(container.transform, false);
				GameObject footer = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("scene/footer", typeof(GameObject)));
				footer.name = "footer";
				footer.transform.SetParent(container.transform, false);
				footer.AddComponent<Footer>().enabled = false;
			};
			Engine.LoadScene("JobTests");
			SceneController.Reset();
		}

		static void Frame()
		{
			Engine.RunFrame();
			for (int i = 0; i < 1000 && Engine.PendingRequests > 0; i++)
			{
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Adds the logic component, sets it up, launches it and runs frames until its
		/// functionDel is called (ok is null when it never is, as after an error popup).
		/// </summary>
		internal static (bool? ok, object reply) Call<T>(Action<T> setup) where T : BELGeneralAPILogic
		{
			T logic = new GameObject(typeof(T).Name).AddComponent<T>();
			bool? ok = null;
			object reply = null;
			if (setup != null)
			{
				setup(logic);
			}
			logic.functionDel = (succeed, obj) => { ok = succeed; reply = obj; };
			logic.launch = true;
			for (int i = 0; i < 30 && ok == null; i++)
			{
				Frame();
			}
			return (ok, reply);
		}

		[Fact]
		public void ARequestRefusedForAnExpiredTokenIsSentAgainWithANewOne()
		{
			PlayerData.playerAccessToken.access_token = "expired";
			int amount = ((PlayerMaterial)Me.player_material_hb[62]).amount;

			var result = Call<BELSellMaterialLogic>(l =>
			{
				l.player_material_id = 62;
				l.sell_count = 1;
			});

			Assert.True(result.ok);
			Assert.NotEqual("expired", PlayerData.playerAccessToken.access_token);
			Assert.Equal(amount - 1, ((PlayerMaterial)Me.player_material_hb[62]).amount);
		}
	}
}
