/*
 * The tests load the master CSV data once, sign a fixed player in from a JSON reply, and then hand
 * hand-built replies to request logic components. Each test then checks what ends up in
 * PlayerData, MasterData and BattleEnemyDropManager. SignIn runs at the start of each test, so the
 * values asserted afterwards are compared against that fixed reply. Logic creates each request
 * logic as a component on a new Unity GameObject.
 */
using System;
using System.Collections.Generic;
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Manager;
using Game.MasterEntities;
using Game.Scene;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// How the request logics map a server reply onto the signed-in player's data.
	/// </summary>
	public class BusinessEntitiesTests
	{
		/// <summary>
		/// The master tables are loaded once for the class, before any test runs; the battle-finish
		/// test reads MasterData.equipmentReceiptHb afterwards.
		/// </summary>
		static BusinessEntitiesTests()
		{
			LoadManager.LoadMasterCSVData();
		}

		/// <summary>
		/// A sign-in reply as the server sends it: a hero holding weapon 11, a spare weapon 12, NPC
		/// 21 wearing armor 31, material stack 41, three new mails and one weapon proficiency.
		/// </summary>
		static PlayerSignInResponse SignInReply()
		{
			// The values here are the baseline the asserts compare against: money 1000, and weapon
			// 12 unequipped so it can be offered for sale.
			return JsonMapper.ToObject<PlayerSignInResponse>(@"{
				""player"": { ""id"": ""p1"", ""name"": ""Kirito"", ""_lv"": 5, ""money"": 1000, ""coin"": 50,
					""_complicate_id"": ""123"", ""hp_info"": { ""hp"": 10, ""max_hp"": 10, ""need_recover_seconds"": 300 } },
				""hero_character"": { ""m_avatar_type_id"": 1, ""m_elemental_id"": 1, ""_lv"": 1, ""m_weapon_category_id"": 1, ""player_weapon_id"": 11 },
				""player_weapon"": [
					{ ""id"": 11, ""m_weapon_id"": 1, ""level"": 1, ""status"": 1, ""_character_type"": 1 },
					{ ""id"": 12, ""m_weapon_id"": 2, ""level"": 3 } ],
				""player_armor"": [ { ""id"": 31, ""m_armor_id"": 1, ""level"": 1, ""status"": 1, ""_character_type"": 2, ""_character_id"": 21 } ],
				""player_npc_character"": [ { ""id"": 21, ""m_npc_character_id"": 1, ""_lv"": 1, ""player_armor_id"": 31 } ],
				""player_material"": [ { ""id"": 41, ""m_material_id"": 1, ""amount"": 3 } ],
				""player_mail"": [ { ""id"": 51, ""is_new"": true }, { ""id"": 52, ""is_new"": true }, { ""id"": 53, ""is_new"": true } ],
				""mail_unread_count"": 3,
				""player_character_proficiency"": [ { ""id"": 61, ""m_weapon_category_id"": 1, ""_lv"": 1 } ],
				""player_npc_character_proficiency"": [], ""player_party"": [], ""player_party_detail"": [],
				""player_quest_clear"": {}, ""m_awake_already_npc_character_ids"": []
			}");
		}

		static void SignIn()
		{
			PlayerData.playerUuid = "test-uuid";
			// Each test calls this first, so the signed-in data it reads comes from the fixed
			// reply above.
			PlayerData.GetPlayerData(SignInReply());
		}

		static T Logic<T>() where T : BELGeneralAPILogic
		{
			// Every call adds a new GameObject named after the logic type; nothing here destroys
			// it.
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}

		[Fact]
		public void AReplyWithAnErrorCodeLeavesThePlayerAsItWas()
		{
			SignIn();
			// The UIContainer object is created only when none exists, so repeated runs in one
			// scene do not add another.
			if (GameObject.Find("UIContainer") == null)
			{
				new GameObject("UIContainer");
			}
			BELEquipmentSellingLogic sell = Logic<BELEquipmentSellingLogic>();
			sell._type = EquipmentType.EquipmentWeapon;
			sell._equipmentToBeSold = new List<int> { 12 };
			bool called = false;
			sell.functionDel = (ok, obj) => called = true;
			// A maintenance code leaves the logic marked for resending, while an ordinary error
			// code clears that mark; in neither case is the delegate called or the reply's 9999
			// money applied.
			sell.HttpResponse(new BELEquipmentEvolutionLogicResponse { code = "MNT999", reason = "busy", player_money = 9999 }, APIs.OK);
			Assert.True(sell.needResent);
			sell.HttpResponse(new BELEquipmentEvolutionLogicResponse { code = "EQP001", reason = "no", player_money = 9999 }, APIs.OK);
			Assert.False(sell.needResent);

			Assert.False(called);
			// Money is still the sign-in reply's 1000, and weapon 12 is still held, so the failed
			// sale changed nothing.
			Assert.Equal(1000, PlayerData.playerSignInResponseData.player.money);
			Assert.True(PlayerData.playerSignInResponseData.player_weapon_hb.ContainsKey(12));
		}

		[Fact]
		public void FinishingAHunterQuestTakesItsLimitedRecipesAndNewWeaponCategories()
		{
			SignIn();
			PlayerSignInResponse after = SignInReply();
			// Proficiency 62 (category 2) exists only in the updated reply, so it is the one new
			// weapon category the finish should report.
			after.player_character_proficiency.Add(new PlayerCharacterProficiency { id = 62, m_weapon_category_id = 2, _lv = 1 });
			BELBattleFinishedLogic finish = Logic<BELBattleFinishedLogic>();
			object reply = null;
			finish.functionDel = (ok, obj) => reply = obj;
			BELBattleFinishedResponse response = new BELBattleFinishedResponse
			{
				updated_player_signin_response = after,
				leveled_up_npc_characters = new List<BELBattleFinishedLevelUpNpcCharacter>(),
				is_hunter_quest = true,
				limited_m_equipment_receipt = new List<BELimitedEquipment>
				{
					new BELimitedEquipment { id = 900, equipment_type = 1, m_equipment_id = 2, price = 800 }
				}
			};
			// The delegate receives the response object itself; the limited receipt 900 must
			// appear in master data with price 800, and the hunter-quest flag is copied to
			// BattleEnemyDropManager.
			finish.UpdateLocalDataAndCallDelegateFunction(response);

			Assert.Same(response, reply);
			MEquipmentReceipt limited = MasterData.equipmentReceiptHb[900] as MEquipmentReceipt;
			Assert.NotNull(limited);
			Assert.Equal(800, limited.price);
			Assert.Equal(62, Assert.Single(BattleEnemyDropManager.unlockedWeaponCategory).id);
			Assert.True(BattleEnemyDropManager.hunter_quest_info.is_hunter_quest);
		}
	}
}
