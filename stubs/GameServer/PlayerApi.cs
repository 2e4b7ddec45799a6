// Stand-in for the game's server: sign-up and sign-in (/auth, /api/common, /api/player), mail, charge (always unpaid).
using System;
using System.Collections.Generic;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using LitJson;

namespace GameServer
{
	public static class PlayerApi
	{
		public static void Register()
		{
			Dictionary<string, Program.Handler> r = Program.routes;
			r["/auth/register"] = AuthRegister;
			r["/auth/accesstoken"] = AuthAccessToken;
			r["/auth/zalvidor/login"] = AccountLogin;
			r["/auth/zalvidor/page"] = AccountPage;
			r["/auth/zalvidor/relate_account"] = RelateAccount;
			r["/auth/zalvidor/migrate"] = req => Migrate(req, req.Str("code"));
			r["/auth/migrate"] = req => Migrate(req, req.Str("passcode"));
			r["/api/common/version_check"] = VersionCheck;
			r["/api/common/status_check"] = req => new Response();
			r["/m/static/network_check.json"] = req => new Response();
			r["/api/player/signin"] = SignIn;
			r["/api/player/signup"] = SignUp;
			r["/api/player/edit"] = Edit;
			r["/api/player/recover_hp"] = RecoverHp;
			r["/api/player/add_inventory"] = AddInventory;
			r["/api/mail/update"] = MailUpdate;
			r["/api/mail/receive"] = MailReceive;
			r["/api/charge/balance"] = ChargeBalance;
			r["/api/charge/limit"] = ChargeLimit;
			r["/api/charge/info"] = ChargeInfo;
			r["/api/charge/check"] = req => new BELChargeCheckResponse();
			r["/api/charge/age"] = ChargeAge;
			r["/api/charge/verify"] = req => { throw new HttpFail(402, "no payment is taken here: the purchase stays unpaid"); };
			r["/api/quest/special_list"] = req => { BELQuestSpecialResponse res = new BELQuestSpecialResponse(); res.special_quest_groups = SpecialGroups(); return res; };
			r["/api/quest/release"] = QuestRelease;
		}

		static object AuthRegister(Req req)
		{
			Device device = State.Register(req.Str("udid"), req.Str("secret_key"));
			AuthRegisterResponse res = new AuthRegisterResponse();
			res.device_id = device.device_id;
			return res;
		}

		static object AuthAccessToken(Req req)
		{
			AuthAccesstokenResponse res = new AuthAccesstokenResponse();
			res.access_token = State.Token(req.Str("device_id"), req.Str("secret_key"));
			res.expires_in = 86400;
			return res;
		}

		/// <summary>
		/// The outside sign-in service's login: its page, on this server, signs in the one account
		/// of this machine and sends the browser back to the app with that account's code.
		/// </summary>
		static object AccountLogin(Req req)
		{
			BELZalladexResponse res = new BELZalladexResponse();
			res.is_success = true;
			res.location = Program.address + "/auth/zalvidor/page?redirect_uri=" + Uri.EscapeDataString(req.Str("redirect_uri") ?? string.Empty);
			res.old_device_id = string.Empty;
			return res;
		}

		/// <summary>
		/// The login page (GET): its location is the way back to the app, carrying the code.
		/// </summary>
		static object AccountPage(Req req)
		{
			BELZalladexResponse res = new BELZalladexResponse();
			res.is_success = true;
			res.location = req.query["redirect_uri"] + "?code=" + State.accountCode;
			res.old_device_id = string.Empty;
			return res;
		}

		/// <summary>
		/// Export: the account's code is kept for the player of the asking device.
		/// </summary>
		static object RelateAccount(Req req)
		{
			string deviceId = req.Str("device_id") ?? string.Empty;
			Device device;
			if (!State.devices.TryGetValue(deviceId, out device) || !device.signed_up || (device.secret_key != null && device.secret_key != req.Str("secret_key")))
			{
				throw new ApiError("ZLV002", "This device has no player to link.");
			}
			if (req.Str("code") != State.accountCode)
			{
				throw new ApiError("ZLV001", "The sign-in code is not known.");
			}
			State.accounts[State.accountCode] = deviceId;
			BELZalladexResponse res = new BELZalladexResponse();
			res.is_success = true;
			res.location = string.Empty;
			res.old_device_id = string.Empty;
			return res;
		}

