// Stand-in for the game's server: rankings (/api/ranking), the medal exchange (/api/medal) and the hunt (/api/hunter); the hunt comes from the m_hunter_quest_* tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;

namespace GameServer
{
	/// <summary>
	/// A ranking period of one type (6 the hunt, whose id is the hunt's m_hunter_quest_group id;
	/// 7 the general ranking) with its boards.
	/// </summary>
	public class RankingGroup
	{
		public int m_general_ranking_group_id;
		public int m_general_ranking_group_type;
		public string name;
		public long start_at;
		public long end_at;
		public List<RankingBoard> rankings;
	}

	/// <summary>
	/// One board of a ranking group: each known player's value by player id.
	/// </summary>
	public class RankingBoard
	{
		public string name;
		public string rank_value_unit;
		public Dictionary<string, int> values;
	}

	public static class EventApi
	{
		const int PageSize = 20;

		static PlayerSignInResponse P
		{
			get { return State.player; }
		}

		public static void Register()
		{
			Dictionary<string, Program.Handler> r = Program.routes;
			r["/api/ranking/list"] = RankingList;
			r["/api/ranking/group_list"] = RankingGroupList;
			r["/api/ranking/members"] = RankingMembers;
			r["/api/medal/list"] = req => MedalList();
			r["/api/medal/exchange"] = MedalExchange;
			r["/api/hunter/top"] = HunterTop;
		}

		#region rankings

		/// <summary>
		/// The group of that id, else the latest begun group of the type.
		/// </summary>
		static RankingGroup Group(int id, int type)
		{
			RankingGroup found = null;
			foreach (RankingGroup group in State.rankingGroups)
			{
				if (id != 0 ? group.m_general_ranking_group_id == id : group.m_general_ranking_group_type == type && group.start_at <= State.Now() && (found == null || group.start_at > found.start_at))
				{
					found = group;
				}
			}
			if (found == null)
			{
				throw new ApiError("RNK001", "No such ranking.");
			}
			return found;
		}

		/// <summary>
		/// The board's players, highest value first.
		/// </summary>
		static List<KeyValuePair<string, int>> Ranked(RankingBoard board)
		{
			List<KeyValuePair<string, int>> ranked = new List<KeyValuePair<string, int>>(board.values);
			ranked.Sort((a, b) => b.Value != a.Value ? b.Value.CompareTo(a.Value) : string.CompareOrdinal(a.Key, b.Key));
			return ranked;
		}

		/// <summary>
		/// The player's rank on the board (1 first), or -1 when it has no value there.
		/// </summary>
		static int RankOf(RankingBoard board, string playerId)
		{
			return board.values.ContainsKey(playerId) ? Ranked(board).FindIndex(e => e.Key == playerId) + 1 : -1;
		}

		static string ValueOf(RankingBoard board, string playerId)
		{
			int value;
			return board.values.TryGetValue(playerId, out value) ? value.ToString() : null;
		}

		static string MembersPath(RankingGroup group, int board)
		{
			return "/api/ranking/" + group.m_general_ranking_group_id + "/members/" + board;
		}

		/// <summary>
		/// Each board with its tabs: the top of the board, and the page holding the player (-1, a
		/// greyed tab, when the player is not ranked).
		/// </summary>
		static object RankingList(Req req)
		{
			RankingGroup group = Group(req.Int("m_general_ranking_group_id"), req.Int("m_general_ranking_group_type"));
			BELGeneralRankingListResponse res = new BELGeneralRankingListResponse();
			res.m_general_ranking_group_id = group.m_general_ranking_group_id;
			res.m_general_ranking_group_type = group.m_general_ranking_group_type;
			res.start_at = group.start_at;
			res.end_at = group.end_at;
			res.banner_image_resource_name = "ranking_banner_" + group.m_general_ranking_group_type;
			res.rankings = new List<BELGeneralRanking>();
			for (int i = 0; i < group.rankings.Count; i++)
			{
				int rank = RankOf(group.rankings[i], P.player.id);
				BELGeneralRanking ranking = new BELGeneralRanking();
				ranking.m_general_ranking_group_id = group.m_general_ranking_group_id;
				ranking.name = group.rankings[i].name;
				ranking.owner_type = 1;
				ranking.members_path = MembersPath(group, i);
				ranking.members_params = new BELGeneralRankingMemberParams();
				ranking.members_params.page_size = PageSize;
				ranking.members_params.owner_id = P.player.id;
				ranking.members_params.parent_owner_id = string.Empty;
				ranking.rank_buttons = new List<ButtonData>();
				ranking.rank_buttons.Add(Button("TOP", 0));
				ranking.rank_buttons.Add(Button("自分の順位", rank > 0 ? (rank - 1) / PageSize : -1));
				res.rankings.Add(ranking);
			}
			return res;
		}

