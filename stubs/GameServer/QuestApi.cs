// Stand-in for the game's server: quests (/api/quest): start builds the battle from the master quest, monsters and the party; end records the clear and grants the drops.
using System;
using System.Collections.Generic;
using Game.Api.Model;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Param;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using LitJson;

namespace GameServer
{
	/// <summary>
	/// One battle of a quest as the server holds it: its monsters (m_monster ids), whether it is a
	/// boss battle, and the reinforcements that come when no more than the remaining number of
	/// monsters stand, reinforce_last_count times.
	/// </summary>
	public class QuestBattleLayout
	{
		public int m_quest_id;
		public int battle_order;
		public List<int> monsters;
		public int boss_battle_type;
		public List<int> reinforce_monsters;
		public int reinforce_execute_remaining_monster_number;
		public int reinforce_last_count;
	}

	public static class QuestApi
	{
		// quest_drop_item_type of the drops: 12 money, 9 a unit, 1 a material, 2 an ingredient.
		const int DropMoney = 12;
		const int DropUnit = 9;
		const int DropMaterial = 1;
		const int DropIngredient = 2;

		/// <summary>
		/// The battle under way: its quest, key and the drops its monsters carry, by drop id.
		/// </summary>
		class Running
		{
			public int questId;
			public string uniqueKey;
			public int partyIndex;
			public int stamina;
			public Dictionary<int, BattleQuestBattleMonsterDrop> drops = new Dictionary<int, BattleQuestBattleMonsterDrop>();
			// The m_monster id of each monster of the battles, by its id in the battle.
			public Dictionary<int, int> monsters = new Dictionary<int, int>();
		}

		static Running running;

		static PlayerSignInResponse P
		{
			get { return State.player; }
		}

		public static void Register()
		{
			Dictionary<string, Program.Handler> r = Program.routes;
			r["/api/quest/start"] = Start;
			r["/api/quest/receive"] = Receive;
			r["/api/quest/revival_check"] = RevivalCheck;
			r["/api/quest/revival"] = Revival;
			r["/api/quest/retire"] = Retire;
			r["/api/quest/end"] = End;
		}

		static Running Current(Req req)
		{
			if (running == null || running.uniqueKey != req.Str("unique_key"))
			{
				throw new ApiError("QUE010", "No such battle is under way.");
			}
			return running;
		}

		/// <summary>
		/// Starting needs the quest's stamina; the quest is open when it has no previous quest or
		/// that one is cleared.
		/// </summary>
		static object Start(Req req)
		{
			int questId = req.Int("m_quest_id");
			Dictionary<string, string> quest = Master.Row("m_quest", questId);
			if (quest == null)
			{
				throw new ApiError("QUE001", "No such quest.");
			}
			int previous = Master.Int(quest, "previous_quest_id");
			if (previous != 0 && !Cleared(previous))
			{
				throw new ApiError("QUE004", "This quest is not open yet.");
			}
			int stamina = Master.Int(quest, "required_stamina");
			if (P.player.hp < stamina)
			{
				throw new ApiError("QUE005", "Not enough stamina.");
			}
			running = new Running();
			running.questId = questId;
			running.stamina = stamina;
			running.uniqueKey = Guid.NewGuid().ToString("N");
			running.partyIndex = req.Int("serial_number");

