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
	/// One job of the screens each: its BEL*Logic class sends the request to the server stand-in
	/// and applies the reply to the signed-in player's local state.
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

		static PlayerNpcCharacter Unit(int id)
		{
			return Me.player_npc_character_hb[id] as PlayerNpcCharacter;
		}

		[Fact]
		public void SellingAUnitRemovesItAndPaysItsPrice()
		{
			int money = Me.player.money;

			var result = Call<BELUnitSellingLogic>(l => l.unitsToBeSold = new List<PlayerNpcCharacter> { Unit(13) });

			Assert.True(result.ok);
			Assert.Null(Unit(13));
			Assert.True(Me.player.money > money);
			Assert.Equal(Me.player.money - money, ((BELPlayerNPCUnitEnhanceResponse)result.reply).player_money);
		}

		[Fact]
		public void SellingAUnitInAPartyShowsTheServersCodeAndChangesNothing()
		{
			int money = Me.player.money;

			var result = Call<BELUnitSellingLogic>(l => l.unitsToBeSold = new List<PlayerNpcCharacter> { Unit(11) });

			Assert.Null(result.ok);
			Assert.NotNull(Unit(11));
			Assert.Equal(money, Me.player.money);
			Assert.Equal("CHR002", GameObject.Find("popup").GetComponent<MessagePopup>().popupErrorCode.text);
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

		[Fact]
		public void EquippingAWeaponSetsTheHerosSlot()
		{
			int old = Me.hero_character.player_weapon_id;

			var result = Call<BELEquipmentChangingLogic>(l =>
			{
				l._isPlayer = true;
				l._weaponId = 23;
				l.equipmentType = EquipmentType.EquipmentWeapon;
			});

			Assert.True(result.ok);
			Assert.Equal(23, Me.hero_character.player_weapon_id);
			Assert.Equal(1, ((PlayerWeapon)Me.player_weapon_hb[23]).status);
			Assert.Equal(0, ((PlayerWeapon)Me.player_weapon_hb[old]).status);
		}

		[Fact]
		public void EnhancingAUnitRaisesItsLevelAndUsesUpTheMaterial()
		{
			int level = Unit(12)._lv;
			int money = Me.player.money;

			var result = Call<BELUnitEnhanceLogic>(l =>
			{
				l.baseCharacterId = 12;
				l.materialIDs = new int[] { 18 };
			});

			Assert.True(result.ok);
			Assert.True(Unit(12)._lv > level);
			Assert.Null(Unit(18));
			Assert.True(Me.player.money < money);
		}

		[Fact]
		public void PartyEditStoresTheParty()
		{
			List<List<BEPlayerCharacterInfo>> parties = BEPlayerInfoManager.GetAllPartyInfoForPlayer(BEPlayerInfoManager.GetPlayerInfo(true), false);
			BEPlayerCharacterInfo unit = BEPlayerCharacterInfo.CharacterInfoFromID(12, true);
			unit.partyPosition = 2;
			parties[1].Add(unit);

			var result = Call<BELPartyComposeLogic>(l =>
			{
				l.newList = parties;
				l.currentPartyIndex = 1;
			});

			Assert.True(result.ok);
			Assert.Equal(1, Me.player.player_party_index);
			PlayerParty party = PlayerData.GetPlayerPartyFromIndex(1);
			Assert.Contains(Me.player_party_detail_hb.Values.Cast<PlayerPartyDetail>(), d => d.player_party_id == party.id && d.type == 2 && d.character_id == 12 && d.position == 2);
		}

		[Fact]
		public void FriendRequestsMoveBetweenTheLists()
		{
			Assert.True(Call<BELFriendRequestLogic>(l => l.targetPlayerId = "p0004").ok);
			Assert.True(Call<BELFriendApprovalLogic>(l =>
			{
				l.targetPlayerId = "p0003";
				l.accepted = true;
			}).ok);

			var sent = Call<BELFriendListLogic>(l =>
			{
				l.isPendingList = true;
				l.friend_status = 1;
			});
			var received = Call<BELFriendListLogic>(l => l.isPendingList = true);
			var friends = Call<BELFriendListLogic>(null);

			Assert.Contains((List<BEFriendInfo>)sent.reply, f => f.id == "p0004");
			Assert.DoesNotContain((List<BEFriendInfo>)received.reply, f => f.id == "p0003");
			Assert.Equal(((List<BEFriendInfo>)received.reply).Count, Me.friend_request_count);
			Assert.Contains((List<BEFriendInfo>)friends.reply, f => f.id == "p0003");
		}

		[Fact]
		public void ReceivingGiftsPutsThemIntoTheInventory()
		{
			List<PlayerMail> unread = Me.player_mail.FindAll(m => m.is_new);
			int units = Me.player_npc_character_hb.Count;
			int iron = ((PlayerMaterial)Me.player_material_hb[61]).amount;

			var result = Call<BELMailReceiveLogic>(l =>
			{
				l.isMultReceiveRequest = true;
				l.playerMailList = unread;
			});

			Assert.True(result.ok);
			Assert.Equal(iron + 4900, ((PlayerMaterial)Me.player_material_hb[61]).amount);
			Assert.Equal(units + 1, Me.player_npc_character_hb.Count);
			Assert.DoesNotContain(Me.player_mail, m => m.is_new);
			Assert.Equal(0, Me.mail_unread_count);
		}

		[Fact]
		public void AQuestStartedAndFinishedIsRecordedAsClearedAndGrantsItsDrops()
		{
			int hp = Me.player.hp;

			// The quest screen starts with a guest from the sign-in's list.
			BEFriendInfo guest = BEPlayerInfoManager.GetGuestPlayerList()[0];
			Assert.True(Call<BELBattleStartLogic>(l =>
			{
				l.mQuestId = 1;
				l.guestId = guest.id;
				l.battleInfo = guest.battle_info;
				l.weapon_generate_group_id = guest.battle_info.m_weapon_category_id;
			}).ok);
			Assert.Equal(hp - 3, Me.player.hp);

			// What the battle leaves behind: its record, its manager and the drops it gained.
			List<BattleQuestBattleMonsterDrop> drops = new List<BattleQuestBattleMonsterDrop>();
			foreach (BattleQuestBattle battle in BattleData.battleResponsData.battleQuest.quest_battles)
			{
				foreach (BattleMonster monster in battle.battle_monsters)
				{
					drops.AddRange(monster.quest_battle_monster_drops);
				}
			}
			Assert.NotEmpty(drops);
			BattleDataManager.battleDetailData = new BattleDetailData();
			BattleDataManager.BATTLEDATAMANAGER = new GameObject("BattleDataManager").AddComponent<BattleDataManager>();
			BattleDataManager.BATTLEDATAMANAGER.TotalOfSection = BattleData.battleResponsData.battleQuest.quest_battles.Count;
			int iron = ((PlayerMaterial)Me.player_material_hb[61]).amount;

			var result = Call<BELBattleFinishedLogic>(l => l.gained_monster_drops = drops);

			Assert.True(result.ok);
			// Cleared, the quest opens the one after it, marked new.
			Assert.Equal(2, ((PlayerCurrentClearedQuestGroup)Me.playerQuestClear.current_cleared_quest_groups_hb[1]).last_m_quest_id);
			Assert.True(((PlayerCurrentClearedQuestGroup)Me.playerQuestClear.current_cleared_quest_groups_hb[1]).last_quest_is_new);
			Assert.Equal(iron + 1, ((PlayerMaterial)Me.player_material_hb[61]).amount);
			Assert.Contains(Me.player_ingredient_hb.Values.Cast<PlayerIngredient>(), i => i.m_ingredient_id == 1);
		}

		[Fact]
		public void AFreeGachaDrawAddsUnitsAndAPaidOneIsRefusedUnpaid()
		{
			var list = Call<BELGachaListLogic>(null);
			Assert.True(list.ok);
			List<BELGachaEntity> gachas = (List<BELGachaEntity>)list.reply;
			int units = Me.player_npc_character_hb.Count;
			int points = Me.player.friend_point;
			int coins = Me.player.coin;

			var free = Call<BELGachaRequestLogic>(l =>
			{
				l.gachaEntity = gachas.Find(g => g.type == "friend_point");
				l.count = 1;
			});
			var paid = Call<BELGachaRequestLogic>(l =>
			{
				l.gachaEntity = gachas.Find(g => g.type == "coin");
				l.count = 1;
			});

			Assert.True(free.ok);
			Assert.Equal(units + 1, Me.player_npc_character_hb.Count);
			Assert.Equal(points - 100, Me.player.friend_point);
			Assert.Null(paid.ok);
			Assert.Equal(units + 1, Me.player_npc_character_hb.Count);
			Assert.Equal(coins, Me.player.coin);
		}

		[Fact]
		public void SellingEquipmentRemovesItAndPaysItsPrice()
		{
			int money = Me.player.money;

			var result = Call<BELEquipmentSellingLogic>(l =>
			{
				l._type = EquipmentType.EquipmentWeapon;
				l._equipmentToBeSold = new List<int> { 22 };
			});

			Assert.True(result.ok);
			Assert.Null(Me.player_weapon_hb[22]);
			Assert.True((int)result.reply > 0);
			Assert.Equal(money + (int)result.reply, Me.player.money);
		}

		[Fact]
		public void SellingMaterialsLowersTheStackAndPaysItsPrice()
		{
			int money = Me.player.money;
			int amount = ((PlayerMaterial)Me.player_material_hb[62]).amount;

			var result = Call<BELSellMaterialLogic>(l =>
			{
				l.player_material_id = 62;
				l.sell_count = 2;
			});

			Assert.True(result.ok);
			Assert.Equal(amount - 2, ((PlayerMaterial)Me.player_material_hb[62]).amount);
			Assert.True((int)result.reply > 0);
			Assert.Equal(money + (int)result.reply, Me.player.money);
		}

		[Fact]
		public void CookingADishUsesItsIngredientsAndAddsTheDish()
		{
			BEDish dish = BEDishDataManager.GetAllDishesThatCanBeProduced().Find(d => d.cookReceiptId == 1);
			int dishes = dish.gainedNumber;
			int ingredient = dish.ingredients[0].gainedNumber;
			int money = Me.player.money;

			var result = Call<BELDishCookLogic>(l =>
			{
				l.dish = dish;
				l.amount = 1;
			});

			Assert.True(result.ok);
			Assert.Equal(dishes + 1, ((PlayerDish)Me.player_dish_hb[dish.id]).amount);
			Assert.Equal(ingredient - dish.ingredients[0].requiredNumber, ((PlayerIngredient)Me.player_ingredient_hb[dish.ingredients[0].id]).amount);
			Assert.Equal(money - dish.cookMoneyRequired, Me.player.money);
		}
	}
}