		static ButtonData Button(string name, int page)
		{
			ButtonData button = new ButtonData();
			button.name = name;
			button.page = page;
			return button;
		}

		/// <summary>
		/// The group asked for (or the latest of the type) and the earlier groups of its type,
		/// newest first, count of them; each with the player's place on its boards.
		/// </summary>
		static object RankingGroupList(Req req)
		{
			RankingGroup newest = Group(req.Int("m_general_ranking_group_id"), req.Int("m_general_ranking_group_type"));
			List<RankingGroup> groups = State.rankingGroups.FindAll(g => g.m_general_ranking_group_type == newest.m_general_ranking_group_type && g.start_at <= newest.start_at);
			groups.Sort((a, b) => b.start_at.CompareTo(a.start_at));
			BELGeneralRankingGroupListResponse res = new BELGeneralRankingGroupListResponse();
			res.m_general_ranking_group_type = newest.m_general_ranking_group_type;
			res.groups = new List<BELGeneralRankingGroup>();
			foreach (RankingGroup group in groups.GetRange(0, Math.Min(groups.Count, Math.Max(1, req.Int("count", groups.Count)))))
			{
				BELGeneralRankingGroup shown = new BELGeneralRankingGroup();
				shown.m_general_ranking_group_id = group.m_general_ranking_group_id;
				shown.name = group.name;
				shown.start_at = group.start_at;
				shown.end_at = group.end_at;
				shown.rankings = new List<Ranking>();
				for (int i = 0; i < group.rankings.Count; i++)
				{
					Ranking ranking = new Ranking();
					ranking.m_general_ranking_group_id = group.m_general_ranking_group_id;
					ranking.name = group.rankings[i].name;
					ranking.owner_type = 1;
					ranking.rank = RankOf(group.rankings[i], P.player.id);
					ranking.rank_value = ValueOf(group.rankings[i], P.player.id);
					ranking.rank_value_unit = group.rankings[i].rank_value_unit;
					ranking.members_path = MembersPath(group, i);
					ranking.members_params = new MembersParams();
					ranking.members_params.page_size = PageSize;
					ranking.members_params.owner_id = P.player.id;
					shown.rankings.Add(ranking);
				}
				res.groups.Add(shown);
			}
			return res;
		}

		/// <summary>
		/// /api/ranking/{group}/members/{board}: one page of the board's players, and the
		/// player's own place.
		/// </summary>
		static object RankingMembers(Req req)
		{
			string[] parts = req.path.Split('/');
			int groupId, board;
			if (parts.Length != 6 || !int.TryParse(parts[3], out groupId) || groupId == 0 || !int.TryParse(parts[5], out board) || board < 0 || board >= Group(groupId, 0).rankings.Count)
			{
				throw new ApiError("RNK001", "No such ranking.");
			}
			RankingGroup group = Group(groupId, 0);
			RankingBoard ranking = group.rankings[board];
			int pageSize = Math.Max(1, req.Int("page_size", PageSize));
			int page = Math.Max(0, req.Int("page"));
			List<KeyValuePair<string, int>> ranked = Ranked(ranking);
			BELGeneralRankingMemberResponse res = new BELGeneralRankingMemberResponse();
			res.owner_type = 1;
			res.owner_id = P.player.id;
			res.m_general_ranking_group_id = group.m_general_ranking_group_id;
			res.name = ranking.name;
			res.rank = RankOf(ranking, P.player.id);
			res.rank_value = ValueOf(ranking, P.player.id);
			res.rank_value_unit = ranking.rank_value_unit;
			res._lv = P.player._lv;
			res.members_total = ranked.Count;
			res.members = new List<BELGeneralRankingMembers>();
			for (int i = page * pageSize; i < ranked.Count && i < (page + 1) * pageSize; i++)
			{
				BELGeneralRankingMembers member = new BELGeneralRankingMembers();
				member.rank = i + 1;
				member.rank_value = ranked[i].Value.ToString();
				member.rank_value_unit = ranking.rank_value_unit;
				OtherPlayer other = State.others.Find(o => o.friend.player_id == ranked[i].Key);
				if (other != null)
				{
					member.name = other.friend.player_name;
					member._lv = other.friend._lv;
					member.hero_character = other.friend.hero_character;
					member.player_npc_character = other.friend.player_npc_character;
				}
				else
				{
					member.name = P.player.name;
					member._lv = P.player._lv;
					member.hero_character = P.hero_character;
				}
				res.members.Add(member);
			}
			return res;
		}