			BattleResponse res = new BattleResponse();
			res.unique_key = running.uniqueKey;
			res.param = State.battleParam ?? new BattleParam();
			res.param.m_ap_recovery_continue_shop = P.constant_data.m_ap_recovery_continue_shop;
			res.battle = new BattleBattle();
			res.battle.quest = Quest(questId, quest);
			res.is_hunter_quest = EventApi.Hunts(questId).Count > 0;
			foreach (BattleQuestBattle battle in res.battle.quest.quest_battles)
			{
				battle.battle_monsters.ForEach(m => running.monsters[m.id] = m.master_id);
				battle.reinforce_monsters.ForEach(m => running.monsters[m.id] = m.master_id);
			}
			res.player = new Game.Api.Model.BattleResponse.Player.BattlePlayer();
			res.player.player = new BattlePlayerInfo();
			res.player.player.id = P.player.id;
			// The stamina the battle will take once its scene reports it (quest/receive).
			res.player.player.hp = P.player.hp - stamina;
			res.player.player.coin = P.player.coin;
			res.player.player.money = P.player.money;
			res.player.player.hp_info = new BattleHpInfo();
			res.player.player.hp_info.hp = res.player.player.hp;
			res.player.player.hp_info.max_hp = P.player._max_hp;
			res.player.player.hp_info.current_time = State.Now();
			res.player.player.hp_info.need_recover_seconds = P.player.hp_info.need_recover_seconds;
			res.player.player.hp_info.next_recover_hp_time = P.player.hp_info.next_recover_hp_time;
			res.player.item = new List<BattleItem>();
			foreach (PlayerBattleItem owned in P.player_battle_item)
			{
				BattleItem item = new BattleItem();
				item.id = owned.id;
				item.m_item_id = owned.m_item_id;
				item.item_type = owned.item_type;
				item.count = owned.amount;
				item.position = owned.position;
				Dictionary<string, string> m = Master.Row(owned.item_type == 2 ? "m_dish" : "m_item_effect", owned.m_item_id);
				item.name = Master.Str(m, "name");
				item.description = Master.Str(m, "description");
				item.image_resource_name = Master.Str(m, "image_resource_name");
				item.effect = ItemEffect(owned.item_type == 2 ? DishEffect(owned.m_item_id) : owned.m_item_id);
				res.player.item.Add(item);
			}
			res.player.characters = Party(running.partyIndex);
			JsonData guest = req.Has("battle_info") ? req.body["battle_info"] : null;
			if (guest != null && guest.IsObject)
			{
				BattlePlayerCharacter friend = JsonMapper.ToObject<BattlePlayerCharacter>(guest.ToJson());
				friend.is_friend = true;
				// The guest stands in the party's last slot, apart from the player's own members.
				friend.party_position = 5;
				SwordSkillOf(friend.sword_skill);
				res.player.characters.Add(friend);
			}
			return res;
		}

		/// <summary>
		/// The battle scene has started the quest under way: its stamina is paid.
		/// </summary>
		static object Receive(Req req)
		{
			if (running == null || running.questId != req.Int("m_quest_id"))
			{
				throw new ApiError("QUE010", "No such battle is under way.");
			}
			P.player.hp -= running.stamina;
			running.stamina = 0;
			return new Response();
		}

		public static bool Cleared(int questId)
		{
			int group = Master.Int("m_quest", questId, "m_quest_group_id");
			PlayerCurrentClearedQuestGroup cleared = P.player_quest_clear.current_cleared_quest_groups.Find(g => g.m_quest_group_id == group);
			int last = cleared == null ? 0 : Master.Int("m_quest", cleared.last_m_quest_id, "quest_order");
			int order = Master.Int("m_quest", questId, "quest_order");
			return cleared != null && (last > order || (last == order && cleared.last_quest_is_clear));
		}

		/// <summary>
		/// battle_num battles; the n-th meets the monsters of its layout, or else n monsters, the next
		/// ones of m_monster in turn, and the last monster carries the quest's drops
		/// (m_drop_locate_material, m_drop_locate_ingredient).
		/// </summary>
		static BattleQuest Quest(int questId, Dictionary<string, string> m)
		{
			BattleQuest quest = new BattleQuest();
			quest.ID = questId;
			quest.name = Master.Str(m, "name");
			quest.description = Master.Str(m, "description");
			quest.required_stamina = Master.Int(m, "required_stamina");
			quest.gained_player_exp = Master.Int(m, "gained_player_exp");
			quest.gained_money = Master.Int(m, "gained_money");
			quest.m_start_story_id = Master.Int(m, "m_start_story_id");
			quest.m_end_story_id = Master.Int(m, "m_end_story_id");
			quest.m_quest_battle_background_id = Master.Int(m, "m_quest_battle_background_id");
			quest.quest_clear_rewards = new List<BattleQuestClearReward>();
			quest.quest_battles = new List<BattleQuestBattle>();
			List<int> monsters = new List<int>(Master.Table("m_monster").Keys);
			monsters.Sort();
			int battles = Math.Max(1, Master.Int(m, "battle_num", 1));
			int next = 0;
			for (int i = 0; i < battles && monsters.Count > 0; i++)
			{
				BattleQuestBattle battle = new BattleQuestBattle();
				battle.battle_order = i + 1;
				battle.m_quest_battle_background = new BattleQuestBattleBackground();
				battle.m_quest_battle_background.name = string.Empty;
				battle.m_quest_battle_background.info = string.Empty;
				battle.battle_monsters = new List<BattleMonster>();
				battle.reinforce_monsters = new List<BattleMonster>();
				QuestBattleLayout layout = State.questBattles.Find(l => l.m_quest_id == questId && l.battle_order == i + 1);
				if (layout != null)
				{
					layout.monsters.ForEach(id => battle.battle_monsters.Add(Monster(id)));
					(layout.reinforce_monsters ?? new List<int>()).ForEach(id => battle.reinforce_monsters.Add(Monster(id)));
					battle.boss_battle_type = layout.boss_battle_type;
					battle.reinforce_execute_remaining_monster_number = layout.reinforce_execute_remaining_monster_number;
					battle.reinforce_last_count = layout.reinforce_last_count;
				}
				for (int n = 0; layout == null && n <= i; n++)
				{
					battle.battle_monsters.Add(Monster(monsters[next++ % monsters.Count]));
				}
				if (i == battles - 1)
				{
					BattleMonster monster = battle.battle_monsters[battle.battle_monsters.Count - 1];
					Drops(monster, questId, "m_drop_locate_material", "m_material_id", "m_material", DropMaterial);
					Drops(monster, questId, "m_drop_locate_ingredient", "m_ingredient_id", "m_ingredient", DropIngredient);
				}
				quest.quest_battles.Add(battle);
			}
			return quest;
		}