		/// <summary>
		/// Import (the code from the login page) and recover (a passcode typed in): the player
		/// that the code was kept for moves to the asking install, whose secret key its device
		/// takes; the reply names that device.
		/// </summary>
		static object Migrate(Req req, string code)
		{
			string deviceId;
			if (code == null || !State.accounts.TryGetValue(code, out deviceId))
			{
				throw new ApiError("ZLV001", "No player is linked to this code.");
			}
			State.devices[deviceId].secret_key = req.Str("secret_key");
			BELZalladexResponse res = new BELZalladexResponse();
			res.is_success = true;
			res.location = string.Empty;
			res.old_device_id = deviceId;
			return res;
		}

		/// <summary>
		/// Stamina comes back a point every need_recover_seconds while it is below the maximum:
		/// the points due since the last answer are added, and hp_info tells the client when the
		/// next one comes (at the maximum, a whole interval on, when a spent point would return).
		/// Runs before each request.
		/// </summary>
		public static void Stamina()
		{
			Player player = State.player.player;
			HpInfo info = player.hp_info;
			int now = State.Now();
			int need = Math.Max(1, info.need_recover_seconds);
			int next = info.current_time + info.next_recover_hp_time;
			if (player.hp < player._max_hp && next <= now)
			{
				int points = (now - next) / need + 1;
				player.hp = Math.Min(player._max_hp, player.hp + points);
				next += points * need;
			}
			if (player.hp >= player._max_hp)
			{
				next = now + need;
			}
			info.current_time = now;
			info.next_recover_hp_time = next - now;
			info.hp = player.hp;
			info.max_hp = player._max_hp;
		}

		static object VersionCheck(Req req)
		{
			MaintenaceAndVerCheckResponse res = new MaintenaceAndVerCheckResponse();
			res.is_success = true;
			res.is_tutorial_end = req.device != null && req.device.signed_up;
			res.download_contents_url = string.Empty;
			res.web_view_base_url = req.host;
			return res;
		}

		/// <summary>
		/// The whole state as the client keeps it; also the updated_player_signin_response of the
		/// quest replies.
		/// </summary>
		public static PlayerSignInResponse SignInData()
		{
			PlayerSignInResponse p = State.player;
			Stamina();
			int received = 0;
			foreach (OtherPlayer other in State.others)
			{
				if (other.relation == "received")
				{
					received++;
				}
			}
			p.friend_request_count = received;
			int unread = 0;
			foreach (PlayerMail mail in p.player_mail)
			{
				if (mail.is_new)
				{
					unread++;
				}
			}
			p.mail_unread_count = unread;
			p.guest_player_list = SocialApi.Guests();
			// The login bonus and display come with the sign-in alone.
			p.login_campaign_list = new List<LoginBonusEntity>();
			p.login_disp_direction = new List<LoginDisplayData>();
			return p;
		}

		static object SignIn(Req req)
		{
			if (string.IsNullOrEmpty(State.player.player.name))
			{
				throw new ApiError("PLY001", "The player has no name yet.");
			}
			State.player.player.last_login_at = State.Now();
			// The login bonus shows at the device's first sign-in of the day, and puts its day's
			// reward in the gift box.
			List<LoginBonusEntity> bonuses = req.device.login_bonus_date != State.Today() ? State.loginBonus : new List<LoginBonusEntity>();
			req.device.login_bonus_date = State.Today();
			foreach (LoginBonusEntity bonus in bonuses)
			{
				LoginRewardListEntity reward = bonus.reward_list[State.loginBonusDay - 1];
				PlayerMail mail = new PlayerMail();
				mail.id = State.NewId();
				mail.title = bonus.title;
				mail.reward_message = reward.reward_message;
				mail.reward_type = reward.reward_type;
				mail.reward_level = reward.lv;
				mail.rarity_num = reward.rarity_num;
				mail.image_resource_name = reward.image_resource_name;
				mail.is_new = mail.is_bonus = true;
				mail.sender_type = 1;
				mail.created_at = State.Now();
				State.player.player_mail.Insert(0, mail);
				Gift gift = JsonMapper.ToObject<Gift>(Program.ToJson(State.loginBonusGift));
				gift.player_mail_id = mail.id;
				State.gifts.Add(gift);
			}
			PlayerSignInResponse p = SignInData();
			p.login_campaign_list = bonuses;
			p.login_disp_direction = State.loginDisplay;
			return p;
		}