		#endregion

		#region medals

		/// <summary>
		/// The player's medals and the offers of the exchange, each named from the master data
		/// of its reward.
		/// </summary>
		static BELMedalListResponse MedalList()
		{
			BELMedalListResponse res = new BELMedalListResponse();
			PlayerMedal medal = new PlayerMedal();
			medal.m_general_item_id = 1;
			medal.num = P.player.stone_num;
			medal.m_general_item_name = "メダル";
			medal.image_resource_name = "icon_medal";
			res.player_medal_list = new List<PlayerMedal> { medal };
			res.exchange_tabs = State.medalExchange;
			foreach (ExchangeTab tab in State.medalExchange)
			{
				foreach (BEExchangeItem item in tab.exchange_list)
				{
					Dictionary<string, string> reward = Reward(item.reward_type, item.reward_id);
					item.m_required_general_item_id = medal.m_general_item_id;
					item.reward_name = Master.Str(reward, "name");
					item.reward_description = Master.Str(reward, "description");
					item.reward_image_resource_name = Master.Str(reward, "image_resource_name");
					item.player_has_num = P.player.stone_num;
					item.end_at_text = item.end_at_text ?? string.Empty;
				}
			}
			return res;
		}

		/// <summary>
		/// The master row that names a reward: a unit by its character kind, a weapon by its
		/// generate group, an armour or accessory by its own row.
		/// </summary>
		static Dictionary<string, string> Reward(int type, int id)
		{
			switch (type)
			{
				case 9:
					return Master.Row("m_character_kind", Master.Int("m_npc_character", id, "m_character_kind_id"));
				case 5:
					return Master.Row("m_weapon_generate_group", Master.Int("m_weapon", id, "m_weapon_generate_group_id"));
				case 6:
					return Master.Row("m_armor", id);
				default:
					return Master.Row("m_accessory", id);
			}
		}

		/// <summary>
		/// Pays the offer's medals, exchange_num times, and sends the reward to the gift box;
		/// refused when the medals fall short or the offer's count is used up.
		/// </summary>
		static object MedalExchange(Req req)
		{
			int id = req.Int("id");
			int times = Math.Max(1, req.Int("exchange_num", 1));
			BEExchangeItem item = null;
			foreach (ExchangeTab tab in State.medalExchange)
			{
				item = item ?? tab.exchange_list.Find(i => i.id == id);
			}
			if (item == null)
			{
				throw new ApiError("MDL002", "No such exchange.");
			}
			if (item.can_exchange_num >= 0 && item.can_exchange_num < times)
			{
				throw new ApiError("MDL003", "This exchange is sold out.");
			}
			if (P.player.stone_num < item.required_amount * times)
			{
				throw new ApiError("MDL001", "メダルが足りません。");
			}
			MedalList();
			P.player.stone_num -= item.required_amount * times;
			if (item.can_exchange_num > 0)
			{
				item.can_exchange_num -= times;
			}
			item.player_exchanged_num += times;
			PlayerMail mail = new PlayerMail();
			mail.id = State.NewId();
			mail.title = "メダル交換";
			mail.reward_message = item.reward_name + " ×" + item.reward_quantity * times;
			mail.is_new = true;
			mail.reward_type = item.reward_type;
			mail.reward_level = item.reward_level;
			mail.image_resource_name = item.reward_image_resource_name;
			mail.sender_type = 1;
			mail.created_at = State.Now();
			P.player_mail.Insert(0, mail);
			Gift gift = new Gift();
			gift.player_mail_id = mail.id;
			gift.list = item.reward_type == 9 ? "player_npc_character" : item.reward_type == 5 ? "player_weapon" : item.reward_type == 6 ? "player_armor" : "player_accessory";
			gift.master_id = item.reward_id;
			gift.amount = item.reward_quantity * times;
			State.gifts.Add(gift);