		static BattleMonster Monster(int masterId)
		{
			Dictionary<string, string> m = Master.Row("m_monster", masterId);
			BattleMonster monster = new BattleMonster();
			monster.id = State.NewId();
			monster.master_id = masterId;
			monster.name = Master.Str(m, "name");
			monster.m_elemental_id = Master.Int(m, "m_elemental_id");
			monster.hp = Master.Int(m, "hp");
			monster._str = Master.Int(m, "str");
			monster._vit = Master.Int(m, "vit");
			monster._int = Master.Int(m, "intl");
			monster._men = Master.Int(m, "men");
			monster.critical_hit_incidence_rate = Rate(m, "critical_hit_incidence_rate");
			monster.unit_skill = new List<BattleUnitSkill>();
			monster.monster_unit_skill = UnitSkill(Master.Int(m, "m_unit_skill_id"));
			monster.unit_skill_perform_rate = Rate(m, "unit_skill_perform_rate");
			monster.unitSkillChanges = new List<BattleMonsterUnitSkillChange>();
			monster.monster_weak_weapon_category = new List<BattleMonsterWeakWeaponCategory>();
			monster.monster_weak_weapon_category_info = new List<MonsterWeakWeaponCategoryInfo>();
			monster.monster_attached_effect_corrections = new List<MonsterAttachedEffectCorrections>();
			monster.quest_battle_monster_drops = new List<BattleQuestBattleMonsterDrop>();
			return monster;
		}

		static void Drops(BattleMonster monster, int questId, string table, string column, string itemTable, int type)
		{
			foreach (Dictionary<string, string> row in Master.Table(table).Values)
			{
				if (Master.Int(row, "m_quest_id") == questId)
				{
					int masterId = Master.Int(row, column);
					BattleQuestBattleMonsterDrop drop = new BattleQuestBattleMonsterDrop();
					drop.m_quest_battle_monster_drop_id = State.NewId();
					drop.quest_drop_item_type = type;
					drop.master_id = masterId;
					drop.amount = 1;
					drop.name = Master.Str(Master.Row(itemTable, masterId), "name");
					drop.image_resource_name = Master.Str(Master.Row(itemTable, masterId), "image_resource_name");
					drop.description = Master.Str(Master.Row(itemTable, masterId), "description");
					monster.quest_battle_monster_drops.Add(drop);
					running.drops[drop.m_quest_battle_monster_drop_id] = drop;
				}
			}
		}

		/// <summary>
		/// The members of the party with that serial number: the hero and units with their stats
		/// and equipment; the hero alone when the party is not found.
		/// </summary>
		static List<BattlePlayerCharacter> Party(int serialNumber)
		{
			List<BattlePlayerCharacter> members = new List<BattlePlayerCharacter>();
			PlayerParty party = P.player_party.Find(p => p.serial_number == serialNumber);
			List<PlayerPartyDetail> details = party != null ? P.player_party_detail.FindAll(d => d.player_party_id == party.id) : new List<PlayerPartyDetail>();
			if (!details.Exists(d => d.type != 2))
			{
				PlayerPartyDetail hero = new PlayerPartyDetail();
				hero.position = P.constant_data.party_leader_character_position;
				details.Add(hero);
			}
			foreach (PlayerPartyDetail detail in details)
			{
				BattlePlayerCharacter c;
				if (detail.type == 2)
				{
					PlayerNpcCharacter unit = P.player_npc_character.Find(u => u.id == detail.character_id);
					if (unit == null)
					{
						continue;
					}
					c = UnitMember(unit, P.player_weapon.Find(x => x.id == unit.player_weapon_id), P.player_armor.Find(x => x.id == unit.player_armor_id), P.player_accessory.Find(x => x.id == unit.player_accessory_id));
				}
				else
				{
					HeroCharacter hero = P.hero_character;
					c = HeroMember(hero, P.player.name, P.player_weapon.Find(x => x.id == hero.player_weapon_id), P.player_armor.Find(x => x.id == hero.player_armor_id), P.player_accessory.Find(x => x.id == hero.player_accessory_id));
				}
				c.party_position = detail.position;
				members.Add(c);
			}
			return members;
		}