		/// <summary>
		/// A device that has no player yet gets a new one (a device already signed up renames its
		/// own), with the tutorial's choices on its hero; the unit of the tutorial gacha draw
		/// (Resources/Tutorial/LoginJson) joins it, and the seed's new_player_items.
		/// </summary>
		static object SignUp(Req req)
		{
			string name = req.Str("name");
			if (string.IsNullOrEmpty(name))
			{
				throw new ApiError("PLY003", "A name is needed.");
			}
			BELPlayerSignupResponse res = new BELPlayerSignupResponse();
			res.is_created = !req.device.signed_up;
			if (res.is_created)
			{
				req.device.player = State.player = NewPlayer();
			}
			req.device.signed_up = true;
			Player player = State.player.player;
			HeroCharacter hero = State.player.hero_character;
			player.name = name;
			player.device_id = req.device.device_id;
			hero.m_avatar_type_id = req.Int("avatar_type", hero.m_avatar_type_id);
			hero.sex = req.Int("sex", hero.sex);
			hero.m_elemental_id = req.Int("m_elemental_id", hero.m_elemental_id);
			hero.m_weapon_category_id = req.Int("m_weapon_category_id", hero.m_weapon_category_id);
			string draw = Resource("Tutorial/LoginJson/tutorial_gacha_response" + req.Int("get_gacha_id") + ".json");
			if (res.is_created)
			{
				// The hero's mastery of its weapon category, at its first level's sword skill.
				PlayerCharacterProficiency mastery = new PlayerCharacterProficiency();
				mastery.id = State.NewId();
				mastery.m_weapon_category_id = hero.m_weapon_category_id;
				mastery._lv = 1;
				mastery._max_lv = hero._max_weapon_category_level;
				foreach (Dictionary<string, string> row in Master.Table("m_hero_sword_skill_proficiency").Values)
				{
					if (Master.Int(row, "m_weapon_category_id") == mastery.m_weapon_category_id && Master.Int(row, "weapon_category_level") == 1)
					{
						hero.m_sword_skill_id = mastery.m_sword_skill_id = Master.Int(row, "m_sword_skill_id");
					}
				}
				State.player.player_character_proficiency.Add(mastery);
				if (draw != null)
				{
					BELGaChaFreeRespon drawn = JsonMapper.ToObject<BELGaChaFreeRespon>(draw);
					if (drawn.result_npc != null && drawn.result_npc.Count > 0)
					{
						UnitApi.NewUnit(drawn.result_npc[0].m_npc_character_id);
					}
				}
				foreach (Gift item in State.newPlayerItems)
				{
					UnitApi.Grant(item.list, item.master_id, item.amount);
				}
			}
			res.player_id = player.id;
			return res;
		}

