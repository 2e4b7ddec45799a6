// Stand-in for the game's server: units, parties, equipment and items (/api/character, /api/party, /api/equipment, /api/material, /api/ingredient, /api/dish, /api/item), priced from the master CSVs.
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Api.Model.BattleResponse.Player;
using Game.BusinessEntities;
using LitJson;

namespace GameServer
{
	public static class UnitApi
	{
		// equipment_type of m_equipment_receipt and of the sell request: 1 weapon, 2 armour, 3 accessory.
		const int Weapon = 1;
		const int Armor = 2;
		const int Accessory = 3;
		const int DefaultMaxLevel = 10;

		static PlayerSignInResponse P
		{
			get { return State.player; }
		}

		public static void Register()
		{
			Dictionary<string, Program.Handler> r = Program.routes;
			r["/api/character/equip_weapon"] = req => Equip(req, Weapon);
			r["/api/character/equip_armor"] = req => Equip(req, Armor);
			r["/api/character/equip_accessory"] = req => Equip(req, Accessory);
			r["/api/character/sell"] = SellUnits;
			r["/api/character/favorite"] = Favorite;
			r["/api/character/favorite_register"] = req => { Unit(req.Int("player_npc_character_id")).is_favorite = true; return new BELCharacterFavoriteLogicResponse(); };
			r["/api/character/favorite_release"] = req => { Unit(req.Int("player_npc_character_id")).is_favorite = false; return new BELCharacterFavoriteLogicResponse(); };
			r["/api/character/upgrade"] = Upgrade;
			r["/api/character/unlimit_training"] = LimitBreak;
			r["/api/character/weapon_training"] = WeaponTraining;
			r["/api/character/change_weapon_category"] = ChangeWeaponCategory;
			r["/api/character/awake"] = Awake;
			r["/api/character/change_sword_skill"] = ChangeSwordSkill;
			// Limit break of a unit: its limit-break level rises by one (the hero keeps none).
			r["/api/character/break"] = req => { if (req.Int("character_id") != 0) Unit(req.Int("character_id")).limit_break_lv++; return new Response(); };
			r["/api/party/edit"] = PartyEdit;
			r["/api/equipment/generate"] = Generate;
			r["/api/equipment/evolve"] = Evolve;
			r["/api/equipment/upgrade"] = Forge;
			r["/api/equipment/sell"] = SellEquipment;
			r["/api/equipment/favorite_register"] = req => { Weapon_(req.Int("player_weapon_id")).is_favorite = true; return new BELWeaponFavoriteLogicResponse(); };
			r["/api/equipment/favorite_release"] = req => { Weapon_(req.Int("player_weapon_id")).is_favorite = false; return new BELWeaponFavoriteLogicResponse(); };
			r["/api/material/sell"] = req => SellStack(P.player_material, req.Int("player_material_id"), req.Int("sell_count"), m => m.id, m => m.m_material_id, (m, n) => m.amount = n, m => m.amount, "m_material", "m_material_rarity_id", "m_material_rarity");
			r["/api/ingredient/sell"] = req => SellStack(P.player_ingredient, req.Int("player_ingredient_id"), req.Int("sell_count"), m => m.id, m => m.m_ingredient_id, (m, n) => m.amount = n, m => m.amount, "m_ingredient", "m_ingredient_rarity_id", "m_ingredient_rarity");
			r["/api/dish/sell"] = req => SellStack(P.player_dish, req.Int("player_dish_id"), req.Int("sell_count"), m => m.id, m => m.m_dish_id, (m, n) => m.amount = n, m => m.amount, "m_dish", "m_dish_rarity_id", "m_dish_rarity");
			r["/api/dish/cook"] = Cook;
			r["/api/item/deck"] = Deck;
			// The battle items are dishes (item_type 2), sold for their dish rarity's price.
			r["/api/item/sell"] = req => SellStack(P.player_battle_item, req.Int("player_item_id"), req.Int("sell_count"), b => b.id, b => b.m_item_id, (b, n) => b.amount = n, b => b.amount, "m_dish", "m_dish_rarity_id", "m_dish_rarity");
		}

		#region lookups and grants

		public static PlayerNpcCharacter Unit(int id)
		{
			PlayerNpcCharacter unit = P.player_npc_character.Find(u => u.id == id);
			if (unit == null && id == int.MaxValue && !P.play_tutorials.unit_clear)
			{
				// The unit tour trains with the tutorial's own unit (Tutorial/LoginJson), by the id the client gives it.
				unit = JsonMapper.ToObject<PlayerNpcCharacter>(PlayerApi.Resource("Tutorial/LoginJson/unitEnhance.json"));
				unit.id = id;
			}
			if (unit == null)
			{
				throw new ApiError("CHR001", "No such unit: " + id);
			}
			return unit;
		}

		static PlayerWeapon Weapon_(int id)
		{
			PlayerWeapon weapon = P.player_weapon.Find(w => w.id == id);
			if (weapon == null && id == int.MaxValue && !P.play_tutorials.unit_clear)
			{
				// The unit tour's weapon training uses the tutorial's own weapon (Tutorial/LoginJson), by the id the client gives it.
				weapon = JsonMapper.ToObject<PlayerWeapon>(PlayerApi.Resource("Tutorial/LoginJson/unitCompose.json"));
				weapon.id = id;
			}
			if (weapon == null)
			{
				throw new ApiError("EQP001", "No such weapon: " + id);
			}
			return weapon;
		}

		static bool InParty(int unitId)
		{
			return P.player_party_detail.Exists(d => d.type == 2 && d.character_id == unitId);
		}

		static Dictionary<string, string> UnitRarity(int mNpcCharacterId)
		{
			int kind = Master.Int("m_npc_character", mNpcCharacterId, "m_character_kind_id");
			return Master.Row("m_npc_character_rarity", Master.Int("m_character_kind", kind, "m_rarity_id"));
		}

		static void Pay(int money)
		{
			if (P.player.money < money)
			{
				throw new ApiError("PLY005", "Not enough money.");
			}
			P.player.money -= money;
		}

		/// <summary>
		/// A new unit of a master character at level 1, with its stats at their minimum and a
		/// weapon mastery record of its own.
		/// </summary>
		public static PlayerNpcCharacter NewUnit(int mNpcCharacterId)
		{
			Dictionary<string, string> m = Master.Row("m_npc_character", mNpcCharacterId);
			Dictionary<string, string> rarity = UnitRarity(mNpcCharacterId);
			PlayerNpcCharacter unit = new PlayerNpcCharacter();
			unit.id = State.NewId();
			unit.m_npc_character_id = mNpcCharacterId;
			unit._lv = 1;
			unit._max_lv = Master.Int(rarity, "max_level", DefaultMaxLevel);
			unit._hp = Master.Int(m, "hp_min");
			unit._str = Master.Int(m, "str_min");
			unit._vit = Master.Int(m, "vit_min");
			unit._int = Master.Int(m, "int_min");
			unit._men = Master.Int(m, "men_min");
			unit._cost = Master.Int(m, "cost");
			unit.m_unit_skill_1_id = Master.Int(m, "m_unit_skill_1_id");
			unit.m_unit_skill_2_id = Master.Int(m, "m_unit_skill_2_id");
			unit.m_unit_skill_3_id = Master.Int(m, "m_unit_skill_3_id");
			unit.base_rarity_num = Master.Int(rarity, "rarity_num");
			unit._weapon_category_level = 1;
			unit._max_weapon_category_level = DefaultMaxLevel;
			unit.is_new = true;
			unit.created_at = State.Now();
			P.player_npc_character.Add(unit);
			PlayerNpcCharacterProficiency mastery = new PlayerNpcCharacterProficiency();
			mastery.id = State.NewId();
			mastery.player_npc_character_id = unit.id;
			mastery._lv = 1;
			mastery._max_lv = DefaultMaxLevel;
			P.player_npc_character_proficiency.Add(mastery);
			Progress(unit);
			Progress(mastery);
			return unit;
		}