		/// <summary>
		/// A unit as the battle sees it, with the equipment it wears.
		/// </summary>
		public static BattlePlayerCharacter UnitMember(PlayerNpcCharacter unit, PlayerWeapon w, PlayeArmor a, PlayerAccessory s)
		{
			Dictionary<string, string> m = Master.Row("m_npc_character", unit.m_npc_character_id);
			BattlePlayerCharacter c = new BattlePlayerCharacter();
			c.id = unit.id;
			c.master_id = unit.m_npc_character_id;
			c.lv = unit._lv;
			c.hp = unit._hp;
			c._str = unit._str;
			c._vit = unit._vit;
			c._int = unit._int;
			c._men = unit._men;
			c.m_elemental_id = Master.Int(m, "m_elemental_id");
			c.m_weapon_category_id = Master.Int(m, "m_weapon_category_id");
			c.name = Master.Str(Master.Row("m_character_kind", Master.Int(m, "m_character_kind_id")), "name");
			c.weapon_category_level = unit._weapon_category_level;
			c._max_weapon_category_level = unit._max_weapon_category_level;
			c.character_max_level = unit._max_lv;
			c.character_cost = unit._cost;
			c.unlimited_num = unit.unlimited_num;
			c.awaked_num = unit.awaked_num;
			c.m_leader_skill_id = unit.m_leader_skill_id;
			c.rarity_num = unit.base_rarity_num;
			c.base_rarity = unit.base_rarity_num;
			Gear(c, w, a, s);
			c.sword_skill.id = unit.m_sword_skill_id != 0 ? unit.m_sword_skill_id : SwordSkill("m_npc_unique_sword_skill_proficiency", "m_npc_character_id", unit.m_npc_character_id, unit._weapon_category_level);
			if (c.sword_skill.id == 0)
			{
				c.sword_skill.id = SwordSkill("m_npc_sword_skill_proficiency", "m_weapon_category_id", c.m_weapon_category_id, unit._weapon_category_level);
			}
			SwordSkillOf(c.sword_skill);
			foreach (int skill in new int[] { unit.m_unit_skill_1_id, unit.m_unit_skill_2_id, unit.m_unit_skill_3_id })
			{
				if (UnitSkill(skill) != null)
				{
					c.unit_skill.Add(UnitSkill(skill));
				}
			}
			return c;
		}

		/// <summary>
		/// A player's hero as the battle sees it, with the equipment it wears.
		/// </summary>
		public static BattlePlayerCharacter HeroMember(HeroCharacter hero, string name, PlayerWeapon w, PlayeArmor a, PlayerAccessory s)
		{
			BattleHeroCharacter h = new BattleHeroCharacter();
			h.is_hero = true;
			h.id = 0;
			h.name = name;
			h.lv = hero._lv;
			h.hp = hero._hp;
			h._str = hero._str;
			h._vit = hero._vit;
			h._int = hero._int;
			h._men = hero._men;
			h.sex = hero.sex;
			h.avatar_type = hero.m_avatar_type_id;
			h.m_elemental_id = hero.m_elemental_id;
			h.m_weapon_category_id = hero.m_weapon_category_id;
			h.weapon_category_id = hero.m_weapon_category_id;
			h.weapon_category_level = hero._weapon_category_level;
			h._max_weapon_category_level = hero._max_weapon_category_level;
			h.character_max_level = hero._max_lv;
			h.character_cost = hero._cost;
			Gear(h, w, a, s);
			h.sword_skill.id = hero.m_sword_skill_id != 0 ? hero.m_sword_skill_id : SwordSkill("m_hero_sword_skill_proficiency", "m_weapon_category_id", hero.m_weapon_category_id, hero._weapon_category_level);
			SwordSkillOf(h.sword_skill);
			return h;
		}