		/// <summary>
		/// A new player: the seed player's constants and bags, at the first level, with the hero
		/// alone in its parties, its first level's stats and nothing equipped, nothing else owned
		/// (the sign-up adds the seed's new_player_items), the first quest open and no tutorial
		/// played.
		/// </summary>
		static PlayerSignInResponse NewPlayer()
		{
			PlayerSignInResponse p = JsonMapper.ToObject<PlayerSignInResponse>(Program.ToJson(State.player));
			List<string> kept = new List<string> { "player_inventory", "player_party", "player_party_detail" };
			foreach (System.Reflection.FieldInfo field in typeof(PlayerSignInResponse).GetFields())
			{
				if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && !kept.Contains(field.Name))
				{
					field.SetValue(p, Activator.CreateInstance(field.FieldType));
				}
			}
			p.player_party_detail.RemoveAll(detail => detail.type != 0);
			p.player.id = "p" + State.NewId();
			p.player._complicate_id = (20000000 + State.NewId()).ToString();
			p.player._lv = 1;
			p.player.exp = p.player._now_lv_exp = 0;
			p.player.display_comment = string.Empty;
			p.player.created_at = State.Now();
			HeroCharacter hero = p.hero_character;
			hero.player_weapon_id = hero.player_armor_id = hero.player_accessory_id = 0;
			hero.exp = hero._now_lv_exp = 0;
			foreach (Dictionary<string, string> row in Master.Table("m_hero_growth_pattern_experience").Values)
			{
				if (Master.Int(row, "m_hero_growth_pattern_id") == hero.m_hero_grow_pattern_id && Master.Int(row, "hero_level") <= 2)
				{
					if (Master.Int(row, "hero_level") == 2)
					{
						hero._to_next_lv_exp = Master.Int(row, "required_exp");
						continue;
					}
					hero._lv = 1;
					hero._hp = Master.Int(row, "hp");
					hero._str = Master.Int(row, "str");
					hero._vit = Master.Int(row, "vit");
					hero._int = Master.Int(row, "intl");
					hero._men = Master.Int(row, "men");
					hero._cost = hero.cost = Master.Int(row, "cost");
				}
			}
			foreach (PlayerCurrentClearedQuestGroup group in p.player_quest_clear.current_cleared_quest_groups)
			{
				group.last_quest_is_new = true;
				group.last_quest_is_clear = false;
			}
			p.play_tutorials = new PlayTutorials();
			return p;
		}

		public static string Resource(string path)
		{
			string file = Master.Resources(path);
			return file != null ? System.IO.File.ReadAllText(file) : null;
		}

		static object Edit(Req req)
		{
			string name = req.Str("name");
			if (!string.IsNullOrEmpty(name))
			{
				State.player.player.name = name;
			}
			if (req.Has("display_comment"))
			{
				State.player.player.display_comment = req.Str("display_comment");
			}
			BELPlayerEditResponse res = new BELPlayerEditResponse();
			res.player = State.player.player;
			return res;
		}

		static object RecoverHp(Req req)
		{
			Player player = State.player.player;
			if (player.coin < ConstantData.CoinHPRecoveryConsumed)
			{
				throw new ApiError("PLY004", "Not enough coins.");
			}
			player.coin -= ConstantData.CoinHPRecoveryConsumed;
			// A refill adds a whole maximum, as the client's popup shows before and after.
			player.hp += player._max_hp;
			Stamina();
			BELRecoverHPResponse res = new BELRecoverHPResponse();
			res.player_hp = player.hp;
			res.player_coin = player.coin;
			return res;
		}

		/// <summary>
		/// One more step of the bag (m_inventory), paid with coins at the m_inventory_shop price
		/// of its inventory type.
		/// </summary>
		static object AddInventory(Req req)
		{
			int limitId = req.Int("m_inventory_id");
			PlayerInventory bag = null;
			foreach (PlayerInventory inventory in State.player.player_inventory)
			{
				if (inventory.m_inventory_limit_id == limitId)
				{
					bag = inventory;
				}
			}
			Dictionary<string, string> master = Master.Row("m_inventory", limitId);
			if (bag == null || master == null)
			{
				throw new ApiError("INV001", "No such bag.");
			}
			int price = 500;
			foreach (Dictionary<string, string> shop in Master.Table("m_inventory_shop").Values)
			{
				if (Master.Int(shop, "inventory_type") == Master.Int(master, "inventory_type"))
				{
					price = Master.Int(shop, "price");
				}
			}
			Player player = State.player.player;
			if (bag.amount >= Master.Int(master, "purchaseable_count_limit"))
			{
				throw new ApiError("INV002", "The bag cannot grow any more.");
			}
			if (player.coin < price)
			{
				throw new ApiError("INV003", "Not enough coins.");
			}
			player.coin -= price;
			bag.amount++;
			bag._total_amount += Master.Int(master, "added_size");
			BELExpandPackageResponse res = new BELExpandPackageResponse();
			res.player_inventory = bag;
			res.player_coin = player.coin;
			return res;
		}