		/// <summary>
		/// New equipment at level 1; for a weapon, masterId is the m_weapon id, and its quality sets
		/// its highest level.
		/// </summary>
		public static object NewEquipment(int type, int masterId)
		{
			if (type == Weapon)
			{
				Dictionary<string, string> m = Master.Row("m_weapon", masterId);
				Dictionary<string, string> group = Master.Row("m_weapon_generate_group", Master.Int(m, "m_weapon_generate_group_id"));
				PlayerWeapon weapon = new PlayerWeapon();
				weapon.id = State.NewId();
				weapon.m_weapon_id = masterId;
				weapon.level = 1;
				weapon._max_lv = Master.Int("m_weapon_quality", Master.Int(m, "m_weapon_quality"), "level_max", Master.Int("m_weapon_rarity", Master.Int(group, "m_weapon_rarity_id"), "optional_level_max", DefaultMaxLevel));
				weapon._str = Master.Int(group, "str_min");
				weapon._vit = Master.Int(group, "vit_min");
				weapon._int = Master.Int(group, "int_min");
				weapon._men = Master.Int(group, "men_min");
				weapon.bonus = new List<PlayerWeaponBonus>();
				Effects(weapon, Master.Int(m, "m_weapon_generate_group_id"));
				weapon.created_at = State.Now();
				weapon.createtime = State.Now();
				P.player_weapon.Add(weapon);
				return weapon;
			}
			if (type == Armor)
			{
				Dictionary<string, string> m = Master.Row("m_armor", masterId);
				PlayeArmor armor = new PlayeArmor();
				armor.id = State.NewId();
				armor.m_armor_id = masterId;
				armor.level = 1;
				armor._max_lv = DefaultMaxLevel;
				armor._str = Master.Int(m, "str_min");
				armor._vit = Master.Int(m, "vit_min");
				armor._int = Master.Int(m, "int_min");
				armor._men = Master.Int(m, "men_min");
				Effects(armor, masterId);
				armor.created_at = State.Now();
				armor.createtime = State.Now();
				P.player_armor.Add(armor);
				return armor;
			}
			Dictionary<string, string> a = Master.Row("m_accessory", masterId);
			PlayerAccessory accessory = new PlayerAccessory();
			accessory.id = State.NewId();
			accessory.m_accessory_id = masterId;
			accessory._str = Master.Int(a, "str");
			accessory._vit = Master.Int(a, "vit");
			accessory._int = Master.Int(a, "intl");
			accessory._men = Master.Int(a, "men");
			Effects(accessory, masterId);
			accessory.created_at = State.Now();
			accessory.createtime = State.Now();
			P.player_accessory.Add(accessory);
			return accessory;
		}

		/// <summary>
		/// Adds amount of one master id to the sign-in list of that name (or to money, coin or
		/// friend points); units and equipment come one record each.
		/// </summary>
		public static void Grant(string list, int masterId, int amount)
		{
			switch (list)
			{
				case "money":
					P.player.money += amount;
					break;
				case "coin":
					P.player.coin += amount;
					break;
				case "friend_point":
					P.player.friend_point += amount;
					break;
				case "player_npc_character":
					for (int i = 0; i < amount; i++) NewUnit(masterId);
					break;
				case "player_weapon":
					for (int i = 0; i < amount; i++) NewEquipment(Weapon, masterId);
					break;
				case "player_armor":
					for (int i = 0; i < amount; i++) NewEquipment(Armor, masterId);
					break;
				case "player_accessory":
					for (int i = 0; i < amount; i++) NewEquipment(Accessory, masterId);
					break;
				case "player_material":
					Stack(P.player_material, x => x.m_material_id == masterId, amount, () => { PlayerMaterial x = new PlayerMaterial(); x.m_material_id = masterId; return x; }, x => x.amount, (x, n) => { x.amount = n; x.id = x.id == 0 ? State.NewId() : x.id; });
					break;
				case "player_ingredient":
					Stack(P.player_ingredient, x => x.m_ingredient_id == masterId, amount, () => { PlayerIngredient x = new PlayerIngredient(); x.m_ingredient_id = masterId; return x; }, x => x.amount, (x, n) => { x.amount = n; x.id = x.id == 0 ? State.NewId() : x.id; });
					break;
				case "player_dish":
					Stack(P.player_dish, x => x.m_dish_id == masterId, amount, () => { PlayerDish x = new PlayerDish(); x.m_dish_id = masterId; return x; }, x => x.amount, (x, n) => { x.amount = n; x.id = x.id == 0 ? State.NewId() : x.id; });
					break;
				case "player_quest_key_item":
					Stack(P.player_quest_key_item, x => x.m_quest_key_item_id == masterId, amount, () => { PlayerQuestkeyItem x = new PlayerQuestkeyItem(); x.m_quest_key_item_id = masterId; return x; }, x => x.amount, (x, n) => { x.amount = n; x.id = x.id == 0 ? State.NewId() : x.id; });
					break;
				case "player_quality_up_item":
					Stack(P.player_quality_up_item, x => x.m_quality_up_item_id == masterId, amount, () => { PlayerQualityUpItem x = new PlayerQualityUpItem(); x.m_quality_up_item_id = masterId; return x; }, x => x.amount, (x, n) => { x.amount = n; x.id = x.id == 0 ? State.NewId() : x.id; });
					break;
				case "player_success_rate_up_item":
					Stack(P.player_success_rate_up_item, x => x.m_success_rate_up_item_id == masterId, amount, () => { PlayerSuccessRateUpItem x = new PlayerSuccessRateUpItem(); x.m_success_rate_up_item_id = masterId; return x; }, x => x.amount, (x, n) => { x.amount = n; x.id = x.id == 0 ? State.NewId() : x.id; });
					break;
				default:
					Console.WriteLine("gift of unknown kind " + list);
					break;
			}
		}

		static void Stack<T>(List<T> list, Predicate<T> match, int amount, Func<T> create, Func<T, int> get, Action<T, int> set)
		{
			T item = list.Find(match);
			if (item == null)
			{
				item = create();
				list.Add(item);
			}
			set(item, get(item) + amount);
		}

		/// <summary>
		/// A unit leaves: its equipment is taken off and its weapon mastery goes with it.
		/// </summary>
		static void RemoveUnit(PlayerNpcCharacter unit)
		{
			foreach (PlayerWeapon w in P.player_weapon.FindAll(w => w._character_type == 2 && w._character_id == unit.id)) Unequip(w);
			foreach (PlayeArmor a in P.player_armor.FindAll(a => a._character_type == 2 && a._character_id == unit.id)) Unequip(a);
			foreach (PlayerAccessory a in P.player_accessory.FindAll(a => a._character_type == 2 && a._character_id == unit.id)) Unequip(a);
			P.player_npc_character.Remove(unit);
			P.player_npc_character_proficiency.RemoveAll(m => m.player_npc_character_id == unit.id);
		}

		/// <summary>
		/// Units given up as material: they must be owned, not the base, and not in a party.
		/// </summary>
		static List<PlayerNpcCharacter> Materials(List<int> ids, int baseId)
		{
			List<PlayerNpcCharacter> units = new List<PlayerNpcCharacter>();
			foreach (int id in ids)
			{
				PlayerNpcCharacter unit = Unit(id);
				if (id == baseId || InParty(id))
				{
					throw new ApiError("CHR002", "A unit in a party cannot be used.");
				}
				units.Add(unit);
			}
			return units;
		}

		#endregion

		#region equipment slots

		static void Unequip(object equipment)
		{
			Set(equipment, 0, 0, 0);
		}