			BELMedalExchangeResponse res = new BELMedalExchangeResponse();
			res.id = item.id;
			res.m_required_general_item_id = item.m_required_general_item_id;
			res.required_amount = item.required_amount;
			res.m_general_item_name = "メダル";
			res.required_general_item_iamge_resource_name = "icon_medal";
			res.reward_type = item.reward_type;
			res.reward_id = item.reward_id;
			res.reward_quantity = item.reward_quantity;
			res.reward_level = item.reward_level;
			res.reward_message = mail.reward_message;
			res.reward_title = mail.title;
			res.reward_name = item.reward_name;
			res.reward_image_resource_name = item.reward_image_resource_name;
			res.reward_description = item.reward_description;
			res.after_medal_num = P.player.stone_num;
			res.exchange_num = times;
			res.total_reward_quantity = gift.amount;
			res.after_player_exchanged_num = item.player_exchanged_num;
			res.medal_list = MedalList();
			return res;
		}

		#endregion

		#region hunt

		static long Time(string text)
		{
			return new DateTimeOffset(DateTime.SpecifyKind(DateTime.Parse(text, CultureInfo.InvariantCulture), DateTimeKind.Utc)).ToUnixTimeSeconds();
		}

		// Each player's count of the monsters of each m_hunter_quest_hunt_monster row felled in
		// the hunt's stages, kept with the player's state (a fresh seed starts with none).
		static ConditionalWeakTable<PlayerSignInResponse, Dictionary<int, int>> hunted = new ConditionalWeakTable<PlayerSignInResponse, Dictionary<int, int>>();

		static int Hunted(int row)
		{
			int count;
			return hunted.GetOrCreateValue(P).TryGetValue(row, out count) ? count : 0;
		}

		/// <summary>
		/// The enabled hunt of m_hunter_quest_group whose period holds now, or null.
		/// </summary>
		static Dictionary<string, string> OpenHunt()
		{
			Dictionary<string, string> open = null;
			foreach (Dictionary<string, string> group in Master.Table("m_hunter_quest_group").Values)
			{
				if (Master.Int(group, "is_enable") == 1 && Time(Master.Str(group, "start_at")) <= State.Now() && State.Now() <= Time(Master.Str(group, "end_at")))
				{
					open = group;
				}
			}
			return open;
		}

		/// <summary>
		/// The m_hunter_quest_hunt_monster rows of the quest while a hunt is open: none for a quest
		/// that is not one of its stages.
		/// </summary>
		public static List<Dictionary<string, string>> Hunts(int questId)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			if (OpenHunt() == null)
			{
				return rows;
			}
			foreach (Dictionary<string, string> hunt in Master.Table("m_hunter_quest_hunt_monster").Values)
			{
				if (Master.Int(hunt, "m_hunter_quest_id") == questId)
				{
					rows.Add(hunt);
				}
			}
			return rows;
		}