		static object MailUpdate(Req req)
		{
			PlayerSignInResponse p = SignInData();
			BELUpdateMailResponse res = new BELUpdateMailResponse();
			res.player_mail = p.player_mail;
			res.mail_unread_count = p.mail_unread_count;
			return res;
		}

		/// <summary>
		/// Each unread mail's gifts go into the inventory and the mail is marked read; the reply
		/// carries the whole lists, which the client puts in place of its own.
		/// </summary>
		static object MailReceive(Req req)
		{
			BELMailReceiveResponse res = new BELMailReceiveResponse();
			res.result_list = new List<ResultList>();
			res.popup_list = new List<string>();
			foreach (int mailId in req.Ints("player_mail_ids"))
			{
				PlayerMail mail = State.player.player_mail.Find(m => m.id == mailId);
				ResultList result = new ResultList();
				result.player_mail_id = mailId;
				result.name = mail != null ? mail.title : string.Empty;
				if (mail == null || !mail.is_new)
				{
					result.is_error = true;
					result.error_message = mail == null ? "No such gift." : "This gift has already been received.";
					res.ng_count++;
				}
				else
				{
					foreach (Gift gift in State.gifts)
					{
						if (gift.player_mail_id == mailId)
						{
							UnitApi.Grant(gift.list, gift.master_id, gift.amount);
						}
					}
					mail.is_new = false;
					res.ok_count++;
					res.popup_list.Add(mail.title);
				}
				res.result_list.Add(result);
			}
			PlayerSignInResponse p = State.player;
			res.player = p.player;
			res.player_material = p.player_material;
			res.player_ingredient = p.player_ingredient;
			res.player_dish = p.player_dish;
			res.player_weapon = p.player_weapon;
			res.player_armor = p.player_armor;
			res.player_accessory = p.player_accessory;
			res.player_npc_character = p.player_npc_character;
			res.player_npc_character_proficiency = p.player_npc_character_proficiency;
			res.player_quest_key_item = p.player_quest_key_item;
			res.player_success_rate_up_item = p.player_success_rate_up_item;
			res.player_quality_up_item = p.player_quality_up_item;
			return res;
		}

		static object ChargeBalance(Req req)
		{
			BELChargeBalanceResponse res = new BELChargeBalanceResponse();
			res.paid_coin = 0;
			res.free_coin = State.player.player.coin;
			return res;
		}

		/// <summary>
		/// GET with currency and price in the query: no limit is kept, so every asked price is
		/// listed back, with the player's age; without a birthday on record it asks for one
		/// (the client reads AGE000 from the reason).
		/// </summary>
		static object ChargeLimit(Req req)
		{
			if (State.birthday == null)
			{
				throw new ApiError("CHG002", "AGE000");
			}
			BELChargeLimitResponse res = new BELChargeLimitResponse();
			res.age = Age(State.birthday.Value);
			res.price = new List<int>();
			string[] prices = req.query != null ? req.query.GetValues("price") : null;
			if (prices != null)
			{
				foreach (string price in prices)
				{
					int value;
					if (int.TryParse(price, out value))
					{
						res.price.Add(value);
					}
				}
			}
			return res;
		}

		static object ChargeAge(Req req)
		{
			BELChargeAgeResponse res = new BELChargeAgeResponse();
			try
			{
				DateTime birth = new DateTime(req.Int("birth_year"), req.Int("birth_month"), req.Int("birth_day"));
				res.age = Age(birth);
				if (res.age > 0)
				{
					State.birthday = birth;
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new ApiError("CHG001", "That is not a date.");
			}
			return res;
		}

