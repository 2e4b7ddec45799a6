/*
 * Converts the player character list from the global battle response into one BattlePropertyObject
 * per character, in the same order. LoadData stores the response list in a field, and
 * CreateBattlePropertyObject then reads it by index, so LoadData must run first. Most fields copy
 * over one to one. HP sets both the current and total values, and the friend type is derived from
 * the hero and friend flags.
 */
using System.Collections.Generic;
using Game.Api.Model.BattleResponse;
using Game.Scene.Battle;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Battle;

public class BattleCharacterDataLoader {

	/// <summary>
	/// Set by LoadData and read by CreateBattlePropertyObject. It refers to the response's own list
	/// object, not a copy.
	/// </summary>
	private List<BattlePlayerCharacter> battlePlayerCharacterList;

	public BattlePropertyObject[] LoadData() {
		//取得データーの保存
		battlePlayerCharacterList = Game.GlobalData.BattleData.battleResponsData.player.characters;
				
		// An empty character list yields an empty array.
		int battlePlayerCharacterListSize = battlePlayerCharacterList.Count;
		BattlePropertyObject[] returnObjects = new BattlePropertyObject[battlePlayerCharacterListSize];
		//設定データーからビジネスへの変換
		for(int id = 0; id < battlePlayerCharacterListSize; id++) {
			// The array index matches the response index, so returnObjects[i] describes
			// characters[i].
			returnObjects[id] = CreateBattlePropertyObject(id);
		}
		return returnObjects;
	}
	private BattlePropertyObject CreateBattlePropertyObject(int id) {
		BattlePropertyObject battlePropertyObject = new BattlePropertyObject();

		// 取得レスポンスデータ アップデートするとき使います
		BattlePlayerCharacter battlePlayerCharacter = battlePlayerCharacterList[id];

		battlePropertyObject._str = battlePlayerCharacter._str;
		battlePropertyObject._vit = battlePlayerCharacter._vit;
		battlePropertyObject._int = battlePlayerCharacter._int;
		battlePropertyObject._men = battlePlayerCharacter._men;
		battlePropertyObject._lv = battlePlayerCharacter.lv;
		battlePropertyObject.leaderSkillID = battlePlayerCharacter.m_leader_skill_id;
		battlePropertyObject.characterMaxLevel = battlePlayerCharacter.character_max_level;
		battlePropertyObject.attached_effect = battlePlayerCharacter.attached_effect;
		battlePropertyObject.characterCost = battlePlayerCharacter.character_cost;
		// These two fields index the list again instead of using the local, but both reach the
		// same element.
		battlePropertyObject.weaponCategoryID = battlePlayerCharacterList[id].m_weapon_category_id;
		battlePropertyObject.weapon_category_lv = battlePlayerCharacterList[id].weapon_category_level;

		battlePropertyObject.battleAccessory = battlePlayerCharacter.accessory;
		battlePropertyObject.battleArmor = battlePlayerCharacter.armor;
		battlePropertyObject.criticalHitIncidenceRate = battlePlayerCharacter.critical_hit_incidence_rate;
		battlePropertyObject.damageDown = battlePlayerCharacter.damageDown;
		battlePropertyObject.damageUp = battlePlayerCharacter.damageUp;
		// The chained assignment starts each character at full health, so an hp of 1200 gives 1200
		// current and 1200 total.
		battlePropertyObject.currentOfHp = battlePropertyObject.totalOfHp = battlePlayerCharacter.hp;
		battlePropertyObject.id = battlePlayerCharacter.id;
		battlePropertyObject.elementalID = battlePlayerCharacter.m_elemental_id;
		battlePropertyObject.name = battlePlayerCharacter.name;
		battlePropertyObject.head_name = battlePlayerCharacter.head_name;
		battlePropertyObject.partyPosition = battlePlayerCharacter.party_position;
		battlePropertyObject.battleSwordSkill = battlePlayerCharacter.sword_skill;
		battlePropertyObject.swordDamageUp = battlePlayerCharacter.swordDamageUp;
		
		// The list is stored as given. AddSubStateMedicine treats a null value here as having no
		// unit skill.
		battlePropertyObject.playerBattleUnitSkillList = battlePlayerCharacter.unit_skill;
		battlePropertyObject.battleWeapon = battlePlayerCharacter.weapon;

		battlePropertyObject.battleRarity = battlePlayerCharacter.rarity;
		battlePropertyObject.sex = battlePlayerCharacter.sex;

		battlePropertyObject.awakedNum = battlePlayerCharacter.awaked_num;
		battlePropertyObject.rarityNum = battlePlayerCharacter.rarity_num;
		battlePropertyObject.base_rarity = battlePlayerCharacter.base_rarity;
		battlePropertyObject.character_type_id = battlePlayerCharacter.character_type_id; ;
		battlePropertyObject.max_rarity = battlePlayerCharacter.max_rarity;
		battlePropertyObject.unlimited_num = battlePlayerCharacter.unlimited_num;
		battlePropertyObject.unlimited_plus_hp = battlePlayerCharacter.unlimited_plus_hp;
		battlePropertyObject.unlimited_plus_int = battlePlayerCharacter.unlimited_plus_int;
		battlePropertyObject.unlimited_plus_men = battlePlayerCharacter.unlimited_plus_men;
		battlePropertyObject.unlimited_plus_str = battlePlayerCharacter.unlimited_plus_str;
		battlePropertyObject.unlimited_plus_vit = battlePlayerCharacter.unlimited_plus_vit;

		// Friend needs both flags, and is_hero alone gives Hero. Anything without is_hero becomes
		// NPC, including is_friend set on its own.
		if (battlePlayerCharacter.is_hero && battlePlayerCharacter.is_friend) {
			battlePropertyObject.friendType = FriendType.Friend;
		} else if (battlePlayerCharacter.is_hero) {
			battlePropertyObject.friendType = FriendType.Hero;
		} else {
			battlePropertyObject.friendType = FriendType.NPC;
		}

		battlePropertyObject.masterID = battlePlayerCharacterList[id].master_id;
		battlePropertyObject.swordSkillPowerRate = battlePlayerCharacterList[id].sword_skill_power_rate;

		battlePropertyObject.m_avatar_type_id = battlePlayerCharacterList[id].avatar_type;

		return battlePropertyObject;
	}
}