		static void Set(object equipment, int status, int characterType, int characterId)
		{
			PlayerWeapon w = equipment as PlayerWeapon;
			PlayeArmor a = equipment as PlayeArmor;
			PlayerAccessory c = equipment as PlayerAccessory;
			int id = w != null ? w.id : a != null ? a.id : c.id;
			if (status == 0)
			{
				// The holder's slot is emptied too.
				int holderType = w != null ? w._character_type : a != null ? a._character_type : c._character_type;
				int holderId = w != null ? w._character_id : a != null ? a._character_id : c._character_id;
				if (holderType == 1)
				{
					SetSlot(P.hero_character, null, equipment, 0, id);
				}
				else if (holderType == 2)
				{
					SetSlot(null, P.player_npc_character.Find(u => u.id == holderId), equipment, 0, id);
				}
			}
			if (w != null) { w.status = status; w._character_type = characterType; w._character_id = characterId; }
			if (a != null) { a.status = status; a._character_type = characterType; a._character_id = characterId; }
			if (c != null) { c.status = status; c._character_type = characterType; c._character_id = characterId; }
		}

		static void SetSlot(HeroCharacter hero, PlayerNpcCharacter unit, object kind, int newId, int onlyIfId)
		{
			if (kind is PlayerWeapon)
			{
				if (hero != null && (onlyIfId < 0 || hero.player_weapon_id == onlyIfId)) hero.player_weapon_id = newId;
				if (unit != null && (onlyIfId < 0 || unit.player_weapon_id == onlyIfId)) unit.player_weapon_id = newId;
			}
			else if (kind is PlayeArmor)
			{
				if (hero != null && (onlyIfId < 0 || hero.player_armor_id == onlyIfId)) hero.player_armor_id = newId;
				if (unit != null && (onlyIfId < 0 || unit.player_armor_id == onlyIfId)) unit.player_armor_id = newId;
			}
			else
			{
				if (hero != null && (onlyIfId < 0 || hero.player_accessory_id == onlyIfId)) hero.player_accessory_id = newId;
				if (unit != null && (onlyIfId < 0 || unit.player_accessory_id == onlyIfId)) unit.player_accessory_id = newId;
			}
		}

		static object FindEquipment(int type, int id)
		{
			if (type == Weapon) return P.player_weapon.Find(x => x.id == id);
			if (type == Armor) return P.player_armor.Find(x => x.id == id);
			return P.player_accessory.Find(x => x.id == id);
		}

		/// <summary>
		/// Puts the piece in the slot of the hero (character_type 1) or a unit (2), taking the
		/// slot's old piece off and the new piece off whoever wore it; id 0 empties the slot.
		/// </summary>
		static object Equip(Req req, int type)
		{
			string key = type == Weapon ? "player_weapon_id" : type == Armor ? "player_armor_id" : "player_accessory_id";
			int equipmentId = req.Int(key);
			bool isHero = req.Int("character_type") != 2;
			PlayerNpcCharacter unit = isHero ? null : Unit(req.Int("character_id"));
			HeroCharacter hero = isHero ? P.hero_character : null;
			object piece = equipmentId != 0 ? FindEquipment(type, equipmentId) : null;
			if (equipmentId != 0 && piece == null)
			{
				throw new ApiError("EQP001", "No such equipment: " + equipmentId);
			}
			BELEquipmentChangingResponse res = new BELEquipmentChangingResponse();
			if (piece != null)
			{
				PlayerWeapon w = piece as PlayerWeapon;
				PlayeArmor a = piece as PlayeArmor;
				PlayerAccessory c = piece as PlayerAccessory;
				int holderType = w != null ? w._character_type : a != null ? a._character_type : c._character_type;
				int holderId = w != null ? w._character_id : a != null ? a._character_id : c._character_id;
				int status = w != null ? w.status : a != null ? a.status : c.status;
				if (status != 0)
				{
					Unequip(piece);
					if (holderType == 1 && !isHero)
					{
						res.removed_hero_character = P.hero_character;
					}
					else if (holderType == 2 && (isHero || holderId != unit.id))
					{
						res.removed_npc_character = P.player_npc_character.Find(u => u.id == holderId);
					}
				}
			}
			int oldId = isHero ? (type == Weapon ? hero.player_weapon_id : type == Armor ? hero.player_armor_id : hero.player_accessory_id)
				: (type == Weapon ? unit.player_weapon_id : type == Armor ? unit.player_armor_id : unit.player_accessory_id);
			object old = oldId != 0 ? FindEquipment(type, oldId) : null;
			if (old != null)
			{
				Unequip(old);
			}
			object kind = type == Weapon ? (object)new PlayerWeapon() : type == Armor ? (object)new PlayeArmor() : new PlayerAccessory();
			SetSlot(hero, unit, kind, equipmentId, -1);
			if (piece != null)
			{
				Set(piece, 1, isHero ? 1 : 2, isHero ? 0 : unit.id);
			}
			if (isHero)
			{
				res.equipmented_hero_character = hero;
			}
			else
			{
				res.equipmented_npc_character = unit;
			}
			return res;
		}

		#endregion

		#region units

		static object SellUnits(Req req)
		{
			List<PlayerNpcCharacter> units = Materials(req.Ints("npc_character_list"), 0);
			int money = 0;
			int medals = 0;
			foreach (PlayerNpcCharacter unit in units)
			{
				Dictionary<string, string> rarity = UnitRarity(unit.m_npc_character_id);
				money += Master.Int(rarity, "sell_price") * unit._lv;
				medals += Master.Int(rarity, "medal_num");
				RemoveUnit(unit);
			}
			P.player.money += money;
			P.player.stone_num += medals;
			BELPlayerNPCUnitEnhanceResponse res = new BELPlayerNPCUnitEnhanceResponse();
			res.player_money = P.player.money;
			res.player_medal_num = P.player.stone_num;
			res.medal_num = medals;
			return res;
		}

		/// <summary>
		/// The sword skill of a unit (character_id) or else of the hero; the reply carries the
		/// character with its new skill.
		/// </summary>
		static object ChangeSwordSkill(Req req)
		{
			SwordSkill character = new SwordSkill();
			character.m_sword_skill_id = req.Int("m_sword_skill_id");
			if (req.Int("character_id") != 0)
			{
				PlayerNpcCharacter unit = Unit(req.Int("character_id"));
				unit.m_sword_skill_id = character.m_sword_skill_id;
				character.id = unit.id;
				character.m_npc_character_id = unit.m_npc_character_id;
				character.lv = unit._lv;
			}
			else
			{
				P.hero_character.m_sword_skill_id = character.m_sword_skill_id;
				character.lv = P.hero_character._lv;
			}
			ChangeSwordSkillResponse res = new ChangeSwordSkillResponse();
			res.sword_skill = character;
			return res;
		}

		static object Favorite(Req req)
		{
			foreach (JsonData cell in req.List("player_npc_character_list"))
			{
				Unit(Req.IntOf(cell["player_npc_character_id"])).is_favorite = (bool)cell["is_favorite"];
			}
			return new Response();
		}

		/// <summary>
		/// Enhancing, priced and gained as the client's BLLCharacterPrdicate shows it: each
		/// material costs its rarity's base_training_cost × its level, plus 500 × the base's level;
		/// it gives its rarity's training_acquired_exp × (1 + 0.3 × (level − 1)), × 1.5 to a unit
		/// of its own kind, and its rarity's medals.
		/// </summary>
		static object Upgrade(Req req)
		{
			bool isHero = req.Int("character_type") != 2;
			PlayerNpcCharacter unit = isHero ? null : Unit(req.Int("character_id"));
			List<PlayerNpcCharacter> materials = Materials(req.Ints("player_npc_character_list"), isHero ? 0 : unit.id);
			if (materials.Count == 0)
			{
				throw new ApiError("CHR003", "No material was chosen.");
			}
			int gained = 0;
			int cost = 500 * (isHero ? P.hero_character._lv : unit._lv);
			int medals = 0;
			foreach (PlayerNpcCharacter material in materials)
			{
				Dictionary<string, string> rarity = UnitRarity(material.m_npc_character_id);
				double exp = Master.Int(rarity, "training_acquired_exp");
				if (!isHero && Kind(unit) == Kind(material))
				{
					exp = exp * (1 + (float)(material._lv - 1) * 0.3f) * 1.5f;
				}
				else
				{
					exp = exp * (1 + (float)(material._lv - 1) * 0.3f);
				}
				gained += (int)exp;
				cost += Master.Int(rarity, "base_training_cost") * material._lv;
				medals += Master.Int(rarity, "medal_num");
			}
			Pay(cost);
			foreach (PlayerNpcCharacter material in materials)
			{
				RemoveUnit(material);
			}
			P.player.stone_num += medals;
			if (isHero)
			{
				HeroCharacter hero = P.hero_character;
				GainHeroExp(gained);
				BELPlayerUnitEnhanceResponse res = new BELPlayerUnitEnhanceResponse();
				res.character = hero;
				res.player_money = P.player.money;
				res.player_medal_num = P.player.stone_num;
				res.medal_num = medals;
				res.success_type = 1;
				return res;
			}
			GainUnitExp(unit, gained);
			BELPlayerNPCUnitEnhanceResponse npcRes = new BELPlayerNPCUnitEnhanceResponse();
			npcRes.character = unit;
			npcRes.player_money = P.player.money;
			npcRes.player_medal_num = P.player.stone_num;
			npcRes.medal_num = medals;
			npcRes.success_type = 1;
			return npcRes;
		}