		/// <summary>
		/// The sword skill of the highest weapon category level reached among the proficiency rows
		/// of that character or category; 0 when there is none.
		/// </summary>
		static int SwordSkill(string table, string column, int id, int level)
		{
			int skill = 0;
			int best = 0;
			foreach (Dictionary<string, string> row in Master.Table(table).Values)
			{
				int rowLevel = Master.Int(row, "weapon_category_level");
				if (Master.Int(row, column) == id && rowLevel <= Math.Max(level, 1) && rowLevel > best)
				{
					best = rowLevel;
					skill = Master.Int(row, "m_sword_skill_id");
				}
			}
			return skill;
		}

		// A rate column of the row; 0 when blank.
		static double Rate(Dictionary<string, string> m, string column)
		{
			double rate;
			double.TryParse(Master.Str(m, column), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rate);
			return rate;
		}

		/// <summary>
		/// The m_item_effect row of a dish (m_dish_effect_group); 0 when it has none.
		/// </summary>
		static int DishEffect(int dishId)
		{
			foreach (Dictionary<string, string> row in Master.Table("m_dish_effect_group").Values)
			{
				if (Master.Int(row, "m_dish_id") == dishId)
				{
					return Master.Int(row, "m_item_effect_id");
				}
			}
			return 0;
		}

		/// <summary>
		/// What an item does in battle, as its m_item_effect row gives it.
		/// </summary>
		static Game.Api.Model.BattleResponse.Player.BattleEffect ItemEffect(int id)
		{
			Dictionary<string, string> m = Master.Row("m_item_effect", id);
			Game.Api.Model.BattleResponse.Player.BattleEffect effect = new Game.Api.Model.BattleResponse.Player.BattleEffect();
			effect.effect_range = Master.Int(m, "effect_range");
			effect.elemental_limit = Master.Int(m, "elemental_limit");
			effect.heal_rate = Rate(m, "heal_rate");
			effect.m_attached_effect_category_id = Master.Int(m, "m_attached_effect_cure_target_id");
			effect.m_attached_effect_detail_id = Master.Int(m, "m_attached_effect_detail_id");
			effect.is_revive = Master.Int(m, "is_revive") == 1;
			effect.revived_hp_rate = Rate(m, "revived_hp_rate");
			effect.revived_sword_skill_point_rate = Rate(m, "revived_sword_skill_point_rate");
			effect.revived_unit_skill_point_rate = Rate(m, "revived_unit_skill_point_rate");
			return effect;
		}

		/// <summary>
		/// The sword skill of that id as m_sword_skill gives it: its name, power and resources.
		/// </summary>
		static void SwordSkillOf(BattleSwordSkill skill)
		{
			Dictionary<string, string> m = skill == null ? null : Master.Row("m_sword_skill", skill.id);
			if (m == null)
			{
				return;
			}
			skill.name = Master.Str(m, "name");
			skill.power = Master.Int(m, "power");
			skill.motion_resource_name = Master.Str(m, "motion_resource_name");
			skill.effect_resource_name = Master.Str(m, "effect_resource_name");
			skill.animation_resoure_name = Master.Str(m, "animation_resoure_name");
			skill.background_effect_resource_name = Master.Str(m, "background_resource_name");
		}

		/// <summary>
		/// A unit skill of m_unit_skill at level 1 as the battle reads it; null for an unknown id.
		/// </summary>
		static BattleUnitSkill UnitSkill(int id)
		{
			Dictionary<string, string> m = Master.Row("m_unit_skill", id);
			if (m == null)
			{
				return null;
			}
			BattleUnitSkill skill = new BattleUnitSkill();
			skill.ID = id;
			skill.unit_skill_level = 1;
			skill.name = Master.Str(m, "name");
			skill.description = Master.Str(m, "description");
			skill.image_resource_name = Master.Str(m, "image_resource_name");
			skill.power = Master.Int(m, "power");
			skill.hit_num = Master.Int(m, "hit_num");
			skill.unit_skill_type = Master.Int(m, "unit_skill_type");
			skill.effect_range = Master.Int(m, "effect_range");
			skill.heal_rate = Rate(m, "heal_rate");
			skill.m_attached_effect_category_id = new List<int>();
			foreach (string category in Master.Str(m, "m_attached_effect_category_id_List").Split('|'))
			{
				int value;
				if (int.TryParse(category, out value))
				{
					skill.m_attached_effect_category_id.Add(value);
				}
			}
			skill.m_attached_effect_detail_id = Master.Int(m, "m_attached_effect_detail_id");
			skill.m_attached_effect_detail_ids = new List<int>();
			skill.whole_effect_resource_name = Master.Str(m, "whole_effect_resource_name");
			skill.single_effect_resource_name = Master.Str(m, "single_effect_resource_name");
			return skill;
		}

