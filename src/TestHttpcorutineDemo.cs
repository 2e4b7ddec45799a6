/*
 * Drives a series of HTTP calls against the game server from a Unity MonoBehaviour and logs what
 * comes back. Start loads master CSV data, sets a player UUID kept in a local file, then starts a
 * sign-in GET and a mail-receive POST as coroutines. Each Test method builds a JSON body, either
 * with LitJson JsonData or by serializing the small nested parameter classes with JsonMapper. It
 * then hands APIs.Get or APIs.Post a URL made of SERVER_HOST plus an endpoint, and a callback that
 * takes the result object and a status string. Successful sign-in and battle replies are converted
 * and stored in GlobalData, where the verify methods read them back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Util;
using LitJson;
using Game.Api;
using Game.Api.Model;
using Game;
using Game.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Api.Model.BattleResponse;
using Game.MasterEntities;
using Game.Network;
using System;
using GlobalData = Game.GlobalData;

public class TestHttpcorutineDemo : MonoBehaviour
{
	/// <summary>
	/// Name of the local file that holds the player UUID; FileManage.PathFormat turns it into the
	/// full path on every access. Changing it makes existing installs miss their file and create a
	/// new UUID.
	/// </summary>
	private const string Galdetra_Player_UUID_File_Name = "Galdetra_Player_uuid.txt";

	/// <summary>
	/// Returns a persistent player id. It reuses the file's text when the file exists and is
	/// non-empty; otherwise it generates a new GUID string and writes it back. For example, a first
	/// launch with no file writes a fresh 36-character hyphenated GUID, and the next launch reads
	/// that same value.
	/// </summary>
	string GetPlayerUuid ()
	{
		string playerUuid = string.Empty;

		if (FileManage.Exists (FileManage.PathFormat(Galdetra_Player_UUID_File_Name)))
		{
			playerUuid = FileManage.ReadString(FileManage.PathFormat(Galdetra_Player_UUID_File_Name));
			// A file that is present but empty is treated like a missing one, so an empty id is
			// never returned.
			if (string.IsNullOrEmpty(playerUuid))
			{
				playerUuid = System.Guid.NewGuid().ToString();
				FileManage.WriteString(FileManage.PathFormat(Galdetra_Player_UUID_File_Name), playerUuid);
			}
		}
		else
		{
			playerUuid = System.Guid.NewGuid().ToString();
			FileManage.WriteString(FileManage.PathFormat(Galdetra_Player_UUID_File_Name), playerUuid);
		}

		return playerUuid;
	}

	/// <summary>
	/// Sign-in callback. The reply counts as success only when status equals APIs.OK and its code
	/// is null; the object is then read as PlayerSignInResponse and converted by ListToHb into the
	/// table form that VerifyPlayerSignInData walks. A non-null code logs code and reason, and any
	/// other status treats obj as an error message string.
	/// </summary>
	void HttpPlayerSignInResponse (object obj, string status)
	{
		if (status.Equals (APIs.OK)) {
			Response response = obj as Response;
			if (response.code == null) {
				PlayerSignInResponse playerSignInResponse = obj as PlayerSignInResponse;

				// Replaces any earlier sign-in data held in GlobalData.PlayerData, so the latest
				// reply wins.
				GlobalData.PlayerData.playerSignInResponseData = GlobalData.PlayerData.ListToHb (playerSignInResponse);
			} else {
				MyDebug.Log ("response.code: " + response.code);
				MyDebug.Log ("response.reason: " + response.reason);
			}
		} else {
			// ERROR
			MyDebug.Log (obj as string);
		}
	}

	/// <summary>
	/// Logs the stored sign-in data for inspection. HttpPlayerSignInResponse must have filled
	/// playerSignInResponseData first, because every section dereferences it. The tables are
	/// iterated as DictionaryEntry pairs and each value is cast to its expected type, so an entry
	/// of another type throws InvalidCastException.
	/// </summary>
	void VerifyPlayerSignInData ()
	{
		var playerSignInResponseData = GlobalData.PlayerData.playerSignInResponseData;

		#region
		MyDebug.Log ("object player:");
		foreach (System.Collections.DictionaryEntry kvp in playerSignInResponseData.player_npc_character_hb) {
			MyDebug.Log (kvp.Key);
			PlayerNpcCharacter playerNpcCharater = ((PlayerNpcCharacter)kvp.Value);
			MyDebug.Log (playerNpcCharater.id);
		}

		MyDebug.Log (playerSignInResponseData.player_armor_hb.Count);
		foreach (System.Collections.DictionaryEntry kvp in playerSignInResponseData.player_armor_hb) {
			MyDebug.Log (kvp.Key);
			PlayeArmor playeArmorItem = ((PlayeArmor)kvp.Value);
			MyDebug.Log (playeArmorItem.id);
		}

		MyDebug.Log (playerSignInResponseData.player_accessory_hb.Count);
		foreach (System.Collections.DictionaryEntry kvp in playerSignInResponseData.player_accessory_hb) {
			MyDebug.Log (kvp.Key);
			PlayerAccessory playerAccessoryItem = ((PlayerAccessory)kvp.Value);
			MyDebug.Log ("key:" + kvp.Key + ":playerAccessory.m_accessory_id: " + playerAccessoryItem.m_accessory_id);
			MyDebug.Log ("key:" + kvp.Key + ":playerAccessory.id: " + playerAccessoryItem.id);
		}

		MyDebug.Log (playerSignInResponseData.player_weapon_hb.Count);
		foreach (System.Collections.DictionaryEntry kvp in playerSignInResponseData.player_weapon_hb) {
			MyDebug.Log (kvp.Key);
			PlayerWeapon playerWeaponItem = ((PlayerWeapon)kvp.Value);
			MyDebug.Log (playerWeaponItem.id);
		}
		#endregion

		#region PlayeArmor PlayerWeapon PlayerAccessory
		// The hero's armor, weapon and accessory may each be absent. A null from the getter, or
		// from the master lookup, just skips that log line.
		PlayeArmor playeArmor = GlobalData.PlayerData.playerSignInResponseData.hero_character.GetPlayeArmor ();
		if (playeArmor != null) {
			MyDebug.Log (playeArmor.m_armor_id);
			MArmor mArmor = playeArmor.GetMArmor ();
			if (mArmor != null) {
				MyDebug.Log (mArmor.name);
			}
		}
		PlayerWeapon playerWeapon = GlobalData.PlayerData.playerSignInResponseData.hero_character.GetPlayerWeapon ();
		if (playerWeapon != null) {
			MyDebug.Log (playerWeapon.m_weapon_id);
			MWeapon mWeapon = playerWeapon.GetMWeapon ();
			if (mWeapon != null) {
				// A weapon's name is its generate group's.
				MyDebug.Log ((GlobalData.MasterData.weaponGenerateGroupHb [mWeapon.m_weapon_generate_group_id] as MWeaponGenerateGroup).name);
			}
		}
		PlayerAccessory playerAccessory = GlobalData.PlayerData.playerSignInResponseData.hero_character.GetPlayerAccessory ();
		if (playerAccessory != null) {
			MyDebug.Log (playerAccessory.m_accessory_id);
			MAccessory mAccessory = playerAccessory.GetMAccessory ();
			if (mAccessory != null) {
				MyDebug.Log (mAccessory.name);
			}
		}
		#endregion

		#region
		// This second pass over the NPC and weapon tables logs values computed by each entry's own
		// methods rather than stored ids, with each line prefixed by the table key.
		MyDebug.Log (playerSignInResponseData.player_npc_character_hb.Count);
		foreach (System.Collections.DictionaryEntry kvp in GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb) {
			PlayerNpcCharacter playerNpcCharater = ((PlayerNpcCharacter)kvp.Value);
			MyDebug.Log (kvp.Key + "playerNpcCharacter.GetNpcCharacterName()" + playerNpcCharater.GetNpcCharacterName ());
			MyDebug.Log (kvp.Key + "playerNpcCharacter.GetMaxLevel()" + playerNpcCharater.GetMaxLevel ());
		}

		foreach (System.Collections.DictionaryEntry kvp in GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb) {
			PlayerWeapon playerWeaponItem = ((PlayerWeapon)kvp.Value);
			MyDebug.Log (kvp.Key + "playerWeapon.GetMaxLevel()" + playerWeaponItem.GetMaxLevel ());
		}

		MyDebug.Log ("PlayerData.playerSignInResponseData.player_party_hb: " + GlobalData.PlayerData.playerSignInResponseData.player_party_hb.Count);
		foreach (System.Collections.DictionaryEntry kvp in GlobalData.PlayerData.playerSignInResponseData.player_party_hb) {
			PlayerParty playerParty = ((PlayerParty)kvp.Value);
			MyDebug.Log (kvp.Key + "playerParty.serial_number:" + playerParty.serial_number);
		}

		MyDebug.Log (playerSignInResponseData.player_party_detail_hb.Count);
		foreach (System.Collections.DictionaryEntry kvp in GlobalData.PlayerData.playerSignInResponseData.player_party_detail_hb) {
			PlayerPartyDetail playerPartyDetail = ((PlayerPartyDetail)kvp.Value);
			MyDebug.Log (kvp.Key + "playerPartyDetail.type:" + playerPartyDetail.type);
		}

		// playerQuestClear must be non-null here, since the Count of its nested table is read
		// directly.
		MyDebug.Log ("PlayerData.playerSignInResponseData.playerQuestClear.current_cleared_chapters_hb.Count: " + GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.current_cleared_chapters_hb.Count);

		MyDebug.Log ("PlayerData.playerSignInResponseData.player_quest_key_item_hb.Count: " + GlobalData.PlayerData.playerSignInResponseData.player_quest_key_item_hb.Count);

		MyDebug.Log ("PlayerData.playerSignInResponseData.player_quest_guest_hb.Count: " + GlobalData.PlayerData.playerSignInResponseData.player_quest_guest_hb.Count);

		MyDebug.Log (playerSignInResponseData.player_character_proficiency_hb.Count);
		MyDebug.Log (playerSignInResponseData.player_npc_character_proficiency_hb.Count);
		MyDebug.Log (playerSignInResponseData.player_dish_hb.Count);
		MyDebug.Log (playerSignInResponseData.player_ingredient_hb.Count);
		MyDebug.Log (playerSignInResponseData.player_material_hb.Count);
		MyDebug.Log (playerSignInResponseData.player_battle_item_hb.Count);
		MyDebug.Log (playerSignInResponseData.player_quality_up_item_hb.Count);
		MyDebug.Log (playerSignInResponseData.player_inventory_hb.Count);
		MyDebug.Log (playerSignInResponseData.guest_player_hb.Count);
		#endregion
	}

	/*HTTP TEST API*/
	void HttpTestResponse (object obj, string status)
	{
		// Reads nick_name from the reply whatever the status; nothing else is done with it.
		TestResponse rs = obj as TestResponse;
		MyDebug.Log (rs.nick_name);
	}

	/*HTTP SwordSkillChangeResponse*/
	void HttpSwordSkillChangeResponse (object obj, string status)
	{
		// Success needs no action here; only a non-OK status is logged, with obj read as the error
		// text.
		if (status.Equals (APIs.OK)) {
		} else {
			// ERROR
			MyDebug.Log (obj as string);
		}
	}

	/// <summary>
	/// Order matters: master CSV data is loaded and the UUID is stored in GlobalData.PlayerData
	/// before any request starts. The two requests run as separate coroutines started in the same
	/// frame, so nothing here fixes which callback fires first.
	/// </summary>
	void Start ()
	{
		MyDebug.Log ("Start");
		Game.Manager.LoadManager.LoadMasterCSVData ();
		GlobalData.PlayerData.playerUuid = GetPlayerUuid ();
		MyDebug.Log (GlobalData.PlayerData.playerUuid);

		TestGET_PLAYER_SIGNIN ();

		// Posts mail id 365 to the MAIL_RECEIVE endpoint.
		TestPOST_MAIL_RECEIVE(365);
	}

	void HttpMailReceiveResponse (object obj, string status)
	{
		// Logs the status string before branching, so every reply leaves at least one log line.
		MyDebug.Log(status);
		if (status.Equals (APIs.OK)) {
			Response response = obj as Response;
			if (response.code == null) {
				Debug.Log (obj as string);
			} else {
				Debug.Log ("response.code: " + response.code);
				Debug.Log ("response.reason: " + response.reason);
			}



		} else {
			// ERROR
			Debug.Log (obj as string);
		}


	}

	void TestPOST_MAIL_RECEIVE (int playerMailId)
	{
		// For playerMailId 365 the body becomes {"player_mail_id":365}, which is also logged
		// before sending.
		JsonData jsonData = new JsonData ();
		jsonData ["player_mail_id"] = playerMailId;
		string postJsonStr = jsonData.ToJson ();
		Debug.Log ("postJsonStr: " + postJsonStr);

		StartCoroutine (APIs.Post<BattleResponse> (APIs.SERVER_HOST + APIs.MAIL_RECEIVE, postJsonStr, HttpMailReceiveResponse));
	}


	/// <summary>
	/// Battle callback. On OK with a null code, PrepareData runs on the reply before
	/// GlobalData.BattleData.getBattleResponseData converts it. The result replaces
	/// battleResponsData, which verifyBattleData then reads, so the conversion always sees the
	/// reply after PrepareData has run.
	/// </summary>
	void HttpBattleResponse (object obj, string status)
	{
		Debug.Log (status);
		if (status.Equals (APIs.OK)) {
			Response response = obj as Response;
			if (response.code == null) {
				BattleResponse battleResponse = obj as BattleResponse;
				battleResponse.PrepareData ();
				GlobalData.BattleData.battleResponsData = GlobalData.BattleData.getBattleResponseData (battleResponse);

				verifyBattleData ();
			} else {
				Debug.Log ("response.code: " + response.code);
				Debug.Log ("response.reason: " + response.reason);
			}



		} else {
			// ERROR
			Debug.Log (obj as string);
		}
	}

	/// <summary>
	/// Needs battleResponsData and its param to be set; HttpBattleResponse sets them just before
	/// calling this.
	/// </summary>
	void verifyBattleData ()
	{
		Debug.Log (GlobalData.BattleData.battleResponsData.param.m_attachedeffectcategory_hb.Count);
	}

	/// <summary>
	/// Sends a quest start request with fixed quest, guest and party ids.
	/// </summary>
	void TestGET_BATTLE_JSON ()
	{
		// Produces a body such as {"m_quest_id":1,"guest_player_id":239,"player_party_id":743};
		// the reply goes to HttpBattleResponse.
		JsonData jsonData = new JsonData ();
		jsonData ["m_quest_id"] = 1;
		jsonData ["guest_player_id"] = 239;
		jsonData ["player_party_id"] = 743;
		string postJsonStr = jsonData.ToJson ();

		StartCoroutine (APIs.Post<BattleResponse> (APIs.SERVER_HOST + APIs.QUEST_START, postJsonStr, HttpBattleResponse));
	}

	void TestGET_PLAYER_SIGNIN ()
	{
		// A GET with no body; the reply is typed as PlayerSignInResponse and passed to
		// HttpPlayerSignInResponse.
		StartCoroutine (APIs.Get<PlayerSignInResponse> (APIs.SERVER_HOST + APIs.PLAYER_SIGNIN, HttpPlayerSignInResponse));
	}

	/// <summary>
	/// With character_type 1 the request carries a character_id alongside the skill id; the type 0
	/// variant below sends the same skill id without one. Both use HttpResponse, which logs only
	/// failures.
	/// </summary>
	void TestPOST_CHANGE_SWORD_SKILLAPI_TYPE_1 ()
	{
		JsonData jsonData = new JsonData ();
		jsonData ["m_sword_skill_id"] = 4;
		jsonData ["character_id"] = 2;
		jsonData ["character_type"] = 1;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_SWORD_SKILL, postJsonStr, HttpResponse));
	}

	void TestPOST_CHANGE_SWORD_SKILLAPI_TYPE_0 ()
	{ 
		JsonData jsonData = new JsonData ();
		jsonData ["m_sword_skill_id"] = 4;
		jsonData ["character_type"] = 0;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_SWORD_SKILL, postJsonStr, HttpResponse));
	}

	void TestPOSTCHANGE_WEAPON_API_TYPE_1 ()
	{
		// Same pattern for weapons: type 1 names character 1, and the type 0 variant below leaves
		// out character_id.
		JsonData jsonData = new JsonData ();
		jsonData ["player_weapon_id"] = 4;
		jsonData ["character_id"] = 1;
		jsonData ["character_type"] = 1;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_WEAPON, postJsonStr, HttpResponse));
	}

	void TestPOSTCHANGE_WEAPON_API_TYPE_0 ()
	{
		JsonData jsonData = new JsonData ();
		jsonData ["player_weapon_id"] = 4;
		jsonData ["character_type"] = 0;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_WEAPON, postJsonStr, HttpResponse));
	}

	// Armor
	void TestPOSTCHANGE_ARMOR_API_TYPE_1 ()
	{
		// Armor version: type 1 sends player_armor_id 4 with character_id 2, and the type 0
		// variant drops character_id.
		JsonData jsonData = new JsonData ();
		jsonData ["player_armor_id"] = 4;
		jsonData ["character_id"] = 2;
		jsonData ["character_type"] = 1;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_ARMOR, postJsonStr, HttpResponse));

	}

	void TestPOSTCHANGE_ARMOR_API_TYPE_0 ()
	{
		JsonData jsonData = new JsonData ();
		jsonData ["player_armor_id"] = 4;
		jsonData ["character_type"] = 0;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_ARMOR, postJsonStr, HttpResponse));

	}

	// Accessory
	void TestPOSTUNIT_CHANGE_ACCESSORY_TYPE_1 ()
	{
		// Accessory version of the same split: character_id 2 is sent only with type 1.
		JsonData jsonData = new JsonData ();
		jsonData ["player_accessory_id"] = 4;
		jsonData ["character_id"] = 2;
		jsonData ["character_type"] = 1;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_ACCESSORY, postJsonStr, HttpResponse));

	}

	void TestPOSTUNIT_CHANGE_ACCESSORY_TYPE_0 ()
	{
		JsonData jsonData = new JsonData ();
		jsonData ["player_accessory_id"] = 4;
		jsonData ["character_type"] = 0;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_CHANGE_ACCESSORY, postJsonStr, HttpResponse));

	}

	/// <summary>
	/// Request body for a unit upgrade. JsonMapper writes public fields by name, so these field
	/// names are the JSON keys the server receives, and renaming one changes the request.
	/// </summary>
	public class UnitUpgradePara
	{
		public int character_type;
		public int[] player_npc_character_list;
		public int character_id;
	}

	/// <summary>
	/// character_type 0 is paired with the hero reply type and HttpUUnitUpgradeHeroResponse, while
	/// the type 1 variant below uses the NPC reply type and handler. This one serializes to
	/// something like {"character_type":0,"player_npc_character_list":[201],"character_id":188}.
	/// </summary>
	void TestPOSTUNIT_UPGRADE_TYPE_0 ()
	{
		UnitUpgradePara unitUpgradePara = new UnitUpgradePara ();
		unitUpgradePara.character_type = 0;
		int[] playerNpcCharacterList = new int[]{ 201 };
		unitUpgradePara.player_npc_character_list = playerNpcCharacterList;
		unitUpgradePara.character_id = 188;

		string postJsonStr = LitJson.JsonMapper.ToJson (unitUpgradePara);
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<UnitUpgradeHeroResponse> (APIs.SERVER_HOST + APIs.UNIT_UPGRADE, postJsonStr, HttpUUnitUpgradeHeroResponse));

	}

	void TestPOSTUNIT_UPGRADE_TYPE_1 ()
	{
		UnitUpgradePara unitUpgradePara = new UnitUpgradePara ();
		unitUpgradePara.character_type = 1;
		int[] playerNpcCharacterList = new int[]{ 202 };
		unitUpgradePara.player_npc_character_list = playerNpcCharacterList;
		unitUpgradePara.character_id = 203;

		string postJsonStr = LitJson.JsonMapper.ToJson (unitUpgradePara);
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<UnitUpgradeNpcResponse> (APIs.SERVER_HOST + APIs.UNIT_UPGRADE, postJsonStr, HttpUnitUpgradeNpcResponse));

	}

	void TestPOSTUNIT_BREAK_TYPE_1 ()
	{

		// Break requests: type 1 sends character_id 2, and type 0 sends only character_type.
		JsonData jsonData = new JsonData ();
		jsonData ["character_id"] = 2;
		jsonData ["character_type"] = 1;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_BREAK, postJsonStr, HttpResponse));

	}

	void TestPOSTUNIT_BREAK_TYPE_0 ()
	{
		JsonData jsonData = new JsonData ();
		jsonData ["character_type"] = 0;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_BREAK, postJsonStr, HttpResponse));
	}

	/// <summary>
	/// Nested body for the party request. PartyTeamPara holds parties, each Party holds its detail
	/// list, and JsonMapper turns the nesting into arrays of objects keyed by these field names.
	/// </summary>
	public class PartyDetail
	{
		public int position;
		public int character_type;
		public int character_id;

	}
	public class Party
	{
		public int party_index;
		public List<PartyDetail> party_detail_list;
	}
	public class PartyTeamPara
	{
		public List<Party> parties;
	}

	/// <summary>
	/// Builds two parties, index 1 and index 3, each with characters 12345, 12346 and 12347 at
	/// positions 1 to 3. Each party gets its own list and detail objects, so changing one party's
	/// entries leaves the other untouched. The body looks like
	/// {"parties":[{"party_index":1,"party_detail_list":[{"position":1,"character_type":0,"character_id":12345},…]},…]}.
	/// </summary>
	void TestPOSTPARTY_TEAM ()
	{
		List<PartyDetail> partyDetailList1 = new List<PartyDetail> ();
		PartyDetail partyDetail1 = new PartyDetail ();
		partyDetail1.position = 1;
		partyDetail1.character_type = 0;
		partyDetail1.character_id = 12345;
		partyDetailList1.Add (partyDetail1);
		PartyDetail partyDetail2 = new PartyDetail ();
		partyDetail2.position = 2;
		partyDetail2.character_type = 0;
		partyDetail2.character_id = 12346;
		partyDetailList1.Add (partyDetail2);
		PartyDetail partyDetail3 = new PartyDetail ();
		partyDetail3.position = 3;
		partyDetail3.character_type = 0;
		partyDetail3.character_id = 12347;
		partyDetailList1.Add (partyDetail3);

		Party party1 = new Party ();
		party1.party_index = 1;
		party1.party_detail_list = partyDetailList1;

		List<PartyDetail> partyDetailList2 = new List<PartyDetail> ();
		PartyDetail partyDetail4 = new PartyDetail ();
		partyDetail4.position = 1;
		partyDetail4.character_type = 0;
		partyDetail4.character_id = 12345;
		partyDetailList2.Add (partyDetail4);
		PartyDetail partyDetail5 = new PartyDetail ();
		partyDetail5.position = 2;
		partyDetail5.character_type = 0;
		partyDetail5.character_id = 12346;
		partyDetailList2.Add (partyDetail5);
		PartyDetail partyDetail6 = new PartyDetail ();
		partyDetail6.position = 3;
		partyDetail6.character_type = 0;
		partyDetail6.character_id = 12347;
		partyDetailList2.Add (partyDetail6);

		Party party2 = new Party ();
		party2.party_index = 3;
		party2.party_detail_list = partyDetailList2;

		List<Party> partyList = new List<Party> ();
		partyList.Add (party1);
		partyList.Add (party2);

		PartyTeamPara partyTeamPara = new PartyTeamPara ();
		partyTeamPara.parties = partyList;

		string postJsonStr = LitJson.JsonMapper.ToJson (partyTeamPara);

		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.PARTY_TEAM, postJsonStr, HttpResponse));
	}

	/// <summary>
	/// One sell entry; JsonMapper writes both ids under these field names.
	/// </summary>
	public class NpcCharacter
	{
		public int m_npc_character_id;
		public int npc_character_id;
	}
	public class UnitSellPara
	{
		public List<NpcCharacter> npc_character_list;
	}

	/// <summary>
	/// Sells two entries that share m_npc_character_id 1 but differ in npc_character_id (10 and 9).
	/// </summary>
	void TestPOSTUNIT_SELL ()
	{
		List<NpcCharacter> npcCharacterList = new List<NpcCharacter> ();
		NpcCharacter npc_character1 = new NpcCharacter ();
		npc_character1.m_npc_character_id = 1;
		npc_character1.npc_character_id = 10;
		npcCharacterList.Add (npc_character1);
		NpcCharacter npc_character2 = new NpcCharacter ();
		npc_character2.m_npc_character_id = 1;
		npc_character2.npc_character_id = 9;
		npcCharacterList.Add (npc_character2);

		UnitSellPara unitSellPara = new UnitSellPara ();
		unitSellPara.npc_character_list = npcCharacterList;



		string postJsonStr = LitJson.JsonMapper.ToJson (unitSellPara);
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_SELL, postJsonStr, HttpResponse));


	}

	void TestPOSTUNIT_FAVORITE ()
	{
		// is_favorite goes out as a JSON boolean, giving
		// {"npc_character_id":1,"is_favorite":true}.
		JsonData jsonData = new JsonData ();
		jsonData ["npc_character_id"] = 1;
		jsonData ["is_favorite"] = true;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.UNIT_FAVORITE, postJsonStr, HttpResponse));


	}

	void TestPOSTEQUIPMENT_GENERATE ()
	{
		// The reply is typed ArmorGenerateResponse and handled by HttpArmorGenerateResponse, which
		// logs only on failure.
		JsonData jsonData = new JsonData ();
		jsonData ["equipment_type"] = 2;
		jsonData ["m_equipment_receipt_id"] = 2;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<ArmorGenerateResponse> (APIs.SERVER_HOST + APIs.EQUIPMENT_GENERATE, postJsonStr, HttpArmorGenerateResponse));

	}

	void TestPOSTEQUIPMENT_EVOLVE ()
	{
		JsonData jsonData = new JsonData ();
		jsonData ["equipment_type"] = 1;
		jsonData ["base_equipment_id"] = 29;
		jsonData ["m_equipment_evolve_id"] = 1;

		string postJsonStr = jsonData.ToJson ();
		Debug.Log (postJsonStr);

		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.EQUIPMENT_EVOLVE, postJsonStr, HttpResponse));

	}

	/// <summary>
	/// player_equipment_id is an array, so several items go in one request; with {28, 29} the body
	/// looks like {"equipment_type":1,"player_equipment_id":[28,29]}.
	/// </summary>
	public class EquipmentSellPara
	{
		public int equipment_type;
		public int[] player_equipment_id;
	}

	void TestPOSTEQUIPMENT_SELL ()
	{
		EquipmentSellPara equipmentSellPara = new EquipmentSellPara ();
		equipmentSellPara.equipment_type = 1;
		int[] playerEquipmentIdList = new int[]{ 28, 29 };
		equipmentSellPara.player_equipment_id = playerEquipmentIdList;

		string postJsonStr = LitJson.JsonMapper.ToJson (equipmentSellPara);
		Debug.Log (postJsonStr);
		StartCoroutine (APIs.Post<Response> (APIs.SERVER_HOST + APIs.EQUIPMENT_SELL, postJsonStr, HttpResponse));

	}
	// HTTP Response

	void HttpResponse (object obj, string status)
	{
		// Shared callback for requests typed as plain Response: success is silent, and any other
		// status logs obj read as an error string.
		if (status.Equals (APIs.OK)) {
		} else {
			// ERROR
			Debug.Log (obj as string);
		}
	}

	/// <summary>
	/// Hero upgrade reply. With OK and a null code it logs the returned character's exp and
	/// m_hero_grow_pattern_id; a non-null code logs code and reason.
	/// </summary>
	void HttpUUnitUpgradeHeroResponse (object obj, string status)
	{
		if (status.Equals (APIs.OK)) {
			Response response = obj as Response;
			if (response.code == null) {
				UnitUpgradeHeroResponse unitUpgradeResponse = obj as UnitUpgradeHeroResponse;
				Debug.Log ("unitUpgradeResponse.character.exp: " + (unitUpgradeResponse).character.exp);
				Debug.Log ("unitUpgradeResponse.character.m_hero_grow_pattern_id: " + (unitUpgradeResponse).character.m_hero_grow_pattern_id);
			} else {
				Debug.Log ("response.code: " + response.code);
				Debug.Log ("response.reason: " + response.reason);
			}
		} else {
			// ERROR
			Debug.Log (obj as string);
		}
	}

	/// <summary>
	/// NPC counterpart: the returned character is logged with character_intimacy_point instead of a
	/// grow pattern id.
	/// </summary>
	void HttpUnitUpgradeNpcResponse (object obj, string status)
	{
		if (status.Equals (APIs.OK)) {
			Response response = obj as Response;
			if (response.code == null) {
				UnitUpgradeNpcResponse unitUpgradeResponse = obj as UnitUpgradeNpcResponse;
				Debug.Log ("unitUpgradeResponse.character.exp: " + (unitUpgradeResponse).character.exp);
				Debug.Log ("unitUpgradeResponse.character.character_intimacy_point: " + (unitUpgradeResponse).character.character_intimacy_point);

			} else {
				Debug.Log ("response.code: " + response.code);
				Debug.Log ("response.reason: " + response.reason);
			}
		} else {
			// ERROR
			Debug.Log (obj as string);
		}
	}

	void HttpArmorGenerateResponse (object obj, string status)
	{
		if (status.Equals (APIs.OK)) {
		} else {
			// ERROR
			Debug.Log (obj as string);
		}
	}

	void HttpStringResponse (object obj, string status)
	{
		// A non-string obj yields null from the as-cast, and that null is what gets logged.
		Debug.Log (obj as string);
	}

	/*unity coroutine*/
	#region

	void Update ()
	{

	}


	/// <summary>
	/// A plain WWW GET run as a coroutine, without going through APIs; the response text is only
	/// logged.
	/// </summary>
	IEnumerator getHttpJsonDataByGetWWW ()
	{
		string result = null;
		string url = "http://api-server.example:8080/api/userRegisterProvisional?nickname=testuser";

		WWW w = new WWW (url);
		// Yields once per frame until the request finishes, so the main thread keeps running while
		// it waits.
		while (!w.isDone) {
			yield return new WaitForEndOfFrame ();
		}
		// A non-empty error marks failure; the body text is still logged because a failed reply
		// may carry one.
		if (!string.IsNullOrEmpty (w.error)) {
			Debug.LogError (w.error);
			Debug.Log (w.text);
		} else {
			Debug.Log ("success");
			result = w.text;
			Debug.Log (result);
		}
	}
	#endregion





	/*api client test*/

	/*get http withwww*/
	void getHttpDataByHttpClient_api_string ()
	{        
		UnityHttpClient httpClient = null;
		// The client comes from UnityCommunicationManager and is cast with as to UnityHttpClient.
		// The lambda's explicit string parameter selects the BeginGetHttpContent overload that
		// delivers the body as text.
		httpClient = UnityCommunicationManager.CreateInstance ().GetHttpClient () as UnityHttpClient;
		Debug.Log ("API");
		httpClient.BeginGetHttpContent (APIs.SERVER_HOST + APIs.PLAYER_SIGNIN, (string res) => {
			print (res);
			Debug.Log ("res:" + res);
		});
	}

	/*get http img withwww*/
	void getHttpDataByHttpClient_img_byte ()
	{
		UnityHttpClient httpClient = null;
		httpClient = UnityCommunicationManager.CreateInstance ().GetHttpClient () as UnityHttpClient;
		// Here the byte[] lambda picks the overload that delivers raw bytes, which are written
		// unchanged to a file under FileManage.PathFormat.
		httpClient.BeginGetHttpContent ("http://stg-www.asset-host.example/res/users/faces/no_image_user_icon.png", (byte[] res) => {
			string path = FileManage.PathFormat("no_image_user_icon.png");
			FileManage.WriteAllBytes(path, res);
		});
	}

	/*get http txt withwww*/
	void getHttpDataByHttpClient_txt_byte ()
	{
		UnityHttpClient httpClient = null;
		httpClient = UnityCommunicationManager.CreateInstance ().GetHttpClient () as UnityHttpClient;
		// Same byte overload, but the reply is saved as user.txt without decoding.
		httpClient.BeginGetHttpContent ("http://api-server.example:8080/api/userRegisterProvisional?nickname=testuser", (byte[] res) => {
			string path = FileManage.PathFormat("user.txt");
			FileManage.WriteAllBytes(path, res);
		});


	}

}