		static int Kind(PlayerNpcCharacter unit)
		{
			return Master.Int("m_npc_character", unit.m_npc_character_id, "m_character_kind_id");
		}

		/// <summary>
		/// The hero's level follows m_hero_growth_pattern_experience, and its stats are that
		/// level's row.
		/// </summary>
		public static void GainHeroExp(int exp)
		{
			HeroCharacter hero = P.hero_character;
			hero.exp += exp;
			hero._lv = Level("m_hero_growth_pattern_experience", "m_hero_growth_pattern_id", hero.m_hero_grow_pattern_id, "hero_level", hero.exp, hero._lv, hero._max_lv);
			foreach (Dictionary<string, string> row in Master.Table("m_hero_growth_pattern_experience").Values)
			{
				if (Master.Int(row, "m_hero_growth_pattern_id") == hero.m_hero_grow_pattern_id && Master.Int(row, "hero_level") == hero._lv)
				{
					hero._hp = Master.Int(row, "hp");
					hero._str = Master.Int(row, "str");
					hero._vit = Master.Int(row, "vit");
					hero._int = Master.Int(row, "intl");
					hero._men = Master.Int(row, "men");
					hero._cost = Master.Int(row, "cost");
				}
			}
			Progress(hero);
		}

		/// <summary>
		/// A unit's level follows m_npc_character_required_experience; its stats go from the
		/// master's minimum at level 1 to its maximum at the highest level.
		/// </summary>
		public static void GainUnitExp(PlayerNpcCharacter unit, int exp)
		{
			Dictionary<string, string> m = Master.Row("m_npc_character", unit.m_npc_character_id);
			unit.exp += exp;
			unit._lv = Level("m_npc_character_required_experience", "m_exp_pattern_id", Master.Int(m, "m_exp_pattern_id"), "character_level", unit.exp, unit._lv, unit._max_lv);
			if (m != null && unit._max_lv > 1)
			{
				double t = (double)(unit._lv - 1) / (unit._max_lv - 1);
				unit._hp = Stat(m, "hp", t);
				unit._str = Stat(m, "str", t);
				unit._vit = Stat(m, "vit", t);
				unit._int = Stat(m, "int", t);
				unit._men = Stat(m, "men", t);
			}
			Progress(unit);
		}

		static int Stat(Dictionary<string, string> m, string name, double t)
		{
			int min = Master.Int(m, name + "_min");
			return min + (int)((Master.Int(m, name + "_max") - min) * t);
		}

		/// <summary>
		/// The highest level of the pattern whose required_exp the experience reaches, never
		/// below the current level nor above the maximum; one level per call when the table has
		/// no rows for the pattern.
		/// </summary>
		public static int Level(string table, string patternColumn, int pattern, string levelColumn, double exp, int level, int maxLevel, string expColumn = "required_exp")
		{
			bool found = false;
			int reached = level;
			foreach (Dictionary<string, string> row in Master.Table(table).Values)
			{
				if (Master.Int(row, patternColumn) == pattern)
				{
					found = true;
					if (Master.Int(row, expColumn) <= exp)
					{
						reached = Math.Max(reached, Master.Int(row, levelColumn));
					}
				}
			}
			if (!found)
			{
				reached = level + 1;
			}
			return maxLevel > 0 ? Math.Min(reached, maxLevel) : reached;
		}

		/// <summary>
		/// The experience gained within the level and the level's whole span to the next, from the
		/// table the level follows; both 0 at the highest level.
		/// </summary>
		static int[] Span(string table, string patternColumn, int pattern, string levelColumn, string expColumn, int level, int maxLevel, double exp)
		{
			int from = 0;
			int to = -1;
			foreach (Dictionary<string, string> row in Master.Table(table).Values)
			{
				if (Master.Int(row, patternColumn) == pattern && Master.Int(row, levelColumn) == level)
				{
					from = Master.Int(row, expColumn);
				}
				else if (Master.Int(row, patternColumn) == pattern && Master.Int(row, levelColumn) == level + 1)
				{
					to = Master.Int(row, expColumn);
				}
			}
			return to < 0 || (maxLevel > 0 && level >= maxLevel) ? new int[] { 0, 0 } : new int[] { (int)exp - from, to - from };
		}

		static void Progress(HeroCharacter hero)
		{
			int[] span = Span("m_hero_growth_pattern_experience", "m_hero_growth_pattern_id", hero.m_hero_grow_pattern_id, "hero_level", "required_exp", hero._lv, hero._max_lv, hero.exp);
			hero._now_lv_exp = span[0];
			hero._to_next_lv_exp = span[1];
		}

		static void Progress(PlayerNpcCharacter unit)
		{
			int[] span = Span("m_npc_character_required_experience", "m_exp_pattern_id", Master.Int("m_npc_character", unit.m_npc_character_id, "m_exp_pattern_id"), "character_level", "required_exp", unit._lv, unit._max_lv, unit.exp);
			unit._now_lv_exp = span[0];
			unit._to_next_lv_exp = span[1];
		}

		/// <summary>
		/// A weapon mastery's level and progress follow the proficiency of its weapon category's
		/// rows (m_hero_sword_skill_proficiency, or m_npc_sword_skill_proficiency for the unit's
		/// category).
		/// </summary>
		static void Progress(PlayerCharacterProficiency mastery)
		{
			mastery._lv = Level("m_hero_sword_skill_proficiency", "m_weapon_category_id", mastery.m_weapon_category_id, "weapon_category_level", mastery.proficiency, mastery._lv, mastery._max_lv, "proficiency");
			int[] span = Span("m_hero_sword_skill_proficiency", "m_weapon_category_id", mastery.m_weapon_category_id, "weapon_category_level", "proficiency", mastery._lv, mastery._max_lv, mastery.proficiency);
			mastery._now_lv_exp = span[0];
			mastery._to_next_lv_exp = span[1];
		}

		static void Progress(PlayerNpcCharacterProficiency mastery)
		{
			PlayerNpcCharacter unit = P.player_npc_character.Find(u => u.id == mastery.player_npc_character_id);
			int category = unit == null ? 0 : Master.Int("m_npc_character", unit.m_npc_character_id, "m_weapon_category_id");
			mastery._lv = Level("m_npc_sword_skill_proficiency", "m_weapon_category_id", category, "weapon_category_level", mastery.proficiency, mastery._lv, mastery._max_lv, "proficiency");
			int[] span = Span("m_npc_sword_skill_proficiency", "m_weapon_category_id", category, "weapon_category_level", "proficiency", mastery._lv, mastery._max_lv, mastery.proficiency);
			mastery._now_lv_exp = span[0];
			mastery._to_next_lv_exp = span[1];
		}