		static void Gear(BattlePlayerCharacter c, PlayerWeapon w, PlayeArmor a, PlayerAccessory s)
		{
			c.unit_skill = new List<BattleUnitSkill>();
			c.rarity = new BattleRarity();
			c.attached_effect = new List<BattleMAttachedEffectDetail>();
			c.sword_skill = new BattleSwordSkill();
			c.sword_skill.m_attatched_effect_detail_id = new List<int>();
			if (w != null)
			{
				c.weapon = new BattleWeapon();
				c.weapon.id = w.m_weapon_id;
				c.weapon.lv = w.level;
				c.weapon._str = w._str;
				c.weapon._vit = w._vit;
				c.weapon._int = w._int;
				c.weapon._men = w._men;
				int group = Master.Int("m_weapon", w.m_weapon_id, "m_weapon_generate_group_id");
				c.weapon.weapon_generate_group_id = group;
				c.weapon.weapon_category_id = Master.Int("m_weapon_generate_group", group, "m_weapon_category_id");
				c.weapon.name = Master.Str(Master.Row("m_weapon_generate_group", group), "name");
				c.weapon.bonus = new List<BattleBonus>();
				c.weapon.attachedEffect = w.attached_effect ?? new List<BattleAttachedEffect>();
				c.weapon.m_attatched_effect_detail_id_self = new List<int>();
				c.weapon.m_attatched_effect_detail_id_enemy = new List<int>();
				c.weapon.m_hunter_quest_weapon_sp_attack_monster = new List<MHunterQuestWeaponSpAttackMonster>();
			}
			if (a != null)
			{
				c.armor = new BattleArmor();
				c.armor.id = a.m_armor_id;
				c.armor.lv = a.level;
				c.armor._str = a._str;
				c.armor._vit = a._vit;
				c.armor._int = a._int;
				c.armor._men = a._men;
				c.armor.name = Master.Str(Master.Row("m_armor", a.m_armor_id), "name");
				c.armor.m_attatched_effect_detail_id_self = new List<int>();
				c.armor.m_attatched_effect_detail_id_enemy = new List<int>();
			}
			if (s != null)
			{
				c.accessory = new BattleAccessory();
				c.accessory.id = s.m_accessory_id;
				c.accessory._str = s._str;
				c.accessory._vit = s._vit;
				c.accessory._int = s._int;
				c.accessory._men = s._men;
				c.accessory.name = Master.Str(Master.Row("m_accessory", s.m_accessory_id), "name");
				c.accessory.m_attatched_effect_detail_id_self = new List<int>();
				c.accessory.m_attatched_effect_detail_id_enemy = new List<int>();
			}
		}

		static object RevivalCheck(Req req)
		{
			Current(req);
			BELBattleRevivalCheckResponse res = new BELBattleRevivalCheckResponse();
			res.player_coin = P.player.coin;
			return res;
		}

		/// <summary>
		/// Continuing the battle costs the quest_continue_price in coins the player has.
		/// </summary>
		static object Revival(Req req)
		{
			Current(req);
			int price = P.constant_data.m_ap_recovery_continue_shop != null ? P.constant_data.m_ap_recovery_continue_shop.quest_continue_price : 0;
			if (P.player.coin < price)
			{
				throw new ApiError("QUE011", "Not enough coins.");
			}
			P.player.coin -= price;
			BELBattleRevivalLogic.BELBattleRevivalResponse res = new BELBattleRevivalLogic.BELBattleRevivalResponse();
			res.player_coin = P.player.coin;
			return res;
		}

		static void UseItems(List<JsonData> used, string countKey)
		{
			foreach (JsonData entry in used)
			{
				int masterId = Req.IntOf(entry["m_item_id"]);
				int type = Req.IntOf(entry["item_type"]);
				PlayerBattleItem item = P.player_battle_item.Find(i => i.m_item_id == masterId && i.item_type == type);
				if (item != null)
				{
					item.amount -= Req.IntOf(entry[countKey]);
					if (item.amount <= 0)
					{
						P.player_battle_item.Remove(item);
					}
				}
			}
		}