		/// <summary>
		/// A won stage of the hunt: each of its rows counts the monsters of its kind felled in the
		/// battle (felled: count by m_monster id), and the quest end tells each row's count before
		/// and after, with the player's points in the hunt's ranking.
		/// </summary>
		public static void Hunt(BELBattleFinishedResponse res, List<Dictionary<string, string>> rows, Dictionary<int, int> felled)
		{
			Dictionary<string, string> open = OpenHunt();
			res.is_hunter_quest = true;
			res.ranking_name = Master.Str(open, "name");
			res.hunter_quest_hunt_info = new List<HunterQuestHuntInfo>();
			foreach (Dictionary<string, string> hunt in rows)
			{
				Dictionary<string, string> monster = Master.Row("m_monster", Master.Int(hunt, "m_monster_id"));
				HunterQuestHuntInfo info = new HunterQuestHuntInfo();
				info.required_type = 0;
				info.required_id = Master.Int(hunt, "m_monster_id");
				info.required_hunt_num = Master.Int(hunt, "required_hunt_num");
				info.name = Master.Str(monster, "name");
				info.image_resource_name = Master.Str(monster, "avatar_resource_name");
				info.m_elemental_id = Master.Int(monster, "m_elemental_id");
				info.before_hunt_num = Hunted(Master.Int(hunt, "ID"));
				felled.TryGetValue(info.required_id, out info.hunt_num);
				info.after_hunt_num = hunted.GetOrCreateValue(P)[Master.Int(hunt, "ID")] = info.before_hunt_num + info.hunt_num;
				res.hunter_quest_hunt_info.Add(info);
			}
			RankingGroup ranking = State.rankingGroups.Find(g => g.m_general_ranking_group_id == Master.Int(open, "ID"));
			if (ranking != null && ranking.rankings[0].values.ContainsKey(P.player.id))
			{
				res.current_player_total_ranking = RankOf(ranking.rankings[0], P.player.id);
				res.current_player_total_point = ranking.rankings[0].values[P.player.id];
			}
		}