		/// <summary>
		/// What the server derives for the seed's records: the progress of the hero, each unit and
		/// each weapon mastery in its level, and the attached effects of each piece of equipment.
		/// </summary>
		public static void Prepare()
		{
			Progress(P.hero_character);
			P.player_npc_character.ForEach(Progress);
			P.player_character_proficiency.ForEach(Progress);
			P.player_npc_character_proficiency.ForEach(Progress);
			P.player_weapon.ForEach(w => Effects(w, Master.Int("m_weapon", w.m_weapon_id, "m_weapon_generate_group_id")));
			P.player_armor.ForEach(a => Effects(a, a.m_armor_id));
			P.player_accessory.ForEach(c => Effects(c, c.m_accessory_id));
		}

		/// <summary>
		/// A piece's attached effects are the rows of its m_weapon_attached_effect (by generate
		/// group), m_armor_attached_effect or m_accessory_attached_effect.
		/// </summary>
		static void Effects(object piece, int id)
		{
			string table = piece is PlayerWeapon ? "m_weapon_attached_effect" : piece is PlayeArmor ? "m_armor_attached_effect" : "m_accessory_attached_effect";
			string column = piece is PlayerWeapon ? "m_weapon_generate_group_id" : piece is PlayeArmor ? "m_armor_id" : "m_accessory_id";
			List<BattleAttachedEffect> effects = new List<BattleAttachedEffect>();
			List<string> descriptions = new List<string>();
			foreach (KeyValuePair<int, Dictionary<string, string>> row in Master.Table(table))
			{
				if (Master.Int(row.Value, column) == id)
				{
					BattleAttachedEffect effect = new BattleAttachedEffect();
					effect.ID = row.Key;
					effect.name = Master.Str(row.Value, "name");
					effect.description = Master.Str(row.Value, "description");
					effect.m_attached_effect_detail_id = Master.Int(row.Value, "m_attatched_effect_detail_id");
					effects.Add(effect);
					descriptions.Add(effect.description);
				}
			}
			PlayerWeapon w = piece as PlayerWeapon;
			PlayeArmor a = piece as PlayeArmor;
			PlayerAccessory c = piece as PlayerAccessory;
			if (w != null) { w.attached_effect = effects; w.attached_effect_detail_description_list = descriptions; }
			if (a != null) { a.attached_effect = effects; a.attached_effect_detail_description_list = descriptions; }
			if (c != null) { c.attached_effect = effects; c.attached_effect_detail_description_list = descriptions; }
		}

		/// <summary>
		/// Limit break: the materials go, the base's unlimited count rises by one, at its rarity's
		/// base_unlimited_training_cost.
		/// </summary>
		static object LimitBreak(Req req)
		{
			PlayerNpcCharacter unit = Unit(req.Int("base_player_npc_character_id"));
			List<PlayerNpcCharacter> materials = Materials(req.Ints("material_player_npc_character_id_list"), unit.id);
			if (materials.Count == 0)
			{
				throw new ApiError("CHR003", "No material was chosen.");
			}
			Pay(Master.Int(UnitRarity(unit.m_npc_character_id), "base_unlimited_training_cost"));
			foreach (PlayerNpcCharacter material in materials)
			{
				RemoveUnit(material);
			}
			unit.unlimited_num++;
			unit.limit_break_lv++;
			unit.limit_break_time++;
			BELUnitLimitBreakResponse res = new BELUnitLimitBreakResponse();
			res.character = unit;
			res.is_success = true;
			res.player_money = P.player.money;
			return res;
		}

		/// <summary>
		/// Weapon training, priced and gained as the client's BLLCharacterPrdicate shows it: 3000 ×
		/// the mastery's level, plus each weapon's rarity weapon_category_training_cost × its level;
		/// each weapon gives its rarity's proficiency × (1 + 0.3 × (level − 1)) to the mastery of
		/// the hero's weapon category or of the unit.
		/// </summary>
		static object WeaponTraining(Req req)
		{
			bool isHero = req.Int("character_type") == 1;
			int characterId = req.Int("character_id");
			if (!isHero)
			{
				Unit(characterId);
			}
			List<PlayerWeapon> weapons = new List<PlayerWeapon>();
			foreach (int id in req.Ints("player_weapon_ids"))
			{
				PlayerWeapon weapon = Weapon_(id);
				if (weapon.status != 0)
				{
					throw new ApiError("EQP002", "A weapon in use cannot be used.");
				}
				weapons.Add(weapon);
			}
			if (weapons.Count == 0)
			{
				throw new ApiError("CHR003", "No weapon was chosen.");
			}
			PlayerCharacterProficiency mastery = null;
			PlayerNpcCharacterProficiency unitMastery = null;
			// The unit tour ends with a training: as the client, the server keeps it done.
			P.play_tutorials.unit_clear = true;
			if (isHero)
			{
				int category = req.Int("weapon_category_id", P.hero_character.m_weapon_category_id);
				mastery = P.player_character_proficiency.Find(m => m.m_weapon_category_id == category);
				if (mastery == null)
				{
					mastery = new PlayerCharacterProficiency();
					mastery.id = State.NewId();
					mastery.m_weapon_category_id = category;
					mastery._lv = 1;
					mastery._max_lv = DefaultMaxLevel;
					P.player_character_proficiency.Add(mastery);
				}
			}
			else
			{
				unitMastery = P.player_npc_character_proficiency.Find(m => m.player_npc_character_id == characterId);
				if (unitMastery == null)
				{
					unitMastery = new PlayerNpcCharacterProficiency();
					unitMastery.id = State.NewId();
					unitMastery.player_npc_character_id = characterId;
					unitMastery._lv = 1;
					unitMastery._max_lv = DefaultMaxLevel;
					P.player_npc_character_proficiency.Add(unitMastery);
				}
			}
			int gained = 0;
			int cost = 3000 * (isHero ? mastery._lv : unitMastery._lv);
			foreach (PlayerWeapon weapon in weapons)
			{
				int group = Master.Int("m_weapon", weapon.m_weapon_id, "m_weapon_generate_group_id");
				Dictionary<string, string> rarity = Master.Row("m_weapon_rarity", Master.Int("m_weapon_generate_group", group, "m_weapon_rarity_id"));
				gained += (int)((1 + (double)(weapon.level - 1) * 0.3) * Master.Int(rarity, "proficiency"));
				cost += Master.Int(rarity, "weapon_category_training_cost") * weapon.level;
			}
			Pay(cost);
			foreach (PlayerWeapon weapon in weapons)
			{
				P.player_weapon.Remove(weapon);
			}
			if (isHero)
			{
				mastery.proficiency += gained;
				mastery.use_num += weapons.Count;
				Progress(mastery);
				BELHeroWeaponCategoryEnhanceResponse res = new BELHeroWeaponCategoryEnhanceResponse();
				res.weapon_mastery = mastery;
				res.player_money = P.player.money;
				res.success_type = 1;
				return res;
			}
			unitMastery.proficiency += gained;
			unitMastery.use_num += weapons.Count;
			Progress(unitMastery);
			BELNPCWeaponCategoryEnhanceResponse npcRes = new BELNPCWeaponCategoryEnhanceResponse();
			npcRes.weapon_mastery = unitMastery;
			npcRes.player_money = P.player.money;
			npcRes.success_type = 1;
			return npcRes;
		}