		static object Retire(Req req)
		{
			Current(req);
			UseItems(req.List("used_item_list"), "amount");
			running = null;
			BELBattleRetireResponse res = new BELBattleRetireResponse();
			res.updated_player_signin_response = PlayerApi.SignInData();
			return res;
		}

		/// <summary>
		/// The clear is recorded (quest group and chapter), the quest's experience and money are
		/// given, the drops the battle carried that the client reports are granted, and a stage of
		/// the hunt counts the hunt's monsters felled.
		/// </summary>
		static object End(Req req)
		{
			Running battle = Current(req);
			running = null;
			Dictionary<string, string> quest = Master.Row("m_quest", battle.questId);
			UseItems(req.List("spent_battle_items"), "count");

			BELBattleFinishedResponse res = new BELBattleFinishedResponse();
			res.monster_drop_list = new List<BELBattleFinishDropEntity>();
			foreach (JsonData gained in req.List("gained_monster_drops"))
			{
				BattleQuestBattleMonsterDrop drop;
				if (!battle.drops.TryGetValue(Req.IntOf(gained["m_quest_battle_monster_drop_id"]), out drop))
				{
					continue;
				}
				battle.drops.Remove(drop.m_quest_battle_monster_drop_id);
				string list = drop.quest_drop_item_type == DropMaterial ? "player_material" : drop.quest_drop_item_type == DropIngredient ? "player_ingredient" : drop.quest_drop_item_type == DropUnit ? "player_npc_character" : "money";
				UnitApi.Grant(list, drop.master_id, drop.amount);
				BELBattleFinishDropEntity entity = new BELBattleFinishDropEntity();
				entity.id = drop.m_quest_battle_monster_drop_id;
				entity.master_id = drop.master_id;
				entity.quest_drop_item_type = drop.quest_drop_item_type;
				entity.amount = drop.amount;
				entity.name = drop.name;
				entity.image_resource_name = drop.image_resource_name;
				entity.description = drop.description;
				res.monster_drop_list.Add(entity);
			}

			int playerExp = Master.Int(quest, "gained_player_exp");
			int characterExp = Master.Int(quest, "gained_character_exp");
			P.player.money += Master.Int(quest, "gained_money");
			res.leveled_up_player = new BELBattleFinishedLevelUpPlayer();
			res.leveled_up_player.gained_exp = playerExp;
			res.leveled_up_player.lv_before = P.player._lv;
			res.leveled_up_player.exp_before = P.player._now_lv_exp;
			res.leveled_up_player.to_next_exp_before = P.player._to_next_lv_exp;
			// The rank's experience counts up to the next rank's, which takes the rest on.
			P.player.exp += playerExp;
			P.player._now_lv_exp += playerExp;
			while (P.player._to_next_lv_exp > 0 && P.player._now_lv_exp >= P.player._to_next_lv_exp && P.player._lv < P.player._max_lv)
			{
				P.player._now_lv_exp -= P.player._to_next_lv_exp;
				P.player._lv++;
			}
			res.leveled_up_player.lv_after = P.player._lv;
			res.leveled_up_player.exp_after = P.player._now_lv_exp;
			res.leveled_up_player.to_next_exp_after = P.player._to_next_lv_exp;
			res.leveled_up_npc_characters = new List<BELBattleFinishedLevelUpNpcCharacter>();
			foreach (BattlePlayerCharacter member in Party(battle.partyIndex))
			{
				if (member.is_hero)
				{
					HeroCharacter hero = P.hero_character;
					res.leveled_up_hero_character = new BELBattleFinishedLevelUpHeroCharacter();
					res.leveled_up_hero_character.party_position = member.party_position;
					res.leveled_up_hero_character.lv_before = hero._lv;
					res.leveled_up_hero_character.exp_before = hero.exp;
					UnitApi.GainHeroExp(characterExp);
					res.leveled_up_hero_character.lv_after = hero._lv;
					res.leveled_up_hero_character.exp_after = hero.exp;
					res.leveled_up_hero_character.gained_exp = characterExp;
					continue;
				}
				PlayerNpcCharacter unit = P.player_npc_character.Find(u => u.id == member.id);
				BELBattleFinishedLevelUpNpcCharacter up = new BELBattleFinishedLevelUpNpcCharacter();
				up.npc_character_id = unit.id;
				up.isNpc = true;
				up.characterId = unit.id;
				up.party_position = member.party_position;
				up.lv_before = unit._lv;
				up.exp_before = unit.exp;
				UnitApi.GainUnitExp(unit, characterExp);
				up.lv_after = unit._lv;
				up.exp_after = unit.exp;
				up.gained_exp = characterExp;
				up.max_level = unit._max_lv;
				res.leveled_up_npc_characters.Add(up);
			}