		/// <summary>
		/// The enabled hunt of m_hunter_quest_group whose period holds now, with its stages: one
		/// per quest of m_hunter_quest_hunt_monster (an m_quest id), in quest order, placed by
		/// m_hunter_quest_place_image_disp_address, each locked until the quest before it is
		/// cleared and asking its monsters to be hunted, with the count felled so far. Without one
		/// the hunt is closed and names the last one that ended.
		/// </summary>
		static object HunterTop(Req req)
		{
			Dictionary<string, string> open = OpenHunt();
			Dictionary<string, string> ended = null;
			foreach (Dictionary<string, string> group in Master.Table("m_hunter_quest_group").Values)
			{
				long end = Time(Master.Str(group, "end_at"));
				if (end < State.Now() && (ended == null || end > Time(Master.Str(ended, "end_at"))))
				{
					ended = group;
				}
			}
			BELHHTOPRespon res = new BELHHTOPRespon();
			res.stages = new List<Stage>();
			res.bonus_stages = new List<Stage>();
			res.is_hunter_quest_open = open != null;
			Dictionary<string, string> shown = open ?? ended;
			if (shown == null)
			{
				return res;
			}
			res.m_hunter_quest_group_id = Master.Int(shown, "ID");
			res.name = Master.Str(shown, "name");
			res.title_name = res.name;
			res.description = Master.Str(shown, "description");
			res.start_at = Time(Master.Str(shown, "start_at"));
			res.end_at = Time(Master.Str(shown, "end_at"));
			res.bgm_resource_name = Master.Str(shown, "bgm_resource_name");
			res.boss_bgm_resource_name = Master.Str(shown, "boss_bgm_resource_name");
			res.description_url = "hunter/rule/" + res.m_hunter_quest_group_id;
			res.reward_list_url = "hunter/reward/" + res.m_hunter_quest_group_id;
			if (open == null)
			{
				return res;
			}
			Dictionary<int, List<Dictionary<string, string>>> hunts = new Dictionary<int, List<Dictionary<string, string>>>();
			foreach (Dictionary<string, string> hunt in Master.Table("m_hunter_quest_hunt_monster").Values)
			{
				int quest = Master.Int(hunt, "m_hunter_quest_id");
				if (!hunts.ContainsKey(quest))
				{
					hunts[quest] = new List<Dictionary<string, string>>();
				}
				hunts[quest].Add(hunt);
			}
			List<int> quests = new List<int>(hunts.Keys);
			quests.Sort();
			HunterQuestSubGroup map = new HunterQuestSubGroup();
			map.id = res.m_hunter_quest_group_id;
			map.order = 1;
			map.name = res.name;
			map.description = res.description;
			map.map_bgm_resource_name = res.bgm_resource_name;
			map.bannar_image_name = Master.Str(open, "field_image_name");
			MapResource page = new MapResource();
			page.order_num = 1;
			page.image_resource_name = Master.Str(open, "field_image_name");
			map.map_resources = new List<MapResource> { page };
			for (int i = 0; i < quests.Count; i++)
			{
				Dictionary<string, string> quest = Master.Row("m_quest", quests[i]);
				Dictionary<string, string> place = Master.Row("m_hunter_quest_place_image_disp_address", i + 1);
				Stage stage = new Stage();
				stage.m_quest_id = quests[i];
				stage.quest_order = i + 1;
				stage.name = Master.Str(quest, "name");
				stage.required_stamina = Master.Int(quest, "required_stamina");
				stage.battle_num = Master.Int(quest, "battle_num");
				stage.m_elemental_id = Master.Int(quest, "m_elemental_id");
				stage.place_image_disp_address_id = i + 1;
				stage.place_image_disp_address_x_rate = double.Parse(Master.Str(place, "x_rate"), CultureInfo.InvariantCulture);
				stage.place_image_disp_address_y_rate = double.Parse(Master.Str(place, "y_rate"), CultureInfo.InvariantCulture);
				stage.place_image_resource_name = "stage_" + quests[i];
				stage.m_hunter_quest_sub_group_map_resource_order_num = page.order_num;
				int previous = Master.Int(quest, "previous_quest_id");
				stage.is_lock = previous != 0 && !QuestApi.Cleared(previous);
				stage.unlock_description = stage.is_lock ? Master.Str(Master.Row("m_quest", previous), "name") + "をクリアすると挑戦できます。" : null;
				stage.stage_progress = new List<StageProgress>();
				foreach (Dictionary<string, string> hunt in hunts[quests[i]])
				{
					Dictionary<string, string> monster = Master.Row("m_monster", Master.Int(hunt, "m_monster_id"));
					StageProgress progress = new StageProgress();
					progress.required_type = 0;
					progress.required_id = Master.Int(hunt, "m_monster_id");
					progress.required_hunt_num = Master.Int(hunt, "required_hunt_num");
					progress.required_name = Master.Str(monster, "name");
					progress.image_resource_name = Master.Str(monster, "avatar_resource_name");
					progress.m_elemental_id = Master.Int(monster, "m_elemental_id");
					progress.current_num = Hunted(Master.Int(hunt, "ID"));
					progress.is_clear = progress.current_num >= progress.required_hunt_num;
					stage.stage_progress.Add(progress);
				}
				res.stages.Add(stage);
			}
			// The stage to play next: the first open one not cleared yet, else the last open one.
			Stage current = res.stages.Find(s => !s.is_lock && !QuestApi.Cleared(s.m_quest_id)) ?? res.stages.FindLast(s => !s.is_lock);
			map.current_m_quest_id = current != null ? current.m_quest_id : 0;
			// The boss is named by the last stage's monster and drawn with a character's skeleton:
			// the first of m_npc_character.
			Dictionary<string, string> boss = Master.Row("m_monster", quests.Count > 0 ? Master.Int(hunts[quests[quests.Count - 1]][0], "m_monster_id") : 0);
			List<int> characters = new List<int>(Master.Table("m_npc_character").Keys);
			characters.Sort();
			map.boss_disp_name = Master.Str(boss, "name");
			map.boss_disp_resurce_name = characters.Count > 0 ? characters[0].ToString() : "0";
			map.boss_disp_resource_size_rate = 1;
			res.boss_disp_name = map.boss_disp_name;
			res.current_hunter_quest_sub_group = map;
			RankingGroup ranking = State.rankingGroups.Find(g => g.m_general_ranking_group_id == res.m_hunter_quest_group_id);
			res.player_ranking = new PlayRanking();
			res.player_ranking.rank = ranking != null ? RankOf(ranking.rankings[0], P.player.id) : -1;
			res.player_ranking.rank_value = ranking != null && ranking.rankings[0].values.ContainsKey(P.player.id) ? ranking.rankings[0].values[P.player.id] : 0;
			return res;
		}

		#endregion
	}
}