		/// <summary>
		/// Awakening: the receipt of the unit's character kind (m_character_awake_receipt) names
		/// the units it uses up (its break down); the price is m_character_awake_cost's for the
		/// unit's rarity and next awakening, and the unit's awaked_num rises by one.
		/// </summary>
		static object Awake(Req req)
		{
			PlayerNpcCharacter unit = Unit(req.Int("id"));
			int kind = Kind(unit);
			int receiptId = 0;
			int afterKind = 0;
			foreach (KeyValuePair<int, Dictionary<string, string>> row in Master.Table("m_character_awake_receipt"))
			{
				if (Master.Int(row.Value, "m_character_kind_id") == kind)
				{
					receiptId = row.Key;
					afterKind = Master.Int(row.Value, "m_after_character_kind_id");
				}
			}
			// The awakened character is the after kind's id followed by the last digit of the
			// unit's character id, as the client's UnitLimitBreak names it.
			int awakened = int.Parse(afterKind + unit.m_npc_character_id.ToString().Substring(unit.m_npc_character_id.ToString().Length - 1));
			int maxAwaked = 0;
			foreach (Dictionary<string, string> row in Master.Table("m_character_awake_common").Values)
			{
				maxAwaked = Master.Int(row, "max_awaked_num");
			}
			if (receiptId == 0 || unit.awaked_num >= maxAwaked || !Master.Has("m_npc_character", awakened))
			{
				throw new ApiError("CHR004", "This unit cannot awaken.");
			}
			List<PlayerNpcCharacter> used = new List<PlayerNpcCharacter>();
			foreach (Dictionary<string, string> row in Master.Table("m_character_awake_receipt_break_down").Values)
			{
				if (Master.Int(row, "m_character_awake_receipt_id") != receiptId)
				{
					continue;
				}
				int need = Master.Int(row, "required_amout");
				foreach (PlayerNpcCharacter candidate in P.player_npc_character)
				{
					if (need > 0 && candidate.m_npc_character_id == Master.Int(row, "m_npc_character_id") && candidate.id != unit.id && !candidate.is_favorite && !InParty(candidate.id) && !used.Contains(candidate))
					{
						used.Add(candidate);
						need--;
					}
				}
				if (need > 0)
				{
					throw new ApiError("CHR005", "Not enough units to awaken.");
				}
			}
			int rarity = Master.Int(UnitRarity(unit.m_npc_character_id), "rarity_num");
			int price = 0;
			foreach (Dictionary<string, string> row in Master.Table("m_character_awake_cost").Values)
			{
				if (Master.Int(row, "rarity_num") == rarity && Master.Int(row, "awaked_num") == unit.awaked_num + 1)
				{
					price = Master.Int(row, "price");
				}
			}
			Pay(price);
			BELCharacterAwakeResponse res = new BELCharacterAwakeResponse();
			res.before_player_npc_character = new PlayerNpcCharacter();
			foreach (System.Reflection.FieldInfo field in typeof(PlayerNpcCharacter).GetFields())
			{
				field.SetValue(res.before_player_npc_character, field.GetValue(unit));
			}
			res.awake_use_npc_character_ids = new List<BELAwakeUseNpcCharacterIds>();
			foreach (PlayerNpcCharacter material in used)
			{
				BELAwakeUseNpcCharacterIds usedId = new BELAwakeUseNpcCharacterIds();
				usedId.id = material.id;
				usedId.m_npc_character_id = material.m_npc_character_id;
				res.awake_use_npc_character_ids.Add(usedId);
				RemoveUnit(material);
			}
			// The unit becomes the awakened character at its first level.
			Dictionary<string, string> m = Master.Row("m_npc_character", awakened);
			unit.m_npc_character_id = awakened;
			unit._lv = 1;
			unit.exp = 0;
			unit._max_lv = Master.Int(UnitRarity(awakened), "max_level", DefaultMaxLevel);
			unit._cost = Master.Int(m, "cost");
			unit.m_unit_skill_1_id = Master.Int(m, "m_unit_skill_1_id");
			GainUnitExp(unit, 0);
			unit.awaked_num++;
			unit.max_awaked_num = maxAwaked;
			res.m_character_awake_receipt_id = receiptId;
			res.after_player_npc_character = unit;
			res.player_npc_character_proficiency = P.player_npc_character_proficiency.Find(mastery => mastery.player_npc_character_id == unit.id);
			res.before_rarity_num = rarity;
			res.after_rarity_num = Master.Int(UnitRarity(awakened), "rarity_num");
			// The result's stars: the unit's own rarity, the awakened one and the highest there is.
			res.rarity_num_base = unit.base_rarity_num;
			res.rarity_num_upd = res.after_rarity_num;
			foreach (Dictionary<string, string> row in Master.Table("m_character_awake_common").Values)
			{
				res.rarity_num_all = Master.Int(row, "max_rarity_num");
			}
			res.player_money = P.player.money;
			res.after_money = P.player.money;
			if (!P.m_awake_already_npc_character_ids.Contains(unit.m_npc_character_id))
			{
				P.m_awake_already_npc_character_ids.Add(unit.m_npc_character_id);
			}
			return res;
		}

		static object ChangeWeaponCategory(Req req)
		{
			int category = req.Int("m_weapon_category_id");
			HeroCharacter hero = P.hero_character;
			if (hero.m_weapon_category_id != category)
			{
				hero.m_weapon_category_id = category;
				PlayerWeapon weapon = P.player_weapon.Find(w => w.id == hero.player_weapon_id);
				if (weapon != null)
				{
					Unequip(weapon);
				}
				hero.player_weapon_id = 0;
			}
			return new Response();
		}

		/// <summary>
		/// Stores the parties as sent: one PlayerParty per party_index (its serial_number) and a
		/// detail per member, type 2 for a unit and 0 for the hero.
		/// </summary>
		static object PartyEdit(Req req)
		{
			List<PlayerParty> parties = new List<PlayerParty>();
			List<PlayerPartyDetail> details = new List<PlayerPartyDetail>();
			foreach (JsonData party in req.List("parties"))
			{
				PlayerParty p = new PlayerParty();
				p.id = State.NewId();
				p.serial_number = Req.IntOf(party["party_index"]);
				p.created_at = State.Now();
				parties.Add(p);
				JsonData members = party["party_detail_list"];
				for (int i = 0; members != null && i < members.Count; i++)
				{
					int type = Req.IntOf(members[i]["character_type"]);
					int characterId = Req.IntOf(members[i]["character_id"]);
					if (type == 2)
					{
						Unit(characterId);
					}
					PlayerPartyDetail d = new PlayerPartyDetail();
					d.id = State.NewId();
					d.player_party_id = p.id;
					d.position = Req.IntOf(members[i]["position"]);
					d.type = type == 2 ? 2 : 0;
					d.character_id = characterId;
					d.created_at = State.Now();
					details.Add(d);
				}
			}
			P.player_party = parties;
			P.player_party_detail = details;
			P.player.player_party_index = req.Int("selected_party");
			BELPartyComposeLogic.BELPartyComposeResponse res = new BELPartyComposeLogic.BELPartyComposeResponse();
			res.party_list = parties;
			res.party_detail_list = details;
			res.player_party_index = P.player.player_party_index;
			return res;
		}

		#endregion

		#region equipment

		/// <summary>
		/// The materials of a receipt (m_equipment_receipt_break_down) are used up and its price
		/// paid.
		/// </summary>
		static Dictionary<string, string> UseReceipt(int receiptId)
		{
			Dictionary<string, string> receipt = Master.Row("m_equipment_receipt", receiptId);
			if (receipt == null)
			{
				throw new ApiError("EQP003", "No such receipt: " + receiptId);
			}
			List<Dictionary<string, string>> needs = new List<Dictionary<string, string>>();
			foreach (Dictionary<string, string> row in Master.Table("m_equipment_receipt_break_down").Values)
			{
				if (Master.Int(row, "m_equipment_receipt_id") == receiptId)
				{
					PlayerMaterial have = P.player_material.Find(m => m.m_material_id == Master.Int(row, "m_material_id"));
					if (have == null || have.amount < Master.Int(row, "required_amount"))
					{
						throw new ApiError("EQP004", "Not enough materials.");
					}
					needs.Add(row);
				}
			}
			Pay(Master.Int(receipt, "price"));
			foreach (Dictionary<string, string> row in needs)
			{
				PlayerMaterial have = P.player_material.Find(m => m.m_material_id == Master.Int(row, "m_material_id"));
				have.amount -= Master.Int(row, "required_amount");
				if (have.amount <= 0)
				{
					P.player_material.Remove(have);
				}
			}
			return receipt;
		}

		static BELEquipmentEvolutionLogicResponse EquipmentReply(object piece)
		{
			BELEquipmentEvolutionLogicResponse res = new BELEquipmentEvolutionLogicResponse();
			res.player_weapon = piece as PlayerWeapon;
			res.player_armor = piece as PlayeArmor;
			res.player_accessory = piece as PlayerAccessory;
			res.player_money = P.player.money;
			return res;
		}