			RecordClear(battle.questId, quest);
			res.quest_info = new BELBattleFinishQuestEntity();
			res.quest_info.ID = battle.questId;
			res.quest_info.name = Master.Str(quest, "name");
			res.quest_info.description = Master.Str(quest, "description");
			res.quest_info.m_quest_group_id = Master.Int(quest, "m_quest_group_id");
			res.quest_info.gained_money = Master.Int(quest, "gained_money");
			res.quest_info.gained_player_exp = playerExp;
			res.quest_info.gained_character_exp = characterExp;
			res.quest_info.required_stamina = Master.Int(quest, "required_stamina");
			res.quest_info.m_start_story_id = Master.Int(quest, "m_start_story_id");
			res.quest_info.m_end_story_id = Master.Int(quest, "m_end_story_id");
			res.quest_info.previous_quest_id = Master.Int(quest, "previous_quest_id");
			res.quest_info.quest_order = Master.Int(quest, "quest_order");
			res.quest_info.battle_num = Master.Int(quest, "battle_num");
			res.clear_reward_list = new List<LoginBonusEntity>();
			res.quest_clear_rewards_info = new List<string>();
			res.hunter_quest_hunt_info = new List<HunterQuestHuntInfo>();
			List<Dictionary<string, string>> hunts = EventApi.Hunts(battle.questId);
			if (hunts.Count > 0)
			{
				// The battle's kills by the monsters' ids, counted by m_monster id.
				Dictionary<int, int> felled = new Dictionary<int, int>();
				foreach (JsonData killed in req.List("kill_monsters"))
				{
					int master, count;
					if (battle.monsters.TryGetValue(Req.IntOf(killed["monster_id"]), out master))
					{
						felled[master] = (felled.TryGetValue(master, out count) ? count : 0) + Req.IntOf(killed["amount"]);
					}
				}
				EventApi.Hunt(res, hunts, felled);
			}
			res.updated_player_info = P.player;
			res.updated_player_signin_response = PlayerApi.SignInData();
			return res;
		}

		/// <summary>
		/// The quest is cleared, and the quest that follows it opens, marked new.
		/// </summary>
		static void RecordClear(int questId, Dictionary<string, string> quest)
		{
			Reach(questId, true);
			foreach (KeyValuePair<int, Dictionary<string, string>> next in Master.Table("m_quest"))
			{
				if (Master.Int(next.Value, "previous_quest_id") == questId)
				{
					Reach(next.Key, false);
				}
			}
			P.play_tutorials.quest_clear = true;
		}

		/// <summary>
		/// The quest becomes its group's last one reached, cleared or new, and its group its
		/// chapter's; a group already past it keeps its record.
		/// </summary>
		static void Reach(int questId, bool cleared)
		{
			PlayerQuestClearObj clear = P.player_quest_clear;
			int groupId = Master.Int("m_quest", questId, "m_quest_group_id");
			int chapterId = Master.Int("m_quest_group", groupId, "m_quest_chapter_id");
			PlayerCurrentClearedQuestGroup group = clear.current_cleared_quest_groups.Find(g => g.m_quest_group_id == groupId);
			if (group == null)
			{
				group = new PlayerCurrentClearedQuestGroup();
				group.m_quest_group_id = groupId;
				clear.current_cleared_quest_groups.Add(group);
			}
			int last = Master.Int("m_quest", group.last_m_quest_id, "quest_order");
			int order = Master.Int("m_quest", questId, "quest_order");
			if (last > order || (last == order && group.last_quest_is_clear && !cleared))
			{
				return;
			}
			group.last_m_quest_id = questId;
			group.last_quest_is_clear = cleared;
			group.last_quest_is_new = !cleared;
			clear.last_m_quest_group_id = groupId;
			if (chapterId != 0)
			{
				PlayerCurrentClearedChapter chapter = clear.current_cleared_chapters.Find(c => c.m_quest_chapter_id == chapterId);
				if (chapter == null)
				{
					chapter = new PlayerCurrentClearedChapter();
					chapter.m_quest_chapter_id = chapterId;
					clear.current_cleared_chapters.Add(chapter);
				}
				chapter.last_quest_group_is_new = !cleared && chapter.last_m_quest_group_id != groupId;
				chapter.last_m_quest_group_id = groupId;
				clear.last_m_chapter_id = chapterId;
			}
		}
	}
}