		static int Age(DateTime birth)
		{
			DateTime today = DateTime.Today;
			return today.Year - birth.Year - (today.DayOfYear < birth.DayOfYear ? 1 : 0);
		}

		/// <summary>
		/// The monthly purchase limits of minors by age band; from 20 there is none.
		/// </summary>
		static object ChargeInfo(Req req)
		{
			BELChargeInfoResponse res = new BELChargeInfoResponse();
			res.limit_list = new List<ChargeInfoModel>();
			int[,] bands = { { 0, 13, 5000 }, { 14, 17, 10000 }, { 18, 19, 20000 } };
			for (int i = 0; i < bands.GetLength(0); i++)
			{
				ChargeInfoModel band = new ChargeInfoModel();
				band.age_min = bands[i, 0];
				band.age_max = bands[i, 1];
				band.price = bands[i, 2];
				res.limit_list.Add(band);
			}
			return res;
		}

		/// <summary>
		/// The seed's special groups, each with the m_quest rows of its group as stages; a stage
		/// that needs key items is locked until it is released with them.
		/// </summary>
		static List<BELQuestSpecialGroup> SpecialGroups()
		{
			foreach (BELQuestSpecialGroup group in State.specialGroups)
			{
				group.current_time = State.Now();
				group.stages = new List<BELQuestSpecialStage>();
				foreach (KeyValuePair<int, Dictionary<string, string>> row in Master.Table("m_quest"))
				{
					if (Master.Int(row.Value, "m_quest_group_id") != group.quest_group_id)
					{
						continue;
					}
					BELQuestSpecialStage stage = new BELQuestSpecialStage();
					stage.m_quest_id = row.Key;
					stage.name = Master.Str(row.Value, "name");
					stage.quest_order = Master.Int(row.Value, "quest_order");
					stage.required_stamina = Master.Int(row.Value, "required_stamina");
					stage.battle_num = Master.Int(row.Value, "battle_num");
					stage.m_elemental_id = Master.Int(row.Value, "m_elemental_id");
					stage.m_start_story_id = Master.Int(row.Value, "m_start_story_id");
					stage.m_end_story_id = Master.Int(row.Value, "m_end_story_id");
					stage.m_quest_key_item_id = Master.Int(row.Value, "m_quest_key_item_id");
					stage.require_quest_key_item_num = Master.Int(row.Value, "quest_key_item_num");
					PlayerQuestkeyItem key = State.player.player_quest_key_item.Find(k => k.m_quest_key_item_id == stage.m_quest_key_item_id);
					stage.player_key_item_num = key != null ? key.amount : 0;
					stage.is_locked = stage.require_quest_key_item_num > 0 && !State.released.Contains(row.Key);
					stage.is_cleared = QuestApi.Cleared(row.Key);
					stage.is_new = !stage.is_locked && !stage.is_cleared;
					stage.end_at = group.end_at;
					stage.condition_description = string.Empty;
					group.stages.Add(stage);
					group.player_key_item_num = stage.player_key_item_num;
				}
			}
			return State.specialGroups;
		}

		/// <summary>
		/// Opens a quest with its key items: the quest's quest_key_item_num of them are used up.
		/// The reply lists the special groups as they now are.
		/// </summary>
		static object QuestRelease(Req req)
		{
			int questId = req.Int("m_quest_id");
			Dictionary<string, string> quest = Master.Row("m_quest", questId);
			if (quest == null)
			{
				throw new ApiError("QUE001", "No such quest.");
			}
			int keyId = Master.Int(quest, "m_quest_key_item_id");
			int need = Master.Int(quest, "quest_key_item_num");
			PlayerQuestkeyItem key = State.player.player_quest_key_item.Find(k => k.m_quest_key_item_id == keyId);
			if (key == null || key.amount < need)
			{
				throw new ApiError("QUE002", "Not enough keys.");
			}
			key.amount -= need;
			State.released.Add(questId);
			BELUnlockQuestWithKeyResponse res = new BELUnlockQuestWithKeyResponse();
			res.limited_time_quest = SpecialGroups();
			return res;
		}
	}
}