		/// <summary>
		/// Making: for a weapon the receipt names a generate group, and one of its weapons (the
		/// lowest quality) is made.
		/// </summary>
		static object Generate(Req req)
		{
			Dictionary<string, string> receipt = UseReceipt(req.Int("m_equipment_receipt_id"));
			int type = Master.Int(receipt, "equipment_type");
			int masterId = Master.Int(receipt, "m_equipment_id");
			if (type == Weapon)
			{
				int group = masterId;
				masterId = 0;
				int quality = int.MaxValue;
				foreach (KeyValuePair<int, Dictionary<string, string>> row in Master.Table("m_weapon"))
				{
					if (Master.Int(row.Value, "m_weapon_generate_group_id") == group && Master.Int(row.Value, "m_weapon_quality") < quality)
					{
						masterId = row.Key;
						quality = Master.Int(row.Value, "m_weapon_quality");
					}
				}
			}
			return EquipmentReply(NewEquipment(type, masterId));
		}

		/// <summary>
		/// Evolution (m_weapon_evolve turns the weapon into its after weapon), or quality up (a
		/// quality up item does the same, keeping the level).
		/// </summary>
		static object Evolve(Req req)
		{
			if (req.Has("base_player_weapon_id"))
			{
				PlayerWeapon weapon = Weapon_(req.Int("base_player_weapon_id"));
				int itemId = req.Int("quality_up_material_id");
				PlayerQualityUpItem item = P.player_quality_up_item.Find(i => i.m_quality_up_item_id == itemId);
				if (item == null || item.amount <= 0)
				{
					throw new ApiError("EQP005", "No quality up item.");
				}
				// As the client's BEEquipment.GetQualityUpWeapon shows it: the weapon becomes its
				// m_weapon_evolve after weapon (to the last one for an item of quality_up_type 2),
				// keeps its level, and its stats and highest level are the new weapon's there.
				int next = AfterWeapon(weapon.m_weapon_id);
				while (Master.Int("m_quality_up_material", itemId, "quality_up_type") == 2 && AfterWeapon(next) != 0)
				{
					next = AfterWeapon(next);
				}
				if (next == 0)
				{
					throw new ApiError("EQP006", "The weapon is at its best quality.");
				}
				item.amount--;
				if (item.amount <= 0)
				{
					P.player_quality_up_item.Remove(item);
				}
				// The item tour ends with a quality up: as the client, the server keeps it done.
				P.play_tutorials.item_clear = true;
				Dictionary<string, string> m = Master.Row("m_weapon", next);
				Dictionary<string, string> group = Master.Row("m_weapon_generate_group", Master.Int(m, "m_weapon_generate_group_id"));
				double share = weapon._max_lv > 1 ? (double)(weapon.level - 1) / (weapon._max_lv - 1) : 0;
				weapon.m_weapon_id = next;
				weapon._str = Toward(group, m, "str", share);
				weapon._vit = Toward(group, m, "vit", share);
				weapon._int = Toward(group, m, "int", share);
				weapon._men = Toward(group, m, "men", share);
				weapon._max_lv = Master.Int("m_weapon_quality", Master.Int(m, "m_weapon_quality"), "level_max", weapon._max_lv);
				return EquipmentReply(weapon);
			}
			int type = req.Int("equipment_type");
			object piece = FindEquipment(type, req.Int("base_equipment_id"));
			Dictionary<string, string> evolve = Master.Row("m_weapon_evolve", req.Int("m_equipment_evolve_id"));
			PlayerWeapon w = piece as PlayerWeapon;
			if (w == null || evolve == null || Master.Int(evolve, "m_before_weapon_id") != w.m_weapon_id)
			{
				throw new ApiError("EQP007", "This equipment cannot evolve that way.");
			}
			w.m_weapon_id = Master.Int(evolve, "m_after_weapon_id");
			w.level = 1;
			P.play_tutorials.item_clear = true;
			return EquipmentReply(w);
		}

		static int AfterWeapon(int weaponId)
		{
			foreach (Dictionary<string, string> row in Master.Table("m_weapon_evolve").Values)
			{
				if (Master.Int(row, "m_before_weapon_id") == weaponId)
				{
					return Master.Int(row, "m_after_weapon_id");
				}
			}
			return 0;
		}

		/// <summary>
		/// Forging, as the client's forge screen shows it: the m_equipment_level_up_success_rate row
		/// of the piece's type and level gives the price (reinforce_price) and the materials over
		/// the receipt's (material_required_amount_plus_num); a success rate up item, if sent, is
		/// used; the level rises by one and the stats reach the new level's share of the way from
		/// their minimum to their maximum.
		/// </summary>
		static object Forge(Req req)
		{
			int receiptId = req.Int("m_equipment_receipt_id");
			int type = Master.Int("m_equipment_receipt", receiptId, "equipment_type", Weapon);
			object piece = FindEquipment(type, req.Int("base_player_equipment_id"));
			if (piece == null)
			{
				throw new ApiError("EQP001", "No such equipment.");
			}
			PlayerWeapon w = piece as PlayerWeapon;
			PlayeArmor a = piece as PlayeArmor;
			int level = w != null ? w.level : a != null ? a.level : 1;
			int maxLevel = w != null ? w._max_lv : a != null ? a._max_lv : 0;
			if (maxLevel > 0 && level >= maxLevel)
			{
				throw new ApiError("EQP008", "The equipment is at its highest level.");
			}
			Dictionary<string, string> step = null;
			foreach (Dictionary<string, string> row in Master.Table("m_equipment_level_up_success_rate").Values)
			{
				if (Master.Int(row, "equip_type") == type && Master.Int(row, "level") == level)
				{
					step = row;
				}
			}
			int itemId = req.Int("m_success_rate_up_item_id");
			PlayerSuccessRateUpItem item = itemId != 0 ? P.player_success_rate_up_item.Find(i => i.m_success_rate_up_item_id == itemId) : null;
			if (itemId != 0 && (item == null || item.amount <= 0))
			{
				throw new ApiError("EQP005", "No such item.");
			}
			int plus = Master.Int(step, "material_required_amount_plus_num");
			List<Dictionary<string, string>> needs = new List<Dictionary<string, string>>();
			foreach (Dictionary<string, string> row in Master.Table("m_equipment_receipt_break_down").Values)
			{
				if (Master.Int(row, "m_equipment_receipt_id") == receiptId)
				{
					PlayerMaterial have = P.player_material.Find(x => x.m_material_id == Master.Int(row, "m_material_id"));
					if (have == null || have.amount < Master.Int(row, "required_amount") + plus)
					{
						throw new ApiError("EQP004", "Not enough materials.");
					}
					needs.Add(row);
				}
			}
			Pay(Master.Int(step, "reinforce_price"));
			foreach (Dictionary<string, string> row in needs)
			{
				PlayerMaterial have = P.player_material.Find(x => x.m_material_id == Master.Int(row, "m_material_id"));
				have.amount -= Master.Int(row, "required_amount") + plus;
				if (have.amount <= 0)
				{
					P.player_material.Remove(have);
				}
			}
			if (item != null && --item.amount <= 0)
			{
				P.player_success_rate_up_item.Remove(item);
			}
			double share = maxLevel > 1 ? (double)level / (maxLevel - 1) : 1;
			if (w != null)
			{
				Dictionary<string, string> m = Master.Row("m_weapon", w.m_weapon_id);
				Dictionary<string, string> group = Master.Row("m_weapon_generate_group", Master.Int(m, "m_weapon_generate_group_id"));
				w.level++;
				w._str = Toward(group, m, "str", share);
				w._vit = Toward(group, m, "vit", share);
				w._int = Toward(group, m, "int", share);
				w._men = Toward(group, m, "men", share);
			}
			if (a != null)
			{
				Dictionary<string, string> m = Master.Row("m_armor", a.m_armor_id);
				a.level++;
				a._str = Toward(m, m, "str", share);
				a._vit = Toward(m, m, "vit", share);
				a._int = Toward(m, m, "int", share);
				a._men = Toward(m, m, "men", share);
			}
			return EquipmentReply(piece);
		}

		static int Toward(Dictionary<string, string> minimum, Dictionary<string, string> maximum, string stat, double share)
		{
			int min = Master.Int(minimum, stat + "_min");
			return min + (int)((Master.Int(maximum, stat + "_max") - min) * share);
		}

		static object SellEquipment(Req req)
		{
			int type = req.Int("equipment_type");
			List<object> pieces = new List<object>();
			int money = 0;
			foreach (int id in req.Ints("player_equipment_id"))
			{
				object piece = FindEquipment(type, id);
				if (piece == null)
				{
					throw new ApiError("EQP001", "No such equipment: " + id);
				}
				PlayerWeapon w = piece as PlayerWeapon;
				PlayeArmor a = piece as PlayeArmor;
				PlayerAccessory c = piece as PlayerAccessory;
				if ((w != null ? w.status : a != null ? a.status : c.status) != 0)
				{
					throw new ApiError("EQP002", "Equipment in use cannot be sold.");
				}
				if (w != null)
				{
					int group = Master.Int("m_weapon", w.m_weapon_id, "m_weapon_generate_group_id");
					money += w.level * Master.Int("m_weapon_rarity", Master.Int("m_weapon_generate_group", group, "m_weapon_rarity_id"), "sell_price");
				}
				else if (a != null)
				{
					money += a.level * Master.Int("m_armor_rarity", Master.Int("m_armor", a.m_armor_id, "m_armor_rarity_id"), "sell_price");
				}
				else
				{
					money += Master.Int("m_accessory_rarity", Master.Int("m_accessory", c.m_accessory_id, "m_accessory_rarity_id"), "sell_price");
				}
				pieces.Add(piece);
			}
			foreach (object piece in pieces)
			{
				P.player_weapon.Remove(piece as PlayerWeapon);
				P.player_armor.Remove(piece as PlayeArmor);
				P.player_accessory.Remove(piece as PlayerAccessory);
			}
			P.player.money += money;
			return EquipmentReply(null);
		}

		#endregion

		#region items

		/// <summary>
		/// Selling count of a stack (material, ingredient, dish) for its rarity's sell_price each.
		/// </summary>
		static object SellStack<T>(List<T> list, int id, int count, Func<T, int> idOf, Func<T, int> masterOf, Action<T, int> setAmount, Func<T, int> amountOf, string table, string rarityColumn, string rarityTable)
		{
			T stack = list.Find(x => idOf(x) == id);
			if (stack == null || count <= 0 || amountOf(stack) < count)
			{
				throw new ApiError("ITM001", "Not that many to sell.");
			}
			int price = Master.Int(rarityTable, Master.Int(table, masterOf(stack), rarityColumn), "sell_price");
			setAmount(stack, amountOf(stack) - count);
			if (amountOf(stack) <= 0)
			{
				list.Remove(stack);
			}
			P.player.money += price * count;
			BELSellMaterialResponse res = new BELSellMaterialResponse();
			res.player_money = P.player.money;
			return res;
		}

		/// <summary>
		/// Cooking amount dishes of a receipt (m_dish_receipt): its breakdown's ingredients
		/// (dish_ingredient_type 1) or dishes (2) are used and its price paid per dish.
		/// </summary>
		static object Cook(Req req)
		{
			int receiptId = req.Int("m_receipt_id");
			int amount = Math.Max(1, req.Int("amount"));
			Dictionary<string, string> receipt = Master.Row("m_dish_receipt", receiptId);
			if (receipt == null)
			{
				throw new ApiError("DSH001", "No such receipt.");
			}
			List<Dictionary<string, string>> needs = new List<Dictionary<string, string>>();
			foreach (Dictionary<string, string> row in Master.Table("m_dish_receipt_break_down").Values)
			{
				if (Master.Int(row, "m_dish_receipt_id") == receiptId)
				{
					needs.Add(row);
					int need = Master.Int(row, "required_amount") * amount;
					int masterId = Master.Int(row, "m_ingredient_id");
					int have = Master.Int(row, "dish_ingredient_type") == 2
						? P.player_dish.FindAll(d => d.m_dish_id == masterId).ConvertAll(d => d.amount).Sum()
						: P.player_ingredient.FindAll(i => i.m_ingredient_id == masterId).ConvertAll(i => i.amount).Sum();
					if (have < need)
					{
						throw new ApiError("DSH002", "Not enough ingredients.");
					}
				}
			}
			Pay(Master.Int(receipt, "price") * amount);
			foreach (Dictionary<string, string> row in needs)
			{
				int masterId = Master.Int(row, "m_ingredient_id");
				int need = Master.Int(row, "required_amount") * amount;
				if (Master.Int(row, "dish_ingredient_type") == 2)
				{
					PlayerDish dish = P.player_dish.Find(d => d.m_dish_id == masterId);
					dish.amount -= need;
					if (dish.amount <= 0) P.player_dish.Remove(dish);
				}
				else
				{
					PlayerIngredient ingredient = P.player_ingredient.Find(i => i.m_ingredient_id == masterId);
					ingredient.amount -= need;
					if (ingredient.amount <= 0) P.player_ingredient.Remove(ingredient);
				}
			}
			int dishId = Master.Int(receipt, "m_dish_id");
			Grant("player_dish", dishId, amount);
			BELDishCookLogic.BELDishCookResponse res = new BELDishCookLogic.BELDishCookResponse();
			res.player_dish = P.player_dish.Find(d => d.m_dish_id == dishId);
			res.player_money = P.player.money;
			return res;
		}

		/// <summary>
		/// The battle item deck: the dishes of the old deck go back to their stacks and the sent
		/// list (item_type 2 a dish, taken from its stack) becomes the deck.
		/// </summary>
		static object Deck(Req req)
		{
			Dictionary<int, int> dishes = new Dictionary<int, int>();
			foreach (PlayerDish dish in P.player_dish)
			{
				dishes[dish.m_dish_id] = dish.amount;
			}
			foreach (PlayerBattleItem old in P.player_battle_item.FindAll(i => i.item_type == 2))
			{
				dishes[old.m_item_id] = (dishes.ContainsKey(old.m_item_id) ? dishes[old.m_item_id] : 0) + old.amount;
			}
			foreach (JsonData entry in req.List("player_item_id_list"))
			{
				int dishId = Req.IntOf(entry["m_item_id"]);
				if (Req.IntOf(entry["item_type"]) == 2 && (!dishes.ContainsKey(dishId) || (dishes[dishId] -= Req.IntOf(entry["amount"])) < 0))
				{
					throw new ApiError("ITM002", "Not enough dishes.");
				}
			}
			foreach (PlayerBattleItem old in P.player_battle_item.FindAll(i => i.item_type == 2))
			{
				Grant("player_dish", old.m_item_id, old.amount);
			}
			List<PlayerBattleItem> deck = new List<PlayerBattleItem>();
			foreach (JsonData entry in req.List("player_item_id_list"))
			{
				PlayerBattleItem item = new PlayerBattleItem();
				item.id = State.NewId();
				item.item_type = Req.IntOf(entry["item_type"]);
				item.m_item_id = Req.IntOf(entry["m_item_id"]);
				item.amount = Req.IntOf(entry["amount"]);
				item.position = Req.IntOf(entry["position"]);
				item.created_at = State.Now();
				if (item.item_type == 2)
				{
					PlayerDish dish = P.player_dish.Find(d => d.m_dish_id == item.m_item_id);
					dish.amount -= item.amount;
					if (dish.amount <= 0) P.player_dish.Remove(dish);
				}
				deck.Add(item);
			}
			P.player_battle_item = deck;
			BELItemComposeResponse res = new BELItemComposeResponse();
			res.player_battle_item = deck;
			res.player_dish = P.player_dish;
			return res;
		}

		#endregion
	}
}
